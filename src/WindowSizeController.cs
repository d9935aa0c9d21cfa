/*
 * Holds the game at 640x480 when windowed and 1280x960 exclusive fullscreen, reapplying the size
 * in Update whenever the fullscreen state changes.
 */
using UnityEngine;

public class WindowSizeController : MonoBehaviour
{
    /// <summary>
    /// Starts false, so a game launched fullscreen gets 1280x960 on its first Update, while a
    /// windowed launch is sized in Awake and left alone until toggled.
    /// </summary>
    private bool wasFullscreen = false;

    private const int WINDOW_WIDTH = 640;
    private const int WINDOW_HEIGHT = 480;
    
    private const int FULL_WIDTH = 1280;
    private const int FULL_HEIGHT = 960;

    private void Awake()
    {
        // ゲーム開始時のウィンドウサイズをウィンドウモードに指定したサイズにする
        if (!Screen.fullScreen)
        {
            Screen.SetResolution(WINDOW_WIDTH, WINDOW_HEIGHT, false);
        }
    }

    private void Update()
    {
        // フルスクリーンの状態が切り替わったら
        if (Screen.fullScreen != wasFullscreen)
        {
            // Storing the new state first makes each change apply its resolution only once.
            wasFullscreen = Screen.fullScreen; // 取り記憶

            if (!Screen.fullScreen)
            {
                // フルスクリーンからウィンドウモードに切り替えたら、ウィンドウモードに指定したサイズにする
                Screen.SetResolution(WINDOW_WIDTH, WINDOW_HEIGHT, false);
            }
            else
            {
                Screen.SetResolution(FULL_WIDTH, FULL_HEIGHT, FullScreenMode.ExclusiveFullScreen);
            }

        }
    }
}
