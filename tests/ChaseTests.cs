/*
 * Tests a chaser that appears after a story-dependent delay, speeds up and kills the player on
 * contact, then tests a timed key panel and the ending credits. Each test gets a new player from
 * the constructor, and the Chaser and Panel helpers build the objects that the component under
 * test is wired to. Both helpers run one frame before returning, so the tests' clocks start after
 * that setup. After a death or the ending, the player is expected to be destroyed, the story reset
 * except at checkpoints, the music stopped and the Title scene loaded about a second later.
 */
using System.Linq;
using KanKikuchi.AudioManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChaseTests : GameTest
{
    /// <summary>
    /// Built again for each test, since xUnit makes a new instance per test; later checks of player
    /// == null rely on the stub's equality treating a destroyed object as null.
    /// </summary>
    readonly GameObject player;

    public ChaseTests()
    {
        player = Player();
    }

    OpenInventory menu;
    ActionKey thing;

    /// <summary>
    /// The chaser's eventCheck defaults to the story just set, so it is expected to act; passing
    /// another value, as AnyOtherStoryLeavesTheChaserIdle does with 40 against 41, leaves it idle.
    /// It starts hidden at x = 100 with moveSpeed 20, next to a menu and a thing it is given to
    /// control.
    /// </summary>
    PlayerChaser Chaser(int story, int eventCheck = 0)
    {
        EventAutoC.story = story;
        menu = Make<OpenInventory>("Menu");
        thing = Make<ActionKey>("Thing");
        PlayerChaser chaser = Make<PlayerChaser>("Chaser", "eventCheck", eventCheck == 0 ? story : eventCheck, "targetObject", menu.gameObject, "targetObjectAK", thing.gameObject);
        chaser.moveSpeed = 20;
        chaser.transform.position = new Vector3(100, 0, 0);
        chaser.gameObject.AddComponent<Rigidbody2D>();
        chaser.gameObject.AddComponent<Animator>();
        chaser.gameObject.AddComponent<SpriteRenderer>().enabled = false;
        Host.Frames(1);
        return chaser;
    }

    [Fact]
    public void ChaserAppearsAfterItsDelayChasesFasterAndKills()
    {
        PlayerChaser chaser = Chaser(23);
        // At story 23 the delay is about 2 s: at 1.9 s the chaser is still hidden and unmoved, but
        // the menu is already disabled, the thing is marked dangerous and the chase music is
        // playing.
        Seconds(1.9f);
        Assert.Equal((false, 100f), (chaser.GetComponent<SpriteRenderer>().enabled, chaser.transform.position.x));
        Assert.Equal((false, true, true), (menu.enabled, thing.exist, thing.danger));
        Assert.Equal(new[] { "chaser" }, Music);
        AudioClip track = BGMManager.Instance.GetComponent<AudioSource>().clip;
        // Reading the clip before and after shows the chase track is expected to keep playing
        // rather than restart when the chaser appears.
        Seconds(0.2f);
        Assert.Same(track, BGMManager.Instance.GetComponent<AudioSource>().clip);
        Assert.True(chaser.GetComponent<SpriteRenderer>().enabled);
        Assert.InRange(chaser.transform.position.x, 95f, 99.9f);
        // At 3.1 s the chaser has turned to face left (x = -1) and sped up from 20 to between 70
        // and 80; by 5.1 s it is expected to be at 120.
        Seconds(1);
        Assert.Equal(-1f, chaser.GetComponent<Animator>().GetFloat("x"));
        Assert.InRange(chaser.moveSpeed, 70f, 80f);
        Assert.InRange(chaser.transform.position.x, 30f, 70f);
        Seconds(2);
        Assert.Equal(120f, chaser.moveSpeed);
        // One second after contact the player shows the surprised pose with the menu locked; two
        // seconds later the player is gone, story 23 is kept, and the Title scene follows 1.1 s
        // after that.
        Enter(chaser, player, "OnTriggerStay2D");
        Seconds(1);
        Assert.Equal((2, 1), (player.GetComponent<Animator>().GetInteger("handsurprise"), OpenInventory.menuNow));
        Seconds(2);
        Assert.True(player == null);
        Assert.Equal((23, 0), (EventAutoC.story, OpenInventory.menuNow));
        Assert.Empty(Music);
        Seconds(1.1f);
        Assert.Equal("Title", Scene);
    }

    /// <summary>
    /// Per row, the chaser appears after the given delay (3.5 s at story 109, 2.5 s at story 30); a
    /// death at 109 is expected to keep the story, while one at 30 resets it to 0.
    /// </summary>
    [Theory]
    [InlineData(109, 3.5f, 109)]
    [InlineData(30, 2.5f, 0)]
    public void DeathKeepsOnlyTheCheckpoints(int story, float delay, int kept)
    {
        PlayerChaser chaser = Chaser(story);
        // A touch 0.1 s before the chaser appears must not kill, so menuNow is still 0 after 0.2
        // s; only the second touch, made after the delay, counts.
        Seconds(delay - 0.1f);
        Enter(chaser, player, "OnTriggerStay2D");
        Seconds(0.2f);
        Assert.Equal(0, OpenInventory.menuNow);
        Enter(chaser, player, "OnTriggerStay2D");
        Seconds(3);
        Assert.Equal(kept, EventAutoC.story);
    }

    [Theory]
    [InlineData(117, 0)]
    [InlineData(30, 1)]
    public void NoKillAtStory117OrWithAMenuOpen(int story, int menuNow)
    {
        PlayerChaser chaser = Chaser(story);
        Seconds(3);
        // Waiting 3 s first lets the chaser appear at story 30; with menuNow set to 1 at contact
        // the player is expected to survive, and at story 117 the thing is expected never to be
        // marked dangerous.
        OpenInventory.menuNow = menuNow;
        Enter(chaser, player, "OnTriggerStay2D");
        Seconds(3);
        Assert.True(player != null);
        Assert.Equal(story != 117, thing.danger);
    }

    [Fact]
    public void AnyOtherStoryLeavesTheChaserIdle()
    {
        PlayerChaser chaser = Chaser(41, 40);
        Seconds(3);
        Assert.Equal((true, 100f), (menu.enabled, chaser.transform.position.x));
        Assert.Empty(Music);
    }

    SpriteRenderer[] keys;
    SpriteRenderer hand;

    /// <summary>
    /// Builds ten hidden key renderers and a hidden hand; SelectMany turns the names and renderers
    /// into alternating name, value pairs (keyZero, keys[0], keyOne, keys[1], ...), followed by a
    /// new timer and the hand.
    /// </summary>
    OnOffSwitchE Panel()
    {
        keys = Enumerable.Range(0, 10).Select(i => new GameObject("Key" + i).AddComponent<SpriteRenderer>()).ToArray();
        hand = new GameObject("Hand").AddComponent<SpriteRenderer>();
        hand.enabled = false;
        string[] names = { "keyZero", "keyOne", "keyTwo", "keyThree", "keyFour", "keyFive", "keySix", "keySeven", "keyEight", "keyNine" };
        OnOffSwitchE panel = Make<OnOffSwitchE>("Panel", names.SelectMany((name, i) => new object[] { name, keys[i] })
            .Concat(new object[] { "timeCounter", Make<TimeCounter>("Timer"), "theHand", hand }).ToArray());
        Host.Frames(1);
        return panel;
    }

    static void Keys(params KeyCode[] presses)
    {
        foreach (KeyCode key in presses) Press(key);
    }

    [Fact]
    public void PanelSolvedInTimeFadesToTheLastElevator()
    {
        OnOffSwitchE panel = Panel();
        Assert.Equal(1, OpenInventory.menuNow);
        Assert.DoesNotContain(keys, key => key.enabled);
        // Arrow keys, letter keys, Return and Space are mixed in one run, and the panel's position
        // after each run is checked to follow the presses.
        Keys(KeyCode.UpArrow, KeyCode.W, KeyCode.Return, KeyCode.UpArrow, KeyCode.Space, KeyCode.UpArrow, KeyCode.Return);
        Assert.Equal((-9.5f, 50.5f), (panel.transform.position.x, panel.transform.position.y));
        Keys(KeyCode.RightArrow, KeyCode.S, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return, KeyCode.DownArrow);
        Assert.Equal((41.5f, 84.5f), (panel.transform.position.x, panel.transform.position.y));
        Press(KeyCode.Return);
        // The final Return is expected to leave exactly keys 2 to 7 and 9 lit, and 1.1 s later the
        // panel leads to LastElevator with the menu closed.
        Assert.Equal(new[] { 2, 3, 4, 5, 6, 7, 9 }, Enumerable.Range(0, 10).Where(i => keys[i].enabled));
        Seconds(1.1f);
        Assert.Equal(("LastElevator", 0), (Scene, OpenInventory.menuNow));
    }

    [Fact]
    public void AWrongKeyOnLetsTheTimeRunOutOnce()
    {
        // The closed track is started before the panel so the later empty Music check shows that
        // the timeout stops it.
        BGMManager.Instance.Play("BGM/closed");
        Panel();
        EventAutoC.story = 130;
        Keys(KeyCode.UpArrow, KeyCode.Return, KeyCode.W, KeyCode.Return, KeyCode.W, KeyCode.Return, KeyCode.W, KeyCode.Return,
            KeyCode.D, KeyCode.Return, KeyCode.S, KeyCode.Return, KeyCode.S, KeyCode.Return, KeyCode.S, KeyCode.Return, KeyCode.S, KeyCode.Return);
        // With a wrong pattern the timer runs on: at 9 s there is no game over and no scene has
        // loaded, but by 9.7 s the hand shows and the player is gone; the single mirageface sound
        // shows the timeout is handled only once.
        Seconds(9);
        Assert.Equal(("", false), (Scene, TimeCounter.gameover));
        Seconds(0.7f);
        Assert.True(TimeCounter.gameover && hand.enabled);
        Assert.True(player == null);
        Assert.Equal((0, 0), (EventAutoC.story, OpenInventory.menuNow));
        Assert.Empty(Music);
        Seconds(1.1f);
        Assert.Equal("Title", Scene);
        Assert.Single(Sounds, "mirageface");
    }

    [Fact]
    public void EndingRunsTheCreditsThenAnyKeyReturnsToTheTitle()
    {
        EventAutoC.story = 136;
        BGMManager.Instance.Play("BGM/heaven");
        Text credits = new GameObject("Credits").AddComponent<Text>();
        Sprite[] backgrounds = Enumerable.Range(0, 5).Select(i => new Sprite()).ToArray();
        // Five different sprites go to the endBG fields so the background can be matched to a step
        // of the ending; the renderer is added after Make, on the same object.
        LogoEndMode ending = Make<LogoEndMode>("Ending", "credits", credits, "endBGB", backgrounds[0], "endBGC", backgrounds[1],
            "endBGD", backgrounds[2], "endBGE", backgrounds[3], "endBGF", backgrounds[4]);
        SpriteRenderer background = ending.gameObject.AddComponent<SpriteRenderer>();
        Seconds(1.1f);
        Assert.Equal(1, OpenInventory.menuNow);
        Assert.StartsWith("せいさく", credits.text);
        // At 4.6 s the first background is expected, and at 20.1 s the fifth background with the
        // END text, after which any key, here Space, ends the game.
        Seconds(3.5f);
        Assert.Equal(backgrounds[0], background.sprite);
        Seconds(15.5f);
        Assert.Equal((backgrounds[4], "END"), (background.sprite, credits.text));
        Press(KeyCode.Space);
        Assert.True(player == null);
        Assert.Equal((0, 0, ""), (EventAutoC.story, OpenInventory.menuNow, credits.text));
        Assert.Empty(Music);
        Seconds(1.1f);
        Assert.Equal("Title", Scene);
    }
}
