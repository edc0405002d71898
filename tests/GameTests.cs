using System.Linq;
using UnityEngine;
using Xunit;

// One class: the stand-in engine is static.
public class GameTests
{
    // The example's scene after two frames: the first wave is out.
    static GameManager Begin()
    {
        var manager = Program.BuildScene();
        Engine.Run(0.04f);
        return manager;
    }

    [Fact]
    public void WavesPlaceRobotAndShipAndGrowByOne()
    {
        var manager = Begin();
        Assert.Equal(GameObject.Find("RobotSpawnPoint").transform.position, manager.robot.transform.position);
        Assert.Equal(GameObject.Find("ShipSpawnPoint").transform.position, manager.ship.transform.position);
        void AtSpawnWithLiveRobotAndShip(Enemy e)
        {
            Assert.True(e.robot == manager.robot && e.ship == manager.ship && GameObject.FindGameObjectWithTag("Player") == e.robot);
            Assert.Contains(GameObject.FindGameObjectsWithTag("EnemySpawn"), s => Vector3.Distance(s.transform.position, e.transform.position) < 0.1f);
        }
        var first = Program.Enemies();
        AtSpawnWithLiveRobotAndShip(Assert.Single(first));
        Engine.Run(30.04f);
        var second = Program.Enemies().Except(first).ToArray();
        Assert.Equal(2, second.Length);
        Assert.All(second, AtSpawnWithLiveRobotAndShip);
    }

    [Fact]
    public void EnemyWalksToShipSmashesItAndTargetsRobotInTrigger()
    {
        var manager = Begin();
        var ship = manager.ship.GetComponent<Ship>();
        (ship.currentHealth, ship.regenHealtTimeScale) = (1000, 1000);
        var enemy = Program.Enemies()[0];
        var animator = enemy.GetComponent<Animator>();
        manager.robot.transform.position = new Vector3(100, 0, 100);
        enemy.transform.position = new Vector3(-10, 0, 0);
        Engine.Run(1);
        Assert.True(animator.bools["Walk"]);
        Engine.Run(2);
        Assert.False(animator.bools["Walk"]);
        Assert.InRange(enemy.transform.position.x, -4, -3.9f);
        var (smashes, health) = (animator.triggers["Smash"], ship.currentHealth);
        Engine.Run(5);
        Assert.InRange(animator.triggers["Smash"] - smashes, 4, 5);
        Assert.Equal(health - 50 * (animator.triggers["Smash"] - smashes), ship.currentHealth);

        manager.robot.transform.position = enemy.transform.position - new Vector3(3, 0, 0);
        Engine.Run(0.02f);
        Assert.True(enemy.hedef == manager.robot);
        manager.robot.transform.position = new Vector3(100, 0, 100);
        Engine.Run(0.04f);
        Assert.True(enemy.hedef == manager.ship);

        enemy.Damage(99);
        Engine.Run(0.02f);
        Assert.False(enemy == null);
        enemy.Damage(1);
        Engine.Run(0.02f);
        Assert.True(enemy == null);
    }

    [Fact]
    public void RobotMovesFacesInputKeepsHeadingAndDies()
    {
        var robot = Begin().robot.GetComponent<Robot>();
        robot.transform.position = new Vector3(100, 0, 100);
        Input.axes["Horizontal"] = 1;
        Engine.Run(1);
        Assert.True(robot.radar.angularVelocity.y > 0);
        Input.axes["Horizontal"] = 0;
        Engine.Run(0.5f);
        Assert.Equal(120, robot.transform.position.x, 2);
        Assert.Equal(new Vector3(1, 0, 0), robot.transform.forward);

        robot.Damage(99);
        Engine.Run(0.02f);
        Assert.False(robot == null);
        robot.Damage(1);
        Engine.Run(0.02f);
        Assert.True(robot == null);
    }

    [Fact]
    public void ShipRegainsTwentyASecondAndDies()
    {
        var ship = Begin().ship.GetComponent<Ship>();
        var health = ship.currentHealth;
        Engine.Run(5);
        Assert.Contains(ship.currentHealth - health, new[] { 80f, 100f });

        ship.Damage((int)ship.currentHealth - 1);
        Engine.Run(0.02f);
        Assert.False(ship == null);
        ship.Damage((int)ship.currentHealth);
        Engine.Run(0.02f);
        Assert.True(ship == null);
    }

    [Fact]
    public void CameraFindsPlayerEasesToOffsetAndScrollRaisesIt()
    {
        var manager = Begin();
        var camera = GameObject.Find("Camera").GetComponent<CameraController>();
        var goal = manager.robot.transform.position + camera.offset;
        Assert.True(camera.target == manager.robot.transform);
        Assert.InRange(Vector3.Distance(camera.transform.position, goal), 0.1f, 4);
        Engine.Run(3);
        Assert.Equal(0, Vector3.Distance(camera.transform.position, goal), 2);
        Assert.Equal(0, Vector3.Distance(camera.transform.forward, -camera.offset.normalized), 2);
        Input.axes["Mouse ScrollWheel"] = 1;
        Engine.Run(0.02f);
        Assert.Equal(goal.y + camera.scrollSpeed * Time.deltaTime, camera.transform.position.y, 3);
    }
}
