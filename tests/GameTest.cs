/*
 * Stands in for a game launch before each test: the constructor clears the world and every
 * writable static field of the game's assembly, then deletes the persistent data folder so no save
 * carries over. Helpers set private fields by name, build a tagged player, fake trigger entries,
 * make a ten-book database and turn seconds into frames. Game state lives in shared statics, so
 * the assembly attribute runs tests one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using KanKikuchi.AudioManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays Unity's part for each test: a new world, the game's static state and its save cleared.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        // Restart runs before the folder is deleted. Called on its own later, Restart keeps the
        // save, so a test can save, restart and load the way a relaunch would.
        Restart();
        if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
    }

    /// <summary>A new run of the program: an empty world and the game's static state cleared; the save stays.</summary>
    protected static void Restart()
    {
        Host.Clear();
        // Every static field that is neither const nor readonly goes back to its default: zero or
        // false for value types, null for references.
        foreach (Type type in typeof(EventAutoC).Assembly.GetTypes())
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsLiteral && !field.IsInitOnly)
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
    }

    /// <summary>Loads a scene with nothing in it, as the scene a test then builds.</summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Frames(1);
    }

    /// <summary>
    /// Time is counted at 50 frames per second, so 0.02 s is one frame, 0.3 s is 15 frames and 1.1
    /// s is 55 frames.
    /// </summary>
    protected static void Seconds(float seconds) => Host.Frames((int)Math.Round(seconds * 50));

    protected static void Press(KeyCode key, float secondsAfter = 0.02f)
    {
        Host.Press(key);
        Seconds(secondsAfter);
    }

    protected static T Make<T>(string name = "Object", params object[] fields) where T : Component
    {
        T component = new GameObject(name).AddComponent<T>();
        // Names and values alternate, so the array needs an even length. Each pair goes through
        // Host.Set.
        for (int i = 0; i < fields.Length; i += 2) Host.Set(component, (string)fields[i], fields[i + 1]);
        return component;
    }

    protected static GameObject Player(float x = 0)
    {
        var player = new GameObject("Player") { tag = "Player" };
        player.transform.position = new Vector3(x, 0, 0);
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        return player;
    }

    /// <summary>
    /// Passes the player's Collider2D as the message argument, as a physics trigger would.
    /// </summary>
    protected static void Enter(Component target, GameObject who, string message = "OnTriggerEnter2D") =>
        target.gameObject.SendMessage(message, who.GetComponent<Collider2D>());

    /// <summary>
    /// Each index i gets the texts book i and text i and an icon named icon i, so assertions can
    /// tell slots apart by index.
    /// </summary>
    protected static ItemDataBase Items()
    {
        var items = new List<Item>();
        for (int i = 0; i < 10; i++)
        {
            var item = ScriptableObject.CreateInstance<Item>();
            Host.Set(item, "itemName", "book" + i);
            Host.Set(item, "itemExplain", "text" + i);
            Host.Set(item, "icon", new Sprite { name = "icon" + i });
            items.Add(item);
        }
        var dataBase = ScriptableObject.CreateInstance<ItemDataBase>();
        Host.Set(dataBase, "itemlists", items);
        return dataBase;
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static List<string> Music => BGMManager.Instance.GetCurrentAudioNames();
    protected static List<string> Sounds => SEManager.Instance.GetCurrentAudioNames();
}
