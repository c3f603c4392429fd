/*
 * Spawns enemies, obstacles, boxes and coins at a row of spawn points as the run's distance grows.
 * Start prebuilds one ObjSpawn enumerator for each distance stage of each kind. StartSpawnObject
 * then waits, kind by kind, until GameManager.distance reaches that kind's first threshold and
 * calls its ...SpawnSetting method by name. That method starts the stage enumerator matching the
 * current distance. Each stage loop spawns on a randomized, speed-scaled timer until distance
 * leaves its range, then re-invokes the setting method a second later so a stage for the new
 * distance is chosen, while box and coin loops run alongside on their own timers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Runs one spawn loop per object kind, each split into distance stages. Stage k of a kind is
/// active while distance is in [XSpawnDistance[k], XSpawnDistance[k+1]) and uses XSpawnRate[k], so
/// each distance array needs one more entry than the stages used, in ascending order. The last
/// stage has no end, so spawning goes on past the last distance.
/// </summary>
public class Spawner : MonoBehaviour
{
	/// <summary>
	/// Prefab sets per kind, picked by index from the ranges given in Start, so normalEnemy and
	/// fatEnemy need at least 23 entries (index 22), dogEnemy 4, giantEnemy 8, rocket 3, and tank,
	/// airSupport, wire and spikeball at least 1.
	/// </summary>
	public GameObject[] normalEnemy, fatEnemy, dogEnemy, giantEnemy, rocket, tank, airSupport, wire, spikeball;
	/// <summary>
	/// Spawn points by index: enemies, boxes and coins use 0 to 10, wire 1 to 9, rocket and tank 2
	/// to 8, spikeball 2 to 7, and airSupport always 12, so at least 13 points are needed.
	/// </summary>
	public Transform[] spawnRight;
	/// <summary>
	/// Base wait per spawn for each stage, counted down by GameManager.playerMoveSpeed, so larger
	/// values mean fewer spawns; Start reads 8 entries for normal, fat and tank, 7 for dog, 5 for
	/// rocket and 6 for the rest.
	/// </summary>
	public float[] normalEnemySpawnRate, fatEnemySpawnRate, dogEnemySpawnRate, giantEnemySpawnRate, rocketSpawnRate, tankSpawnRate,airSupportSpawnRate,wireSpawnRate,spikeballSpawnRate;
	/// <summary>
	/// Stage thresholds; the setting methods read up to index 8 for normal, fat and tank, 7 for
	/// dog, 5 for rocket and 6 for giant, airSupport, wire and spikeball.
	/// </summary>
	public float[] normalEnemySpawnDistance, fatEnemySpawnDistance, dogEnemySpawnDistance, giantEnemySpawnDistance, rocketSpawnDistance, tankSpawnDistance, airSupportSpawnDistance, wireSpawnDistance, spikeballSpawnDistance;
	/// <summary>
	/// Set in Awake; supplies distance, gameOver, the box count, the gold rate multiplier and item
	/// flags to every loop here.
	/// </summary>
	GameManager gameManager;
	public GameObject box;
	/// <summary>
	/// Filled in Start with one enumerator per stage; an enumerator does nothing until a setting
	/// method passes it to StartCoroutine.
	/// </summary>
	IEnumerator[] normalEnemyCor = new IEnumerator[15], fatEnemyCor = new IEnumerator[12], dogEnemyCor = new IEnumerator[10], giantEnemyCor = new IEnumerator[10], rocketCor = new IEnumerator[5], tankCor = new IEnumerator[9],airSupportCor = new IEnumerator[6], wireCor = new IEnumerator[6],spikeballCor = new IEnumerator[6];
	/// <summary>
	/// boxSpawnProbability is the chance per roll in SpawnBox; boxSpawnWaitTime is the seconds
	/// between rolls, counted in 0.3 s steps.
	/// </summary>
	public float boxSpawnProbability = 0.1f, boxSpawnWaitTime = 10;
	/// <summary>
	/// Base coin interval; SpawnGold scales it by a random factor, the gold drop multiplier and
	/// player speed.
	/// </summary>
	public float coinDropTime = 2.0f;

	private void Awake()
	{
		// Runs before Start, so every later method can read gameManager; GameObject.Find returns
		// null when no object has this name, and the GetComponent call then throws.
		gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
	}
	/// <summary>
	/// Only builds the stage enumerators; nothing spawns until StartSpawnObject runs, and that
	/// method expects these arrays to be filled already.
	/// </summary>
	private void Start()
	{
        //일반적 적 스폰세팅
        normalEnemyCor[0] = ObjSpawn(normalEnemy, 0, 0, 0, 11, normalEnemySpawnRate[0], normalEnemySpawnDistance[0], normalEnemySpawnDistance[1], "normalEnemySpawnSetting");
		// Arguments are the prefab range (both ends inclusive), the spawn point range (end
		// exclusive), the stage rate and the stage bounds; stage 1 here picks normalEnemy 0 to 2
		// at points 0 to 10 while distance is in [distance[1], distance[2]).
		normalEnemyCor[1] = ObjSpawn(normalEnemy, 0, 2, 0, 11, normalEnemySpawnRate[1], normalEnemySpawnDistance[1], normalEnemySpawnDistance[2], "normalEnemySpawnSetting");
		normalEnemyCor[2] = ObjSpawn(normalEnemy, 3, 7, 0, 11, normalEnemySpawnRate[2], normalEnemySpawnDistance[2], normalEnemySpawnDistance[3], "normalEnemySpawnSetting");
		normalEnemyCor[3] = ObjSpawn(normalEnemy, 8, 13, 0, 11, normalEnemySpawnRate[3], normalEnemySpawnDistance[3], normalEnemySpawnDistance[4], "normalEnemySpawnSetting");
		normalEnemyCor[4] = ObjSpawn(normalEnemy, 14, 19, 0, 11, normalEnemySpawnRate[4], normalEnemySpawnDistance[4], normalEnemySpawnDistance[5], "normalEnemySpawnSetting");
		normalEnemyCor[5] = ObjSpawn(normalEnemy, 14, 22, 0, 11, normalEnemySpawnRate[5], normalEnemySpawnDistance[5], normalEnemySpawnDistance[6], "normalEnemySpawnSetting");
		normalEnemyCor[6] = ObjSpawn(normalEnemy, 14, 22, 0, 11, normalEnemySpawnRate[6], normalEnemySpawnDistance[6], normalEnemySpawnDistance[7], "normalEnemySpawnSetting");
		// The last stage ends at infinity, so its loop never exits on distance and keeps spawning
		// for the rest of the run.
		normalEnemyCor[7] = ObjSpawn(normalEnemy, 14, 22, 0, 11, normalEnemySpawnRate[7], normalEnemySpawnDistance[7], Mathf.Infinity, "normalEnemySpawnSetting");
		//뚱뚱한 적 스폰세팅
		fatEnemyCor[0] = ObjSpawn(fatEnemy, 0, 0, 0, 11, fatEnemySpawnRate[0], fatEnemySpawnDistance[0], fatEnemySpawnDistance[1], "fatEnemySpawnSetting");
		fatEnemyCor[1] = ObjSpawn(fatEnemy, 0, 2, 0, 11, fatEnemySpawnRate[1], fatEnemySpawnDistance[1], fatEnemySpawnDistance[2], "fatEnemySpawnSetting");
		fatEnemyCor[2] = ObjSpawn(fatEnemy, 3, 7, 0, 11, fatEnemySpawnRate[2], fatEnemySpawnDistance[2], fatEnemySpawnDistance[3], "fatEnemySpawnSetting");
		fatEnemyCor[3] = ObjSpawn(fatEnemy, 8, 13, 0, 11, fatEnemySpawnRate[3], fatEnemySpawnDistance[3], fatEnemySpawnDistance[4], "fatEnemySpawnSetting");
		fatEnemyCor[4] = ObjSpawn(fatEnemy, 14, 19, 0, 11, fatEnemySpawnRate[4], fatEnemySpawnDistance[4], fatEnemySpawnDistance[5], "fatEnemySpawnSetting");
		fatEnemyCor[5] = ObjSpawn(fatEnemy, 14, 22, 0, 11, fatEnemySpawnRate[5], fatEnemySpawnDistance[5], fatEnemySpawnDistance[6], "fatEnemySpawnSetting");
		fatEnemyCor[6] = ObjSpawn(fatEnemy, 14, 22, 0, 11, fatEnemySpawnRate[6], fatEnemySpawnDistance[6], fatEnemySpawnDistance[7], "fatEnemySpawnSetting");
		fatEnemyCor[7] = ObjSpawn(fatEnemy, 14, 22, 0, 11, fatEnemySpawnRate[7], fatEnemySpawnDistance[7], Mathf.Infinity, "fatEnemySpawnSetting");
		//개 스폰세팅
		dogEnemyCor[0] = ObjSpawn(dogEnemy, 0, 0, 0, 11, dogEnemySpawnRate[0], dogEnemySpawnDistance[0], dogEnemySpawnDistance[1], "dogEnemySpawnSetting");
		// Dog stages widen the prefab choice slowly, from prefab 1 alone up to prefabs 2 to 3.
		dogEnemyCor[1] = ObjSpawn(dogEnemy, 1, 1, 0, 11, dogEnemySpawnRate[1], dogEnemySpawnDistance[1], dogEnemySpawnDistance[2], "dogEnemySpawnSetting");
		dogEnemyCor[2] = ObjSpawn(dogEnemy, 1, 2, 0, 11, dogEnemySpawnRate[2], dogEnemySpawnDistance[2], dogEnemySpawnDistance[3], "dogEnemySpawnSetting");
		dogEnemyCor[3] = ObjSpawn(dogEnemy, 1, 3, 0, 11, dogEnemySpawnRate[3], dogEnemySpawnDistance[3], dogEnemySpawnDistance[4], "dogEnemySpawnSetting");
		dogEnemyCor[4] = ObjSpawn(dogEnemy, 2, 3, 0, 11, dogEnemySpawnRate[4], dogEnemySpawnDistance[4], dogEnemySpawnDistance[5], "dogEnemySpawnSetting");
		dogEnemyCor[5] = ObjSpawn(dogEnemy, 2, 3, 0, 11, dogEnemySpawnRate[5], dogEnemySpawnDistance[5], dogEnemySpawnDistance[6], "dogEnemySpawnSetting");
		dogEnemyCor[6] = ObjSpawn(dogEnemy, 2, 3, 0, 11, dogEnemySpawnRate[6], dogEnemySpawnDistance[6], Mathf.Infinity, "dogEnemySpawnSetting");
		//거대한 적 스폰세팅
		giantEnemyCor[0] = ObjSpawn(giantEnemy, 0, 0, 0, 11, giantEnemySpawnRate[0], giantEnemySpawnDistance[0], giantEnemySpawnDistance[1], "giantEnemySpawnSetting");
		// Giant stages move the prefab range upward as distance grows, from 1 to 3 up to 5 to 7.
		giantEnemyCor[1] = ObjSpawn(giantEnemy, 1, 3, 0, 11, giantEnemySpawnRate[1], giantEnemySpawnDistance[1], giantEnemySpawnDistance[2], "giantEnemySpawnSetting");
		giantEnemyCor[2] = ObjSpawn(giantEnemy, 4, 5, 0, 11, giantEnemySpawnRate[2], giantEnemySpawnDistance[2], giantEnemySpawnDistance[3], "giantEnemySpawnSetting");
		giantEnemyCor[3] = ObjSpawn(giantEnemy, 4, 7, 0, 11, giantEnemySpawnRate[3], giantEnemySpawnDistance[3], giantEnemySpawnDistance[4], "giantEnemySpawnSetting");
		giantEnemyCor[4] = ObjSpawn(giantEnemy, 5, 7, 0, 11, giantEnemySpawnRate[4], giantEnemySpawnDistance[4], giantEnemySpawnDistance[5], "giantEnemySpawnSetting");
		giantEnemyCor[5] = ObjSpawn(giantEnemy, 5, 7, 0, 11, giantEnemySpawnRate[5], giantEnemySpawnDistance[5], Mathf.Infinity, "giantEnemySpawnSetting");
		//로켓 스폰세팅
		rocketCor[0] = ObjSpawn(rocket, 0, 2, 2, 9, rocketSpawnRate[0], rocketSpawnDistance[0], rocketSpawnDistance[1], "rocketSpawnSetting");
		rocketCor[1] = ObjSpawn(rocket, 0, 2, 2, 9, rocketSpawnRate[1], rocketSpawnDistance[1], rocketSpawnDistance[2], "rocketSpawnSetting");
		rocketCor[2] = ObjSpawn(rocket, 0, 2, 2, 9, rocketSpawnRate[2], rocketSpawnDistance[2], rocketSpawnDistance[3], "rocketSpawnSetting");
		rocketCor[3] = ObjSpawn(rocket, 0, 2, 2, 9, rocketSpawnRate[3], rocketSpawnDistance[3], rocketSpawnDistance[4], "rocketSpawnSetting");
		rocketCor[4] = ObjSpawn(rocket, 0, 2, 2, 9, rocketSpawnRate[4], rocketSpawnDistance[4], Mathf.Infinity, "rocketSpawnSetting");
		//탱크 스폰세팅
		tankCor[0] = ObjSpawn(tank, 0, 0, 2, 9, tankSpawnRate[0], tankSpawnDistance[0], tankSpawnDistance[1], "tankSpawnSetting");
		tankCor[1] = ObjSpawn(tank, 0, 0, 2, 9, tankSpawnRate[1], tankSpawnDistance[1], tankSpawnDistance[2], "tankSpawnSetting");
		tankCor[2] = ObjSpawn(tank, 0, 0, 2, 9, tankSpawnRate[2], tankSpawnDistance[2], tankSpawnDistance[3], "tankSpawnSetting");
		tankCor[3] = ObjSpawn(tank, 0, 0, 2, 9, tankSpawnRate[3], tankSpawnDistance[3], tankSpawnDistance[4], "tankSpawnSetting");
		tankCor[4] = ObjSpawn(tank, 0, 0, 2, 9, tankSpawnRate[4], tankSpawnDistance[4], tankSpawnDistance[5], "tankSpawnSetting");
		tankCor[5] = ObjSpawn(tank, 0, 0, 2, 9, tankSpawnRate[5], tankSpawnDistance[5], tankSpawnDistance[6], "tankSpawnSetting");
		tankCor[6] = ObjSpawn(tank, 0, 0, 2, 9, tankSpawnRate[6], tankSpawnDistance[6], tankSpawnDistance[7], "tankSpawnSetting");
		tankCor[7] = ObjSpawn(tank, 0, 0, 2, 9, tankSpawnRate[7], tankSpawnDistance[7], Mathf.Infinity, "tankSpawnSetting");
		//에어 서포트 스폰세팅
		airSupportCor[0] = ObjSpawn(airSupport, 0, 0, 12, 12, airSupportSpawnRate[0], airSupportSpawnDistance[0], airSupportSpawnDistance[1], "airSupportSpawnSetting");
		airSupportCor[1] = ObjSpawn(airSupport, 0, 0, 12, 12, airSupportSpawnRate[1], airSupportSpawnDistance[1], airSupportSpawnDistance[2], "airSupportSpawnSetting");
		airSupportCor[2] = ObjSpawn(airSupport, 0, 0, 12, 12, airSupportSpawnRate[2], airSupportSpawnDistance[2], airSupportSpawnDistance[3], "airSupportSpawnSetting");
		airSupportCor[3] = ObjSpawn(airSupport, 0, 0, 12, 12, airSupportSpawnRate[3], airSupportSpawnDistance[3], airSupportSpawnDistance[4], "airSupportSpawnSetting");
		airSupportCor[4] = ObjSpawn(airSupport, 0, 0, 12, 12, airSupportSpawnRate[4], airSupportSpawnDistance[4], airSupportSpawnDistance[5], "airSupportSpawnSetting");
		airSupportCor[5] = ObjSpawn(airSupport, 0, 0, 12, 12, airSupportSpawnRate[5], airSupportSpawnDistance[5], Mathf.Infinity, "airSupportSpawnSetting");
		//철조망 스폰세팅
		wireCor[0] = ObjSpawn(wire, 0, 0, 1, 10, wireSpawnRate[0], wireSpawnDistance[0], wireSpawnDistance[1], "wireSpawnSetting");
		wireCor[1] = ObjSpawn(wire, 0, 0, 1, 10, wireSpawnRate[1], wireSpawnDistance[1], wireSpawnDistance[2], "wireSpawnSetting");
		wireCor[2] = ObjSpawn(wire, 0, 0, 1, 10, wireSpawnRate[2], wireSpawnDistance[2], wireSpawnDistance[3], "wireSpawnSetting");
		wireCor[3] = ObjSpawn(wire, 0, 0, 1, 10, wireSpawnRate[3], wireSpawnDistance[3], wireSpawnDistance[4], "wireSpawnSetting");
		wireCor[4] = ObjSpawn(wire, 0, 0, 1, 10, wireSpawnRate[4], wireSpawnDistance[4], wireSpawnDistance[5], "wireSpawnSetting");
		wireCor[5] = ObjSpawn(wire, 0, 0, 1, 10, wireSpawnRate[5], wireSpawnDistance[5], Mathf.Infinity, "wireSpawnSetting");
		//가시공 스폰세팅
		spikeballCor[0] = ObjSpawn(spikeball, 0, 0, 2, 8, spikeballSpawnRate[0], spikeballSpawnDistance[0], spikeballSpawnDistance[1], "spikeballSpawnSetting");
		spikeballCor[1] = ObjSpawn(spikeball, 0, 0, 2, 8, spikeballSpawnRate[1], spikeballSpawnDistance[1], spikeballSpawnDistance[2], "spikeballSpawnSetting");
		spikeballCor[2] = ObjSpawn(spikeball, 0, 0, 2, 8, spikeballSpawnRate[2], spikeballSpawnDistance[2], spikeballSpawnDistance[3], "spikeballSpawnSetting");
		spikeballCor[3] = ObjSpawn(spikeball, 0, 0, 2, 8, spikeballSpawnRate[3], spikeballSpawnDistance[3], spikeballSpawnDistance[4], "spikeballSpawnSetting");
		spikeballCor[4] = ObjSpawn(spikeball, 0, 0, 2, 8, spikeballSpawnRate[4], spikeballSpawnDistance[4], spikeballSpawnDistance[5], "spikeballSpawnSetting");
		spikeballCor[5] = ObjSpawn(spikeball, 0, 0, 2, 8, spikeballSpawnRate[5], spikeballSpawnDistance[5], Mathf.Infinity, "spikeballSpawnSetting");
	}
	/// <summary>
	/// Each call starts its own box, coin and per-kind waiting coroutines.
	/// </summary>
	public void StartSpawnObject()
	{
		if (gameManager.gameOver) return; //죽었다면 함수 종료
		// The box loop starts only with 28% chance per call, and inside it each roll still needs
		// boxSpawnProbability and a zero box count.
		if (Random.Range(0f, 1f) < 0.28f) StartCoroutine(SpawnBox(boxSpawnProbability));
		StartCoroutine(SpawnGold());
		// Each kind waits for its own first threshold, so kinds join the run at different
		// distances.
		StartCoroutine(InitSpawnCoroutine(normalEnemySpawnDistance[0], "normalEnemySpawnSetting"));
		StartCoroutine(InitSpawnCoroutine(fatEnemySpawnDistance[0], "fatEnemySpawnSetting"));
		StartCoroutine(InitSpawnCoroutine(dogEnemySpawnDistance[0], "dogEnemySpawnSetting"));
		StartCoroutine(InitSpawnCoroutine(giantEnemySpawnDistance[0], "giantEnemySpawnSetting"));
		StartCoroutine(InitSpawnCoroutine(rocketSpawnDistance[0], "rocketSpawnSetting"));
		StartCoroutine(InitSpawnCoroutine(tankSpawnDistance[0], "tankSpawnSetting"));
		StartCoroutine(InitSpawnCoroutine(airSupportSpawnDistance[0], "airSupportSpawnSetting"));
		StartCoroutine(InitSpawnCoroutine(wireSpawnDistance[0], "wireSpawnSetting"));
		StartCoroutine(InitSpawnCoroutine(spikeballSpawnDistance[0], "spikeballSpawnSetting"));
	}
	/// <summary>
	/// Polls distance every 0.5 s, so a kind can start up to half a second after its threshold is
	/// crossed. Invoke resolves functionName at run time, so renaming a setting method without
	/// changing these strings stops that kind from spawning.
	/// </summary>
	IEnumerator InitSpawnCoroutine(float startDistance, string functionName)
	{
		while (gameManager.distance < startDistance)
		{
			yield return new WaitForSeconds(.5f);
		}
		Invoke(functionName, 0);
	}
	/// <summary>
	/// Starts the enumerator of the stage whose [distance[k], distance[k+1]) range holds the
	/// current distance. With thresholds 0, 100, 300 and distance 150, stage 1 starts. Distances
	/// outside every range fall to stage 0.
	/// </summary>
	void normalEnemySpawnSetting()
    {
		// Logs the distance each time a normal-enemy stage is chosen.
		Debug.Log(gameManager.distance + "normalEnemyspawn");
		if (gameManager.distance >= normalEnemySpawnDistance[0] && gameManager.distance < normalEnemySpawnDistance[1]) StartCoroutine(normalEnemyCor[0]);
        else if (gameManager.distance >= normalEnemySpawnDistance[1] && gameManager.distance < normalEnemySpawnDistance[2]) StartCoroutine(normalEnemyCor[1]);
		else if (gameManager.distance >= normalEnemySpawnDistance[2] && gameManager.distance < normalEnemySpawnDistance[3]) StartCoroutine(normalEnemyCor[2]);
		else if (gameManager.distance >= normalEnemySpawnDistance[3] && gameManager.distance < normalEnemySpawnDistance[4]) StartCoroutine(normalEnemyCor[3]);
		else if (gameManager.distance >= normalEnemySpawnDistance[4] && gameManager.distance < normalEnemySpawnDistance[5]) StartCoroutine(normalEnemyCor[4]);
		else if (gameManager.distance >= normalEnemySpawnDistance[5] && gameManager.distance < normalEnemySpawnDistance[6]) StartCoroutine(normalEnemyCor[5]);
		else if (gameManager.distance >= normalEnemySpawnDistance[6] && gameManager.distance < normalEnemySpawnDistance[7]) StartCoroutine(normalEnemyCor[6]);
		else if (gameManager.distance >= normalEnemySpawnDistance[7] && gameManager.distance < normalEnemySpawnDistance[8]) StartCoroutine(normalEnemyCor[7]);
		else StartCoroutine(normalEnemyCor[0]);
	}
	/// <summary>
	/// Same stage choice as normalEnemySpawnSetting, over fatEnemySpawnDistance and fatEnemyCor,
	/// with eight stages.
	/// </summary>
	void fatEnemySpawnSetting()
	{
		if (gameManager.distance >= fatEnemySpawnDistance[0] && gameManager.distance < fatEnemySpawnDistance[1]) StartCoroutine(fatEnemyCor[0]);
		else if (gameManager.distance >= fatEnemySpawnDistance[1] && gameManager.distance < fatEnemySpawnDistance[2]) StartCoroutine(fatEnemyCor[1]);
		else if (gameManager.distance >= fatEnemySpawnDistance[2] && gameManager.distance < fatEnemySpawnDistance[3]) StartCoroutine(fatEnemyCor[2]);
		else if (gameManager.distance >= fatEnemySpawnDistance[3] && gameManager.distance < fatEnemySpawnDistance[4]) StartCoroutine(fatEnemyCor[3]);
		else if (gameManager.distance >= fatEnemySpawnDistance[4] && gameManager.distance < fatEnemySpawnDistance[5]) StartCoroutine(fatEnemyCor[4]);
		else if (gameManager.distance >= fatEnemySpawnDistance[5] && gameManager.distance < fatEnemySpawnDistance[6]) StartCoroutine(fatEnemyCor[5]);
		else if (gameManager.distance >= fatEnemySpawnDistance[6] && gameManager.distance < fatEnemySpawnDistance[7]) StartCoroutine(fatEnemyCor[6]);
		else if (gameManager.distance >= fatEnemySpawnDistance[7] && gameManager.distance < fatEnemySpawnDistance[8]) StartCoroutine(fatEnemyCor[7]);
		else StartCoroutine(fatEnemyCor[0]);
	}
	/// <summary>
	/// Same stage choice over dog data, with seven stages.
	/// </summary>
	void dogEnemySpawnSetting()
	{
		Debug.Log("dogspawn");
		if (gameManager.distance >= dogEnemySpawnDistance[0] && gameManager.distance < dogEnemySpawnDistance[1]) StartCoroutine(dogEnemyCor[0]);
		else if (gameManager.distance >= dogEnemySpawnDistance[1] && gameManager.distance < dogEnemySpawnDistance[2]) StartCoroutine(dogEnemyCor[1]);
		else if (gameManager.distance >= dogEnemySpawnDistance[2] && gameManager.distance < dogEnemySpawnDistance[3]) StartCoroutine(dogEnemyCor[2]);
		else if (gameManager.distance >= dogEnemySpawnDistance[3] && gameManager.distance < dogEnemySpawnDistance[4]) StartCoroutine(dogEnemyCor[3]);
		else if (gameManager.distance >= dogEnemySpawnDistance[4] && gameManager.distance < dogEnemySpawnDistance[5]) StartCoroutine(dogEnemyCor[4]);
		else if (gameManager.distance >= dogEnemySpawnDistance[5] && gameManager.distance < dogEnemySpawnDistance[6]) StartCoroutine(dogEnemyCor[5]);
		else if (gameManager.distance >= dogEnemySpawnDistance[6] && gameManager.distance < dogEnemySpawnDistance[7]) StartCoroutine(dogEnemyCor[6]);
		else StartCoroutine(dogEnemyCor[0]);
	}
	/// <summary>
	/// Same stage choice over giant data, with six stages.
	/// </summary>
	void giantEnemySpawnSetting()
	{
		if (gameManager.distance >= giantEnemySpawnDistance[0] && gameManager.distance < giantEnemySpawnDistance[1]) StartCoroutine(giantEnemyCor[0]);
		else if (gameManager.distance >= giantEnemySpawnDistance[1] && gameManager.distance < giantEnemySpawnDistance[2]) StartCoroutine(giantEnemyCor[1]);
		else if (gameManager.distance >= giantEnemySpawnDistance[2] && gameManager.distance < giantEnemySpawnDistance[3]) StartCoroutine(giantEnemyCor[2]);
		else if (gameManager.distance >= giantEnemySpawnDistance[3] && gameManager.distance < giantEnemySpawnDistance[4]) StartCoroutine(giantEnemyCor[3]);
		else if (gameManager.distance >= giantEnemySpawnDistance[4] && gameManager.distance < giantEnemySpawnDistance[5]) StartCoroutine(giantEnemyCor[4]);
		else if (gameManager.distance >= giantEnemySpawnDistance[5] && gameManager.distance < giantEnemySpawnDistance[6]) StartCoroutine(giantEnemyCor[5]);
		else StartCoroutine(giantEnemyCor[0]);
	}
	/// <summary>
	/// Same stage choice over rocket data, with five stages.
	/// </summary>
	void rocketSpawnSetting()
	{
		if (gameManager.distance >= rocketSpawnDistance[0] && gameManager.distance < rocketSpawnDistance[1]) StartCoroutine(rocketCor[0]);
		else if (gameManager.distance >= rocketSpawnDistance[1] && gameManager.distance < rocketSpawnDistance[2]) StartCoroutine(rocketCor[1]);
		else if (gameManager.distance >= rocketSpawnDistance[2] && gameManager.distance < rocketSpawnDistance[3]) StartCoroutine(rocketCor[2]);
		else if (gameManager.distance >= rocketSpawnDistance[3] && gameManager.distance < rocketSpawnDistance[4]) StartCoroutine(rocketCor[3]);
		else if (gameManager.distance >= rocketSpawnDistance[4] && gameManager.distance < rocketSpawnDistance[5]) StartCoroutine(rocketCor[4]);
		else StartCoroutine(rocketCor[0]);
	}
	/// <summary>
	/// Same stage choice over tank data, with eight stages.
	/// </summary>
	void tankSpawnSetting()
	{
		if (gameManager.distance >= tankSpawnDistance[0] && gameManager.distance < tankSpawnDistance[1]) StartCoroutine(tankCor[0]);
		else if (gameManager.distance >= tankSpawnDistance[1] && gameManager.distance < tankSpawnDistance[2]) StartCoroutine(tankCor[1]);
		else if (gameManager.distance >= tankSpawnDistance[2] && gameManager.distance < tankSpawnDistance[3]) StartCoroutine(tankCor[2]);
		else if (gameManager.distance >= tankSpawnDistance[3] && gameManager.distance < tankSpawnDistance[4]) StartCoroutine(tankCor[3]);
		else if (gameManager.distance >= tankSpawnDistance[4] && gameManager.distance < tankSpawnDistance[5]) StartCoroutine(tankCor[4]);
		else if (gameManager.distance >= tankSpawnDistance[5] && gameManager.distance < tankSpawnDistance[6]) StartCoroutine(tankCor[5]);
		else if (gameManager.distance >= tankSpawnDistance[6] && gameManager.distance < tankSpawnDistance[7]) StartCoroutine(tankCor[6]);
		else if (gameManager.distance >= tankSpawnDistance[7] && gameManager.distance < tankSpawnDistance[8]) StartCoroutine(tankCor[7]);
		else StartCoroutine(tankCor[0]);
	}
	/// <summary>
	/// Same stage choice over air support data, with six stages.
	/// </summary>
	void airSupportSpawnSetting()
	{
		if (gameManager.distance >= airSupportSpawnDistance[0] && gameManager.distance < airSupportSpawnDistance[1]) StartCoroutine(airSupportCor[0]);
		else if (gameManager.distance >= airSupportSpawnDistance[1] && gameManager.distance < airSupportSpawnDistance[2]) StartCoroutine(airSupportCor[1]);
		else if (gameManager.distance >= airSupportSpawnDistance[2] && gameManager.distance < airSupportSpawnDistance[3]) StartCoroutine(airSupportCor[2]);
		else if (gameManager.distance >= airSupportSpawnDistance[3] && gameManager.distance < airSupportSpawnDistance[4]) StartCoroutine(airSupportCor[3]);
		else if (gameManager.distance >= airSupportSpawnDistance[4] && gameManager.distance < airSupportSpawnDistance[5]) StartCoroutine(airSupportCor[4]);
		else if (gameManager.distance >= airSupportSpawnDistance[5] && gameManager.distance < airSupportSpawnDistance[6]) StartCoroutine(airSupportCor[5]);
		else StartCoroutine(airSupportCor[0]);
	}
	/// <summary>
	/// Same stage choice over wire data, with six stages.
	/// </summary>
	void wireSpawnSetting()
	{
		if (gameManager.distance >= wireSpawnDistance[0] && gameManager.distance < wireSpawnDistance[1]) StartCoroutine(wireCor[0]);
		else if (gameManager.distance >= wireSpawnDistance[1] && gameManager.distance < wireSpawnDistance[2]) StartCoroutine(wireCor[1]);
		else if (gameManager.distance >= wireSpawnDistance[2] && gameManager.distance < wireSpawnDistance[3]) StartCoroutine(wireCor[2]);
		else if (gameManager.distance >= wireSpawnDistance[3] && gameManager.distance < wireSpawnDistance[4]) StartCoroutine(wireCor[3]);
		else if (gameManager.distance >= wireSpawnDistance[4] && gameManager.distance < wireSpawnDistance[5]) StartCoroutine(wireCor[4]);
		else if (gameManager.distance >= wireSpawnDistance[5] && gameManager.distance < wireSpawnDistance[6]) StartCoroutine(wireCor[5]);
		else StartCoroutine(wireCor[0]);
	}
	/// <summary>
	/// Same stage choice over spikeball data, with six stages.
	/// </summary>
	void spikeballSpawnSetting()
	{
		if (gameManager.distance >= spikeballSpawnDistance[0] && gameManager.distance < spikeballSpawnDistance[1]) StartCoroutine(spikeballCor[0]);
		else if (gameManager.distance >= spikeballSpawnDistance[1] && gameManager.distance < spikeballSpawnDistance[2]) StartCoroutine(spikeballCor[1]);
		else if (gameManager.distance >= spikeballSpawnDistance[2] && gameManager.distance < spikeballSpawnDistance[3]) StartCoroutine(spikeballCor[2]);
		else if (gameManager.distance >= spikeballSpawnDistance[3] && gameManager.distance < spikeballSpawnDistance[4]) StartCoroutine(spikeballCor[3]);
		else if (gameManager.distance >= spikeballSpawnDistance[4] && gameManager.distance < spikeballSpawnDistance[5]) StartCoroutine(spikeballCor[4]);
		else if (gameManager.distance >= spikeballSpawnDistance[5] && gameManager.distance < spikeballSpawnDistance[6]) StartCoroutine(spikeballCor[5]);
		else StartCoroutine(spikeballCor[0]);
	}

	/// <summary>
	/// One stage's spawn loop. While distance stays in [spawnStartDistance, spawnEndDistance), it
	/// waits a speed-scaled random time, then spawns one random prefab at one random point. After
	/// leaving the range, it hands control back to the setting method named by functionName.
	/// </summary>
	IEnumerator ObjSpawn(GameObject[] spawnObj,
		int ObjStartNum, //스폰 오브젝트 스폰 선택 시작 번호
		int ObjEndNum, //스폰 오브젝트 스폰 선택 끝 번호
		int spawnStartNum, //스폰 번호 선택 시작 번호
		int spawnEndNum, //스폰 번호 선택 마지막 번호
		float spawnRate, //스폰비율, 덧셈
		float spawnStartDistance, //스폰 시작 거리
		float spawnEndDistance, //스폰 끝 거리
		string functionName)
	{
		// Distance is checked only here, so a wait already under way still finishes and spawns
		// once more even if distance passes spawnEndDistance during it.
		while (gameManager.distance >= spawnStartDistance && gameManager.distance < spawnEndDistance)
		{
			float timer = 0.0f;
			// The random factor makes each gap 50% to 150% of spawnRate.
			float variable = Random.Range(0.5f, 1.5f);
			
			// The timer advances by 0.1 times playerMoveSpeed every 0.1 s, so the real wait is
			// about variable*spawnRate/playerMoveSpeed seconds. For example, rate 3, factor 1 and
			// speed 2 take 15 steps, 1.5 s. A speed of zero never fills the timer, so nothing
			// spawns.
			while (timer < variable * spawnRate)
			{
				timer += 0.1f * GameManager.playerMoveSpeed;
				yield return new WaitForSeconds(.1f);
			}
			// Integer Random.Range excludes its max, so the +1 makes ObjEndNum inclusive: 3 and 7
			// pick from 3 to 7.
			int selectObjNum = Random.Range(ObjStartNum, ObjEndNum + 1);
			// Here the end stays exclusive: 0 and 11 pick points 0 to 10.
			int selectRightSpawnNum = Random.Range(spawnStartNum, spawnEndNum);
			// Spawned objects get no rotation and are not tracked by Spawner.
			Instantiate(spawnObj[selectObjNum], spawnRight[selectRightSpawnNum].position, Quaternion.identity);
		}
		// After one second the setting method runs again and picks the stage for the new distance.
		Invoke(functionName,1);
	}
	
	/// <summary>
	/// Rolls for a box every boxSpawnWaitTime seconds while DataManager.Instance.tutorial[0] is
	/// true. The flag is read only before each round, so a round already under way completes after
	/// the flag turns false.
	/// </summary>
	IEnumerator SpawnBox(float boxProbability)
	{
		while (DataManager.Instance.tutorial[0])
		{

			float timer = 0.0f;
			// With the default 10 and 0.3 s steps, the timer first reaches 10 after 34 steps,
			// about 10.2 s.
			while (timer < boxSpawnWaitTime)
			{

				timer += 0.3f;
				yield return new WaitForSeconds(.3f);
			}
			float probability = Random.Range(0f, 1f);
			// A box appears only while getBoxNumber is zero or less, and then only when the roll
			// falls under boxProbability.
			if (gameManager.getBoxNumber <= 0 && boxProbability > probability) //100분의 10 확률
			{
				// The max is exclusive, so boxes use points 0 to 10.
				int spawnNum = Random.Range(0, 11);
				Instantiate(box, spawnRight[spawnNum].position, Quaternion.identity);
			}
		}
	}

	/// <summary>
	/// Drops one pooled coin per interval with no exit condition. The interval shrinks as the gold
	/// drop multiplier and player speed grow.
	/// </summary>
	IEnumerator SpawnGold()
	{
		while (true)
		{
			float timer = 0.0f;
			// Each step of multipleIncreaseGoldDropRate multiplies the gap by 0.53. At 1, with a
			// factor of 1.0, the threshold is 0.53*coinDropTime = 1.06 with the default 2.
			float variable = Random.Range(0.1f, 1.9f) * Mathf.Pow(.53f, gameManager.multipleIncreaseGoldDropRate);
			
			while (timer < variable * coinDropTime)
			{
				// At speed 1 that threshold of 1.06 takes 22 steps of 0.05 s, about 1.1 s.
				timer += 0.05f * GameManager.playerMoveSpeed;
				yield return new WaitForSeconds(.05f);
			}
			// A null result means the pool had no free coin. That round is skipped, and the next
			// one waits a full interval again.
			GameObject obj = ObjectPooler.current.GetPooledCoin();
			if (obj != null)
			{
				// While consumable item 1 is active, the coin is enlarged to 1.5 times its base
				// scale.
				if (gameManager.consumableItemActivate[1]) obj.transform.localScale = Vector3.one * 1.5f;
				obj.transform.position = spawnRight[Random.Range(0, 11)].position;
				obj.transform.rotation = Quaternion.identity;
				// The coin is activated only after its position and rotation are set, so it
				// appears at its new point.
				obj.SetActive(true);
			}
		}
	}

}
