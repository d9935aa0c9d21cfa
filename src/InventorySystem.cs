/*
 * Shows a two-row, ten-slot inventory grid whose selection moves with the arrow or WASD keys,
 * reads item state from a shared item database, and offers a way back to the previous scene or to
 * the title. Start marks some items as obtained, picks the count shown with slot 1 from
 * EventAutoC.story, and draws the icons of obtained items. Update moves the selection only onto
 * obtained slots, playing one clip for a move and another for a refusal, and rewrites the
 * explanation text and this object's position. Escape reloads OpenInventory.sceneNow, and pressing
 * X twice resets the story and fades to the title.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using KanKikuchi.AudioManager;
using UnityEngine.SceneManagement;

public class InventorySystem : MonoBehaviour
{
    /// <summary>
    /// Item asset list read by position: slot n of the grid is list index n-1, so the list needs at
    /// least ten entries or the indexing in Start and Update throws.
    /// </summary>
    [SerializeField]
    private ItemDataBase itemDataBase;
    /// <summary>
    /// itemIcon shows list index 0 (slot 1); itemIconN shows index N, so slot n uses itemIcon(n-1).
    /// </summary>
    public Image itemIcon, itemIcon1, itemIcon2, itemIcon3, itemIcon4, itemIcon5, itemIcon6, itemIcon7, itemIcon8, itemIcon9;
    public TextMeshProUGUI textMeshPro;

    /// <summary>
    /// Selected slot, 1 to 10: slots 1-5 form the top row at y 24 and slots 6-10 the bottom row at
    /// y -25, each row at x -96, -48, 0, 48, 96. It is set to 0 when the menu is left, which
    /// matches no case, so the key switches then do nothing.
    /// </summary>
    int currentSelectMenu = 1; //カーソルが今どこにあるか^^
    public GameObject cursor;

    /// <summary>
    /// Count chosen in Start from EventAutoC.story; it is shown only in the text of slot 1 (index
    /// 0), and stays 1 when the story is outside every listed range.
    /// </summary>
    int elvCount = 1; //しょじしてんのほん

    private AudioSource audioSource;
    [SerializeField]
    private AudioClip b1; //決定・独自にAddClip
    [SerializeField]
    private AudioClip b2; //キャンセル

    /// <summary>
    /// Found by tag only when the return to the title is confirmed.
    /// </summary>
    private GameObject playerGO;

    /// <summary>
    /// Runs once: it unlocks items first so that the text and icon steps below see the new state.
    /// </summary>
    void Start()
    {
        // These writes change the shared ScriptableObject assets, so every later reader of the
        // same database also sees indices 0 and 1, and index 9 whenever index 8 is set, as
        // obtained.
        itemDataBase.GetItemLists()[0].isObtained = true;
        itemDataBase.GetItemLists()[1].isObtained = true;

        //なんばん以降をかいじょするか"○",
        if (itemDataBase.GetItemLists()[8].isObtained)
        { itemDataBase.GetItemLists()[9].isObtained = true; } //"なんばん"

        // PlayOneShot in Update needs an AudioSource on this same object. In the chain below &&
        // binds tighter than ||, so each branch is a set of closed ranges, checked in order. For
        // example, story 60 falls in 51-69 and gives 2, story 150 falls in 132-200 and gives 3,
        // and story 5 or 300 matches no branch and keeps the default 1.
        audioSource = GetComponent<AudioSource>();

        //IrohaScene
        if (EventAutoC.story >= 11 && EventAutoC.story <= 21 || EventAutoC.story >= 42 && EventAutoC.story <= 50 || EventAutoC.story >= 70 && EventAutoC.story <= 73)
        { elvCount = 1; } //"1ほん",//しょじしてん
        //NaiRidScene
        else if (EventAutoC.story >= 22 && EventAutoC.story <= 38 || EventAutoC.story >= 51 && EventAutoC.story <= 69)
        { elvCount = 2; } //"2ほん",//しょじしてん
        //MeluRudScene
        else if (EventAutoC.story >= 39 && EventAutoC.story <= 41 || EventAutoC.story >= 74 && EventAutoC.story <= 90 || EventAutoC.story >= 97 && EventAutoC.story <= 106)
        { elvCount = 4; } //"4ほん",//しょじしてん
        //ClearMeluOnly
        else if (EventAutoC.story >= 91 && EventAutoC.story <= 96)
        { elvCount = 7; } //"7ほん",//しょじしてん
        //IrohaJKScene
        else if (EventAutoC.story >= 107 && EventAutoC.story <= 113)
        { elvCount = 5; } //"5ほん",//しょじしてん
        //IzumType1
        else if (EventAutoC.story >= 114 && EventAutoC.story <= 131)
        { elvCount = 6; } //"6ほん",//しょじしてん
        //IzumType2
        else if (EventAutoC.story >= 132 && EventAutoC.story <= 200)
        { elvCount = 3; } //"3ほん";//しょじしてん

        // Index 0 was just marked obtained, so this branch runs; with story 150 the text is the
        // index 0 explanation followed by "3" and the fixed suffix.
        if (itemDataBase.GetItemLists()[0].GetIsObtained())
        {
            textMeshPro.text = itemDataBase.GetItemLists()[0].GetItemExplain() + elvCount.ToString() + "ほん　しょじ。"; //しょじしてん
            itemIcon.sprite = itemDataBase.GetItemLists()[0].GetIcon();
        }

        // Only obtained items get their icon; an unobtained slot keeps whatever sprite its Image
        // already has in the scene.
        for (int i = 1; i <= 9; i++)
        {
            if (itemDataBase.GetItemLists()[i].GetIsObtained())
            {
                // The Image fields are separate, so each index is matched to its own field by
                // hand.
                switch (i)
                {
                    case 1: itemIcon1.sprite = itemDataBase.GetItemLists()[i].GetIcon(); break;
                    case 2: itemIcon2.sprite = itemDataBase.GetItemLists()[i].GetIcon(); break;
                    case 3: itemIcon3.sprite = itemDataBase.GetItemLists()[i].GetIcon(); break;
                    case 4: itemIcon4.sprite = itemDataBase.GetItemLists()[i].GetIcon(); break;
                    case 5: itemIcon5.sprite = itemDataBase.GetItemLists()[i].GetIcon(); break;
                    case 6: itemIcon6.sprite = itemDataBase.GetItemLists()[i].GetIcon(); break;
                    case 7: itemIcon7.sprite = itemDataBase.GetItemLists()[i].GetIcon(); break;
                    case 8: itemIcon8.sprite = itemDataBase.GetItemLists()[i].GetIcon(); break;
                    case 9: itemIcon9.sprite = itemDataBase.GetItemLists()[i].GetIcon(); break;
                }
            }
        }
    }


    /// <summary>
    /// The four direction checks are separate ifs on the same frame. If two keys go down together,
    /// a later check starts from the slot that an earlier one just chose; for example, Up then
    /// Right from slot 1 ends on slot 7 when both targets are obtained.
    /// </summary>
    void Update()
    {
        //上
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            // Up switches rows: slot n in 1-5 goes to n+5, and slot n in 6-10 goes to n-5. With
            // two rows this wraps, so its table matches the one for Down.
            switch (currentSelectMenu)
            {
                // Every case has the same shape: the target slot's item is checked first; if it is
                // not obtained, the refusal clip plays and nothing else changes, and otherwise the
                // move clip plays and the slot, the text and this object's position all update
                // together. The Vector2 becomes a position with z 0.
                case 1:
                    if (!itemDataBase.GetItemLists()[5].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 6;
                        textMeshPro.text = itemDataBase.GetItemLists()[5].GetItemExplain();
                        transform.position = new Vector2(-96, -25);
                    }
                    break;
                case 2:
                    if (!itemDataBase.GetItemLists()[6].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 7;
                        textMeshPro.text = itemDataBase.GetItemLists()[6].GetItemExplain();
                        transform.position = new Vector2(-48, -25);
                    }
                    break;
                case 3:
                    if (!itemDataBase.GetItemLists()[7].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 8;
                        textMeshPro.text = itemDataBase.GetItemLists()[7].GetItemExplain();
                        transform.position = new Vector2(0, -25);
                    }
                    break;
                case 4:
                    if (!itemDataBase.GetItemLists()[8].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 9;
                        textMeshPro.text = itemDataBase.GetItemLists()[8].GetItemExplain();
                        transform.position = new Vector2(48, -25);
                    }
                    break;
                case 5:
                    if (!itemDataBase.GetItemLists()[9].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 10;
                        textMeshPro.text = itemDataBase.GetItemLists()[9].GetItemExplain();
                        transform.position = new Vector2(96, -25);
                    }
                    break;
                // Moving onto slot 1 must rebuild its text with elvCount, just as Start did, or
                // the count would vanish after the first return to slot 1.
                case 6:
                    if (!itemDataBase.GetItemLists()[0].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 1;
                        textMeshPro.text = itemDataBase.GetItemLists()[0].GetItemExplain() + elvCount.ToString() + "ほん　しょじ。";
                        transform.position = new Vector2(-96, 24);
                    }
                    break;
                case 7:
                    if (!itemDataBase.GetItemLists()[1].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 2;
                        textMeshPro.text = itemDataBase.GetItemLists()[1].GetItemExplain();
                        transform.position = new Vector2(-48, 24);
                    }
                    break;
                case 8:
                    if (!itemDataBase.GetItemLists()[2].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 3;
                        textMeshPro.text = itemDataBase.GetItemLists()[2].GetItemExplain();
                        transform.position = new Vector2(0, 24);
                    }
                    break;
                case 9:
                    if (!itemDataBase.GetItemLists()[3].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 4;
                        textMeshPro.text = itemDataBase.GetItemLists()[3].GetItemExplain();
                        transform.position = new Vector2(48, 24);
                    }
                    break;
                case 10:
                    if (!itemDataBase.GetItemLists()[4].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 5;
                        textMeshPro.text = itemDataBase.GetItemLists()[4].GetItemExplain();
                        transform.position = new Vector2(96, 24);
                    }
                    break;
            }
        }

        //右
        if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
        {
            // Right moves one slot along the same row and wraps at the row's end: 5 goes to 1 and
            // 10 goes to 6.
            switch (currentSelectMenu)
            {
                case 1:
                    if (!itemDataBase.GetItemLists()[1].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 2;
                        textMeshPro.text = itemDataBase.GetItemLists()[1].GetItemExplain();
                        transform.position = new Vector2(-48, 24);
                    }
                    break;
                case 2:
                    if (!itemDataBase.GetItemLists()[2].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 3;
                        textMeshPro.text = itemDataBase.GetItemLists()[2].GetItemExplain();
                        transform.position = new Vector2(0, 24);
                    }
                    break;
                case 3:
                    if (!itemDataBase.GetItemLists()[3].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 4;
                        textMeshPro.text = itemDataBase.GetItemLists()[3].GetItemExplain();
                        transform.position = new Vector2(48, 24);
                    }
                    break;
                case 4:
                    if (!itemDataBase.GetItemLists()[4].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 5;
                        textMeshPro.text = itemDataBase.GetItemLists()[4].GetItemExplain();
                        transform.position = new Vector2(96, 24);
                    }
                    break;
                // Wrap of the top row: from x 96 back to x -96, with the slot 1 text built with
                // its count.
                case 5:
                    if (!itemDataBase.GetItemLists()[0].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 1;
                        textMeshPro.text = itemDataBase.GetItemLists()[0].GetItemExplain() + elvCount.ToString() + "ほん　しょじ。";
                        transform.position = new Vector2(-96, 24);
                    }
                    break;
                case 6:
                    if (!itemDataBase.GetItemLists()[6].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 7;
                        textMeshPro.text = itemDataBase.GetItemLists()[6].GetItemExplain();
                        transform.position = new Vector2(-48, -25);
                    }
                    break;
                case 7:
                    if (!itemDataBase.GetItemLists()[7].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 8;
                        textMeshPro.text = itemDataBase.GetItemLists()[7].GetItemExplain();
                        transform.position = new Vector2(0, -25);
                    }
                    break;
                case 8:
                    if (!itemDataBase.GetItemLists()[8].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 9;
                        textMeshPro.text = itemDataBase.GetItemLists()[8].GetItemExplain();
                        transform.position = new Vector2(48, -25);
                    }
                    break;
                case 9:
                    if (!itemDataBase.GetItemLists()[9].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 10;
                        textMeshPro.text = itemDataBase.GetItemLists()[9].GetItemExplain();
                        transform.position = new Vector2(96, -25);
                    }
                    break;
                case 10:
                    if (!itemDataBase.GetItemLists()[5].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 6;
                        textMeshPro.text = itemDataBase.GetItemLists()[5].GetItemExplain();
                        transform.position = new Vector2(-96, -25);
                    }
                    break;
            }
        }

        //左
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
        {
            // Left is the mirror of Right: 1 wraps to 5 and 6 wraps to 10, and each other slot
            // goes to n-1.
            switch (currentSelectMenu)
            {
                case 1:
                    if (!itemDataBase.GetItemLists()[4].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 5;
                        textMeshPro.text = itemDataBase.GetItemLists()[4].GetItemExplain();
                        transform.position = new Vector2(96, 24);
                    }
                    break;
                case 2:
                    if (!itemDataBase.GetItemLists()[0].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 1;
                        textMeshPro.text = itemDataBase.GetItemLists()[0].GetItemExplain() + elvCount.ToString() + "ほん　しょじ。";
                        transform.position = new Vector2(-96, 24);
                    }
                    break;
                case 3:
                    if (!itemDataBase.GetItemLists()[1].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 2;
                        textMeshPro.text = itemDataBase.GetItemLists()[1].GetItemExplain();
                        transform.position = new Vector2(-48, 24);
                    }
                    break;
                case 4:
                    if (!itemDataBase.GetItemLists()[2].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 3;
                        textMeshPro.text = itemDataBase.GetItemLists()[2].GetItemExplain();
                        transform.position = new Vector2(0, 24);
                    }
                    break;
                case 5:
                    if (!itemDataBase.GetItemLists()[3].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 4;
                        textMeshPro.text = itemDataBase.GetItemLists()[3].GetItemExplain();
                        transform.position = new Vector2(48, 24);
                    }
                    break;
                case 6:
                    if (!itemDataBase.GetItemLists()[9].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 10;
                        textMeshPro.text = itemDataBase.GetItemLists()[9].GetItemExplain();
                        transform.position = new Vector2(96, -25);
                    }
                    break;
                case 7:
                    if (!itemDataBase.GetItemLists()[5].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 6;
                        textMeshPro.text = itemDataBase.GetItemLists()[5].GetItemExplain();
                        transform.position = new Vector2(-96, -25);
                    }
                    break;
                case 8:
                    if (!itemDataBase.GetItemLists()[6].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 7;
                        textMeshPro.text = itemDataBase.GetItemLists()[6].GetItemExplain();
                        transform.position = new Vector2(-48, -25);
                    }
                    break;
                case 9:
                    if (!itemDataBase.GetItemLists()[7].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 8;
                        textMeshPro.text = itemDataBase.GetItemLists()[7].GetItemExplain();
                        transform.position = new Vector2(0, -25);
                    }
                    break;
                case 10:
                    if (!itemDataBase.GetItemLists()[8].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 9;
                        textMeshPro.text = itemDataBase.GetItemLists()[8].GetItemExplain();
                        transform.position = new Vector2(48, -25);
                    }
                    break;
            }
        }

        //下
        if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
        {
            // With only two rows, moving down from either row lands on the other row, so these
            // cases repeat the Up table.
            switch (currentSelectMenu)
            {
                case 1:
                    if (!itemDataBase.GetItemLists()[5].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 6;
                        textMeshPro.text = itemDataBase.GetItemLists()[5].GetItemExplain();
                        transform.position = new Vector2(-96, -25);
                    }
                    break;
                case 2:
                    if (!itemDataBase.GetItemLists()[6].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 7;
                        textMeshPro.text = itemDataBase.GetItemLists()[6].GetItemExplain();
                        transform.position = new Vector2(-48, -25);
                    }
                    break;
                case 3:
                    if (!itemDataBase.GetItemLists()[7].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 8;
                        textMeshPro.text = itemDataBase.GetItemLists()[7].GetItemExplain();
                        transform.position = new Vector2(0, -25);
                    }
                    break;
                case 4:
                    if (!itemDataBase.GetItemLists()[8].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 9;
                        textMeshPro.text = itemDataBase.GetItemLists()[8].GetItemExplain();
                        transform.position = new Vector2(48, -25);
                    }
                    break;
                case 5:
                    if (!itemDataBase.GetItemLists()[9].GetIsObtained()) { audioSource.PlayOneShot(b2); }
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 10;
                        textMeshPro.text = itemDataBase.GetItemLists()[9].GetItemExplain();
                        transform.position = new Vector2(96, -25);
                    }
                    break;
                case 6:
                    if (!itemDataBase.GetItemLists()[0].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 1;
                        textMeshPro.text = itemDataBase.GetItemLists()[0].GetItemExplain() + elvCount.ToString() + "ほん　しょじ。";
                        transform.position = new Vector2(-96, 24);
                    }
                    break;
                case 7:
                    if (!itemDataBase.GetItemLists()[1].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 2;
                        textMeshPro.text = itemDataBase.GetItemLists()[1].GetItemExplain();
                        transform.position = new Vector2(-48, 24);
                    }
                    break;
                case 8:
                    if (!itemDataBase.GetItemLists()[2].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 3;
                        textMeshPro.text = itemDataBase.GetItemLists()[2].GetItemExplain();
                        transform.position = new Vector2(0, 24);
                    }
                    break;
                case 9:
                    if (!itemDataBase.GetItemLists()[3].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 4;
                        textMeshPro.text = itemDataBase.GetItemLists()[3].GetItemExplain();
                        transform.position = new Vector2(48, 24);
                    }
                    break;
                case 10:
                    if (!itemDataBase.GetItemLists()[4].GetIsObtained()) { audioSource.PlayOneShot(b2);}
                    else
                    {
                        audioSource.PlayOneShot(b1);
                        currentSelectMenu = 5;
                        textMeshPro.text = itemDataBase.GetItemLists()[4].GetItemExplain();
                        transform.position = new Vector2(96, 24);
                    }
                    break;
            }
        }

        //もどる
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            audioSource.PlayOneShot(b2);
            // Setting 0 here and clearing OpenInventory.menuNow before the load leaves the grid
            // inert for any input that arrives before the scene changes.
            currentSelectMenu = 0;
            OpenInventory.menuNow = 0;
            // Returns to the scene whose name or index was stored in OpenInventory.sceneNow.
            SceneManager.LoadScene(OpenInventory.sceneNow);
        }

        //タイトルへ
        if (Input.GetKeyDown(KeyCode.X))
        {
            // The first X press only shows a prompt; the coroutine decides on the next key.
            textMeshPro.text = "タイトルへもどる：もういちど　Ｘキーを　おす。";
            StartCoroutine(WaitingKey());
        }
    }

    /// <summary>
    /// Waits for the next key press after the one that started it: a second X resets the game and
    /// fades to the title, and any other key ends the wait without doing anything.
    /// </summary>
    IEnumerator WaitingKey()
    {
        // StartCoroutine runs up to the first yield in the same frame as the X press, so this
        // skips that frame; without it, Input.anyKeyDown would still be true and the same press
        // would confirm at once.
        yield return null;
        yield return new WaitUntil(() => Input.anyKeyDown);
        // Another key leaves the prompt text in place until a move or a later action rewrites it.
        if (Input.GetKeyDown(KeyCode.X))
        {
            textMeshPro.text = "";

            //プレイヤー倒してストーリー０に戻す
            playerGO = GameObject.FindWithTag("Player");
            audioSource.PlayOneShot(b2);
            currentSelectMenu = 0;
            OpenInventory.menuNow = 0;
            Destroy(playerGO);
            EventAutoC.story = 0;
            BGMManager.Instance.Stop();
            Initiate.Fade("Title", Color.black, 1);
        }
    }
}
