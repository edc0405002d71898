/*
 * Places the robot and ship at named spawn points. On each physics step it checks a timer, and
 * when the timer runs out it releases a growing wave of enemies at random EnemySpawn-tagged
 * points, handing each enemy the spawned robot and ship.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public int power = 1;
    public int level = 1;
    public GameObject robot;
    public GameObject ship;
    public GameObject enemy;
    GameObject shipSpawnPoint;
    GameObject robotSpawnPoint;
    GameObject[] enemySpawnPoint;
    public float enemySpawnTime;
    public float enemySpawnTimeScale = 30f;
    void Start()
    {
        shipSpawnPoint = GameObject.Find("ShipSpawnPoint");
        robotSpawnPoint = GameObject.Find("RobotSpawnPoint");
        enemySpawnPoint = GameObject.FindGameObjectsWithTag("EnemySpawn");
        // robot and ship are overwritten with the spawned copies, and these copies are the ones
        // that enemies receive.
        robot = Instantiate(robot, robotSpawnPoint.transform.position, Quaternion.identity);
        ship = Instantiate(ship, shipSpawnPoint.transform.position, Quaternion.identity);
    }

    private void FixedUpdate()
    {
        EnemySpawn();
    }

    void EnemySpawn()
    {

        // enemySpawnTime starts at 0, so the first wave comes on the first physics step.
        if(enemySpawnTime < Time.time)
        {
            enemySpawnTime = Time.time + enemySpawnTimeScale;

            // Spawns level enemies per wave, which means 1, then 2, and so on, with
            // enemySpawnTimeScale seconds (30 by default) between waves.
            for(int i = 1; i < level + 1; i++)
            {
                GameObject _enemy = Instantiate(enemy, enemySpawnPoint[Random.Range(0,enemySpawnPoint.Length)].transform.position, Quaternion.identity);
                _enemy.GetComponent<Enemy>().robot = robot;
                _enemy.GetComponent<Enemy>().ship = ship;
            }
            level++;
        }
    }
}
