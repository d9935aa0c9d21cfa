/*
 * Either shows a logo and fades to the title after two seconds, or, when EventAutoC.story is 136,
 * plays the ending. The ending shows credit lines while it swaps this object's sprite, waits for a
 * key, and then resets the story and the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using KanKikuchi.AudioManager;

public class LogoEndMode : MonoBehaviour
{
    bool endMode = false;
    GameObject player;
    private SpriteRenderer endBGA;
    [SerializeField]
    private Sprite endBGB, endBGC, endBGD, endBGE, endBGF;
    [SerializeField]
    private Text credits;

    void Start()
    {
        // Start runs once per object, so the story value when this scene loads decides the path.
        if(EventAutoC.story == 136 && !endMode) //最終試験
        {
            endMode = true;
            player = GameObject.FindWithTag("Player");
            endBGA = GetComponent<SpriteRenderer>();
            StartCoroutine(Ending());
        }
        else
        { StartCoroutine(LogoFade()); }
    }

    IEnumerator LogoFade()
    {
        yield return new WaitForSeconds(2);
        Initiate.Fade("Title", Color.black, 2);
    }

    /// <summary>
    /// Sets OpenInventory.menuNow to 1 for the whole ending, then gives credits and sprites B to F
    /// on a timed sequence that lasts about 20 seconds (1+3+3.5+3.5+3+3.5+2.5). It ends with the
    /// same reset as the inventory's return to the title.
    /// </summary>
    IEnumerator Ending()
    {
        OpenInventory.menuNow = 1;
        yield return new WaitForSeconds(1f);
        credits.text = "せいさく・シナリオ\nデザイン・おんがく\nほしの";
        yield return new WaitForSeconds(3f);
        endBGA.sprite = endBGB;
        yield return new WaitForSeconds(3.5f);
        endBGA.sprite = endBGC;
        credits.text = "こうかおん・かんきょうおん\nOtoLogic\nOn-Jin";
        yield return new WaitForSeconds(3.5f);
        endBGA.sprite = endBGD;
        yield return new WaitForSeconds(3f);
        endBGA.sprite = endBGE;
        credits.text = "こうかおん・かんきょうおん\nまおうだましい\nザ・マッチメイカァズ";
        yield return new WaitForSeconds(3.5f);
        endBGA.sprite = endBGF;
        yield return new WaitForSeconds(2.5f);
        credits.text = "END";
        yield return new WaitUntil(() => Input.anyKeyDown);
        credits.text = "";
        OpenInventory.menuNow = 0;
        Destroy(player);
        EventAutoC.story = 0;
        BGMManager.Instance.Stop();
        Initiate.Fade("Title", Color.black, 1);
    }
}
