/*
 * A projectile that destroys itself ten seconds after Start or on its first collision, passing its
 * damage to the object it hits only when that object is tagged Enemy.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public int damage;
    public float liveTime;

    private void Start()
    {
        liveTime = Time.time + 10;
    }

    private void Update()
    {
        if(Time.time > liveTime)
        {
            Destroy(gameObject);
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Enemy")
        {
            collision.gameObject.SendMessage("Damage", damage);
            Destroy(gameObject);
        }else
        {
            Destroy(gameObject);
        }
    }
}
