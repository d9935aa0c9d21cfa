/*
 * Abstract base for sound components. It holds one clip's inspector settings (volume rate, delay,
 * pitch, fade-in duration) behind public properties. When auto-play is set, Start calls the
 * subclass's Play.
 */
using KanKikuchi.AudioManager;
using UnityEngine;

/// <summary>
/// 各音の再生を担うAudioAssistant基底クラス
/// </summary>
public abstract class AudioAssistant : MonoBehaviour {

  [SerializeField]
  protected AudioClip _audioClip;

  //プロパティ
  public AudioClip AudioClip { get { return _audioClip; } set { _audioClip = value; } }


  [SerializeField]
  protected bool _isAutoPlay;

  //プロパティ
  public bool IsAutoPlay { get { return _isAutoPlay; } set { _isAutoPlay = value; } }


  [SerializeField]
  protected float _volumeRate = 1.0f;

  //プロパティ
  public float VolumeRate { get { return _volumeRate; } set { _volumeRate = value; } }


  [SerializeField]
  protected float _delay;

  //プロパティ
  public float Delay { get { return _delay; } set { _delay = value; } }


  [SerializeField]
  protected float _pitch = 1.0f;

  //プロパティ
  public float Pitch { get { return _pitch; } set { _pitch = value; } }

  [SerializeField]
  protected float _fadeInDuration;

  //プロパティ
  public float FadeInDuration { get { return _fadeInDuration; } set { _fadeInDuration = value; } }

  /// <summary>
  /// Subclasses that override Start must call this base version, or auto-play stops working.
  /// </summary>
  protected virtual void Start () {
    if (_isAutoPlay)
      Play ();
  }

  /// <summary>
  /// Each subclass decides how the clip and these settings are actually played.
  /// </summary>
  public abstract void Play ();

}
