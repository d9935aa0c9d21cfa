/*
 * Hands BGMManager the clip's name with volume, delay and pitch, then fades that name in when the
 * duration is positive.
 */
using KanKikuchi.AudioManager;

/// <summary>
/// クリップをBGMとしてBGMManagerで再生するAudioAssistant。FadeInDurationがあればフェードインする
/// </summary>
public class BGMAssistant : AudioAssistant {

  public override void Play () {
    BGMManager.Instance.Play (_audioClip.name, _volumeRate, _delay, _pitch);
    if (_fadeInDuration > 0)
      BGMManager.Instance.FadeIn (_audioClip.name, _fadeInDuration);
  }

}
