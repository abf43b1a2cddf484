/*
 * Drives the scenes through the same Scenes host as the console program, feeding typed lines to
 * Scenes.Play and checking objects found in the scene. Each test begins with Load, which rebuilds
 * a scene with Random seeded 1 and runs one frame so every behaviour has had Awake and Start.
 * Engine, Input, Shader and Time are static and shared between tests, and Time.time is never
 * reset; xUnit runs the tests of one class one after another, which this shared state needs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    /// <summary>
    /// On the title scene no controller exists, so this returns null and only the load matters.
    /// </summary>
    static PeoplePizzaControl Load(string scene = "PizzaGuy")
    {
        Scenes.Start(scene);
        Play("wait 1");
        return Scenes.Find<PeoplePizzaControl>();
    }

    static void Play(params string[] lines) => Assert.All(lines, line => Assert.True(Scenes.Play(line)));

    static Vector3 Look(string line)
    {
        Play(line);
        return Scenes.Find<Player>().transform.localEulerAngles;
    }

    static GameObject[] Boxes(PeoplePizzaControl control) => control.pizzasLeft.Concat(control.pizzasright).ToArray();

    /// <summary>
    /// Destroys every listed drunk, spawns one, takes the list's last entry as the new one and puts
    /// it x units along world x from the player, so x 0 puts it on the player.
    /// </summary>
    static DrunkAssMovement NewDrunk(PeoplePizzaControl control, float x)
    {
        control.drunkAssSpawner.listObject.ForEach(Object.Destroy);
        control.drunkAssSpawner.Spawn(1);
        var drunk = control.drunkAssSpawner.listObject.Last();
        drunk.transform.position = control.transform.position + new Vector3(x, 0, 0);
        return drunk.GetComponent<DrunkAssMovement>();
    }

    [Fact]
    public void ClickOnTitleStartsTheGameAndEscapeQuits()
    {
        Load("Title");
        Play("wait 5");
        Assert.Equal("Title", Scenes.current);
        Play("click");
        Assert.Equal(("PizzaGuy", false), (Scenes.current, Scenes.quit));
        Play("Escape 5");
        Assert.True(Scenes.quit);
    }

    [Fact]
    public void TitleTextAndPartyLightKeepChangingHue()
    {
        Load("Title");
        // The text colour is read on the title scene; the closing Load moves to the game scene,
        // where the light is read, since the title has no Light.
        foreach (var colour in new System.Func<Color>[] { () => Scenes.Find<Text>().color, () => Scenes.Find<Light>().color })
        {
            for (int i = 0; i < 3; i++)
            {
                Color.RGBToHSV(colour(), out float before, out _, out _);
                Play("wait 50");
                Color.RGBToHSV(colour(), out float after, out _, out _);
                Assert.NotEqual(before, after);
            }
            Load();
        }
    }

    [Fact]
    public void MouseLookTurnsAndPitchesWithinLimitsOnItsAxes()
    {
        var player = Load().GetComponent<Player>();
        // The expected angles imply 15 degrees per axis unit and a pitch limit of 60 either way:
        // "look 0 10" stops at x 300, and "look 0 -4" climbs back 60 to 0.
        Assert.Equal(new Vector3(345, 30, 0), Look("look 2 1"));
        Assert.Equal(new Vector3(300, 30, 0), Look("look 0 10"));
        Assert.Equal(new Vector3(0, 30, 0), Look("look 0 -4"));
        // In MouseX mode only the heading moves (30+15=45); in MouseY mode "look 1 -9" would add
        // 135 to x but stops at 60.
        player.axes = Player.RotationAxes.MouseX;
        Assert.Equal(new Vector3(0, 45, 0), Look("look 1 1"));
        player.axes = Player.RotationAxes.MouseY;
        Assert.Equal(new Vector3(60, 45, 0), Look("look 1 -9"));
    }

    [Fact]
    public void WalkingFollowsTheFlatFacingDampedUpToMaxForce()
    {
        var control = Load();
        var body = control.GetComponent<Rigidbody>();
        // Heading 90 makes forward +x, and the walk must keep y at 1 despite the pitch of 330.
        Play("look 6 2", "W 100");
        Assert.True((control.transform.position - new Vector3(3.64f, 1, 0)).magnitude < 0.01f);
        Play("wait 50");
        Assert.True(body.velocity.magnitude < 0.02f);
        // With a huge force, one frame of S gives exactly speed 10, so the push is capped.
        control.GetComponent<Player>().force = 10000;
        Play("S 1");
        Assert.Equal(10, body.velocity.magnitude, 3);
    }

    [Fact]
    public void PileLightsUpOnlyWhenLookedAtWithinReach()
    {
        var control = Load();
        var pile = Scenes.Find<MeshRenderer>();
        Assert.Equal("highlight", pile.material.name);
        // Turning 90 degrees takes the ray off the pile; after turning back with a reach of 2, the
        // pile's near face at z 2.5 is out of range.
        Play("look 6 0");
        Assert.Equal("cardboard", pile.material.name);
        control.raycastDistance = 2;
        Play("look -6 0");
        Assert.Equal("cardboard", pile.material.name);
    }

    [Fact]
    public void ClickOnPileTakesBoxesInTurnWhileThereIsCash()
    {
        var control = Load();
        Play("click");
        var box = Assert.Single(control.pizzasright);
        Assert.Same(control.GetComponent<Rigidbody>(), box.GetComponent<HingeJoint>().connectedBody);
        Assert.Equal(("40", "pickup", true), (control.numCash.text, control.audioSource.clip.name, control.audioSource.isPlaying));
        // Cash starts at 50 and a box costs 10, so five boxes alternate between the sides (right
        // 3, left 2); the sixth click gets none.
        Play("click", "click", "click", "click", "click");
        Assert.Equal((2, 3, "0"), (control.pizzasLeft.Count, control.pizzasright.Count, control.numCash.text));
    }

    [Fact]
    public void DeliveringWithinMoneyDistancePaysAndBringsDrunks()
    {
        var control = Load();
        Play("click", "click");
        var boxes = Boxes(control);
        // The money is at z -6, so the player starts 2.5 away, outside moneyDistance 2; walking
        // back with S closes in, and the pay is 20 a box, 30 to 70.
        control.transform.position = control.money.transform.position + new Vector3(0, 0, control.moneyDistance + 0.5f);
        Play("wait 1");
        Assert.Equal("30", control.numCash.text);
        Play("S 30");
        Assert.Equal(("70", "2"), (control.numCash.text, control.numPizza.text));
        Assert.Empty(Boxes(control));
        Assert.All(boxes, b => Assert.Null(b.GetComponent<HingeJoint>()));
        Assert.Equal((true, 13), (control.money.isPlaying, control.drunkAssSpawner.listObject.Count));
    }

    [Fact]
    public void OnlyADrunkBumpsTheBoxesOffAndGameOverNeedsNoCashToo()
    {
        var control = Load();
        Play("click", "click", "wait 30");
        var boxes = Boxes(control);
        NewDrunk(control, 0);
        Play("wait 1");
        Assert.Empty(Boxes(control));
        Assert.All(boxes, b => Assert.Null(b.GetComponent<HingeJoint>()));
        Assert.Equal("drop", control.audioSource.clip.name);
        Assert.Same(control, Scenes.Find<PeoplePizzaControl>());

        // Three more boxes spend the last 30, so the next bump, with no cash left, reloads the
        // game with 50 cash and 5 drunks.
        Play("click", "click", "click", "wait 20");
        Assert.Same(control, Scenes.Find<PeoplePizzaControl>());
        NewDrunk(control, 0);
        Play("wait 2");
        var fresh = Scenes.Find<PeoplePizzaControl>();
        Assert.NotSame(control, fresh);
        Assert.Equal(("50", 5), (fresh.numCash.text, fresh.drunkAssSpawner.listObject.Count));
    }

    [Fact]
    public void DrunksWanderThenChaseAPlayerWithPizzaWithOneSoundAnApproach()
    {
        var control = Load();
        var drunk = NewDrunk(control, 4);
        var body = drunk.rigidBody;
        var audio = drunk.GetComponent<AudioSource>();
        Vector3 Step(float x)
        {
            drunk.transform.position = control.transform.position + new Vector3(x, 0, 0);
            Play("wait 1");
            return body.velocity;
        }
        var wander = Step(4);
        Assert.True(drunk.head.velocity.y > 0 && drunk.leftFoot.velocity.y < 0 && drunk.rightFoot.velocity.y < 0);
        Assert.Contains(Enumerable.Range(0, 750).Select(i => Step(4)), v => v != wander);

        Play("click");
        // The chase velocity built from drunk.force.y points along -x, toward the player.
        var chase = new Vector3(-drunk.force.y, 0, 0);
        Assert.NotEqual(chase, Step(8));
        Assert.False(audio.isPlaying);
        Assert.Equal(chase, Step(4));
        Assert.True(audio.isPlaying);
        // 100 frames at 0.02 s last 2 s, longer than either pizza sound (1 s or 1.5 s), so the
        // sound ends while the chase goes on.
        Assert.All(Enumerable.Range(0, 100).Select(i => Step(4)), v => Assert.Equal(chase, v));
        Assert.False(audio.isPlaying);
        Step(8);
        Step(4);
        Assert.True(audio.isPlaying);
    }

    [Fact]
    public void TownFillsAndSpawningStopsAtMaxDrunks()
    {
        var spawner = Load().drunkAssSpawner;
        var trees = Engine.All<Transform>().Where(t => t.gameObject.name == "Tree");
        // The load alone makes 5 drunks, 30 trees and 30 bottles.
        Assert.Equal((5, 30, 30), (spawner.listObject.Count, trees.Count(), Engine.All<Transform>().Count(t => t.gameObject.name == "Bottle")));
        Assert.All(trees, t => Assert.InRange(t.localScale.x, 0.5f, 1.5f));
        spawner.Spawn(100);
        Assert.Equal(spawner.maxDrunks, spawner.listObject.Count);
    }

    [Fact]
    public void ShaderGlobalsHoldTheHelpersSettings()
    {
        // Setting the clip to 0 first shows that 0.4 was written during this load and was not left
        // over from another test.
        Shader.SetGlobalFloat("_ShadowClip", 0);
        Load();
        Assert.Equal((new Color(0.2f, 0.1f, 0.3f), 0.4f), (Shader.GetGlobalColor("_ShadowCol"), Shader.GetGlobalFloat("_ShadowClip")));
    }
}
