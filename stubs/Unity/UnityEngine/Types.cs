// A plain stand-in for the Unity engine, not Unity: the small engine types that the game's scripts use.
namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main => Engine.Active(Engine.Roots).Where(g => g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    /// <summary>Plays no animation: it logs the trigger it is given.</summary>
    public class Animator : Behaviour
    {
        public void SetTrigger(string name) => Debug.Log(gameObject.name + " animator: trigger " + name);
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Sprite : Object { }

    public class Texture2D : Object { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    /// <summary>There is no art: a load hands back an asset named after the path asked for.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object, new() => new T { name = path };
    }

    public static class Input
    {
        public static bool GetKeyDown(string name) => Engine.Keys.Contains(name);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
    }

    /// <summary>Kept in memory for as long as the process runs.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> Ints = new();
        public static void SetInt(string key, int value) => Ints[key] = value;
        public static int GetInt(string key) => Ints.GetValueOrDefault(key);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
