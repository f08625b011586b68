/*
 * Clears the static Host and sets ResourseSystem's static totals before building the scene anew,
 * once per test, since xUnit makes a new instance of the class for each test. The tests then feed
 * Scene.Do's commands. They turn to Host directly where a key must stay held or the frame time
 * must change. Afterwards they read back live objects, HUD texts, the player's sprite and the
 * resource totals.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static and shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the start's scene and drives it with the start's commands.
public class GameTests
{
    readonly Scene scene;

    public GameTests()
    {
        Host.Clear();
        // These totals are static and outlive a test, so each test starts with 2500 of everything
        // and no income.
        ResourseSystem.Energy = ResourseSystem.Matter = ResourseSystem.Stone = ResourseSystem.Crytals = 2500;
        ResourseSystem.EnergyCount = ResourseSystem.MatterCount = ResourseSystem.StoneCount = ResourseSystem.CrytalsCount = 0;
        scene = Scene.Build();
    }

    void Do(params string[] commands)
    {
        foreach (var command in commands) Assert.True(scene.Do(command), command);
    }

    // The mouse over a world point this far from the player, at the starting zoom.
    static string Aim(float x, float y) => $"mouse {960 + 108 * x} {540 + 108 * y}";

    static GameObject[] Tagged(string tag) => Host.Live.Where(o => o.tag == tag).ToArray();

    /// <summary>
    /// Single throws unless exactly one live object has the name.
    /// </summary>
    static string Text(string name) => Host.Live.Single(o => o.name == name).GetComponent<Text>().text;

    static GameObject Place(GameObject prefab, float x, float y) => Object.Instantiate(prefab, new Vector3(x, y, -1), Quaternion.identity);

    string Sprite() => scene.Player.GetComponent<SpriteRenderer>().sprite.name;

    static void Near(float x, float y, Vector3 at)
    {
        Assert.Equal(x, at.x, 0.05);
        Assert.Equal(y, at.y, 0.05);
    }

    static (int, int, int, int) Resources() => (ResourseSystem.Energy, ResourseSystem.Matter, ResourseSystem.Stone, ResourseSystem.Crytals);

    [Fact]
    public void StartPlacesStonesOutsideTheCentreAndShowsResourcesEachSecond()
    {
        // Two 0.02 frames, so every Start has run before the stones are counted.
        Do("wait 0.04");
        var stones = Tagged("Stone").Select(s => s.transform.position).ToArray();
        Assert.Equal(100, stones.Length);
        Assert.All(stones, p => Assert.True(System.Math.Abs(p.x) > 20 || System.Math.Abs(p.y) > 20));
        Assert.Contains(stones, p => System.Math.Abs(p.x) <= 20 && p.y > 20);
        Assert.Contains(stones, p => p.x < -20 && System.Math.Abs(p.y) <= 20);
        Assert.Equal("Energy: 2500+0", Text("Energy"));
        Assert.Equal("Matter: 2500+0", Text("Matter"));
        Assert.Equal("Stone: 2500", Text("Stone"));
        Assert.Equal("Crytals: 2500", Text("Crystals"));
        // Set directly, without building a generator. One second later it has been added once to
        // the total and shows after the plus sign.
        ResourseSystem.EnergyCount = 10;
        Do("wait 1");
        Assert.Equal("Energy: 2510+10", Text("Energy"));
    }

    [Fact]
    public void PlayerWalksTenUnitsASecondFacingTheMouse()
    {
        // After one second of D with UpArrow, the player is 10 units along each axis. The Gun,
        // made 1.5 above, has turned with the player toward the mouse on its right, which gives
        // (11.5, 10).
        Do(Aim(5, 0), "hold D,UpArrow 1");
        Near(10, 10, scene.Player.transform.position);
        Near(11.5f, 10, Host.Live.Single(o => o.name == "Gun").transform.position);
    }

    [Fact]
    public void CameraFollowsThePlayerAndZooms()
    {
        Do("hold A 0.5", "hold Minus 1");
        Near(-5, 0, Camera.main.transform.position);
        Assert.Equal(50, Camera.main.orthographicSize);
        Do("hold Equals 1");
        Assert.Equal(10, Camera.main.orthographicSize);
    }

    [Fact]
    public void HoldingTheButtonFiresAboutEveryFifthOfASecondForOneEnergyEach()
    {
        Do(Aim(5, 0));
        // Held through Host with no release, so the shooting sprite is still up when checked; the
        // 5 energy spent mean five shots in 1.1 seconds.
        Host.Hold(KeyCode.Mouse0);
        Host.Run(1.1f);
        Assert.Equal("shooting", Sprite());
        Assert.Equal(2495, ResourseSystem.Energy);
        // Zero held frames, then the release frame, which puts the idle sprite back.
        Do("hold Mouse0 0");
        Assert.Equal("idle", Sprite());
    }

    [Fact]
    public void BulletFliesToTheGroundUnderTheMouseAndIsGoneThere()
    {
        Do(Aim(8, 0), "hold Mouse0 0.22");
        var bullet = Tagged("Bullet").Single();
        // The mouse ray from the camera at z -40 stops on the ground collider's plane at z 0.
        Assert.Equal(new Vector3(8, 0, 0), bullet.GetComponent<BulletController>().Destination);
        Do("wait 0.1");
        Assert.Empty(Tagged("Bullet"));
    }

    [Fact]
    public void BulletCrossingAStoneMinesIt()
    {
        // Placed on the bullet's path from the player to (8, 0).
        var stone = Place(scene.Stone, 4, 0);
        Do(Aim(8, 0), "hold Mouse0 0.22", "wait 0.04");
        Assert.Equal(2510, ResourseSystem.Stone);
        Assert.DoesNotContain(stone, Host.Live);
        Assert.Empty(Tagged("Bullet"));
    }

    [Fact]
    public void AnEnemySpawnsEveryThreeSecondsOutsideTheCentreAndChasesThePlayer()
    {
        Do("wait 2.9");
        Assert.Empty(Tagged("Enemies"));
        Do("wait 0.2");
        var enemy = Tagged("Enemies").Single();
        Vector3 start = enemy.transform.position;
        Assert.True(System.Math.Abs(start.x) > 20 || System.Math.Abs(start.y) > 20);
        Do("wait 1");
        Vector3 at = enemy.transform.position;
        float distance = (float)System.Math.Sqrt(at.x * at.x + at.y * at.y);
        Assert.Equal(System.Math.Sqrt(start.x * start.x + start.y * start.y) - 3, distance, 0.05);
        Near(at.x * (1 - 1.5f / distance), at.y * (1 - 1.5f / distance), enemy.GetComponent<AIController>().canvas.transform.position);
        Do("wait 3");
        Assert.Equal(2, Tagged("Enemies").Length);
    }

    [Fact]
    public void BulletsLowerAnEnemysBarAndKillItForTenCrystals()
    {
        var enemy = Place(scene.Enemy, 16, 0);
        var ai = enemy.GetComponent<AIController>();
        Do("hold Minus 0.02", "mouse 1824 540", "hold Mouse0 0.22", "wait 0.2");
        Assert.Equal(0.9, ai.Bar.fillAmount, 0.001);
        Assert.Equal(1, ai.canvas.transform.position.z);
        Do("hold Mouse0 2.42", "wait 0.1");
        Assert.DoesNotContain(enemy, Host.Live);
        Assert.Equal(2510, ResourseSystem.Crytals);
    }

    [Fact]
    public void TouchingAnEnemyDrainsHpUntilTheGameIsLost()
    {
        // At 1.5 apart, the two radius-1 solid circles overlap, so the contact repeats on every
        // physics step.
        Place(scene.Enemy, 1.5f, 0);
        Do("wait 1");
        // [4..^1] drops the first four characters and the last one of the HP text, leaving its
        // number.
        Assert.Equal(90, float.Parse(Text("HP")[4..^1]), 0.01);
        Do("wait 9.1");
        Assert.Equal("Ехх, на жаль ви програли(", Text("Warning"));
        Assert.DoesNotContain(scene.Player, Host.Live);
    }

    [Fact]
    public void NumberKeysPickABuildingAndSpaceBuildsItIfResourcesAllow()
    {
        Do("hold Alpha1 0");
        Assert.Equal("factory", Sprite());
        Do("hold Alpha1 0");
        Assert.Equal("idle", Sprite());
        // D for 0.1 seconds at 10 units a second puts the player at x 1, where the factory is then
        // built for 25 energy and 50 matter.
        Do("hold D 0.1", "hold Alpha1 0", "hold Space 0");
        Near(1, 0, Tagged("Factory").Single().transform.position);
        Assert.Equal((2475, 2450, 2500, 2500), Resources());
        Assert.Equal("idle", Sprite());
        ResourseSystem.Matter = 99;
        Do("hold Alpha3 0", "hold Space 0");
        Assert.Equal("Недостатньо ресурсів для зведення Турелі", Text("Warning"));
        Assert.Empty(Tagged("Tower"));
        Assert.Equal((2475, 99, 2500, 2500), Resources());
        // A key release counts once, whether its frame runs two physics steps or none.
        Host.FrameTime = 0.01f;
        // At 0.01, every other frame has no physics step; at 0.04 below, each frame has two.
        Do("hold Alpha2 0");
        Assert.Equal("generator", Sprite());
        Host.FrameTime = 0.04f;
        Do("hold Alpha1 0");
        Assert.Equal("factory", Sprite());
    }

    [Fact]
    public void XWhileTouchingABuildingDismantlesItForPartOfItsCost()
    {
        Do("hold Alpha2 0", "hold Space 0", "wait 0.04");
        Assert.Equal(10, ResourseSystem.EnergyCount);
        Host.FrameTime = 0.04f;
        Do("hold X 0", "wait 0.04");
        Assert.Empty(Tagged("Generator"));
        Assert.Equal((2480, 2480, 2500, 2495), Resources());
        Assert.Equal(0, ResourseSystem.EnergyCount);
    }

    [Fact]
    public void AGeneratorAddsTenEnergyASecond()
    {
        Do("hold Alpha2 0", "hold Space 0", "wait 1");
        Assert.Equal("Energy: 2470+10", Text("Energy"));
        Do("wait 1");
        Assert.Equal("Energy: 2480+10", Text("Energy"));
    }

    [Fact]
    public void StandingInAFactoryRefinesStoneIntoMatterUntilLeft()
    {
        // After one second in the radius-2 zone, 10 stone has become 10 matter. Walking 5 units
        // right then leaves the centres beyond the 3 that the two circles span, so the next second
        // changes nothing.
        Do("hold Alpha1 0", "hold Space 0", "wait 1");
        Assert.Equal((2475, 2460, 2490, 2500), Resources());
        Do("hold D 0.5", "wait 1");
        Assert.Equal((2475, 2460, 2490, 2500), Resources());
    }

    [Fact]
    public void RefiningStopsUnderTenStone()
    {
        // Fifteen stone allow one refining of 10; the 5 left are under the limit.
        ResourseSystem.Stone = 15;
        Do("hold Alpha1 0", "hold Space 0", "wait 2");
        Assert.Equal((2475, 2460, 5, 2500), Resources());
    }

    // Walks up to the rocket, zooms out once and aims at its middle.
    void AimAtTheRocket() => Do("mouse 960 918", "hold W 1.2", "hold Minus 0.02");

    [Fact]
    public void FivePaidHitsOnTheRocketRepairItAndWin()
    {
        // Each of the five hits takes 500 energy, matter and crystals, on top of 1 energy per
        // shot: 2600 - 2500 - 5 = 95 energy, with stone untouched.
        ResourseSystem.Energy = 2600;
        AimAtTheRocket();
        Do("hold Mouse0 1.1", "wait 0.1");
        Assert.Equal((95, 0, 2500, 0), Resources());
        Assert.Equal("Вітаємо, ви відремонтували свою ракету. Гру пройдено", Text("Warning"));
        Assert.DoesNotContain(scene.Player, Host.Live);
    }

    [Fact]
    public void ARocketHitBelowFiveHundredOfAnyResourcePaysAndFillsNothing()
    {
        ResourseSystem.Matter = 499;
        AimAtTheRocket();
        Do("hold Mouse0 0.22", "wait 0.1");
        // Only 1 energy, the cost of the one shot, is gone; the 499 matter blocks the repair.
        Assert.Equal((2499, 499, 2500, 2500), Resources());
        Assert.Equal(0, Host.Live.Single(o => o.name == "Repair").GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void UnreadableCommandsAreRefused()
    {
        // Too few words, an unknown key, a word where a number belongs, an unknown command and a
        // frame time of zero.
        Assert.False(scene.Do("hold W"));
        Assert.False(scene.Do("hold Q 1"));
        Assert.False(scene.Do("wait soon"));
        Assert.False(scene.Do("fly 1"));
        Assert.False(scene.Do("frame 0"));
    }
}
