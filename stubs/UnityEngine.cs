// Stand-in for the Unity engine: a plain replacement with only the members that the scripts in
// src/ and the player call. It draws nothing; stubs/Player.cs reads its state and prints it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour
    {
        // The GameObject this script sits on; the player sets it when it loads the scene.
        public GameObject gameObject { get; internal set; }
    }

    public class GameObject
    {
        public string name;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; } = new Transform();
        readonly Dictionary<Type, object> components = new Dictionary<Type, object>();

        public GameObject(string name)
        {
            this.name = name;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        // The same component each time it is asked for.
        public T GetComponent<T>() where T : new()
        {
            if (!TryGetComponent(out T component))
            {
                component = new T();
                components[typeof(T)] = component;
            }
            return component;
        }

        public bool TryGetComponent<T>(out T component)
        {
            bool found = components.TryGetValue(typeof(T), out object value);
            component = found ? (T)value : default(T);
            return found;
        }
    }

    public class Transform
    {
        public Vector3 localPosition;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x; this.y = y; this.z = z;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public class Sprite
    {
        public string name;
    }

    public class Canvas
    {
        public string name;
        public bool enabled = true;
    }

    // Kept as key=value lines in a plain text file in the working directory, so a game saved in one
    // run can be continued in the next.
    public static class PlayerPrefs
    {
        const string FILE = "PlayerPrefs.txt";

        static Dictionary<string, string> Read()
        {
            if (!File.Exists(FILE)) return new Dictionary<string, string>();
            return File.ReadAllLines(FILE).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]);
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString();
            File.WriteAllLines(FILE, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Read().TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The maximum is excluded.
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image
    {
        public Sprite sprite;
    }

    public class Text
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene to load once the current tap is handled; the player loads it.
        internal static string sceneToLoad;

        public static void LoadScene(string sceneName)
        {
            sceneToLoad = sceneName;
        }
    }
}
