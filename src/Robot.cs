/*
 * Controls the player robot. FixedUpdate moves and turns it from the Horizontal and Vertical axes
 * and spins the radar, while Update locks onto an enemy and fires bullets at it on a cooldown. An
 * enemy only qualifies while its x is below the robot's and it lies within 14 units.
 */
using UnityEngine;

public class Robot : MonoBehaviour
{
    public int health = 100;
    public int attackDamage = 50;
    public float attackSpeed = 0.5f;
    public float panSpeed = 20f;
    Rigidbody rb;
    Vector3 movementVector;
    Animator anim;
    float attackTime;
    public Rigidbody bulletRb;
    public Rigidbody radar;
    GameObject[] enemies;
    public Transform weapon;
    public GameObject focusEnemy;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        FindEnemy();

        WeaponFire();
    }

    void FixedUpdate()
    {
        radar.AddTorque(Vector3.up * 10,ForceMode.Acceleration);
        movementVector = new Vector3(Input.GetAxis("Horizontal"),0, Input.GetAxis("Vertical")) * panSpeed * Time.fixedDeltaTime;
        // MovePosition adds the scaled input to the current position, which gives a speed of
        // panSpeed units per second at full input.
        rb.MovePosition(movementVector + transform.position);

        if (Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0)
        {
            // Faces the raw input direction only while there is input, so the robot keeps its last
            // heading when idle.
            transform.LookAt(new Vector3(Input.GetAxisRaw("Horizontal"), 0f, Input.GetAxisRaw("Vertical")) + transform.position);
        }
    }
    public void Damage(int _damage)
    {
        health -= _damage;
        if(health < 1)
        {
            Dead();
        }
    }
    void Dead()
    {
        Destroy(gameObject);
    }
    void WeaponFire()
    {
        if (focusEnemy != null)
        {
            if (focusEnemy.transform.position.x < transform.position.x && Vector3.Distance(focusEnemy.transform.position, transform.position) < 14f)
            {
                weapon.LookAt(focusEnemy.transform.position);
                if (Time.time > attackTime)
                {
                    // With attackSpeed 0.5, the cooldown is 1 / 0.5 = 2 seconds between shots.
                    attackTime = 1 / attackSpeed + Time.time;
                    Rigidbody bullet = Instantiate(bulletRb, weapon.position, Quaternion.identity);
                    bullet.velocity = weapon.forward * 30f;
                    // The bullet carries attackDamage and passes it on to any Enemy-tagged object
                    // it hits.
                    bullet.GetComponent<Bullet>().damage = attackDamage;
                }
            }
        }

    }
    void FindEnemy()
    {
        if (focusEnemy == null)
        {
            if (GameObject.FindGameObjectsWithTag("Enemy") != null)
            {
                enemies = GameObject.FindGameObjectsWithTag("Enemy");
                // Keeps the last qualifying enemy in array order. focusEnemy stays set until that
                // object is destroyed, even after it leaves range.
                for (int i = 0; i < enemies.Length; i++)
                {
                    if(enemies[i].transform.position.x < transform.position.x && Vector3.Distance(enemies[i].transform.position, transform.position) < 14f)
                    {
                        focusEnemy = enemies[i];
                    }
                }
            }
        }
    }
}
