// The host's part: lays out the scene in code and runs it on the stand-in engine.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public static class Program
{
    public static GameManager BuildScene()
    {
        // Engine.Clear empties the scene, input and clock, so each call starts from nothing; the
        // tests rely on this to begin fresh.
        Engine.Clear();
        // Bullet, robot, ship and enemy are made as prefabs, outside the scene, so they neither
        // run nor are found until copies are put in the scene.
        var bullet = new GameObject("Bullet", true);
        bullet.AddComponent<Bullet>();
        bullet.AddComponent<Collider>().radius = 0.2f;
        var robot = new GameObject("Robot", true) { tag = "Player" };
        var r = robot.AddComponent<Robot>();
        (r.radar, r.weapon, r.bulletRb) = (robot.AddComponent<Rigidbody>(), robot.transform, bullet.AddComponent<Rigidbody>());
        robot.AddComponent<Animator>();
        // A trigger, so that the robot's own bullets pass through it.
        robot.AddComponent<Collider>().isTrigger = true;
        var ship = new GameObject("Ship", true);
        ship.AddComponent<Ship>();
        ship.AddComponent<Collider>().radius = 2;
        var enemy = new GameObject("Enemy", true) { tag = "Enemy" };
        enemy.AddComponent<Enemy>();
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<Animator>();
        enemy.AddComponent<Collider>();
        // A second, larger trigger on the enemy: overlaps within 5 plus the other radius reach its
        // scripts as OnTriggerEnter and OnTriggerExit. Its two colliders never meet each other,
        // since Physics skips pairs on one object.
        var sight = enemy.AddComponent<Collider>();
        (sight.radius, sight.isTrigger) = (5, true);

        new GameObject("ShipSpawnPoint");
        new GameObject("RobotSpawnPoint").transform.position = new Vector3(14, 0, 0);
        new GameObject("EnemySpawn") { tag = "EnemySpawn" }.transform.position = new Vector3(-30, 0, 10);
        new GameObject("EnemySpawn") { tag = "EnemySpawn" }.transform.position = new Vector3(-30, 0, -10);
        var camera = new GameObject("Camera").AddComponent<CameraController>();
        camera.transform.position = camera.offset = new Vector3(0, 10, -10);
        var manager = new GameObject("GameManager").AddComponent<GameManager>();
        (manager.robot, manager.ship, manager.enemy) = (robot, ship, enemy);
        return manager;
    }

    /// <summary>
    /// Only the scene is searched, so the enemy prefab and destroyed enemies are left out.
    /// </summary>
    public static Enemy[] Enemies() => GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<Enemy>()).ToArray();

    public static void Main(string[] args)
    {
        var m = BuildScene();
        // Runs as many seconds as the first argument gives, or 65; a non-numeric argument makes
        // int.Parse throw.
        for (var second = 1; second <= (args.Length > 0 ? int.Parse(args[0]) : 65); second++)
        {
            // The player holds left in the first second and turns the scroll wheel in the second.
            Input.axes["Horizontal"] = second == 1 ? -1 : 0;
            Input.axes["Mouse ScrollWheel"] = second == 2 ? 1 : 0;
            Engine.Run(1);
            // A destroyed object keeps its components, and the engine's == makes them equal null,
            // which the print shows as destroyed.
            var (robot, ship) = (m.robot.GetComponent<Robot>(), m.ship.GetComponent<Ship>());
            Console.WriteLine($"{second}s wave {m.level - 1} | ship {(ship == null ? "destroyed" : ship.currentHealth)}"
                + $" | robot {(robot == null ? "destroyed" : $"{robot.health} at {robot.transform.position} facing {robot.transform.forward}")}"
                + $" | camera {GameObject.Find("Camera").transform.position} | bullets {Engine.scene.Count(g => g.name == "Bullet")}"
                + $" | enemies {string.Join(", ", Enemies().Select(e => $"{e.health} -> {e.hedef?.name}"))}");
        }
    }
}
