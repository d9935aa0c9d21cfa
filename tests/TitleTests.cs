/*
 * Drives the title menu and the save system through ES3 keys. Title builds the cursor with a
 * player prefab and the item database. Autosave loads a game scene whose SaveLoadSystem writes the
 * save on its first frame. Continue picks the second choice and confirms. A test saves, calls
 * Restart to clear statics while the save stays on disk, then continues, as a relaunch would.
 * Other tests cover message speed and how the title turns dream stories into fixed saves.
 */
using System.Collections.Generic;
using KanKikuchi.AudioManager;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
    readonly ItemDataBase items = Items();

    ChoiceSelector Title()
    {
        var cursor = new GameObject("Cursor", typeof(RectTransform));
        cursor.AddComponent<AudioSource>();
        GameObject prefab = Host.Prefab(Player());
        prefab.AddComponent<MoveController>();
        ChoiceSelector choice = cursor.AddComponent<ChoiceSelector>();
        Host.Set(choice, "playerPrefab", prefab);
        Host.Set(choice, "itemDataBase", items);
        Host.Frames(1);
        return choice;
    }

    /// <summary>
    /// The choice rows are read by their y position: 15 for the top row and -18 for the bottom.
    /// </summary>
    static float Row(ChoiceSelector choice) => choice.RectTransform.anchoredPosition.y;

    /// <summary>A game scene holding the player and SaveLoadSystem, with music playing.</summary>
    GameObject Autosave(string scene, int story)
    {
        Load(scene);
        var icon = new GameObject("Saving");
        BGMManager.Instance.Play("BGM/deadmall", 0.5f);
        EventAutoC.story = story;
        // The player is placed at x = -35 so the stored position can be checked.
        Player(-35).AddComponent<MoveController>();
        Make<SaveLoadSystem>("Save", "itemDataBase", items, "savingP", icon);
        Host.Frames(1);
        return icon;
    }

    void Continue(float seconds = 1.1f)
    {
        Title();
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return, seconds);
    }

    [Fact]
    public void NewGameFadesToMemory()
    {
        Title();
        Press(KeyCode.Return, 1.1f);
        Assert.Equal("Memory", Scene);
    }

    [Fact]
    public void CursorWrapsBothWaysAndQuitRaisesQuitting()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        ChoiceSelector title = Title();
        Press(KeyCode.UpArrow);
        // Up from the top row wraps to the bottom row, and down from the bottom wraps back to the
        // top. W reaches the bottom row again, where Space raises Application.quitting.
        Assert.Equal(-18f, Row(title));
        Press(KeyCode.S);
        Assert.Equal(15f, Row(title));
        Press(KeyCode.W);
        Assert.False(quit);
        Press(KeyCode.Space);
        Assert.True(quit);
    }

    [Fact]
    public void ContinueWithoutSaveDoesNothing()
    {
        // The constructor deleted the save, so even after two seconds no scene loads and no player
        // appears.
        Continue(2);
        Assert.Equal("", Scene);
        Assert.Null(GameObject.FindWithTag("Player"));
    }

    [Fact]
    public void AutosaveStoresTheGameAndShowsTheIconForOneSecond()
    {
        SaveLoadSystem.firstSave = true;
        (ReExitScene.numFloor, RegisterKey.correctCode) = (3, "47");
        GameObject icon = Autosave("3FJewelry", 30);
        Assert.True(icon.activeSelf);
        // The save holds the story, scene, floor, code and track name, along with the player's x
        // under VectorKey. The icon shows while saving and hides after one second.
        Assert.Equal((30, "3FJewelry", 3, "47", "deadmall"), (ES3.Load<int>("IntStory"), ES3.Load<string>("MapScene"), ES3.Load<int>("NowFloor"), ES3.Load<string>("CorrectCode"), ES3.Load<string>("NowBGM")));
        Assert.Equal(-35f, ES3.Load<Vector2>("VectorKey").x);
        Seconds(1);
        Assert.False(icon.activeSelf);
    }

    [Fact]
    public void ContinueRestoresTheSaveAndSpawnsThePlayerAtTheSavedSpot()
    {
        SaveLoadSystem.firstSave = true;
        (ReExitScene.numFloor, RegisterKey.checkInputMode, RegisterKey.correctCode, RegisterKey.correctCodeOne, RegisterKey.correctCodeTwo) = (3, 1, "47", "4", "7");
        items.GetItemLists()[4].isObtained = true;
        Autosave("3FJewelry", 30);
        // Book 4 is cleared by hand after saving. The database is an instance field that Restart
        // does not reach, so only loading the save can set it again.
        items.GetItemLists()[4].isObtained = false;

        Restart();
        Continue();
        Assert.Equal("3FJewelry", Scene);
        Assert.Equal((30, 3, 1, "47", "4", "7"), (EventAutoC.story, ReExitScene.numFloor, RegisterKey.checkInputMode, RegisterKey.correctCode, RegisterKey.correctCodeOne, RegisterKey.correctCodeTwo));
        Assert.True(items.GetItemLists()[4].isObtained);
        Assert.Equal(new List<string> { "deadmall" }, Music);
        Assert.Equal(-35f, GameObject.FindWithTag("Player").transform.position.x);
        // After a continue, loadback is left true.
        Assert.True(ChoiceSelector.loadback);
    }

    [Fact]
    public void NoAutosaveInTheFirstSceneAfterALoad()
    {
        (SaveLoadSystem.firstSave, ChoiceSelector.loadback) = (true, true);
        Autosave("3FJewelry", 30);
        // With loadback set, the first scene after a load writes nothing, so the default -1 comes
        // back. The next scene saves normally.
        Assert.Equal(-1, ES3.Load("IntStory", -1));
        Autosave("4FMens30", 31);
        Assert.Equal(31, ES3.Load("IntStory", -1));
    }

    [Fact]
    public void FirstSaveAtTwelveResetsKeyModeAndFloor()
    {
        (RegisterKey.checkInputMode, ReExitScene.numFloor) = (1, 4);
        Autosave("Elv1Scene", 12);
        Assert.True(ES3.Load<bool>("CanLoad"));
        // Story 12 writes CanLoad and stores 0 for the key mode and floor, while setting both
        // statics back to 0.
        Assert.Equal((0, 0, 0, 0), (ES3.Load<int>("RegisterKey"), ES3.Load<int>("NowFloor"), RegisterKey.checkInputMode, ReExitScene.numFloor));
    }

    [Fact]
    public void MessageSpeedFlipsIsSavedAndTypesFast()
    {
        Title();
        Press(KeyCode.M);
        Press(KeyCode.M);
        // Three presses flip the speed to true. The value must survive Restart through the save,
        // and it sets both message delays to 0.01.
        Press(KeyCode.M);
        Restart();
        Title();
        Assert.True(ChoiceSelector.mSpeed);
        MessageController examine = Make<MessageController>();
        EventDialogManager scene = Make<EventDialogManager>("Dialog", "storyDe", -1);
        Host.Frames(1);
        Assert.Equal((0.01f, 0.01f), (examine.delay, scene.delayE));
    }

    [Theory]
    [InlineData(23, 1323, "1FLadies", 1)]
    [InlineData(49, 1349, "3FJewelry", 3)]
    [InlineData(74, 1374, "5FOldClock", 5)]
    [InlineData(109, 1408, "7FBossEating", 7)]
    [InlineData(124, 1424, "ElvRoom", 8)]
    public void DreamReplayRewritesTheSaveByFloor(int story, int dream, string scene, int floor)
    {
        EventAutoC.story = story;
        Title();
        Assert.Equal((dream, dream, scene, floor), (EventAutoC.story, ES3.Load<int>("IntStory"), ES3.Load<string>("MapScene"), ES3.Load<int>("NowFloor")));
        Assert.Equal(story == 124, ES3.Load("ItemList9", false) && items.GetItemLists()[8].isObtained);
    }

    [Fact]
    public void ContinueInADreamSpawnsAtItsFixedSpot()
    {
        SaveLoadSystem.firstSave = true;
        Autosave("7FHoles", 23);
        Restart();
        EventAutoC.story = 23;
        // As the first replay row shows, story 23 turns into 1323. The continue then loads
        // 1FLadies at the dream's fixed x of 220 rather than the saved -35, and leaves loadback
        // false.
        Continue();
        Assert.Equal(("1FLadies", 1323, 1), (Scene, EventAutoC.story, ReExitScene.numFloor));
        Assert.Equal(220f, GameObject.FindWithTag("Player").transform.position.x);
        Assert.False(ChoiceSelector.loadback);
        // A second title keeps 1323 as it is in both the static and the save.
        Title();
        Assert.Equal((1323, 1323), (EventAutoC.story, ES3.Load<int>("IntStory")));
    }
}
