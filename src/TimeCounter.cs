/*
 * Starts a ten-second coroutine that plays a sound at two points and then sets the static gameover
 * flag.
 */
using System.Collections;
using UnityEngine;
using KanKikuchi.AudioManager;

public class TimeCounter:MonoBehaviour
{
    void Start()
    {
        StartCoroutine(CountDown());
    }

    IEnumerator CountDown()
    {
        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForSeconds(1);

            // Each wait precedes the check, so i 3 and 7 fall after four and eight seconds.
            if (i == 3 || i == 7)
            {
                // SE（Sound Effect）を再生
                SEManager seManager = SingletonMonoBehaviour<SEManager>.Instance;
                seManager.Play("SE/monooto");
            }
        }

        gameover = true;
    }

    public static bool gameover;
}
