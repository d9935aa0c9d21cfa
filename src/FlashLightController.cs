/*
 * Toggles the SpriteMask in the player's children with a key, plays a sound on each toggle, and
 * mirrors the state in a static flag that other classes can read.
 */
using UnityEngine;
using KanKikuchi.AudioManager;

public class FlashLightController : MonoBehaviour
{
    public SpriteMask spriteMask;
    public static bool  turnOnFl = false;
    public KeyCode toggleKey = KeyCode.F;


    void Start()
    {
        // The static flag outlives the scene, so it is reset to match the disabled mask.
        turnOnFl = false;
        spriteMask = GameObject.FindWithTag("Player").GetComponentInChildren<SpriteMask>();
        spriteMask.enabled = false;
    }

    void Update()
    {
        // Presses are ignored while SoldierController.IsShooting is set.
        if (Input.GetKeyDown(toggleKey) && !SoldierController.IsShooting)
        {
            ToggleFlashlight();
        }
    }

    void ToggleFlashlight()
    {
        SEManager.Instance.Play(audioPath: "SE/flashlight");
        spriteMask.enabled = !spriteMask.enabled;
        turnOnFl = !turnOnFl;
    }
}
