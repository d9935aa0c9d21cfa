/*
 * Tests the code that moves the player between scenes and advances the story. ExitScene and
 * ReExitScene fade a shared black panel, load a scene chosen by floor and exit kind, then place
 * the player. EventAutoC picks floor music on arrival, and StandardEventTrigger steps change the
 * story, overlays, music and targets. ObjectInactive and TemporarilyStop show or hide objects by
 * story value or floor. Helpers set the story first, build the component with its fields, and run
 * a frame so its startup code sees that story.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests : GameTest
{
    readonly GameObject player;
    readonly Image panel;

    /// <summary>
    /// Every test starts with a player that can be frozen and a fully clear panel, so the fade can
    /// be measured through the panel's alpha.
    /// </summary>
    public SceneTests()
    {
        player = Player();
        player.AddComponent<MoveController>();
        panel = new GameObject("Fade").AddComponent<Image>();
        panel.color = new Color(0, 0, 0, 0);
    }

    ExitScene Exit(int inEvent = 0, bool dark = false)
    {
        // leftRight is 1. The exit loads 2FLadies, places the player at x = 120 and fades over 0.5
        // s.
        ExitScene exit = Make<ExitScene>("Exit", "leftRight", 1);
        (exit.sceneToLoad, exit.px, exit.py, exit.fadePanel, exit.fadeDuration, exit.inEvent, exit.dark) = ("2FLadies", 120, 0, panel, 0.5f, inEvent, dark);
        Host.Frames(1);
        return exit;
    }

    ReExitScene Stairs(string mapWhere)
    {
        ReExitScene stairs = Make<ReExitScene>("Stairs");
        (stairs.mapWhere, stairs.px, stairs.fadePanel, stairs.fadeDuration) = (mapWhere, 7, panel, 0.5f);
        Host.Frames(1);
        // Entry is sent after the startup frame, so the exit is ready when the player arrives.
        Enter(stairs, player);
        return stairs;
    }

    [Fact]
    public void ExitFadesLoadsAndPlacesThePlayerFacingLeft()
    {
        Enter(Exit(), player);
        Assert.Equal(1, OpenInventory.menuNow);
        Assert.Contains("SNES-RPG01-06(Stairs)", Sounds);
        Seconds(0.3f);
        // 0.3 s into a 0.5 s fade, the alpha should be near 0.6, so the range 0.4 to 0.8 allows
        // for frame rounding.
        Assert.InRange(panel.color.a, 0.4f, 0.8f);
        Seconds(0.3f);
        Assert.Equal(("2FLadies", 1f, 0), (Scene, panel.color.a, OpenInventory.menuNow));
        // The player lands at px and faces left: the Animator's x is -1.
        Assert.Equal((120f, -1f), (player.transform.position.x, player.GetComponent<Animator>().GetFloat("x")));
    }

    [Fact]
    public void ExitWaitsForItsStoryTheFlashlightAndThePlayer()
    {
        // None of the first three exits may fire: story 4 is below the event value of 5, the dark
        // exit needs the flashlight, and the third object is not tagged Player. Turning the light
        // on lets the dark exit load the scene.
        EventAutoC.story = 4;
        Enter(Exit(5), player);
        Enter(Exit(0, true), player);
        GameObject other = Player();
        other.tag = "Untagged";
        Enter(Exit(), other);
        Seconds(1);
        Assert.Equal("", Scene);
        FlashLightController.turnOnFl = true;
        Enter(Exit(0, true), player);
        Seconds(1);
        Assert.Equal("2FLadies", Scene);
    }

    [Theory]
    [InlineData(4, "upStairs", "5FHouseHold", 5, 220)]
    [InlineData(2, "downStairs", "ElvStairsTop", 1, 7)]
    [InlineData(9, "backElv", "ElvStairsTop", 8, -80)]
    [InlineData(9, "proceedElv", "9FEndRoof", 9, 20)]
    [InlineData(3, "backElv", "3FBossCemetery", 3, 7)]
    [InlineData(0, "upStairs", "1FEntrance", 1, 7)]
    [InlineData(12, "backElv", "ElvBasement", 12, 7)]
    public void StairsRouteByFloorAndKind(int floor, string mapWhere, string scene, int newFloor, int x)
    {
        ReExitScene.numFloor = floor;
        Stairs(mapWhere);
        Seconds(0.6f);
        Assert.Equal((scene, newFloor, (float)x, 0), (Scene, ReExitScene.numFloor, player.transform.position.x, OpenInventory.menuNow));
    }

    [Theory]
    [InlineData(5, "2FToilet")]
    [InlineData(3, "")]
    public void RestroomExitOnlyOnFloorsTwoAndFive(int floor, string scene)
    {
        ReExitScene.numFloor = floor;
        Stairs("toRestroom");
        Seconds(0.6f);
        Assert.Equal(scene, Scene);
    }

    [Theory]
    [InlineData(1, false, "deadmall", "stairway")]
    [InlineData(1, false, "chaser", "chaser")]
    [InlineData(2, false, "chaser", "deadmall")]
    [InlineData(4, true, "closed", "deadmall")]
    [InlineData(4, false, "deadmall", "closed")]
    [InlineData(8, false, "tm2_bird001", "tm2_bird001")]
    [InlineData(0, false, "heaven", "stairway")]
    public void FloorArrivalSetsHandrailAndPlaysTheFloorsMusic(int floor, bool down, string playing, string expected)
    {
        ReExitScene.numFloor = floor;
        KanKikuchi.AudioManager.BGMManager.Instance.Play("BGM/" + playing);
        Make<EventAutoC>("Arrival", "topUnder", 2, "floorBGM", true, "down", down);
        // Two frames let the component start and choose the track.
        Host.Frames(2);
        Assert.Equal(new List<string> { expected }, Music);
        Assert.True(player.GetComponent<Animator>().GetBool("stairs"));
    }

    [Theory]
    [InlineData(1, "Prologue")]
    [InlineData(6, "Elv1Scene")]
    public void PrologueExitsFadeOnceAndAdvance(int story, string scene)
    {
        EventAutoC.story = story;
        Make<PrologueExit>();
        Host.Frames(1);
        Assert.Equal(story + 1, EventAutoC.story);
        // Setting the story back and seeing it stay unchanged shows the story advances only once.
        // The scene loaded depends on the starting story.
        EventAutoC.story = story;
        Seconds(2.1f);
        Assert.Equal((scene, story), (Scene, EventAutoC.story));
    }

    StandardEventTrigger Step(int story, SpriteRenderer cover = null, GameObject target = null)
    {
        EventAutoC.story = story;
        // The same renderer fills both cover fields, so either one's change shows on it.
        StandardEventTrigger step = Make<StandardEventTrigger>("Step", "coverCanvas", cover, "exSpriteOne", cover, "targetObject", target);
        (step.storyCom, step.canvasImage) = (story, panel);
        Host.Frames(1);
        // Every step must add exactly one to the story on its first frame.
        Assert.Equal(story + 1, EventAutoC.story);
        return step;
    }

    [Theory]
    [InlineData(14, "KeyConfig", 0)]
    [InlineData(128, "ElvSwitch", 0)]
    [InlineData(132, "ElvRoom", 1)]
    [InlineData(135, "Ending", 0)]
    public void StoryStepFreezesThePlayerAndFadesToTheNextScene(int story, string scene, int floorRise)
    {
        Step(story);
        // Each step sets menuNow, stops the player's Animator, and raises the floor by floorRise
        // from the 0 that Restart leaves.
        Assert.Equal((1, 0f, floorRise), (OpenInventory.menuNow, player.GetComponent<Animator>().speed, ReExitScene.numFloor));
        Seconds(1);
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void StoryStepsChangeColoursOverlaysMusicAndTargetsOnce()
    {
        SpriteRenderer cover = new GameObject("Cover").AddComponent<SpriteRenderer>();
        var target = new GameObject("Target");
        KanKikuchi.AudioManager.BGMManager.Instance.Play("BGM/deadmall");
        Step(3);
        // Story 3 tints the panel to an alpha of 109/255. The numbers are compared to 3 decimal
        // places.
        Assert.Equal(109 / 255f, panel.color.a, 3);
        Step(18, cover);
        Assert.True(cover.enabled);
        // Story 18 shows the cover and stops the music. Story 20 hides it and starts the bird
        // track.
        Assert.Empty(Music);
        Step(20, cover);
        Assert.False(cover.enabled);
        Assert.Equal(new List<string> { "tm2_bird001" }, Music);
        Step(28, cover);
        Assert.True(cover.enabled);
        StandardEventTrigger step = Step(30, cover);
        Assert.False(cover.enabled);
        Step(92, null, target);
        Assert.False(target.activeSelf);
        Step(96, null, target);
        Assert.True(target.activeSelf);
        Step(410, cover);
        Assert.Equal((170 / 255f, "denkiswitch"), (cover.color.a, Sounds[0]));
        // Returning to story 30 while that step still exists leaves the story at 30, so a step
        // does not fire again.
        EventAutoC.story = 30;
        Host.Frames(1);
        Assert.Equal(30, EventAutoC.story);
    }

    [Fact]
    public void VisibilityByStoryAtSceneStart()
    {
        EventAutoC.story = 1408;
        SpriteRenderer hidden = new GameObject("A").AddComponent<SpriteRenderer>(), tinted = new GameObject("B").AddComponent<SpriteRenderer>(),
            shown = new GameObject("C").AddComponent<SpriteRenderer>(), kept = new GameObject("D").AddComponent<SpriteRenderer>();
        // At story 1408 the first object has passed 1000, so its renderer stays on and the tint is
        // set to an alpha of 170/255. Story 1408 lies inside the range 1400 to 1410 but below
        // 1409, so the second renderer is shown and the third is not.
        Make<ObjectInactive>("1", "inAc", hidden, "inAcSr", tinted, "storyDeO", 1000);
        Make<ObjectInactive>("2", "ac", shown, "storyDeO", 1400, "endStoryDeO", 1410);
        Make<ObjectInactive>("3", "ac", kept, "storyDeO", 1409, "endStoryDeO", 1410);
        Host.Frames(1);
        Assert.Equal((true, 170 / 255f, true, false), (hidden.enabled, tinted.color.a, shown.enabled, kept.enabled));
        EventAutoC.story = 1000;
        // At story 1000 a new object hides the renderer and leaves the tint untouched, so the
        // white set just before keeps an alpha of 1.
        Make<ObjectInactive>("4", "inAc", hidden, "inAcSr", tinted, "storyDeO", 1000);
        tinted.color = Color.white;
        Host.Frames(1);
        Assert.Equal((false, 1f), (hidden.enabled, tinted.color.a));
    }

    [Theory]
    [InlineData(3, 3, "women")]
    [InlineData(5, 5, "men")]
    [InlineData(9, 0, "old")]
    public void LiminalFloorPicksItsAnimationAndBackground(int floor, int animation, string background)
    {
        ReExitScene.numFloor = floor;
        ObjectInactive liminal = Make<ObjectInactive>("Liminal", "men", new Sprite { name = "men" }, "women", new Sprite { name = "women" });
        liminal.gameObject.AddComponent<Animator>();
        (liminal.liminal, liminal.backL) = (true, new GameObject("Back").AddComponent<SpriteRenderer>());
        liminal.backL.sprite = new Sprite { name = "old" };
        Host.Frames(1);
        Assert.Equal((animation, background), (liminal.GetComponent<Animator>().GetInteger("floor"), liminal.backL.sprite.name));
    }

    GameObject Stop(int story, params object[] fields)
    {
        EventAutoC.story = story;
        var target = new GameObject("Target");
        // Each target is hidden while the story is inside the range 10 to 12. Extra field pairs
        // are added after these defaults.
        var all = new List<object> { "storyStart", 10, "storyFinish", 12, "targetObj", target };
        all.AddRange(fields);
        Make<TemporarilyStop>("Stop", all.ToArray());
        Host.Frames(1);
        return target;
    }

    [Fact]
    public void StoryRangeHidesAndShowsTheTarget()
    {
        Assert.False(Stop(11).activeSelf);
        Assert.True(Stop(13).activeSelf);
        // With tmpRestart the check runs every frame, so moving the story to 13 shows the target
        // again on the next frame.
        GameObject restart = Stop(12, "tmpRestart", true);
        Assert.False(restart.activeSelf);
        EventAutoC.story = 13;
        Host.Frames(1);
        Assert.True(restart.activeSelf);
        GameObject refinish = Stop(9, "tmpRefinish", true);
        EventAutoC.story = 12;
        Host.Frames(1);
        Assert.False(refinish.activeSelf);
        // tmpBlockBoss reactivates a hidden target at story 10 and hides it again at 11.
        GameObject blocker = Stop(9, "tmpBlockBoss", true);
        blocker.SetActive(false);
        EventAutoC.story = 10;
        Host.Frames(1);
        Assert.True(blocker.activeSelf);
        EventAutoC.story = 11;
        Host.Frames(1);
        Assert.False(blocker.activeSelf);
    }

    [Theory]
    [InlineData(9, false, true)]
    [InlineData(8, true, false)]
    public void FromStory132FloorNineSwapsTheTargets(int floor, bool target, bool nine)
    {
        ReExitScene.numFloor = floor;
        var targetNine = new GameObject("Nine");
        GameObject shown = Stop(132, "targetObjNine", targetNine);
        Assert.Equal((target, nine), (shown.activeSelf, targetNine.activeSelf));
    }
}
