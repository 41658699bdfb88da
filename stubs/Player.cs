// The start: a short player that does Unity's part for the three scripts and no more. It loads a
// scene (creates its script on a GameObject, wires each public GameObject, Canvas and Sprite field
// with a blank placeholder named after the field, calls Awake and Start), then reads one tap a line
// from standard input ("PushButtonWall 16") and calls that handler on the scene's script. After each
// tap it prints what changed on screen, and loads the scene that the tap asked for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    static readonly Dictionary<string, Type> scenes = new Dictionary<string, Type>
    {
        { "TitleScene", typeof(TitleManager) },
        { "GameScene", typeof(GameManager) },
        { "ClearScene", typeof(ClearManager) },
    };

    // The current scene's script.
    public static MonoBehaviour Script { get; private set; }

    static void Main()
    {
        Load("TitleScene");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Taps piped in are echoed, so the output reads as a session.
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            Tap(line);
        }
    }

    public static void Load(string sceneName)
    {
        Console.WriteLine("== " + sceneName + " ==");
        Type type = scenes[sceneName];
        Script = (MonoBehaviour)Activator.CreateInstance(type);
        Script.gameObject = new GameObject(type.Name);
        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.FieldType == typeof(GameObject)) field.SetValue(Script, new GameObject(field.Name));
            else if (field.FieldType == typeof(Canvas)) field.SetValue(Script, new Canvas { name = field.Name });
            else if (field.FieldType == typeof(Sprite)) field.SetValue(Script, new Sprite { name = field.Name });
            else if (field.FieldType == typeof(GameObject[]))
            {
                GameObject[] array = (GameObject[])field.GetValue(Script);
                for (int i = 0; i < array.Length; i++) array[i] = new GameObject(field.Name + "[" + i + "]");
            }
        }
        Dictionary<string, string> before = Screen();
        Call("Awake");
        Call("Start");
        PrintChanges(before);
    }

    // Calls the handler that a line names, with its int argument where it takes one.
    public static void Tap(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        MethodInfo handler = Script.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        if (handler == null)
        {
            Console.WriteLine("no handler " + words[0] + " in this scene");
            return;
        }
        object[] arguments = null;
        if (handler.GetParameters().Length == 1)
        {
            if (words.Length < 2 || !int.TryParse(words[1], out int argument))
            {
                Console.WriteLine(words[0] + " takes a number");
                return;
            }
            arguments = new object[] { argument };
        }
        Dictionary<string, string> before = Screen();
        handler.Invoke(Script, arguments);
        PrintChanges(before);
        if (SceneManager.sceneToLoad != null)
        {
            string sceneName = SceneManager.sceneToLoad;
            SceneManager.sceneToLoad = null;
            Load(sceneName);
        }
    }

    static void Call(string methodName)
    {
        Script.GetType().GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)?.Invoke(Script, null);
    }

    // What a person would see of the scene: each object shown or hidden, its sprite, text and
    // position, and each canvas shown or hidden.
    static Dictionary<string, string> Screen()
    {
        Dictionary<string, string> screen = new Dictionary<string, string>();
        foreach (FieldInfo field in Script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object value = field.GetValue(Script);
            if (value is Canvas canvas) screen[canvas.name] = canvas.enabled ? "shown" : "hidden";
            foreach (GameObject obj in value as GameObject[] ?? new[] { value as GameObject })
            {
                if (obj == null) continue;
                screen[obj.name] = obj.activeSelf ? "shown" : "hidden";
                screen[obj.name + "\tposition"] = "at " + obj.transform.localPosition;
                if (obj.TryGetComponent(out Image image)) screen[obj.name + "\tsprite"] = "sprite " + (image.sprite?.name ?? "none");
                if (obj.TryGetComponent(out Text text)) screen[obj.name + "\ttext"] = "text \"" + text.text + "\"";
            }
        }
        return screen;
    }

    // One line for each change, naming the objects it happened to: "hidden: buttonMessage, ...".
    static void PrintChanges(Dictionary<string, string> before)
    {
        IEnumerable<KeyValuePair<string, string>> changes = Screen().Where(entry => !before.TryGetValue(entry.Key, out string old) || old != entry.Value);
        foreach (IGrouping<string, string> change in changes.GroupBy(entry => entry.Value, entry => entry.Key.Split('\t')[0]))
        {
            Console.WriteLine("  " + change.Key + ": " + string.Join(", ", change));
        }
    }
}
