// The scene that a Unity build would load, in place of the scene file and the editor: it creates every
// object that the scripts expect and sets their fields. There is no art: textures are blank, clips
// silent, and an object that needs only to be there is a blank one named after its field.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the whole scene by hand. The constructor hands Build to Engine.LoadScene, which empties
/// the engine's lists, runs Build while no behaviour is awakened, then awakens each active object,
/// so scripts find their fields already set in Awake. Objects passed through Engine.Prefab leave
/// the running scene and serve only as templates for copies. Fill then gives each object field
/// still empty a blank object named after it.
/// </summary>
public class Scene
{
    public TextureOffset scenery;
    public RotateLight light;
    public FadeLoop glow;
    public DeactivatePlatform platform;

    GameObject explosion;
    GameObject shield;
    GameObject fireball;

    public Scene()
    {
        Engine.LoadScene(Build);
    }

    void Build()
    {
        GameObject camera = new GameObject("camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<HUDByRatio>();

        // These three must exist before Monster runs, since every monster prefab stores them;
        // unlike the monster poses, their animations play on start and have destroyOnEnd set.
        explosion = Engine.Prefab(Animate(Blank("explosion"), "explode", 5, false, true, true).gameObject);
        shield = Engine.Prefab(Animate(Blank("shield"), "shield", 5, false, true, true).gameObject);
        fireball = Engine.Prefab(Blank("fireball"));

        GameObject manager = new GameObject("GameManager");
        manager.AddComponent<AudioSource>();
        GameManager game = manager.AddComponent<GameManager>();
        // The Sound list below reads each monster's soundName and deathSound from these prefabs,
        // so this list must be set first, and its order sets the order of those clips.
        game.monsterPrefabs = new List<GameObject>
        {
            Monster("Kraken", "kraken", "kraken_death"),
            Monster("Golem", "golem", "golem_death"),
            Monster("Wyvern", "wyvern", "wyvern_death")
        };
        // Two scene points, at x -3 and 3, both at y -1 and z 40.
        game.monsterPositions = new List<Transform> { Place("left", -3), Place("right", 3) };
        game.waterdrop = Animate(Blank("waterdrop"), "default", 5).gameObject;
        game.behold = Animate(Blank("behold"), "Behold", 5).gameObject;
        game.buttons = new[] { "Player1", "Player2", "Player1_0", "Player1_1", "Player1_2", "Player1_3",
            "Player2_0", "Player2_1", "Player2_2", "Player2_3" }.Select(Button).ToList();
        game.gameMusic = Clip("gameMusic");
        game.menuMusic = Clip("menuMusic");
        game.warningText = "";
        // Fill touches only fields still null, so it comes after the fields set by hand; gui is
        // filled the same way below.
        Fill(game);
        // Where Fill made these banners they sit on Blank objects, which carry a Renderer; alpha 0
        // starts each invisible.
        foreach (GameObject banner in new[] { game.warning.gameObject, game.p1win, game.p2win, game.draw })
            banner.renderer.material.color = new Color(1, 1, 1, 0);

        InterfaceGUI gui = new GameObject("InterfaceGUI").AddComponent<InterfaceGUI>();
        gui.readyLeft = Animate(Blank("readyLeft"), "arrow", 3, true).gameObject;
        gui.readyRight = Animate(Blank("readyRight"), "arrow", 3, true).gameObject;
        Fill(gui);

        GameObject rain = new GameObject("EventRain");
        GameObject drops = new GameObject("rain");
        drops.AddComponent<ParticleSystem>();
        // As a child, drops goes with rain when Prefab retires it, and a copy of rain gets its own
        // copied child, with the copy's EventRain.rain pointing at that child rather than at the
        // template.
        drops.transform.parent = rain.transform;
        rain.AddComponent<EventRain>().rain = drops;
        GameObject toxic = new GameObject("EventToxic");
        GameObject cloud = Blank("toxic");
        cloud.transform.parent = toxic.transform;
        toxic.AddComponent<EventToxic>().toxic = cloud;
        GameObject blackout = new GameObject("EventBlackout");
        blackout.AddComponent<EventBlackout>();
        new GameObject("EventManager").AddComponent<EventManager>().eventList =
            new List<GameObject> { Engine.Prefab(rain), Engine.Prefab(toxic), Engine.Prefab(blackout) };

        GameObject sound = new GameObject("Sound");
        sound.AddComponent<AudioSource>();
        // Clips come in this order: the fourteen fixed names, then each monster's soundName and
        // deathSound, so kraken to wyvern_death fill positions 14 to 19 of twenty.
        sound.AddComponent<Sound>().listAudio = new[] { "behold", "monsterjam", "select", "bombfalling",
            "bombonwater", "birth", "chooseyouraction", "shield", "load_n_heal", "heal", "eating_car",
            "fireball_release", "fireball_hit", "fall" }
            .Concat(game.monsterPrefabs.Select(prefab => prefab.GetComponent<Monster>())
                .SelectMany(monster => new[] { monster.soundName, monster.deathSound }))
            .Select(Clip).ToList();

        scenery = Blank("scenery").AddComponent<TextureOffset>();
        scenery.amount = 0.1f;
        light = new GameObject("light").AddComponent<RotateLight>();
        glow = Blank("glow").AddComponent<FadeLoop>();
        platform = new GameObject("platform").AddComponent<DeactivatePlatform>();
    }

    GameObject Monster(string name, string soundName, string deathSound)
    {
        GameObject obj = Blank(name);
        Monster monster = obj.AddComponent<Monster>();
        monster.monsterName = name;
        monster.soundName = soundName;
        monster.deathSound = deathSound;
        monster.explosion = explosion;
        monster.shield = shield;
        monster.fireball = fireball;
        // Ten Animation2D components, one per pose, with five blank frames each; only Idle0 to
        // Idle2 loop.
        foreach (string pose in new[] { "Birth", "Idle0", "Idle1", "Idle2", "Guard", "Heal", "Load", "Attack", "Damage", "Death" })
            Animate(obj, pose, 5, pose.StartsWith("Idle"));
        return Engine.Prefab(obj);
    }

    static Animation2D Animate(GameObject obj, string name, int frames, bool loop = false, bool playOnStart = false, bool destroyOnEnd = false)
    {
        Animation2D animation = obj.AddComponent<Animation2D>();
        animation.animationName = name;
        animation.fps = 10;
        // Each frame is a 1x1 blank texture named after the animation and its index, e.g.
        // explode/0 to explode/4; at fps 10 five frames span half a second.
        animation.animationList = Enumerable.Range(0, frames).Select(i => new Texture2D(1, 1) { name = name + "/" + i }).ToList();
        animation.loop = loop;
        animation.playOnStart = playOnStart;
        animation.destroyOnEnd = destroyOnEnd;
        return animation;
    }

    /// <summary>Sets every GameObject and TextMesh field still empty to a blank object of its name.</summary>
    static void Fill(MonoBehaviour script)
    {
        // GetFields() without flags gives only public fields, and the type test is exact, so
        // private fields and fields of any other type stay as they are.
        foreach (FieldInfo field in script.GetType().GetFields().Where(field => field.GetValue(script) == null))
        {
            if (field.FieldType == typeof(GameObject))
                field.SetValue(script, Blank(field.Name));
            else if (field.FieldType == typeof(TextMesh))
                field.SetValue(script, Blank(field.Name).AddComponent<TextMesh>());
        }
    }

    static GameObject Blank(string name)
    {
        GameObject obj = new GameObject(name);
        // The Renderer brings its own Material, so colour changes such as the banner fade above
        // have one to act on.
        obj.AddComponent<Renderer>();
        return obj;
    }

    static Transform Place(string name, float x)
    {
        Transform place = new GameObject(name).transform;
        place.position = new Vector3(x, -1, 40);
        return place;
    }

    static GUIButton Button(string name)
    {
        GUIButton button = new GameObject(name).AddComponent<GUIButton>();
        button.btnName = name;
        return button;
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }
}
