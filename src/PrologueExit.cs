/*
 * Watches the shared story counter each frame and, the first time it reads 1 or 6, fades to that
 * value's scene and advances the counter by one.
 */
using UnityEngine;

public class PrologueExit : MonoBehaviour
{
    private bool eventTriggeredp = false;
    // Update is called once per frame
    void Update()
    {
        if (!eventTriggeredp && EventAutoC.story == 1)
        {
            TriggerEvent();
            // Latched after the single call, so this instance fires only once.
            eventTriggeredp = true;
        }
        if (!eventTriggeredp && EventAutoC.story == 6)
        {
            TriggerEvent();
            eventTriggeredp = true;
        }
    }
    private void TriggerEvent()
    {
        if(EventAutoC.story==1)
        {
            Initiate.Fade("Prologue",Color.black,1.0f);
        }
        else if(EventAutoC.story==6)
        {
            Initiate.Fade("Elv1Scene",Color.white,0.5f);
        }
        EventAutoC.story++;
    }
}
