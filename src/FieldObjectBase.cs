/*
 * Base behaviour for objects the player can interact with in the field. It runs one action at a
 * time, and only when all of these hold: the player is touching the trigger, Submit is held,
 * EventAutoC.story is within an inclusive range and ActionLock is off. The action opens the
 * window, hides the face, waits for the subclass's OnAction, then closes the window. It may then
 * grant an item and advance the story. Subclasses call showMessage from OnAction to type text out
 * one character at a time.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using System.Collections.Generic;
using KanKikuchi.AudioManager;
using UnityEngine.SceneManagement;

public abstract class FieldObjectBase : MonoBehaviour
{
    public Canvas window;
    public TextMeshProUGUI target;
    bool isContacted = false;
    /// <summary>
    /// Holds the running action; while it is non-null, FixedUpdate starts no other action.
    /// </summary>
    IEnumerator coroutine;
    private Coroutine currentDisplayCoroutine;
    [SerializeField] private ItemDataBase itemDataBaseI;
    //重複防止用
    [SerializeField] private int inEventM;
    /// <summary>
    /// Together with inEventM this forms an inclusive story range; with 2 and 4 the object responds
    /// at story 2, 3 and 4.
    /// </summary>
    [SerializeField] private int endEventM;
    /// <summary>
    /// When set, the first completed action advances the story once and then clears this flag.
    /// </summary>
    [SerializeField]private bool proceed = false;
    /// <summary>
    /// Item list index granted after the action; 12 grants nothing, and 0 also clears items 0 to 9
    /// first.
    /// </summary>
    [SerializeField] private int io = 12;
    public GameObject messageText;
    public GameObject blinkText;
    public float delay = 0.1f;
    public bool ActionLock = false;
    public bool toilet = false;
    /// <summary>
    /// Set while text is still being typed, so OnAction can wait for it.
    /// </summary>
    public bool isDisplayingMessage = false;
    public GameObject face;
    protected abstract IEnumerator OnAction();

    private void Start()
    {
        if (ChoiceSelector.mSpeed)
        {
            delay = 0.01f;
        }

        // Toilet objects stay enabled only on floors 3 and 6; on other floors disabling stops
        // FixedUpdate, so they never react.
        if (toilet)
        {
            switch (ReExitScene.numFloor)
            {
                case 3:
                    break;
                case 6:
                    break;
                default:
                    enabled = false;
                    break;
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collider)
    {
        isContacted = collider.gameObject.tag.Equals("Player");
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        // Only the player leaving clears contact.
        isContacted = isContacted && !collider.gameObject.tag.Equals("Player");
    }

    private void FixedUpdate()
    {
        // GetButton reports a held button, so keeping Submit down restarts the action once the
        // previous one clears.
        if (isContacted == true && coroutine == null && Input.GetButton("Submit") && inEventM <= EventAutoC.story && endEventM >= EventAutoC.story && ActionLock == false)
        {
            coroutine = CreateCoroutine();
            StartCoroutine(coroutine);
        }
    }

    private IEnumerator CreateCoroutine()
    {
        window.gameObject.SetActive(true);
        face.gameObject.SetActive(false);
        yield return OnAction();
        OpenInventory.menuNow = 0;
        target.text = "";
        window.gameObject.SetActive(false);
        // After clearing items 0 to 9, the check below finds item 0 not obtained, so it is marked
        // again and the story advances.
        if (io == 0)
        {
            for (int i = 0; i < 10; i++)
            {
                itemDataBaseI.GetItemLists()[i].isObtained = false;
            }
           
        }
        // An item that is already obtained does not advance the story a second time.
        if (io != 12 && itemDataBaseI.GetItemLists()[io].isObtained == false)
        {
            itemDataBaseI.GetItemLists()[io].isObtained = true;
            EventAutoC.story ++;
        }
        if(proceed)
        {
            proceed = false;
            EventAutoC.story ++;
        }
        // A one-second pause before clearing the action, so the same Submit press does not start
        // it again at once.
        yield return new WaitForSeconds(1.0f);
        StopCoroutine(coroutine);
        coroutine = null;
    }

    protected void showMessage(string message)
    {
        // Stops an earlier typing run so two runs never append to the same text.
        if (currentDisplayCoroutine != null)
        {
            StopCoroutine(currentDisplayCoroutine);
        }
        currentDisplayCoroutine = StartCoroutine(DisplayMessage(message, delay));
    }

    private IEnumerator DisplayMessage(string message, float delay)
    {
        isDisplayingMessage = true;

        GetComponent<AudioSource>().Play();
        messageText.GetComponent<TextMeshProUGUI>().text = "";
        blinkText.SetActive(false);

        string work = message;
        // Removes one character per step, so a 5-character message with a 0.1 delay takes about
        // 0.5 seconds; an empty message shows blinkText at once.
        while( work != "")
        {
            messageText.GetComponent<TextMeshProUGUI>().text += work[0];
            work = work.Remove(0, 1);
            yield return new WaitForSeconds(delay);
        }

        isDisplayingMessage = false;
        blinkText.SetActive(true);

    }
}
