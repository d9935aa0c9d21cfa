/*
 * Tests the sample audio assistants and the sample scene button: a BGM assistant set to auto-play
 * starts its track on its first frame with a one-second fade-in, a sound-effect assistant stays
 * silent until Play, and each button press loads the next sample scene.
 */
using KanKikuchi.AudioManager;
using UnityEngine;
using Xunit;

public class AudioTests : GameTest
{
    static T Assistant<T>(string clip, bool autoPlay) where T : AudioAssistant
    {
        T assistant = new GameObject("Assistant").AddComponent<T>();
        (assistant.AudioClip, assistant.IsAutoPlay, assistant.FadeInDuration) = (new AudioClip { name = clip }, autoPlay, 1);
        return assistant;
    }

    [Fact]
    public void AssistantsAutoPlayOnStartOrWaitForPlay()
    {
        Load("AssistantSample1");
        Assistant<BGMAssistant>("stairway", true);
        SEAssistant door = Assistant<SEAssistant>("door", false);
        Host.Frames(1);
        Assert.Equal(new[] { "stairway" }, Music);
        Assert.Equal(0f, BGMManager.Instance.GetComponent<AudioSource>().volume);
        Assert.Empty(Sounds);
        door.Play();
        Assert.Equal(new[] { "door" }, Sounds);
        // The helper gives every assistant a FadeInDuration of 1, so 1.1 s after the first frame
        // the volume that started at 0 is expected to have reached 1.
        Seconds(1.1f);
        Assert.Equal(1f, BGMManager.Instance.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void SampleButtonSwapsTheSampleScenes()
    {
        Load("Title");
        AssistantSampleButton button = Make<AssistantSampleButton>("Button");
        button.LoadScene();
        Host.Frames(1);
        Assert.Equal("AssistantSample1", Scene);
        // A fresh button made while AssistantSample1 is active leads to AssistantSample2, so the
        // target scene is expected to follow the scene that is active.
        Make<AssistantSampleButton>("Button").LoadScene();
        Host.Frames(1);
        Assert.Equal("AssistantSample2", Scene);
    }
}
