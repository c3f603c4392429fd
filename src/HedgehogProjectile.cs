/*
 * Projectile that flies along its own tilted x-axis at moveSpeed. It damages the first Enemy it
 * touches and then removes itself; it is also removed on reaching the EndLine, or after 20
 * seconds.
 */
using UnityEngine;

public class HedgehogProjectile : MonoBehaviour
{
    public float moveSpeed = 20f;
    public float rotateAmount = 65f;

    void Start()
    {
        // Random tilt between -rotateAmount and +rotateAmount degrees around z. With 65 the shot
        // leaves anywhere in a 130-degree fan.
        transform.rotation = Quaternion.Euler(0,0,Random.Range(-rotateAmount, rotateAmount));
        Destroy(this.gameObject, 20f);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector2.right * moveSpeed * Time.deltaTime, Space.Self);
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.GetComponent<Enemy>() != null)
        {
            coll.GetComponent<Enemy>().ExcuteDamagedAndKnockback(20f, this.transform, true);
            Destroy(this.gameObject);
        }
        if(coll.CompareTag("EndLine"))
        {
            Destroy(this.gameObject);
        }
    }
}
