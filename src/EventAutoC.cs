/*
 * Runs once, on the first Update after the object is enabled. It sets the player's "stairs"
 * animator flag from topUnder and, when floorBGM is set, chooses a track from ReExitScene.numFloor
 * and the down flag. A track is only started when the current one is not already an accepted
 * track, so an active "chaser" track is never interrupted. The static story field is the story
 * counter shared with the menu, dialog and exit scripts.
 */
using KanKikuchi.AudioManager;
using UnityEngine;

public class EventAutoC : MonoBehaviour
{
	private bool eventTriggered = false;
	Animator anim;
	[SerializeField] private int topUnder;
	[SerializeField] private bool floorBGM;
	[SerializeField] private bool down;
	private string bgmName;

	/// <summary>
	/// Values of 1300 and above mark a shifted dream save; EventDialogManager subtracts 1300 when
	/// its event ends.
	/// </summary>
	public static int story;

	void Start()
	{
		anim = GameObject.FindWithTag("Player").GetComponent<Animator>();
	}
	void Update()
	{
		// run trigger
		if (!eventTriggered)
		{
			// The flag is set after the call, so TriggerEvent runs once per instance.
			TriggerEvent();
			eventTriggered = true;
		}
	}

	void TriggerEvent()
	{
		// sets animation to swap handrails on stairs
		switch (topUnder)
		{
			// Only 1 and 2 change the flag; any other topUnder leaves the animator as it is.
			case 1:
				anim.SetBool("stairs", false);
				break;
			case 2:
				anim.SetBool("stairs", true);
				break;
		}

		// plays / swaps bgm when walking through stairs/exit scene
		if (floorBGM)
		{
			// Only the first current track name is checked, and it is compared with bare names
			// while Play uses "BGM/" paths.
			var f = BGMManager.Instance.GetCurrentAudioNames();
			bgmName = f[0].ToString();

			switch (ReExitScene.numFloor)
			{
				case 1: // 1F
					if (bgmName != "stairway" && bgmName != "chaser") // if not already playing that bgm
					{
						BGMManager.Instance.Play("BGM/stairway", 0.5f);
					}
					break;
				// Even floors lie between two tracks: going down keeps the lower floor's track and
				// going up switches to the upper one. Example: floor 4 going up plays "closed".
				case 2:
					if (down == true) // going down
					{
						if (bgmName != "stairway" && bgmName != "chaser")
						{
							BGMManager.Instance.Play("BGM/stairway", 0.5f);
						}
					}
					else // going up
					{
						if (bgmName != "deadmall")
						{
							BGMManager.Instance.Play("BGM/deadmall", 0.5f);
						}
					}
					break;
				case 3: // 3F
					if (bgmName != "deadmall" && bgmName != "chaser")
					{
						BGMManager.Instance.Play("BGM/deadmall", 0.5f);
					}
					break;
				case 4:
					if (down)
					{
						if (bgmName != "deadmall" && bgmName != "chaser")
						{
							BGMManager.Instance.Play("BGM/deadmall", 0.5f);
						}
					}
					else
					{
						if (bgmName != "closed" && bgmName != "chaser")
						{
							BGMManager.Instance.Play("BGM/closed", 0.5f);
						}
					}
					break;
				case 5: // 5F
					if (bgmName != "closed" && bgmName != "chaser")
					{
						BGMManager.Instance.Play("BGM/closed", 0.5f);
					}
					break;
				case 6:
					if (down)
					{
						if (bgmName != "closed" && bgmName != "chaser")
						{
							BGMManager.Instance.Play("BGM/closed", 0.5f);
						}
					}
					else
					{
						if (bgmName != "heaven" && bgmName != "chaser")
						{
							BGMManager.Instance.Play("BGM/heaven", 0.5f);
						}
					}
					break;
				case 7: // 7F
					if (bgmName != "heaven" && bgmName != "chaser")
					{
						BGMManager.Instance.Play("BGM/heaven", 0.5f);
					}
					break;
				case 8: // 9F
					if (down)
					{
						if (bgmName != "heaven" && bgmName != "chaser")
						{
							BGMManager.Instance.Play("BGM/heaven", 0.5f);
						}
					}
					else
					{
						if (bgmName != "heaven" && bgmName != "chaser" && bgmName != "tm2_bird001")
						{
							BGMManager.Instance.Play("BGM/heaven", 0.5f);
						}
					}
					break;
				// Covers floor 0, the default that ChoiceSelector loads when "NowFloor" is
				// missing, and any floor number not listed.
				default: // this plays in the first 3 scenes in game
					if (bgmName != "stairway" && bgmName != "chaser" && bgmName != "tm2_bird001")
					{
						BGMManager.Instance.Play("BGM/stairway", 0.5f);
					}
					break;
			}
		}
	}
}
