/*
 * Builds the example scene with Program.BuildScene, advances it with Engine.Run and checks what
 * the scripts leave behind: enemy waves, walking, smashing and targeting, robot turning, moving,
 * shooting and dying, bullet lifetime, ship regeneration and death, and the camera. Run(t) steps
 * round(t / 0.02) frames, and a destroyed object only equals null once the frame that destroyed it
 * has ended.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// One class: the stand-in engine is static.
public class GameTests
{
    // The example's scene after two frames: the first wave is out.
    static GameManager Begin()
    {
        var manager = Program.BuildScene();
        // Two frames: the first only calls Start, the second is the first with FixedUpdate and
        // collisions.
        Engine.Run(0.04f);
        return manager;
    }

    [Fact]
    public void WavesPlaceRobotAndShipAndGrowByOne()
    {
        var manager = Begin();
        Assert.Equal(GameObject.Find("RobotSpawnPoint").transform.position, manager.robot.transform.position);
        Assert.Contains(manager.ship, Engine.scene);
        var first = Program.Enemies();
        // 1502 frames, after which exactly one further wave is expected, one enemy larger than the
        // first.
        Engine.Run(30.04f);
        var waves = new[] { first, Program.Enemies().Except(first).ToArray() };
        Assert.Equal(new[] { 1, 2 }, waves.Select(w => w.Length));
        Assert.All(waves[1], e => Assert.Contains(GameObject.FindGameObjectsWithTag("EnemySpawn"), s => Vector3.Distance(s.transform.position, e.transform.position) < 0.1f));
        Assert.All(waves.SelectMany(w => w), e => Assert.True(e.robot == manager.robot && e.ship == manager.ship));
    }

    [Fact]
    public void EnemyWalksToShipSmashesItAndTargetsRobotInTrigger()
    {
        var manager = Begin();
        var ship = manager.ship.GetComponent<Ship>();
        (ship.currentHealth, ship.regenHealtTimeScale) = (1000, 1000);
        var enemy = Program.Enemies()[0];
        var animator = enemy.GetComponent<Animator>().parameters;
        // From x = -10 at speed 3.5 the enemy covers about 6 units in under two seconds, so it has
        // stopped well before the three-second check.
        enemy.transform.position = new Vector3(-10, 0, 0);
        Engine.Run(1);
        Assert.Equal(1, animator["Walk"]);
        Engine.Run(2);
        Assert.Equal(0, animator["Walk"]);
        Assert.InRange(enemy.transform.position.x, -4, -3.9f);
        var (smashes, health) = (animator["Smash"], ship.currentHealth);
        Engine.Run(5);
        smashes = animator["Smash"] - smashes;
        // Five seconds hold four or five smashes depending on phase; five smashes, for example,
        // take 250 health.
        Assert.True(smashes is 4 or 5 && ship.currentHealth == health - 50 * smashes);

        // Three units away lies inside the enemy's radius-5 sight trigger, so one frame of physics
        // reports the overlap.
        manager.robot.transform.position = enemy.transform.position - new Vector3(3, 0, 0);
        Engine.Run(0.02f);
        Assert.True(enemy.hedef == manager.robot);
        manager.robot.transform.position = new Vector3(100, 0, 100);
        Engine.Run(0.04f);
        Assert.True(enemy.hedef == manager.ship);

        // Enemies start at 100 health, so 99 leaves one point and the last point destroys it.
        enemy.Damage(99);
        Engine.Run(0.02f);
        Assert.False(enemy == null);
        enemy.Damage(1);
        Engine.Run(0.02f);
        Assert.True(enemy == null);
    }

    [Fact]
    public void RobotMovesFacesInputShootsEnemiesOnItsLeftAndDies()
    {
        var robot = Begin().robot.GetComponent<Robot>();
        var enemy = Program.Enemies()[0];
        enemy.GetComponent<NavMeshAgent>().speed = 0;
        Input.axes["Horizontal"] = 1;
        Engine.Run(1);
        Assert.True(robot.radar.angularVelocity.y > 0);
        Input.axes["Horizontal"] = 0;
        enemy.transform.position = new Vector3(44, 0, 0);
        Engine.Run(1);
        Assert.Equal(34, robot.transform.position.x, 2);
        Assert.Equal(new Vector3(1, 0, 0), robot.transform.forward);
        Assert.Equal(100, enemy.health);

        // For a robot facing +x, +z is its left side.
        enemy.transform.position = new Vector3(24, 0, 5);
        Engine.Run(1);
        Assert.Equal(50, enemy.health);
        Engine.Run(2);
        Assert.True(enemy == null);
        robot.Damage(100);
        Engine.Run(0.02f);
        Assert.True(robot == null);
    }

    [Fact]
    public void BulletIsGoneOnAnyHitOrTenSecondsAfterStart()
    {
        var manager = Begin();
        var bulletRb = manager.robot.GetComponent<Robot>().bulletRb;
        var shot = Object.Instantiate(bulletRb, new Vector3(0, 0, 10), Quaternion.identity);
        (shot.velocity, shot.GetComponent<Bullet>().damage) = (new Vector3(0, 0, -30), 1000);
        // With no velocity and y = 50, this copy touches no collider, so only its lifetime removes
        // it: present at 9.9 s, gone by 10.1 s.
        var idle = Object.Instantiate(bulletRb, new Vector3(0, 50, 0), Quaternion.identity);
        Engine.Run(0.5f);
        Assert.True(shot == null && manager.ship != null);
        Engine.Run(9.4f);
        Assert.False(idle == null);
        Engine.Run(0.2f);
        Assert.True(idle == null);
    }

    [Fact]
    public void ShipRegainsTwentyASecondAndDies()
    {
        var ship = Begin().ship.GetComponent<Ship>();
        var health = ship.currentHealth;
        Engine.Run(5);
        // Twenty a second over five seconds gives 100, or 80 when one gain falls outside the
        // window.
        Assert.Contains(ship.currentHealth - health, new[] { 80f, 100f });
        ship.maxHealth = ship.currentHealth;
        Engine.Run(1);
        Assert.Equal(ship.maxHealth, ship.currentHealth);

        ship.Damage((int)ship.currentHealth);
        Engine.Run(0.02f);
        Assert.True(ship == null);
    }

    [Fact]
    public void CameraFindsPlayerEasesToOffsetAndScrollRaisesIt()
    {
        var manager = Begin();
        var camera = GameObject.Find("Camera").GetComponent<CameraController>();
        // Robot at (14, 0, 0) plus offset (0, 10, -10) gives (14, 10, -10).
        var goal = manager.robot.transform.position + camera.offset;
        Assert.True(camera.target == manager.robot.transform);
        Engine.Run(3);
        Assert.Equal(0, Vector3.Distance(camera.transform.position, goal), 2);
        Assert.Equal(0, Vector3.Distance(camera.transform.forward, camera.offset.normalized * -1), 2);
        Input.axes["Mouse ScrollWheel"] = 1;
        Engine.Run(0.02f);
        // One frame of scroll 1 raises the camera by scrollSpeed × 0.02.
        Assert.Equal(goal.y + camera.scrollSpeed * Time.deltaTime, camera.transform.position.y, 3);
    }
}
