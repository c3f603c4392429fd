/*
 * Marker that scrolls left at GameManager.playerMoveSpeed. It plays the barricade-pass sound when
 * the player touches it and is destroyed at the EndLine.
 */
using UnityEngine;

public class LevelFlag : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector2.left * GameManager.playerMoveSpeed * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.CompareTag("Player"))
        {
            SoundManager.Instance.BarricadePassSound();
        }
        if(coll.CompareTag("EndLine"))
        {
            Destroy(this.gameObject);
        }
    }
}
