/*
 * Projectile that travels along its local x-axis at moveSpeed. It deals 20 damage with knockback
 * to the first Enemy it touches and disappears then, or on reaching the EndLine.
 */
using UnityEngine;

public class ThirdEye : MonoBehaviour
{
    public float moveSpeed = 15f;

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector2.right * moveSpeed * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.GetComponent<Enemy>() != null)
        {
            coll.GetComponent<Enemy>().ExcuteDamagedAndKnockback(20f, this.transform, true);
            Destroy(this.gameObject);
        }
        if (coll.CompareTag("EndLine"))
        {
            Destroy(this.gameObject);
        }
    }
}
