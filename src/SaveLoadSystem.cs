/*
 * Writes the game state to Easy Save keys: story, load flag, scene, player position,
 * key-registration mode, floor, current BGM name and the obtained flags of items 1 to 9. Start
 * saves on each scene start while the story is between 12 and 133, also saving the registered
 * codes, and skips a start flagged by ChoiceSelector.loadback. Update makes the first save once
 * when the story reaches 12, resetting the registration mode and floor to 0 before writing.
 */
using System.Collections;
using System.Collections.Generic;
using KanKikuchi.AudioManager;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveLoadSystem : MonoBehaviour
{
    public static bool firstSave;
    public static string sceneNameS;
    [SerializeField] ItemDataBase itemDataBase;
    GameObject player;
    [SerializeField]GameObject savingP;

    // Start is called before the first frame update
    void Start()
    {
        if(EventAutoC.story == 11)
        {
            // Story 11 clears the latch, so Update makes the first save again when the story turns
            // 12.
            firstSave = false;
        }

        if(EventAutoC.story >= 12 && !ChoiceSelector.loadback && EventAutoC.story <= 133)
        {
            player = GameObject.FindGameObjectWithTag("Player");
            sceneNameS = SceneManager.GetActiveScene().name;
            
            ES3.Save<int>("IntStory", EventAutoC.story);
            ES3.Save<bool>("CanLoad", firstSave);
            ES3.Save<string>("MapScene", sceneNameS);
            // The position is stored as a Vector2, so its z value is dropped.
            ES3.Save<Vector2>("VectorKey", player.transform.position);
            ES3.Save<int>("RegisterKey", RegisterKey.checkInputMode);
            ES3.Save<string>("CorrectCode", RegisterKey.correctCode);
            ES3.Save<string>("CorrectCodeOne", RegisterKey.correctCodeOne);
            ES3.Save<string>("CorrectCodeTwo", RegisterKey.correctCodeTwo);
            ES3.Save<int>("NowFloor", ReExitScene.numFloor);

            //セーブ前のBGMを取得
            List<string> mu = BGMManager.Instance.GetCurrentAudioNames();
            // Only the first current BGM name is kept; an empty list would throw here.
            ES3.Save<string>("NowBGM", mu[0].ToString());
            
            string _obj = "";
            // Keys run from "ItemList1" to "ItemList9"; list index 0 is not saved.
            for (int i = 1; i <= 9; i++)
            {
                _obj = i.ToString();
                ES3.Save<bool>("ItemList" + _obj, itemDataBase.GetItemLists()[i].isObtained);
            }
            if(savingP != null)
            {
                StartCoroutine(IconNow());
            }          
        }

        // Cleared after the save check, so only the first scene start after a load-back is
        // skipped.
        if(ChoiceSelector.loadback)
        {
            ChoiceSelector.loadback = false;
        }

    }

    void Update()
    {
        
        if (EventAutoC.story == 12 && !firstSave)
        {
            // Latched before saving so this runs once; CanLoad is therefore saved as true.
            firstSave = true;
            player = GameObject.FindGameObjectWithTag("Player");
            sceneNameS = SceneManager.GetActiveScene().name;
            
            ES3.Save<int>("IntStory", EventAutoC.story);
            ES3.Save<bool>("CanLoad", firstSave);
            ES3.Save<string>("MapScene", sceneNameS);
            ES3.Save<Vector2>("VectorKey", player.transform.position);
            // The save is written with mode 0 and floor 0, so a load from here starts unregistered
            // on the default floor; the code strings are not saved on this path.
            RegisterKey.checkInputMode = 0;
            ES3.Save<int>("RegisterKey", RegisterKey.checkInputMode);
            ReExitScene.numFloor = 0;
            ES3.Save<int>("NowFloor", ReExitScene.numFloor);

            List<string> mu = BGMManager.Instance.GetCurrentAudioNames();
            ES3.Save<string>("NowBGM", mu[0].ToString());
            
            string _obj = "";
            for (int i = 1; i <= 9; i++)
            {
                _obj = i.ToString();
                ES3.Save<bool>("ItemList" + _obj, itemDataBase.GetItemLists()[i].isObtained);
            }
            if(savingP != null)
            {
                StartCoroutine(IconNow());
            } 
        }
    }

    // セーブする時に，アイコンを表示
    public IEnumerator IconNow()
    {
        savingP.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        savingP.SetActive(false);
        yield return null;
    }
}
