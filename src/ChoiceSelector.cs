/*
 * Runs the title menu: a cursor over three options (new game, load, quit) plus a key that toggles
 * message speed. Start first moves a saved story counter from 23–1299 into the 1300+ range and
 * rewrites the saved map scene and floor for some of the shifted values, so the dream restarts at
 * that floor. Load reads saved keys into static fields of other classes, restores BGM, inventory
 * flags and the player, then fades to the saved scene. The static flags loadback and mSpeed are
 * read elsewhere; EventDialogManager reads mSpeed in its Start.
 */
using KanKikuchi.AudioManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChoiceSelector : MonoBehaviour
{
	[SerializeField] GameObject playerPrefab;

	GameObject player;
	/// <summary>
	/// Cursor index: 0 is the top option (y 15), 1 the middle (y -2), 2 the bottom (y -18); each
	/// index always gets the same anchored position.
	/// </summary>
	int currentSelect = 0;
	private AudioSource audioSource;
	/// <summary>
	/// Calls GetComponent on each access, so every cursor move does a lookup.
	/// </summary>
	public RectTransform RectTransform
    {
		get { return GetComponent<RectTransform>(); }
    }

	[SerializeField] private ItemDataBase itemDataBase;
	public static bool loadback;
	public static bool mSpeed;

	void Start()
    {
		audioSource = GetComponent<AudioSource>();

        // if dreaming more than once, increase intStory by 1300
        if (EventAutoC.story >= 23 && EventAutoC.story < 1300) // if save is at or after 7F holes and not shifted yet
        {
            // Example: story 24 becomes 1324, which matches no branch below and is only saved;
            // story 49 becomes 1349 and the save points at the third floor.
            EventAutoC.story += 1300;
            if (EventAutoC.story == 1323) // 1F
            {
                ES3.Save<string>("MapScene", "1FLadies"); // save map name
                ES3.Save<int>("NowFloor", 1); // save floor int
            }
            else if (EventAutoC.story == 1349) // 3F
            {
                ES3.Save<string>("MapScene", "3FJewelry");
                ES3.Save<int>("NowFloor", 3);
            }
            else if (EventAutoC.story == 1374) // 5F
            {
                ES3.Save<string>("MapScene", "5FOldClock");
                ES3.Save<int>("NowFloor", 5);
            }
            else if (EventAutoC.story == 1408 || EventAutoC.story == 1409) // 7F
            {
                // change some variables to start dream from beginning of boss
                SEManager.Instance.Stop();
                // Both 1408 and 1409 are collapsed to 1408 so the boss dream always starts from
                // the same step.
                EventAutoC.story = 1408;
                ES3.Save<string>("MapScene", "7FBossEating");
                ES3.Save<int>("NowFloor", 7);
            }
            else if (EventAutoC.story == 1424)// 9F
            {
                // Items 8 and 9 are forced to obtained and saved here, and the floor saved with
                // this scene is 8.
                itemDataBase.GetItemLists()[8].isObtained = true;
                itemDataBase.GetItemLists()[9].isObtained = true;
                ES3.Save<bool>("ItemList" + 8, itemDataBase.GetItemLists()[8].isObtained);
                ES3.Save<bool>("ItemList" + 9, itemDataBase.GetItemLists()[9].isObtained);
                ES3.Save<string>("MapScene", "ElvRoom");
                ES3.Save<int>("NowFloor", 8);
            }
            // This persists the shifted value. A story already shifted is left as it is.
            ES3.Save<int>("IntStory", EventAutoC.story); // save story int
        }

        if (TimeCounter.gameover)
        {
            TimeCounter.gameover = false;
        }

        if (MoveController.isRunningM)
        {
            MoveController.isRunningM = false;
        }

        // Default false, so a missing key means normal speed and load stays disabled.
        mSpeed = ES3.Load<bool>("MessageSpeed", false);
        SaveLoadSystem.firstSave = ES3.Load<bool>("CanLoad", false); // load savefile variable
	}

    private void Update()
    {
		if ((Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)))
        {
			audioSource.Play();
            // Up wraps from the top option to the bottom: 0 goes to 2, then 1, then 0.
            if (currentSelect == 0)
            {
				currentSelect = 2;
				RectTransform.anchoredPosition = new Vector2(-46f, -18f);
			}
            else if (currentSelect == 1)
            {
				currentSelect = 0;
				RectTransform.anchoredPosition = new Vector2(-46f, 15f);
			}
			else if (currentSelect == 2)
            {
				currentSelect = 1;
				RectTransform.anchoredPosition = new Vector2(-46f, -2f);
			}
		}
		else if ((Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S)))
        {
			audioSource.Play();
			// Down is the reverse cycle: 0 to 1, 1 to 2, 2 back to 0.
			if (currentSelect == 1)
			{
				currentSelect = 2;
				RectTransform.anchoredPosition = new Vector2(-46f, -18f);
			}
			else if (currentSelect == 2)
			{
				currentSelect = 0;
				RectTransform.anchoredPosition = new Vector2(-46f, 15f);
			}
			else if (currentSelect == 0)
			{
				currentSelect = 1;
				RectTransform.anchoredPosition = new Vector2(-46f, -2f);
			}
		}
		else if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
		{
			// The click sound plays even when load then does nothing.
			audioSource.Play();
			SelectOption();
		}
        else if (Input.GetKeyDown(KeyCode.M))
        {
			SEManager.Instance.Play("SE/SNES-RPG01-07(Message)");
			mSpeed = !mSpeed;
			ES3.Save<bool>("MessageSpeed", mSpeed);
		}
	}

	void SelectOption() // when something is selected
    {
		if (currentSelect == 0) // new game
        {
			Initiate.Fade("Memory", Color.black, 1.0f);
		}
		else if (currentSelect == 1) // load
        {
			// firstSave comes from "CanLoad" in Start; when it is false, choosing load has no
			// effect.
			if (SaveLoadSystem.firstSave == true)
            {
				loadback = true; // continue to load mid-dream
				EventAutoC.story = ES3.Load<int>("IntStory"); //load story int
                SaveLoadSystem.sceneNameS = ES3.Load<string>("MapScene"); //load scene name
                RegisterKey.checkInputMode = ES3.Load<int>("RegisterKey", 0);
                RegisterKey.correctCode = ES3.Load<string>("CorrectCode", "");
                RegisterKey.correctCodeOne = ES3.Load<string>("CorrectCodeOne", "");
                RegisterKey.correctCodeTwo = ES3.Load<string>("CorrectCodeTwo", "");
				ReExitScene.numFloor = ES3.Load<int>("NowFloor", 0);

				// start playing bgm
				audioSource.Stop();
				string bgm1 = ES3.Load<string>("NowBGM");
				BGMManager.Instance.Play($"{bgm1}", 0.5f);
				BGMManager.Instance.FadeIn($"{bgm1}", 4.0f);

				// add items to inventory
				string ig = "";
				// Only item indices 1 to 9 are restored; index 0 keeps its current value.
				for (int i = 1; i <= 9; i++)
                {
					ig = i.ToString();
					itemDataBase.GetItemLists()[i].isObtained = ES3.Load<bool>("ItemList" + ig);
				}

				// load position
				player = Instantiate(playerPrefab);

				// A story of 1300 or more is a shifted dream save; the player then gets a fixed
				// start point instead of the saved position, and loadback is cleared.
				if (EventAutoC.story >= 1300) // if in dream
                {
					loadback = false;
					// Example: story 1408 (boss) or 1323 (1F dream) starts at x 220; 1349, 1374
					// and 1424 start at the origin.
					if (EventAutoC.story == 1408 || EventAutoC.story == 1323) // move pos for these floors only
					{
						player.transform.position = new Vector2(220f, 0f);
					}
                    else {
						player.transform.position = new Vector2(0f, 0f);
                    }
				}
				else { // if not in dream, load player position
					player.transform.position = ES3.Load<Vector2>("VectorKey");
				}

				// fade into saved scene
				Initiate.Fade(SaveLoadSystem.sceneNameS, Color.black, 1.0f);
			}
		}
		else if (currentSelect == 2) // end
        {
			Application.Quit();
        }
	}
}
