// A plain stand-in for the Unity engine: input, the application, shader globals, and art, sound, lights and particles that nothing renders or plays.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public enum KeyCode
{
    Mouse0, Escape, W, A, S, D
}

public static class Input
{
    public static readonly HashSet<KeyCode> keysHeld = new();
    public static readonly HashSet<KeyCode> keysReleased = new();
    public static readonly Dictionary<string, float> axes = new();

    public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
    public static bool GetKeyUp(KeyCode key) => keysReleased.Contains(key);
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
}

public static class Application
{
    public static Action quitting;

    /// <summary>
    /// Only invokes quitting; Unity's Quit also closes the application.
    /// </summary>
    public static void Quit() => quitting?.Invoke();
}

public static class Shader
{
    static readonly Dictionary<string, object> globals = new();

    public static void SetGlobalColor(string name, Color value) => globals[name] = value;
    public static void SetGlobalFloat(string name, float value) => globals[name] = value;
    public static Color GetGlobalColor(string name) => (Color)globals[name];
    public static float GetGlobalFloat(string name) => (float)globals[name];
}

public static class Debug
{
    /// <summary>
    /// Draws nothing, where Unity draws the ray in the Scene view.
    /// </summary>
    public static void DrawRay(Vector3 start, Vector3 dir, Color color = default)
    {
    }
}

public class Material : Object
{
}

public abstract class Renderer : Component
{
    public Material material;
}

public class MeshRenderer : Renderer
{
}

public class Light : Component
{
    public Color color = Color.white;
}

public class AudioClip : Object
{
    public float length;
}

public class AudioSource : Component
{
    float end;
    public AudioClip clip;
    public bool isPlaying => Time.time < end;

    public void Play() => end = Time.time + clip.length;
}

public class ParticleSystem : Component
{
    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;
}
