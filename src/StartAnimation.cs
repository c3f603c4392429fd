/*
 * Starts a run: it shows the player, refills health and puffs on the GameManager, and slides the
 * player toward a fixed point. It also starts the background scroll and three UI tweens, and one
 * second later calls GameManager.ActivateStartTrigger.
 */
using UnityEngine;
using System.Collections;

public class StartAnimation : MonoBehaviour {
    public EasyTween jailTween;
    public EasyTween healthTween;
    public EasyTween puffTween;
    public BGMove bgMove;

    public GameObject player;

    public GameManager gameManager;

    public void ActivateGameStart()
    {
        player.SetActive( true );
        // Runs before the refills below, so if it changes maxHealth or maxPuffNumber, the refill
        // uses the new values.
        gameManager.ApplyHatCardAbility();

        gameManager.currentHealth = gameManager.maxHealth;
        gameManager.SetHealthText();

        gameManager.currentPuffChargeTime = 0f;
        gameManager.currentPuffNumber = gameManager.maxPuffNumber;
        gameManager.SetPuffNumberText();

        StartCoroutine( PlayerPostionSetting() );
        bgMove.StartScrollingBG();

        jailTween.OpenCloseObjectAnimation();
        healthTween.OpenCloseObjectAnimation();
        puffTween.OpenCloseObjectAnimation();

        Invoke( "ActivateStartTrigger", 1f );
    }

    IEnumerator PlayerPostionSetting()
    {
        Vector3 startPos    = player.transform.position;
        Vector3 destPos     = new Vector3( -5f , 0f , 0f );

        float lerpVal       = 0f;

        // lerpVal grows by 0.75 per second, so the loop lasts about one second. Its last step
        // passes 0.75, so the player stops a little past three quarters of the way to (-5, 0, 0)
        // rather than on it.
        while( lerpVal <= 0.75f )
        {
            lerpVal += Time.deltaTime * 0.75f;

            player.transform.position = Vector3.Lerp( startPos , destPos , lerpVal );

            yield return null;
        }
    }

    void ActivateStartTrigger()
    {
        GameObject.Find( "GameManager" ).GetComponent<GameManager>().ActivateStartTrigger();
    }
}
