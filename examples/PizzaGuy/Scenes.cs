// The host's part that Unity plays: it builds the scenes as their files would hold them, runs frames from typed input and tells what a player would see.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static state shared by Program and the tests: which scene was last built, whether
/// Application.Quit has fired, and whether the shadow settings were printed since that build.
/// </summary>
public static class Scenes
{
    public static string current;
    public static bool quit;
    static bool shadowShown;

    /// <summary>
    /// Gives the first component of type T in scene order, or null when the scene holds none;
    /// Describe and the tests look up single objects this way.
    /// </summary>
    public static T Find<T>() => Engine.All<T>().FirstOrDefault();

    /// <summary>
    /// Reseeds Random with 1 so spawns repeat on every start, and sets both hooks before LoadScene,
    /// because the stub clears the engine and calls sceneLoaded at once, so Build always starts
    /// from an empty scene.
    /// </summary>
    public static void Start(string scene)
    {
        UnityEngine.Random.InitState(1);
        quit = false;
        Application.quitting = () => quit = true;
        SceneManager.sceneLoaded = Build;
        SceneManager.LoadScene(scene);
    }

    public static bool Play(string line)
    {
        // Accepts "click", "look dx dy", "wait n" or a key name with a frame count such as "W
        // 100"; any other line returns false and runs no frame.
        string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        // A click is a release of Mouse0, and it lasts a single frame because Engine.Frame clears
        // keysReleased and axes at the end of every frame.
        if (words is ["click"])
        {
            Input.keysReleased.Add(KeyCode.Mouse0);
        }
        else if (words is ["look", var x, var y] && float.TryParse(x, out float dx) && float.TryParse(y, out float dy))
        {
            // The axes also last only the first frame: "look 6 2" sets Mouse X to 6 and Mouse Y to
            // 2 for one frame, then both read 0.
            Input.axes["Mouse X"] = dx;
            Input.axes["Mouse Y"] = dy;
        }
        else if (!(words is [var key, var count] && int.TryParse(count, out frames) && (key == "wait" || System.Enum.TryParse(key, out KeyCode held) && Input.keysHeld.Add(held))))
        {
            // Key names are case-sensitive, so "w 5" is rejected, and a key is held only when its
            // count parses as an integer.
            return false;
        }
        // A count of zero or less runs no frame, and the loop stops as soon as a frame sets quit,
        // so "Escape 5" may run fewer than five.
        for (int i = 0; i < frames && !quit; i++)
        {
            Engine.Frame();
        }
        // Keys are released after every line, so each line starts with no key down.
        Input.keysHeld.Clear();
        return true;
    }

    /// <summary>
    /// Called by SceneManager on every load to create the scene's objects in code: "Title" gets the
    /// title text object, and every other name builds the game scene.
    /// </summary>
    public static void Build(string name)
    {
        current = name;
        // Lets Describe print the shadow globals once more after this load.
        shadowShown = false;
        if (name == "Title")
        {
            var title = new GameObject("Title");
            title.AddComponent<Text>().color = Color.red;
            title.AddComponent<TextColourRotate>();
            title.AddComponent<LoadScene>();
            title.AddComponent<Quit>();
            return;
        }

        // The player stands at (0,1,0) with a 1×2×1 box, so the box spans y 0 to 2.
        var player = Make("Player", Vector3.up);
        player.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        player.AddComponent<Player>();
        var control = player.AddComponent<PeoplePizzaControl>();
        control.rayOrigin = Make("RayOrigin", new Vector3(0, 1.5f, 0), player).transform;
        control.pizzaSpotLeft = Make("PizzaSpotLeft", new Vector3(-0.6f, 1, 0.5f), player).transform;
        control.pizzaSpotRight = Make("PizzaSpotRight", new Vector3(0.6f, 1, 0.5f), player).transform;
        // Both labels start with null text; Describe reports "loading" until numCash.text is set.
        control.numPizza = new GameObject("NumPizza").AddComponent<Text>();
        control.numCash = new GameObject("NumCash").AddComponent<Text>();
        control.money = Make("Money", new Vector3(0, 1, -6)).AddComponent<ParticleSystem>();
        control.moneyDistance = 2;
        control.pickupBoxSound = new AudioClip { name = "pickup", length = 0.5f };
        control.dropBoxSound = new AudioClip { name = "drop", length = 1 };
        // Prefab takes the object out of the scene at once, so frames neither update it nor find
        // it through Engine.All, yet it keeps its components; the box collider added next is
        // copied by every Instantiate.
        control.pizzaPrefab = Prefab("PizzaBox");
        control.pizzaPrefab.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.1f, 0.5f);

        // The pile's box spans z 2.5 to 3.5, straight ahead of the player's starting facing along
        // +z.
        var pile = Make("PizzaBoxPile", new Vector3(0, 1, 3));
        pile.tag = "PizzaBoxPile";
        pile.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        pile.AddComponent<MeshRenderer>().material = new Material { name = "cardboard" };
        pile.AddComponent<Highlight>().highlightColor = new Material { name = "highlight" };

        var drunk = Make("DrunkAss", Vector3.up);
        drunk.tag = "DrunkAss";
        drunk.AddComponent<BoxCollider>().size = new Vector3(0.6f, 2, 0.6f);
        var movement = drunk.AddComponent<DrunkAssMovement>();
        movement.rigidBody = drunk.AddComponent<Rigidbody>();
        movement.head = Make("Head", new Vector3(0, 1.8f, 0), drunk).AddComponent<Rigidbody>();
        movement.leftFoot = Make("LeftFoot", new Vector3(-0.2f, 0, 0), drunk).AddComponent<Rigidbody>();
        movement.rightFoot = Make("RightFoot", new Vector3(0.2f, 0, 0), drunk).AddComponent<Rigidbody>();
        movement.pizzaSounds = new List<AudioClip> { new AudioClip { name = "pizza!", length = 1 }, new AudioClip { name = "gimme pizza", length = 1.5f } };
        // Destroying the configured drunk also removes its Head and foot children from the scene,
        // leaving a template for the spawner; it shares the player's spot but never collides,
        // since only objects in the scene are checked.
        Object.Destroy(drunk);

        var spawner = new GameObject("DrunkAssSpawner").AddComponent<DrunkAssSpawner>();
        spawner.player = player;
        spawner.drunkAssPrefab = drunk;
        spawner.treePrefab = Prefab("Tree");
        spawner.bottlePrefab = Prefab("Bottle");
        control.drunkAssSpawner = spawner;

        var light = new GameObject("PartyLight").AddComponent<Light>();
        light.color = Color.red;
        light.gameObject.AddComponent<PartyLight>();
        var shaderHelper = new GameObject("ShaderHelper").AddComponent<ShaderHelper>();
        shaderHelper.ShadowTint = new Color(0.2f, 0.1f, 0.3f);
        shaderHelper.ShadowClip = 0.4f;
        new GameObject("Quit").AddComponent<Quit>();
    }

    /// <summary>
    /// The parent is set before the position, so the given position counts as a world position:
    /// RayOrigin at (0,1.5,0) under the player at (0,1,0) gets a local offset of (0,0.5,0).
    /// </summary>
    static GameObject Make(string name, Vector3 position, GameObject parent = null)
    {
        var made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.transform.position = position;
        return made;
    }

    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        Object.Destroy(prefab);
        return prefab;
    }

    /// <summary>
    /// Prints r, g and b to two decimals and leaves out alpha.
    /// </summary>
    static string Show(Color c) => $"({c.r:0.00}, {c.g:0.00}, {c.b:0.00})";

    /// <summary>
    /// Builds the line Program prints after each input: the title colour, or the player's place,
    /// facing, cash, boxes, drunks, pile material, playing sounds and light colour.
    /// </summary>
    public static string Describe()
    {
        if (current == "Title")
        {
            return $"Title | text colour {Show(Find<Text>().color)}";
        }
        var control = Find<PeoplePizzaControl>();
        // Right after a load no frame has run yet, so only the scene name is printed.
        if (control.numCash.text == null)
        {
            return $"{current} | loading";
        }
        var player = control.transform;
        var at = player.position;
        // Turns the 0–360 x angle into a signed pitch: x 345 gives (540-345)%360-180 = 15, x 30
        // gives -30, and x 0 gives 0.
        float pitch = (540 - player.localEulerAngles.x) % 360 - 180;
        // Lists the clips of sources whose play time has not run out, or "none".
        var sounds = Engine.All<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name).DefaultIfEmpty("none");
        var line = $"{current} | at ({at.x:0.0}, {at.y:0.0}, {at.z:0.0}) heading {player.localEulerAngles.y:0} pitch {pitch:0} | cash {control.numCash.text} delivered {control.numPizza.text}{(control.money.isPlaying ? " (money falls)" : "")}"
            + $" | boxes left {control.pizzasLeft.Count} right {control.pizzasright.Count} | drunks {control.drunkAssSpawner.listObject.Count}"
            + $" | pile {Find<Highlight>().renderer.material.name} | sound {string.Join(", ", sounds)} | light {Show(Find<Light>().color)}";
        // The shader globals appear only on the first full line after each load, so ShaderHelper
        // must have set them by then; the stub throws for a name that was never set.
        if (!shadowShown)
        {
            shadowShown = true;
            line += $" | shadow {Show(Shader.GetGlobalColor("_ShadowCol"))} clip {Shader.GetGlobalFloat("_ShadowClip")}";
        }
        return line;
    }
}
