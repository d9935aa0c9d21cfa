/*
 * Main creates the book database before any scene exists and hooks sceneLoaded so that every load,
 * the first one included, runs Build. Build adds the components each scene needs and fills their
 * private fields through Host.Set. The Title build stores the cursor in a static field, and Main
 * reads that field after each key's run of frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part from the Logo scene: builds the Logo and Title scenes (any other scene is only
/// named), presses the keys named on standard input, one a line, and prints each scene that loads and
/// the title cursor's row.
/// </summary>
public static class Program
{
    /// <summary>
    /// At 0.02 s a frame, 200 frames give 4 s of game time between keys.
    /// </summary>
    const int FramesBetweenKeys = 200;
    static ItemDataBase itemDataBase;
    static RectTransform cursor;
    /// <summary>
    /// Set by Application.quitting; the loop checks it before reading another line.
    /// </summary>
    static bool quit;

    public static void Main()
    {
        itemDataBase = Books();
        Application.quitting += () => quit = true;
        // Hooked before LoadScene so that the Logo scene is built too.
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
        SceneManager.LoadScene("Logo");
        Host.Frames(FramesBetweenKeys);
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // Arrow keys may be named without "Arrow": Up, Down, Left, Right.
            if (!Enum.TryParse(line.Trim(), out KeyCode key) && !Enum.TryParse(line.Trim() + "Arrow", out key))
            {
                // Key names are case-sensitive, so "up" fails both as "up" and as "upArrow";
                // nothing is pressed and no frames run.
                Console.WriteLine("unknown key: " + line.Trim());
                continue;
            }
            Host.Press(key);
            Host.Frames(FramesBetweenKeys);
            // The row comes from the cursor's height: y above 0 is row 0, y above -10 is row 1,
            // and anything lower is row 2; the starting height of 15 gives row 0.
            if (cursor != null)
                Console.WriteLine("cursor row: " + (cursor.anchoredPosition.y > 0 ? 0 : cursor.anchoredPosition.y > -10 ? 1 : 2));
        }
        // Printed only after Application.quitting has fired, not when the input simply ends.
        if (quit) Console.WriteLine("quit");
    }

    static void Build(string scene)
    {
        Console.WriteLine("scene: " + scene);
        if (scene == "Logo")
        {
            var logo = new GameObject("Logo");
            logo.AddComponent<SpriteRenderer>();
            Host.Set(logo.AddComponent<LogoEndMode>(), "credits", new GameObject("Credits").AddComponent<Text>());
        }
        else if (scene == "Title")
        {
            // Made with a RectTransform so that the GetComponent call below finds one.
            var selector = new GameObject("Cursor", typeof(RectTransform));
            selector.AddComponent<AudioSource>();
            cursor = selector.GetComponent<RectTransform>();
            cursor.anchoredPosition = new Vector2(-46f, 15f);
            ChoiceSelector choice = selector.AddComponent<ChoiceSelector>();
            // A new player prefab is made for every Title load, while the item database is shared.
            Host.Set(choice, "playerPrefab", PlayerPrefab());
            Host.Set(choice, "itemDataBase", itemDataBase);
        }
    }

    static GameObject PlayerPrefab()
    {
        // Prefab takes the object out of the scene so that it stays an asset for Instantiate to
        // copy.
        GameObject player = Host.Prefab(new GameObject("Player") { tag = "Player" });
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        player.AddComponent<AudioSource>();
        player.AddComponent<MoveController>();
        player.AddComponent<FootSteps>();
        new GameObject("Light").AddComponent<SpriteMask>().transform.SetParent(player.transform);
        return player;
    }

    static ItemDataBase Books()
    {
        var books = new List<Item>();
        for (int i = 0; i < 10; i++)
        {
            var book = ScriptableObject.CreateInstance<Item>();
            Host.Set(book, "itemName", "ほん" + (i + 1));
            books.Add(book);
        }
        var dataBase = ScriptableObject.CreateInstance<ItemDataBase>();
        Host.Set(dataBase, "itemlists", books);
        return dataBase;
    }
}
