/*
 * Moves a pickup box left with the scrolling world. Touching the player adds one to
 * GameManager.getBoxNumber, and touching the end line destroys the box.
 */
using UnityEngine;

public class Box : MonoBehaviour
{
    void Update()
    {
        transform.Translate(Vector2.left * GameManager.playerMoveSpeed * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Player"))
        {
            SoundManager.Instance.SuccessSound();
            GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
            // This counter is what AdsManager later passes to ShowBox as the number of boxes to
            // open.
            gameManager.getBoxNumber++;
            Destroy(this.gameObject);
        }
        if (coll.CompareTag("EndLine"))
        {
            Destroy(this.gameObject);
        }
    }
}
