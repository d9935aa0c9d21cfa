/*
 * Tests registering a two-digit code, using each digit near objects, the fan, and the boss battle
 * fought by entering the code. The constructor gives each test a new player whose Animator the
 * tests read through look, for the action, surprise and death parameters. RegisterKey state is
 * static, so the ActionKey and battle helpers set correctCodeOne, correctCodeTwo, checkInputMode
 * and correctCode directly rather than registering through the keys. Timed presses give the
 * component the seconds it needs between steps before the next check.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CodeTests : GameTest
{
    readonly GameObject player;
    readonly Animator look;

    public CodeTests()
    {
        player = Player();
        look = player.GetComponent<Animator>();
    }

    Text first, second;
    TextMeshProUGUI prompt;

    /// <summary>
    /// Builds the two digit displays and the prompt; codeDisplay and codeDisplayTwo are set by name
    /// through Host.Set, while textMeshProR is assigned directly. Battle passes the soldier's
    /// object so the RegisterKey lives on the same object as the SoldierController.
    /// </summary>
    RegisterKey Register(GameObject on = null)
    {
        (first, second) = (new GameObject("1").AddComponent<Text>(), new GameObject("2").AddComponent<Text>());
        prompt = new GameObject("Prompt").AddComponent<TextMeshProUGUI>();
        RegisterKey register = (on ?? new GameObject("Panel")).AddComponent<RegisterKey>();
        Host.Set(register, "codeDisplay", first);
        Host.Set(register, "codeDisplayTwo", second);
        register.textMeshProR = prompt;
        Host.Frames(1);
        return register;
    }

    [Fact]
    public void RegistrationTakesTwoDifferentDigitsAndConfirmsWithReturn()
    {
        EventAutoC.story = 15;
        Register();
        Assert.StartsWith("ことなる2つのキー", prompt.text);
        Assert.Equal(1, OpenInventory.menuNow);
        // Backspace after one digit is expected to clear the first display.
        Press(KeyCode.Alpha4);
        Press(KeyCode.Backspace);
        Assert.Equal("", first.text);
        Press(KeyCode.Alpha4);
        // Keypad4 after Alpha4 is rejected with the exitmenu sound, so the two rows of digit keys
        // count as the same digit and a repeat is not taken as the second one.
        Press(KeyCode.Keypad4);
        Assert.Contains("exitmenu", Sounds);
        Press(KeyCode.Keypad7, 0.1f);
        Assert.Equal(("4", "7"), (first.text, second.text));
        Assert.StartsWith("あとから", prompt.text);
        // Confirming stores "47" in correctCode and "4" and "7" separately, sets checkInputMode to
        // 1 and raises story 15 to 16; a second later 1FLadies is loaded.
        Press(KeyCode.Return, 2.1f);
        Assert.Equal(("47", "4", "7", 1, 16), (RegisterKey.correctCode, RegisterKey.correctCodeOne, RegisterKey.correctCodeTwo, RegisterKey.checkInputMode, EventAutoC.story));
        Seconds(1);
        Assert.Equal("1FLadies", Scene);
    }

    [Fact]
    public void BackspaceAtTheConfirmStartsTheEntryAgain()
    {
        Register();
        Press(KeyCode.Alpha1);
        Press(KeyCode.Alpha2, 0.1f);
        // Backspace while both digits wait for confirmation clears both displays, returns
        // checkInputMode to 0 and shows the first prompt again.
        Press(KeyCode.Backspace, 0.1f);
        Assert.Equal(("", "", 0), (first.text, second.text, RegisterKey.checkInputMode));
        Assert.StartsWith("ことなる2つのキー", prompt.text);
        Press(KeyCode.Alpha2);
        Press(KeyCode.Alpha1, 0.1f);
        // Entering 2 then 1 gives "21", so the digits keep their entry order, and KeypadEnter
        // confirms as Return does.
        Press(KeyCode.KeypadEnter, 2.1f);
        Assert.Equal("21", RegisterKey.correctCode);
    }

    ActionKey far;

    /// <summary>An ActionKey the player touches, after one the player is away from.</summary>
    ActionKey Thing(bool touching = true, MessageController field = null)
    {
        (RegisterKey.correctCodeOne, RegisterKey.correctCodeTwo) = ("4", "7");
        far = Make<ActionKey>("Far", "endEventA", 100);
        ActionKey thing = Make<ActionKey>("Thing", "endEventA", 100, "fieldObjectBase", field);
        Host.Frames(1);
        if (touching) Enter(thing, player);
        return thing;
    }

    [Fact]
    public void FirstCodeNearAnObjectAdvancesTheStoryAndAwayOnlyPlaysTheBackSound()
    {
        EventAutoC.story = 16;
        ActionKey thing = Thing();
        // Half a second after the first digit the action pose is 1 with the menu locked; by 1.1 s
        // the story has risen from 16 to 17, the menu is free and mirageface has played.
        Press(KeyCode.Alpha4, 0.5f);
        Assert.Equal((1, 1), (look.GetInteger("action"), OpenInventory.menuNow));
        Seconds(0.6f);
        Assert.Equal((17, 0), (EventAutoC.story, OpenInventory.menuNow));
        Assert.Contains("mirageface", Sounds);
        Enter(thing, player, "OnTriggerExit2D");
        // A Rock leaving the far object must not count as the player; with nothing in contact the
        // digit only plays the exitmenu sound and leaves the story at 17.
        Enter(far, new GameObject("Rock").AddComponent<Collider2D>().gameObject, "OnTriggerExit2D");
        Press(KeyCode.Alpha4, 0.1f);
        Assert.Equal((17, 0), (EventAutoC.story, OpenInventory.menuNow));
        Assert.Contains("exitmenu", Sounds);
    }

    [Fact]
    public void AFieldObjectAdvancesOnlyWhileLocked()
    {
        EventAutoC.story = 20;
        MessageController field = new GameObject("Field").AddComponent<MessageController>();
        field.ActionLock = true;
        Thing(true, field);
        // With the field's ActionLock set, the first digit raises story 20 to 21 and clears the
        // lock; the second, now unlocked, is expected to change nothing.
        Press(KeyCode.Alpha4, 1.1f);
        Assert.Equal((21, false), (EventAutoC.story, field.ActionLock));
        Press(KeyCode.Alpha4, 1.1f);
        Assert.Equal(21, EventAutoC.story);
    }

    /// <summary>
    /// Per row, the second digit picks the action pose: 4 for an object that exists, is safe and is
    /// touched; 5 when it is not touched; 3 when it is dangerous; 2 when it does not exist. In
    /// every row the pose returns to 0 after 1.1 s and the story stays 16.
    /// </summary>
    [Theory]
    [InlineData(true, false, true, 4)]
    [InlineData(true, false, false, 5)]
    [InlineData(true, true, true, 3)]
    [InlineData(false, false, true, 2)]
    public void SecondCodeLooksByTheObjectsState(bool exist, bool danger, bool touching, int action)
    {
        EventAutoC.story = 16;
        ActionKey thing = Thing(touching);
        (thing.exist, thing.danger) = (exist, danger);
        Press(KeyCode.Alpha7, 0.5f);
        Assert.Equal(action, look.GetInteger("action"));
        Seconds(0.6f);
        Assert.Equal((0, 0, 16), (look.GetInteger("action"), OpenInventory.menuNow, EventAutoC.story));
    }

    [Fact]
    public void AnyOtherDigitLetsGoAndBeforeSixteenTheScriptIsOff()
    {
        EventAutoC.story = 16;
        Thing();
        Press(KeyCode.Alpha9);
        Assert.Equal(0, OpenInventory.menuNow);
        EventAutoC.story = 15;
        // Thing runs a frame before returning, so at story 15 the ActionKey is expected to have
        // turned itself off by then.
        Assert.False(Thing().enabled);
    }

    [Theory]
    [InlineData(3, 31, false)]
    [InlineData(4, 30, true)]
    public void FanTurnsOnceWithTheLightAndAdvancesOrStartsTheBattle(int floor, int story, bool battle)
    {
        (EventAutoC.story, ReExitScene.numFloor) = (30, floor);
        TurnTheFan fan = Make<TurnTheFan>("Fan", "storyDeT", 30);
        fan.gameObject.AddComponent<Animator>();
        Host.Frames(1);
        Enter(fan, player);
        // Without the flashlight, Return must not turn the fan.
        Press(KeyCode.Return);
        Assert.False(fan.GetComponent<Animator>().GetBool("turn"));
        FlashLightController.turnOnFl = true;
        EventAutoC.story = 30;
        // Return is held for three frames, yet kankisen plays once and the fan turns once; at
        // floor 3 story 30 rises to 31, and at floor 4 it stays 30 and the battle starts instead.
        Host.Hold(KeyCode.Return);
        Host.Frames(3);
        Assert.Equal((true, story, battle), (fan.GetComponent<Animator>().GetBool("turn"), EventAutoC.story, TurnTheFan.inBattle));
        Assert.Single(Sounds, "kankisen");
    }

    GameObject gauge;
    SpriteRenderer boss;

    /// <summary>
    /// Sets up a battle at story 50 as if "47" were already registered, with the boss found by its
    /// Boss tag and an inactive gauge that is attached to the soldier only when withGauge is true.
    /// </summary>
    SoldierController Battle(bool withGauge = true)
    {
        (TurnTheFan.inBattle, FlashLightController.turnOnFl, EventAutoC.story) = (true, true, 50);
        (RegisterKey.checkInputMode, RegisterKey.correctCode) = (1, "47");
        var bossObject = new GameObject("Boss") { tag = "Boss" };
        bossObject.AddComponent<Animator>();
        bossObject.AddComponent<Rigidbody2D>();
        boss = bossObject.AddComponent<SpriteRenderer>();
        gauge = new GameObject("Gauge");
        gauge.AddComponent<Animator>();
        gauge.SetActive(false);
        SoldierController bones = Make<SoldierController>("Bones");
        bones.gauge = withGauge ? gauge : null;
        RegisterKey register = Register(bones.gameObject);
        Make<VsEnemy>("Enemy", "registerKey", register);
        Host.Frames(1);
        Enter(bones, player);
        return bones;
    }

    /// <summary>
    /// One round: Return starts shooting, then the two digits, with 0.6 s and 4.5 s waits, so a
    /// full round takes 5.2 s.
    /// </summary>
    void Attack(KeyCode one, KeyCode two)
    {
        Press(KeyCode.Return, 0.1f);
        Press(one, 0.6f);
        Press(two, 4.5f);
    }

    [Fact]
    public void ThreeRightCodesHitTheBossAndEndTheBattle()
    {
        Battle();
        // The gauge was made inactive, so it being active here shows the battle's first frame
        // turns it on.
        Assert.True(gauge.activeSelf);
        Press(KeyCode.Return, 0.1f);
        Assert.Equal((1, true), (OpenInventory.menuNow, SoldierController.IsShooting));
        Press(KeyCode.Alpha4, 0.6f);
        // A right code sets the boss's check to 1 and plays chaser; 3.3 s later the gauge count
        // and its animation both read 1.
        Press(KeyCode.Alpha7, 1.2f);
        Assert.Equal(1, boss.GetComponent<Animator>().GetInteger("check"));
        Assert.Contains("chaser", Sounds);
        Seconds(3.3f);
        Assert.Equal((1, 1), (SoldierController.gaugeCur, gauge.GetComponent<Animator>().GetInteger("gaugenum")));
        Attack(KeyCode.Alpha4, KeyCode.Alpha7);
        Attack(KeyCode.Keypad4, KeyCode.Keypad7);
        // The third hit, entered on the keypad, ends the battle: the gauge is hidden and reset,
        // story 50 becomes 51 and the menu is free, while the boss's renderer stays enabled.
        Assert.Equal((false, false, 0, 51, 0), (TurnTheFan.inBattle, gauge.activeSelf, SoldierController.gaugeCur, EventAutoC.story, OpenInventory.menuNow));
        Assert.True(boss.enabled);
    }

    [Fact]
    public void WithoutAGaugeThreeRightCodesStillEndTheBattle()
    {
        Battle(false);
        Attack(KeyCode.Alpha4, KeyCode.Alpha7);
        Attack(KeyCode.Alpha4, KeyCode.Alpha7);
        Attack(KeyCode.Alpha4, KeyCode.Alpha7);
        Assert.Equal((false, false, 51, 0), (TurnTheFan.inBattle, SoldierController.holdOn, EventAutoC.story, OpenInventory.menuNow));
    }

    [Fact]
    public void AWrongCodeMissesAndLetsThePlayerTryAgain()
    {
        Battle();
        Press(KeyCode.Return, 0.1f);
        Press(KeyCode.Alpha4, 0.6f);
        // 4 then 8 is a miss: nothing is counted, shooting and holding end and the menu is freed,
        // so the next full round with 4 and 7 counts as the first hit.
        Press(KeyCode.Alpha8, 1.2f);
        Assert.Equal((0, false, false, 0), (SoldierController.gaugeCur, SoldierController.IsShooting, SoldierController.holdOn, OpenInventory.menuNow));
        Assert.Equal(0, boss.GetComponent<Animator>().GetInteger("check"));
        Attack(KeyCode.Alpha4, KeyCode.Alpha7);
        Assert.Equal(1, SoldierController.gaugeCur);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void BeingDamagedPlaysTheDeathAndEndsTheBattle(bool withGauge)
    {
        Battle(withGauge);
        Attack(KeyCode.Alpha4, KeyCode.Alpha7);
        // Damage set after one hit is expected to bring, within 1.1 s, the surprised pose with the
        // menu locked and a death pose from 1 to 3, and 2 s later the battle ends with the count
        // reset. Without a gauge the gauge was never turned on, so its activeSelf check is false
        // in that row whatever the battle does.
        SoldierController.isDamaged = true;
        Seconds(1.1f);
        Assert.Equal((2, 1), (look.GetInteger("handsurprise"), OpenInventory.menuNow));
        Assert.InRange(look.GetInteger("death"), 1, 3);
        Seconds(2);
        Assert.Equal((false, false, 0), (TurnTheFan.inBattle, gauge.activeSelf, SoldierController.gaugeCur));
    }
}
