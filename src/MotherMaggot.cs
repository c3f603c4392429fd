/*
 * Trigger sweeper that clears whatever it touches. Enemy projectiles are hidden. Edibles are
 * passed to player.Eat, then destroyed, or deactivated if pooled. Boxes raise
 * gameManager.getBoxNumber and are destroyed, and hazards and air support are destroyed.
 */
using UnityEngine;

public class MotherMaggot : MonoBehaviour
{
    public Player player;
    public GameManager gameManager;

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("EnemyProjectile"))
        {
            coll.gameObject.SetActive(false);
        }
        if(coll.CompareTag("Edible"))
        {
            Edible item = coll.GetComponent<Edible>();
            player.Eat(item);
            Destroy(coll.gameObject);
        }
        if(coll.CompareTag("Box"))
        {
            gameManager.getBoxNumber++;
            Destroy(coll.gameObject);
        }
        // Pooled edibles carry their own tag so they are deactivated for reuse instead of
        // destroyed.
        if (coll.CompareTag("ObjectPoolEdible"))
        {
            Edible item = coll.GetComponent<Edible>();
            player.Eat(item);
            coll.gameObject.SetActive(false);
        }
        if (coll.CompareTag("Hazard"))
        {
            Destroy(coll.gameObject);
        }
        if (coll.CompareTag("AirSupport"))
        {
            Destroy(coll.gameObject);
        }
    }

    public void DisableObject()
    {
        // GameManager is told the boost has ended before this object hides itself.
        gameManager.MotherMaggotBoostEnd();
        gameObject.SetActive(false);
    }
}
