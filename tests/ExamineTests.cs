/*
 * Tests examining objects (typed message lines, an item grant and a story advance), the examine
 * icon, scripted scenes read from CSV files, and the switch that starts such a scene. The
 * constructor gives each test a new player, a hidden message window, one TextMeshPro text and a
 * face image, which the helpers hand to the component under test. Scripted scenes read their rows
 * from files that WriteRows writes under Resources next to the test binaries, so each test writes
 * the rows it needs before the scene starts.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ExamineTests : GameTest
{
    readonly ItemDataBase items = Items();
    readonly Sprite[] expressions = { new Sprite(), new Sprite(), new Sprite() };
    readonly GameObject player;
    readonly Canvas window;
    readonly TextMeshProUGUI typed;
    readonly Image face;

    public ExamineTests()
    {
        player = Player();
        window = new GameObject("Window").AddComponent<Canvas>();
        typed = new GameObject("Message").AddComponent<TextMeshProUGUI>();
        face = new GameObject("Face").AddComponent<Image>();
        window.gameObject.SetActive(false);
    }

    /// <summary>
    /// Covers stories from to to and grants item io; the single message "a" means one Return opens
    /// the window and the next closes it. The typed text object serves as both target and
    /// messageText.
    /// </summary>
    MessageController Examinable(int from, int to, int io, bool proceed = false, bool toilet = false)
    {
        MessageController examine = Make<MessageController>("Shelf", "inEventM", from, "endEventM", to, "io", io, "proceed", proceed,
            "itemDataBaseI", items, "messages", new List<string> { "a" }, "toilet", toilet);
        examine.gameObject.AddComponent<AudioSource>();
        (examine.window, examine.target, examine.messageText, examine.blinkText, examine.face) =
            (window, typed, typed.gameObject, new GameObject("Blink"), face.gameObject);
        Host.Frames(1);
        Enter(examine, player);
        return examine;
    }

    /// <summary>
    /// Overwrites the whole file on each call, header included; columns after the id are left empty
    /// where a row does not use them.
    /// </summary>
    static void WriteRows(string file, params string[] rows) =>
        File.WriteAllLines(Path.Combine(System.AppContext.BaseDirectory, "Resources", file + ".csv"),
            new[] { "id,Text,Wait,Anim,AnimI,se,movex,movey,AnimTag" }.Concat(rows));

    /// <summary>
    /// Does not run a frame, so the scene starts under the test's own Seconds or Press calls; floor
    /// defaults to 12.
    /// </summary>
    EventDialogManager Dialog(int storyDe, int csvStart, int csvEnd, int floor = 12)
    {
        face.gameObject.AddComponent<FaceChange>().expressions = expressions;
        EventDialogManager dialog = Make<EventDialogManager>("Dialog", "floor", floor);
        dialog.gameObject.AddComponent<AudioSource>();
        (dialog.windowE, dialog.targetE, dialog.messageTextE, dialog.blinkTextE, dialog.faceE) =
            (window, typed, typed.gameObject, new GameObject("Blink"), face.gameObject);
        (dialog.storyDe, dialog.csvStart, dialog.csvEnd) = (storyDe, csvStart, csvEnd);
        return dialog;
    }

    [Fact]
    public void ExamineTypesEachLineWaitsForSubmitThenGrantsItsItemOnce()
    {
        EventAutoC.story = 20;
        MessageController shelf = Examinable(20, 25, 3, true);
        // The messages are replaced after the first frame, so they are expected to be read when
        // the examine begins rather than at start.
        Host.Set(shelf, "messages", new List<string> { "abcd", "ef" });
        Press(KeyCode.Return, 0.2f);
        Assert.True(window.gameObject.activeSelf);
        Assert.Equal(1, OpenInventory.menuNow);
        // After 0.2 s only 1 to 3 of the four characters are expected, so lines are typed over
        // time; by 0.6 s all of "abcd" shows.
        Assert.InRange(typed.text.Length, 1, 3);
        Seconds(0.4f);
        Assert.Equal("abcd", typed.text);
        Press(KeyCode.Return, 0.5f);
        Assert.Equal("ef", typed.text);
        Press(KeyCode.Return);
        Assert.False(window.gameObject.activeSelf);
        // With proceed set, story 20 is expected to become 22, against 21 in
        // ItemZeroFirstClearsTheBooks, where proceed is false.
        Assert.Equal((0, 22, true), (OpenInventory.menuNow, EventAutoC.story, items.GetItemLists()[3].isObtained));
        Seconds(1.1f);
        // Examining again 1.1 s later must leave the story at 22, so the grant and the advance
        // happen once.
        Press(KeyCode.Return, 0.5f);
        Press(KeyCode.Return, 0.5f);
        Press(KeyCode.Return);
        Assert.Equal(22, EventAutoC.story);
    }

    [Theory]
    [InlineData(19, false, false)]
    [InlineData(26, false, false)]
    [InlineData(20, true, false)]
    [InlineData(20, false, true)]
    public void ExamineStaysClosedOutOfRangeLockedOrOffTheToiletFloors(int story, bool locked, bool toilet)
    {
        (EventAutoC.story, ReExitScene.numFloor) = (story, 5);
        // Stories 19 and 26 lie outside 20 to 25; the other rows are in range but locked, or
        // marked toilet at floor 5, and each is expected to keep the window closed.
        Examinable(20, 25, 12, false, toilet).ActionLock = locked;
        Press(KeyCode.Return, 0.1f);
        Assert.False(window.gameObject.activeSelf);
    }

    [Fact]
    public void ItemZeroFirstClearsTheBooks()
    {
        EventAutoC.story = 20;
        items.GetItemLists()[5].isObtained = true;
        Examinable(20, 25, 0);
        Press(KeyCode.Return, 0.3f);
        Press(KeyCode.Return);
        // Getting item 0 is expected to clear item 5, held beforehand, as well as granting item 0
        // and raising the story to 21.
        Assert.Equal((false, true, 21), (items.GetItemLists()[5].isObtained, items.GetItemLists()[0].isObtained, EventAutoC.story));
    }

    [Fact]
    public void IconShowsWithOneCursorSoundNearbyAndHidesOnLeavingOrPastItsEnd()
    {
        EventAutoC.story = 5;
        SpriteRenderer icon = new GameObject("Icon").AddComponent<SpriteRenderer>();
        CheckIcon check = Make<CheckIcon>("Check", "rd", icon);
        (check.inEventC, check.endEventC) = (5, 6);
        Host.Frames(1);
        Enter(check, player);
        // Three frames in contact give a single cursor sound, so it plays on showing the icon
        // rather than on every frame.
        Host.Frames(3);
        Assert.True(icon.enabled);
        Assert.Single(Sounds, "cursor");
        Enter(check, player, "OnTriggerExit2D");
        // The Rock leaving must not undo the player's exit, so the icon stays hidden; later, story
        // 7 passes the end of 6 and hides it while the player still touches it.
        Enter(check, new GameObject("Rock").AddComponent<Collider2D>().gameObject, "OnTriggerExit2D");
        Host.Frames(1);
        Assert.False(icon.enabled);
        Enter(check, player);
        Host.Frames(1);
        EventAutoC.story = 7;
        Host.Frames(1);
        Assert.False(icon.enabled);
    }

    [Theory]
    [InlineData(2, true)]
    [InlineData(4, false)]
    public void ToiletIconsOnlyOnFloorsTwoThreeFiveAndSix(int floor, bool shown)
    {
        ReExitScene.numFloor = floor;
        CheckIcon check = Make<CheckIcon>("Check", "rd", new GameObject("Icon").AddComponent<SpriteRenderer>());
        check.toilet = true;
        Host.Frames(1);
        // At floor 2 the object stays active and at floor 4 it is turned off, after one frame.
        Assert.Equal(shown, check.gameObject.activeSelf);
    }

    [Fact]
    public void ScriptedScenePlaysEachRowKindThenAdvancesTheStory()
    {
        // Rows are counted from 0 after the header; with csvStart 1 and csvEnd 8, the skip row is
        // never shown and the bye row at index 8 still plays, so the end is inclusive.
        WriteRows("Dialogs", "talk,skip,,,,,,,", "talk,hi,,,,,,,1", "sound,,,,,mall,,,", "sound,,,,,door,,,",
            "moving,,,Move,,,10,4,Player", "moving,,,Delete,,,,,Boss", "moving,,,walk,3,,,,Player", "waitfor,,0.5,,,,,,", "talk,bye,,,,,,,");
        SpriteRenderer boss = new GameObject("Boss") { tag = "Boss" }.AddComponent<SpriteRenderer>();
        Dialog(0, 1, 8);
        Seconds(0.4f);
        // The hi row has AnimTag 1, so the face shows expressions[1].
        Assert.Equal(("hi", true, expressions[1]), (typed.text, face.gameObject.activeSelf, face.sprite));
        Assert.Equal(1, OpenInventory.menuNow);
        Press(KeyCode.Return, 1);
        // The two sound rows are expected to start the deadmall track and play the door sound.
        Assert.Equal(new List<string> { "deadmall" }, Music);
        Assert.Contains("door", Sounds);
        Seconds(1.2f);
        // By now the moving rows have put the player at (10, 4), hidden the Boss-tagged renderer
        // and set the player's walk to 3, and the text is cleared during the wait row.
        Assert.Equal((10f, 4f), (player.transform.position.x, player.transform.position.y));
        Assert.False(boss.enabled);
        Assert.Equal(3, player.GetComponent<Animator>().GetInteger("walk"));
        Assert.Equal("", typed.text);
        Seconds(0.8f);
        Assert.Equal(("bye", false), (typed.text, face.gameObject.activeSelf));
        Press(KeyCode.Return);
        // The bye row has no AnimTag, so the face is hidden; closing it frees the menu and raises
        // the story from 0 to 1.
        Assert.Equal((false, 0, 1), (window.gameObject.activeSelf, OpenInventory.menuNow, EventAutoC.story));
    }

    [Theory]
    [InlineData(1, "Dialogs")]
    [InlineData(4, "Dialogs2")]
    [InlineData(7, "Dialogst")]
    public void StoryDePicksTheFile(int storyDe, string file)
    {
        // Each file holds one talk row naming the file, so the typed text shows which file storyDe
        // chose: 1 gives Dialogs, 4 Dialogs2 and 7 Dialogst.
        foreach (string name in new[] { "Dialogs", "Dialogs2", "Dialogst" }) WriteRows(name, "talk," + name + ",,,,,,,");
        EventAutoC.story = storyDe;
        Dialog(storyDe, 0, 0);
        Seconds(1);
        Assert.Equal(file, typed.text);
    }

    [Fact]
    public void DreamScenesReturnBy1300AndEachPlaysOnceOnItsFloor()
    {
        WriteRows("Dialogst", "waitfor,,0.1,,,,,,");
        (EventAutoC.story, ReExitScene.numFloor) = (1323, 1);
        // The dialog is set for floor 2, so at floor 1 story 1323 is expected to wait; once the
        // floor is 2 the scene plays and the story returns to 23, that is 1323 minus 1300.
        Dialog(1323, 0, 0, 2);
        Seconds(0.5f);
        Assert.Equal(1323, EventAutoC.story);
        ReExitScene.numFloor = 2;
        Seconds(0.5f);
        Assert.Equal(23, EventAutoC.story);
        // Setting 1323 again must not replay the scene, so it plays once.
        EventAutoC.story = 1323;
        Seconds(0.5f);
        Assert.Equal(1323, EventAutoC.story);
    }

    [Fact]
    public void FloorSwitchAdvancesFreezesThePlayerAndStartsTheScene()
    {
        WriteRows("Dialogst", "waitfor,,0.1,,,,,,");
        EventAutoC.story = 9;
        EventDialogManager dialog = Dialog(10, 0, 0);
        // Disabled so only the switch starts the scene.
        dialog.enabled = false;
        SwitchEventTrigger trigger = Make<SwitchEventTrigger>("Switch", "switchTrigger", 9);
        trigger.targetObject = dialog.gameObject;
        Host.Frames(1);
        Enter(trigger, player);
        // Touching the switch at story 9 raises the story to 10, locks the menu and stops the
        // player's animation; the 0.1 s wait row then ends the scene, giving story 11 and a free
        // menu.
        Assert.Equal((1, 10, 0f), (OpenInventory.menuNow, EventAutoC.story, player.GetComponent<Animator>().speed));
        Seconds(0.5f);
        Assert.Equal((0, 11), (OpenInventory.menuNow, EventAutoC.story));
    }
}
