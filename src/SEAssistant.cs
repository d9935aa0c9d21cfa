/*
 * Hands SEManager the clip's name, not the clip, with volume, delay and pitch.
 */
using KanKikuchi.AudioManager;

/// <summary>
/// クリップを効果音としてSEManagerで再生するAudioAssistant
/// </summary>
public class SEAssistant : AudioAssistant {

  public override void Play () {
    SEManager.Instance.Play (_audioClip.name, _volumeRate, _delay, _pitch);
  }

}
