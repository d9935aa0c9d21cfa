/*
 * Exercises the inventory in two parts: the Escape handler that records the scene and opens the
 * menu, and the menu cursor itself. The Menu helper sets the story, marks chosen books as
 * obtained, wires a text box and ten slot images into the cursor's fields, then runs one frame so
 * startup code fills the slots. The tests then check which books show, how the cursor moves
 * between them, the book count in the text, and the two-step return to the title.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InventoryTests : GameTest
{
    /// <summary>
    /// This is an instance field, so Restart does not reset it. Each test still gets a fresh
    /// database, because xUnit builds a new class instance per test.
    /// </summary>
    readonly ItemDataBase items = Items();
    TextMeshProUGUI text;
    Image[] slots;

    InventorySystem Menu(int story, params int[] obtained)
    {
        EventAutoC.story = story;
        foreach (int i in obtained) items.GetItemLists()[i].isObtained = true;
        text = new GameObject("Text").AddComponent<TextMeshProUGUI>();
        slots = new Image[10];
        var fields = new List<object> { "itemDataBase", items, "textMeshPro", text, "b1", new AudioClip(), "b2", new AudioClip() };
        // The first slot's field has no number (itemIcon), and the others run from itemIcon1 to
        // itemIcon9.
        for (int i = 0; i < 10; i++) fields.AddRange(new object[] { "itemIcon" + (i == 0 ? "" : i.ToString()), slots[i] = new GameObject("Slot").AddComponent<Image>() });
        InventorySystem menu = Make<InventorySystem>("Cursor", fields.ToArray());
        menu.gameObject.AddComponent<AudioSource>();
        // The cursor starts on slot 0. Slots sit 48 units apart in x, from -96 to 96, on rows at y
        // 24 and -25.
        menu.transform.position = new Vector3(-96, 24, 0);
        Host.Frames(1);
        return menu;
    }

    [Fact]
    public void EscapeFromStoryElevenRecordsTheSceneAndOpensTheMenu()
    {
        Load("2FLadies");
        Make<OpenInventory>();
        EventAutoC.story = 11;
        Press(KeyCode.Escape);
        // Escape at story 11 loads the menu scene, keeps the scene it came from in sceneNow, and
        // sets menuNow to 1.
        Assert.Equal(("Inventory", "2FLadies", 1), (Scene, OpenInventory.sceneNow, OpenInventory.menuNow));
        Assert.Contains("openmenu", Sounds);
    }

    [Theory]
    [InlineData(10, 0)]
    [InlineData(11, 1)]
    public void EscapeDoesNothingBeforeElevenOrInAMenu(int story, int menuNow)
    {
        Load("2FLadies");
        Make<OpenInventory>();
        (EventAutoC.story, OpenInventory.menuNow) = (story, menuNow);
        Press(KeyCode.Escape);
        Assert.Equal("2FLadies", Scene);
    }

    [Fact]
    public void MenuShowsObtainedBooksMovesOntoThemAndReturnsOnEscape()
    {
        OpenInventory.sceneNow = "2FLadies";
        InventorySystem menu = Menu(25, 8);
        // Only book 8 was marked, so the test expects story 25 to mark books 1 and 9 by itself.
        Assert.Equal((true, true), (items.GetItemLists()[1].isObtained, items.GetItemLists()[9].isObtained));
        Assert.Equal(("text02ほん　しょじ。", "icon9", null), (text.text, slots[9].sprite.name, slots[2].sprite));
        Press(KeyCode.D);
        Assert.Equal(("text1", -48f, 24f), (text.text, menu.transform.position.x, menu.transform.position.y));
        Press(KeyCode.RightArrow);
        // Books 2 and 7 are not obtained, so the test expects the cursor to stay on slot 1 (x =
        // -48) after right and down.
        Press(KeyCode.S);
        Assert.Equal(("text1", -48f, 24f), (text.text, menu.transform.position.x, menu.transform.position.y));
        Press(KeyCode.Escape);
        Assert.Equal(("2FLadies", 0), (Scene, OpenInventory.menuNow));
    }

    [Fact]
    public void RowsWrapAtTheirEndsAndUpDownSwapRows()
    {
        InventorySystem menu = Menu(95, 4, 5, 9);
        // Left from slot 0 wraps to the right end (x = 96, slot 4). W moves to the other row (slot
        // 9), and D from the row's end wraps to x = -96 (slot 5).
        Press(KeyCode.LeftArrow);
        Assert.Equal(("text4", 96f, 24f), (text.text, menu.transform.position.x, menu.transform.position.y));
        Press(KeyCode.W);
        Assert.Equal(("text9", 96f, -25f), (text.text, menu.transform.position.x, menu.transform.position.y));
        Press(KeyCode.D);
        Assert.Equal(("text5", -96f, -25f), (text.text, menu.transform.position.x, menu.transform.position.y));
        Press(KeyCode.DownArrow);
        Assert.Equal(("text07ほん　しょじ。", -96f, 24f), (text.text, menu.transform.position.x, menu.transform.position.y));
    }

    [Theory]
    [InlineData(12, 1)]
    [InlineData(60, 2)]
    [InlineData(80, 4)]
    [InlineData(110, 5)]
    [InlineData(120, 6)]
    [InlineData(140, 3)]
    public void BookCountFollowsTheStory(int story, int count)
    {
        Menu(story);
        Assert.Equal("text0" + count + "ほん　しょじ。", text.text);
    }

    [Fact]
    public void XTwiceReturnsToTheTitleAndAnyOtherKeyDropsThePrompt()
    {
        GameObject player = Player();
        KanKikuchi.AudioManager.BGMManager.Instance.Play("BGM/closed");
        Menu(40);
        // The first X shows the confirm prompt. M drops it, and a second X brings the prompt back;
        // nothing leaves the scene until X is pressed while the prompt shows.
        Press(KeyCode.X);
        Assert.StartsWith("タイトルへもどる", text.text);
        Press(KeyCode.M);
        Press(KeyCode.X);
        Seconds(1.1f);
        Assert.Equal(("", 40), (Scene, EventAutoC.story));
        // Confirming clears the text, destroys the player and stops the music. About a second
        // later the title loads and the story is back at 0.
        Press(KeyCode.X);
        Assert.Equal("", text.text);
        Assert.True(player == null);
        Assert.Empty(Music);
        Seconds(1.1f);
        Assert.Equal(("Title", 0), (Scene, EventAutoC.story));
    }
}
