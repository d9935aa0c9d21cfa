/*
 * Plays a footstep sound while a horizontal movement key is held. The pitch is 1.5 when the
 * animator's run bool is set and 1 otherwise. Playback stops when the keys are released or the
 * menu is open.
 */
using UnityEngine;
using KanKikuchi.AudioManager;

public class FootSteps : MonoBehaviour
{
    // プレイヤーの移動速度
    public float moveSpeed;

    // AudioSourceコンポーネント
    AudioSource audioSource;

    // 足音のAudioClip
    public AudioClip footstep;

    // 走っているかどうかのフラグ
    private bool isRunning;

    //animationの取得
    private Animator animator;
    private bool run;
    

    void Start()
    {
        // AudioSourceコンポーネントを取得
        audioSource = GetComponent<AudioSource>();

        //animationの取得
        animator = GetComponent<Animator>();

        // True means nothing is playing yet, so the next held key calls Play once; false means the
        // steps are already playing, which avoids calling Play every frame and restarting the
        // clip.
        isRunning = true;
    }

    void Update()
    {
        if (OpenInventory.menuNow == 1)
        {
            audioSource.Stop();
            // The next movement after the menu closes plays the steps again.
            isRunning = true;
        }
        else
        {
        if (!Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.LeftArrow) && !Input.GetKey(KeyCode.D) && !Input.GetKey(KeyCode.RightArrow))
            {
                // Stops playback only once, on the first frame after movement ends.
                if (isRunning == false)
                {
                    audioSource.Stop();
                    isRunning = true;
                }
            }
            else
            {
                // Left is checked first, so it takes effect when both directions are held.
                if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
                {
                    run = animator.GetBool("run");
                    if (run)
                    {
                        // The pitch is set every frame, so switching to running changes the step
                        // speed without restarting the sound.
                        audioSource.pitch = 1.5f;
                    }
                    else
                    {
                        audioSource.pitch = 1;
                    }

                    if (isRunning == true)
                    {
                        audioSource.Play();
                    }
                    isRunning = false;
                }
                else
                {
                    // This branch is reached only when some movement key is held but neither left
                    // key is, so one of the right keys is down.
                    if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
                    {
                        run = animator.GetBool("run");
                        if (run)
                        {
                            audioSource.pitch = 1.5f;
                        }
                        else
                        {
                            audioSource.pitch =1;
                        }
                    }

                    if (isRunning == true)
                    {
                        audioSource.Play();
                    }
                    isRunning = false;
                }
            }
        }
    }
}
