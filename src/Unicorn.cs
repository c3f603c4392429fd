/*
 * Knocks back, by knockbackAmount, any touching Enemy not already flagged eattenInstantly.
 */
using UnityEngine;

public class Unicorn : MonoBehaviour
{
    public float knockbackAmount = 20.0f;

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.GetComponent<Enemy>() != null && !coll.GetComponent<Enemy>().eattenInstantly)
        {
            coll.GetComponent<Enemy>().ExcuteDamagedAndKnockback(knockbackAmount, transform, true);
        }

    }
}
