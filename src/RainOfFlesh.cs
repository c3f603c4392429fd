/*
 * Drops a timed shower of pooled meat. For about seven seconds it places a small or big piece,
 * chosen at random, at a random start point every 0.1 to 0.3 seconds and sets its experience and
 * health values. Each piece then slides from its start point to the drop point with the same
 * index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RainOfFlesh : MonoBehaviour
{
    public Transform[] startPos;
    public Transform[] dropPos;

    public float smallMeatExpAmount = 1;
    public float smallMeatHealthAmount = 5;

    public float bigMeatExpAmount = 1.5f;
    public float bigMeatHealthAmount = 7;

    public void RainOfFleshStart()
    {
        StartCoroutine(DropMeats());
    }

    IEnumerator DropMeats()
    {
        float time = 0f;
        while(time <= 7f)
        {
            // This index is used for both arrays, so dropPos needs at least as many entries as
            // startPos.
            int dropPosNum = Random.Range(0, startPos.Length);
            float dropIntervalTime = Random.Range(0.1f, 0.3f);

            GameObject meat;
            if (Random.Range(0f, 1f) > 0.5f)
            {
                meat = ObjectPooler.current.GetPooledSmallMeat();
                // Set on every spawn so a reused piece carries the values for its current size.
                meat.GetComponent<Edible>().increaseExpAmount = smallMeatExpAmount;
                meat.GetComponent<Edible>().recoverHealthAmount = smallMeatHealthAmount;
            }
            else
            {
                meat = ObjectPooler.current.GetPooledBigMeat();
                meat.GetComponent<Edible>().increaseExpAmount = bigMeatExpAmount;
                meat.GetComponent<Edible>().recoverHealthAmount = bigMeatHealthAmount;
            }
            
            meat.transform.position = startPos[dropPosNum].position;
            meat.transform.rotation = Quaternion.identity;
            meat.SetActive(true);

            StartCoroutine(MoveDown(meat, dropPosNum));
            // Time is summed from the chosen intervals rather than measured. That gives roughly 24
            // drops at 0.3-second gaps and up to 71 at 0.1.
            time += dropIntervalTime;

            yield return new WaitForSeconds(dropIntervalTime);
        }
    }

    private IEnumerator MoveDown(GameObject item, int dropNumber)
    {
        float lerpVal = 0;
        // lerpVal rises by playerMoveSpeed*0.3 per second. At speed 2 that is 0.6 per second, so
        // the fall lasts about 1.7 seconds.
        while (lerpVal <= 1f)
        {
            // A destroyed piece ends the slide early, and the sound after the loop plays in both
            // cases.
            if(item == null)
            {
                break;
            }
            item.transform.position = Vector3.Lerp(startPos[dropNumber].position, dropPos[dropNumber].position, lerpVal);
            lerpVal += Time.deltaTime * GameManager.playerMoveSpeed * 0.3f;
            yield return null;
        }
        SoundManager.Instance.FlipCardSound();
    }
}
