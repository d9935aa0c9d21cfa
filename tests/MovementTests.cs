/*
 * Covers player movement and the systems tied to it: walking and running speed, a freeze while
 * menuNow is set, footstep audio, camera clamping, the flashlight toggle and the window size.
 * Walker builds a player with a speed of 50 and footsteps. HoldFor holds keys for a time and
 * returns how far x changed.
 */
using UnityEngine;
using Xunit;

public class MovementTests : GameTest
{
    static GameObject Walker()
    {
        GameObject player = Player();
        player.AddComponent<AudioSource>();
        Host.Set(player.AddComponent<MoveController>(), "SPEED", 50f);
        player.AddComponent<FootSteps>();
        return player;
    }

    static float HoldFor(float seconds, params KeyCode[] keys)
    {
        GameObject player = GameObject.FindWithTag("Player");
        float start = player.transform.position.x;
        foreach (KeyCode key in keys) Host.Hold(key);
        Seconds(seconds);
        foreach (KeyCode key in keys) Host.Release(key);
        // The two frames after release let movement stop before x is read again.
        Seconds(0.04f);
        return player.transform.position.x - start;
    }

    [Fact]
    public void ArrowsWalkAndShiftTogglesRunningAtDoubleSpeed()
    {
        Walker();
        Host.Frames(1);
        // Walking at speed 50 for one second covers about 50 units. After Shift toggles running,
        // the same second covers about 100 in the other direction.
        Assert.InRange(HoldFor(1, KeyCode.RightArrow), 49f, 51f);
        Press(KeyCode.LeftShift);
        Assert.InRange(HoldFor(1, KeyCode.A), -101f, -99f);
        // D with W runs diagonally. Only about 71 of the 100 units fall on x (100 divided by the
        // square root of 2 is about 70.7), so the diagonal is normalised.
        Assert.InRange(HoldFor(1, KeyCode.D, KeyCode.W), 70f, 72f);
    }

    [Fact]
    public void AnOpenMenuFreezesThePlayerAndShift()
    {
        Walker();
        OpenInventory.menuNow = 1;
        // With a menu open, Shift must not switch on running, and arrows must not move the player.
        Press(KeyCode.LeftShift);
        Assert.Equal(0f, HoldFor(1, KeyCode.RightArrow));
        Assert.False(MoveController.isRunningM);
    }

    [Fact]
    public void FootstepsStartOnceRunFasterAndStopWhenIdleOrInAMenu()
    {
        AudioSource steps = Walker().GetComponent<AudioSource>();
        Host.Frames(1);
        Host.Hold(KeyCode.LeftArrow);
        Host.Frames(1);
        Assert.True(steps.isPlaying);
        Assert.Equal(1f, steps.pitch);
        // The sound is stopped by hand, and toggling Shift while still moving must not restart it,
        // so playback starts only when movement begins. Running raises the pitch to 1.5, and
        // walking sets it back to 1.
        steps.Stop();
        Press(KeyCode.LeftShift);
        Assert.False(steps.isPlaying);
        Assert.Equal(1.5f, steps.pitch);
        Press(KeyCode.LeftShift);
        Assert.Equal(1f, steps.pitch);
        Host.Release(KeyCode.LeftArrow);
        Host.Frames(1);
        Host.Hold(KeyCode.D);
        Host.Frames(1);
        Assert.True(steps.isPlaying);
        Host.Release(KeyCode.D);
        Host.Frames(1);
        Assert.False(steps.isPlaying);
        Host.Hold(KeyCode.D);
        Host.Frames(1);
        Assert.True(steps.isPlaying);
        // Opening a menu while D is held stops the steps on the next frame.
        OpenInventory.menuNow = 1;
        Host.Frames(1);
        Assert.False(steps.isPlaying);
    }

    [Fact]
    public void CameraFollowsWithinBoundsAndStaysWhenThePlayerIsGone()
    {
        GameObject player = Player(100);
        Transform camera = Make<CameraController>("Camera").transform;
        Host.Frames(1);
        // The camera takes the player's x, clamped to the range -160 to 160, and keeps its last
        // spot once the player is destroyed.
        Assert.Equal(100f, camera.position.x);
        player.transform.position = new Vector3(-300, 0, 0);
        Host.Frames(1);
        Assert.Equal(-160f, camera.position.x);
        player.transform.position = new Vector3(300, 0, 0);
        Host.Frames(1);
        Assert.Equal(160f, camera.position.x);
        Object.Destroy(player);
        Host.Frames(1);
        Assert.Equal(160f, camera.position.x);
    }

    [Fact]
    public void FlashlightTogglesWithFButNotWhileShooting()
    {
        SpriteMask mask = new GameObject("Light").AddComponent<SpriteMask>();
        mask.transform.SetParent(Player().transform);
        // The flag is set true beforehand to show that startup switches the light off anyway.
        FlashLightController.turnOnFl = true;
        Make<FlashLightController>("Flashlight");
        Host.Frames(1);
        Assert.False(FlashLightController.turnOnFl || mask.enabled);
        Press(KeyCode.F);
        Assert.True(FlashLightController.turnOnFl && mask.enabled);
        // IsShooting is set through reflection. While it is true, F leaves the light as it is.
        typeof(SoldierController).GetProperty("IsShooting").SetValue(null, true);
        Press(KeyCode.F);
        Assert.True(FlashLightController.turnOnFl && mask.enabled);
    }

    [Fact]
    public void WindowIs640x480WindowedAnd1280x960FullScreen()
    {
        Make<WindowSizeController>("Window");
        // The window is expected to be 640 by 480 right after the component is added. Switching to
        // full screen makes it 1280 by 960 within one frame, and leaving full screen restores 640
        // by 480.
        Assert.Equal((640, 480), (Screen.width, Screen.height));
        Screen.fullScreen = true;
        Host.Frames(1);
        Assert.Equal((1280, 960, true), (Screen.width, Screen.height, Screen.fullScreen));
        Screen.fullScreen = false;
        Host.Frames(1);
        Assert.Equal((640, 480), (Screen.width, Screen.height));
    }
}
