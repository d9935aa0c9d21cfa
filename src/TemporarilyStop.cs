/*
 * Hides or shows targetObj according to where the story counter sits relative to storyStart and
 * storyFinish, once in Start and then each frame under three Inspector flags.
 */
using UnityEngine;
public class TemporarilyStop : MonoBehaviour
{
    [SerializeField]
    private int storyStart;
    [SerializeField]
    private int storyFinish;
    [SerializeField]
    private GameObject targetObj;
    [SerializeField]
    private bool tmpRestart; // 再開フラグ
    [SerializeField]
    private bool tmpRefinish; // 終了フラグ
    [SerializeField]
    private GameObject targetObjNine;
    [SerializeField]
    private bool tmpBlockBoss;
    private bool isBlocked;
    private void Start()
    {
        // From story 132 on with targetObjNine assigned, floor 9 hides targetObj and other floors
        // hide targetObjNine; otherwise targetObj is hidden inside the inclusive range, so start
        // 10 and finish 12 hide it at 10, 11 and 12.
        if (EventAutoC.story >= 132&&targetObjNine!=null)
        {
            if(ReExitScene.numFloor == 9)
            {
                targetObj.SetActive(false);
            }
            else
            {
                targetObjNine.SetActive(false);
            }
        }
        else
        {
            if (EventAutoC.story >= storyStart && EventAutoC.story <= storyFinish)
            {
                targetObj.SetActive(false);
            }
        }
    }
    private void Update()
    {
        // Shows the object again once the counter passes storyFinish, then clears the flag so this
        // runs once.
        if (tmpRestart && EventAutoC.story > storyFinish)
        {
            targetObj.SetActive(true);
            tmpRestart = false; // フラグをリセット
        }
        // tmpRefinish stays set, so the object is hidden again every frame while the counter is at
        // or past storyFinish.
        if (tmpRefinish && EventAutoC.story >= storyFinish)
        {
            targetObj.SetActive(false);
            tmpRestart = false;
        }
        // Shows the object only while the counter equals storyStart, hides it once the counter
        // moves past, then turns this check off.
        if(tmpBlockBoss)
        {
            if (EventAutoC.story == storyStart && !isBlocked)
            {
                targetObj.SetActive(true);
                isBlocked = true;
            }
            if (EventAutoC.story > storyStart && isBlocked)
            {
                targetObj.SetActive(false);
                isBlocked = false;
                tmpBlockBoss = false;
            }
        }
    }
}
