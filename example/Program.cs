// The start: does the part of Unity and of the game's scene. It builds the scene in code out of the
// game's scripts, feeds them the keys and the mouse typed as commands, and prints what the screen
// would show. The engine itself is the stand-in in stubs/UnityEngine.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Public so the tests can read the player and clone the inactive Stone and Enemy prefabs with
/// Object.Instantiate.
/// </summary>
public class Scene
{
    public const string Usage = "commands: hold KEYS SECONDS (KeyCode names, comma-separated: W,A,S,D, arrows, Alpha1-3, Space, X, Minus, Equals, Mouse0) | mouse X Y (1920 x 1080) | wait SECONDS | frame SECONDS (frame time; physics steps every 0.02)";

    public GameObject Player, Stone, Enemy;

    static Sprite Art(string name) => new Sprite { name = name };

    static Text Label(string name) => new GameObject(name).AddComponent<Text>();

    /// <summary>
    /// With prefab set, the object starts inactive and so stays out of Host.Live: it runs no
    /// script, touches nothing and is not shown until Instantiate makes an active clone. A radius
    /// of 0 adds no circle at all.
    /// </summary>
    static GameObject Make(string name, string tag, float x, float y, float radius = 0, bool trigger = false, string sprite = null, bool prefab = false)
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.position = new Vector3(x, y, -1);
        if (radius > 0)
        {
            var circle = made.AddComponent<CircleCollider2D>();
            circle.radius = radius;
            circle.isTrigger = trigger;
        }
        if (sprite != null) made.AddComponent<SpriteRenderer>().sprite = Art(sprite);
        made.SetActive(!prefab);
        return made;
    }

    /// <summary>
    /// The offset is in world units above the parent's current position. Transform keeps a child's
    /// offset and turns it with the parent, so a Gun made 1.5 above the player sits at (1.5, 0)
    /// from it once the player faces +x.
    /// </summary>
    static GameObject Child(string name, GameObject parent, float above)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.position = parent.transform.position + new Vector3(0, above, 0);
        return child;
    }

    public static Scene Build()
    {
        var scene = new Scene();
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -40);
        camera.AddComponent<Camera>().orthographicSize = 5;
        // A plain 3D Collider at z 0 is the plane Physics.Raycast hits, so a mouse ray from the
        // camera at z -40 lands on z 0.
        new GameObject("Ground").AddComponent<Collider>();

        var player = scene.Player = Make("Player", "Player", 0, 0, 1, sprite: "idle");
        player.AddComponent<Rigidbody2D>();
        var gun = Child("Gun", player, 1.5f);

        // A trigger, so its contacts send trigger messages rather than OnCollisionStay2D. Bullet
        // points at the prefab itself; Instantiate remaps references to copied objects, so each
        // clone's Bullet points at that clone.
        var bullet = Make("Bullet", "Bullet", 0, 0, 0.25f, true, "bullet", true);
        bullet.AddComponent<BulletController>().Bullet = bullet;
        scene.Stone = Make("Stone", "Stone", 0, 0, 1, sprite: "stone", prefab: true);
        var factory = Make("Factory", "Factory", 0, 0, 1, sprite: "factory", prefab: true);
        // A second circle, a trigger of radius 2, laid over the solid radius-1 one. The player's
        // radius-1 circle touches it while their centres are under 3 apart.
        var zone = factory.AddComponent<CircleCollider2D>();
        zone.radius = 2;
        zone.isTrigger = true;
        var generator = Make("Generator", "Generator", 0, 0, 1, sprite: "generator", prefab: true);
        var tower = Make("Tower", "Tower", 0, 0, 1, sprite: "turret", prefab: true);
        foreach (var building in new[] { factory, generator, tower }) building.AddComponent<NewTAG>();

        var enemy = scene.Enemy = Make("Enemy", "Enemies", 0, 0, 1, sprite: "enemy", prefab: true);
        var health = Child("Health", enemy, 1.5f);
        var ai = enemy.AddComponent<AIController>();
        ai.goal = player.transform;
        ai.speed = 3;
        ai.fill = 1;
        ai.obj = enemy;
        ai.canvas = health;
        ai.Bar = health.AddComponent<Image>();

        var controller = player.AddComponent<PlayerController>();
        controller.fill = 1;
        controller.HPtxt = Label("HP");
        var warning = controller.WarTxt = Label("Warning");
        controller.obj = player;
        var shooting = player.AddComponent<Shooting>();
        shooting.Bullet = bullet;
        shooting.Gun = gun;
        shooting.player = player;
        // The idle sprite opens both sprite arrays, so leaving shooting or build mode shows "idle"
        // again.
        var idle = player.GetComponent<SpriteRenderer>().sprite;
        shooting.sprites = new[] { idle, Art("shooting") };
        var builder = player.AddComponent<NewBehaviourScript>();
        // After idle comes one sprite per building, in the order of obj below; in the tests Alpha1
        // shows "factory" and Alpha2 "generator".
        builder.sprites = new[] { idle, Art("factory"), Art("generator"), Art("turret") };
        builder.WarTxt = warning;
        builder.obj = new[] { factory, generator, tower };
        camera.AddComponent<CamMove>().player = player;

        var world = new GameObject("World").AddComponent<CreateOBJ>();
        world.Stone = scene.Stone;
        world.Enemies = enemy;
        var resources = new GameObject("Resources").AddComponent<ResourseSystem>();
        resources.txtE = Label("Energy");
        resources.txtM = Label("Matter");
        resources.txtS = Label("Stone");
        resources.txtC = Label("Crystals");

        var rocket = Make("Rocket", "Untagged", 0, 20, 3, sprite: "rocket");
        var repair = rocket.AddComponent<WallHP_And_Upgrade_System>();
        repair.Bar = Child("Repair", rocket, 1).AddComponent<Image>();
        repair.Bar.fillAmount = 0;
        repair.player = player;
        repair.WarTxt = warning;
        return scene;
    }

    // Runs one command; false when the line cannot be read.
    public bool Do(string line)
    {
        var words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // The keys are held for the time given, then released. One more frame runs so that
            // scripts see the release through GetKeyUp before the released set is cleared. "hold X
            // 0" runs no held frame at all and acts as a single tap.
            if (words.Length == 3 && words[0] == "hold")
            {
                // Enum.Parse throws ArgumentException for a name outside KeyCode, such as Q, and
                // float.Parse throws FormatException for a word; both are caught below and refuse
                // the line.
                var keys = words[1].Split(',').Select(key => System.Enum.Parse<KeyCode>(key)).ToArray();
                float seconds = float.Parse(words[2]);
                Host.Hold(keys);
                Host.Run(seconds);
                Host.Release(keys);
                Host.Run(Host.FrameTime);
            }
            else if (words.Length == 3 && words[0] == "mouse") Host.Mouse(float.Parse(words[1]), float.Parse(words[2]));
            else if (words.Length == 2 && words[0] == "wait") Host.Run(float.Parse(words[1]));
            else if (words.Length == 2 && words[0] == "frame" && float.Parse(words[1]) is var frameTime && frameTime > 0) Host.FrameTime = frameTime;
            else return false;
            return true;
        }
        catch (System.FormatException) { return false; }
        catch (System.ArgumentException) { return false; }
    }

    // The game time, every HUD text, then each object with a sprite or an image inside the camera's view:
    // its name, position, turn about z in degrees, and sprite or fill.
    public string Show()
    {
        var live = Host.Live;
        var lines = new List<string> { $"time {Host.time:F2}" };
        lines.AddRange(live.Select(o => o.GetComponent<Text>()).Where(t => t != null).Select(t => $"{t.gameObject.name}: {t.text}"));
        var camera = Camera.main;
        Vector3 c = camera.transform.position;
        // The view reaches orthographicSize above and below the camera, and that times 1920/1080
        // to each side: at size 5, about 8.89 units.
        float high = camera.orthographicSize, wide = high * UnityEngine.Screen.width / UnityEngine.Screen.height;
        foreach (var o in live)
        {
            Vector3 p = o.transform.position;
            var image = o.GetComponent<Image>();
            // A sprite's name wins over an image's fill; objects with neither are not listed.
            string look = o.GetComponent<SpriteRenderer>()?.sprite.name ?? (image != null ? $"fill {image.fillAmount:F2}" : null);
            if (look != null && System.Math.Abs(p.x - c.x) <= wide && System.Math.Abs(p.y - c.y) <= high) lines.Add($"{o.name} {p} turned {o.transform.rotation.angle:F0} {look}");
        }
        return string.Join("\n", lines);
    }

    public static void Main()
    {
        var scene = Build();
        System.Console.WriteLine(Usage);
        for (string line; (line = System.Console.ReadLine()) != null;)
            System.Console.WriteLine(scene.Do(line) ? scene.Show() : Usage);
    }
}
