/*
 * Drives an enemy that walks on the NavMesh toward its target, hedef, and strikes it on a cooldown
 * once close. Touching a trigger on a Turret- or Player-tagged object makes that object hedef, and
 * leaving the trigger clears it, after which Update falls back to ship. Damage arrives by message,
 * and the object is destroyed once health drops below 1.
 */
using UnityEngine;
using UnityEngine.AI;

public class Enemy : MonoBehaviour
{
    public int health = 100;
    public int attackDamage = 50;
    public float attackSpeed = 1f;
    public float moveSpeed = 20f;
    public float attackRange = 2f;
    public GameObject hedef;
    public GameObject robot;
    public GameObject ship;
    public GameObject[] turrets;
    NavMeshAgent navMeshAgent;
    Animator anim;
    float attackTime;

    void Start()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();

        anim = GetComponent<Animator>();

        turrets = GameObject.FindGameObjectsWithTag("Turret");
    }

    void Update()
    {
        // A null hedef is only replaced here, so movement and attacks resume on the next frame.
        if(hedef == null)
        {
            hedef = ship;
        }else
        {
            navMeshAgent.isStopped = false;
            navMeshAgent.SetDestination(hedef.transform.position);
            Attack();
        }
        
        if(!navMeshAgent.isStopped)
        {
            anim.SetBool("Walk", true);
        }else
        {
            anim.SetBool("Walk", false);
        }
    }
    void Attack()
    {
        if(hedef == ship)
        {
            // The ship gets a larger reach: with attackRange 2 the enemy stops within 4 units of
            // the ship but within 3 units of other targets.
            if(Vector3.Distance(transform.position, hedef.transform.position) < 2f + attackRange)
            {
                navMeshAgent.isStopped = true;

                if(Time.time > attackTime)
                {
                    // The cooldown is the reciprocal of attackSpeed, so 1 gives one hit per second
                    // and 0.5 gives one every two seconds.
                    attackTime = 1 / attackSpeed + Time.time;
                    // SendMessage calls any Damage(int) method on the target's object, such as
                    // those on Ship, Robot and Enemy.
                    hedef.SendMessage("Damage", attackDamage);
                    anim.SetTrigger("Smash");
                }
            }   
        }
        else
        {
            if(Vector3.Distance(transform.position, hedef.transform.position) < 1f + attackRange)
            {
                navMeshAgent.isStopped = true;

                if(Time.time > attackTime)
                {
                    attackTime = 1 / attackSpeed + Time.time;
                    hedef.SendMessage("Damage", attackDamage);
                    anim.SetTrigger("Smash");
                }
            }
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
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Turret" || other.gameObject.tag == "Player")
        {
            hedef = other.gameObject;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if(other.gameObject.tag == "Turret" || other.gameObject.tag == "Player")
        {
            hedef = null;
        }
    }
}
