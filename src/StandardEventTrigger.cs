/*
 * Watches a shared story counter and, once it equals this component's storyCom value, runs a
 * one-time action chosen by that value and then advances the counter by one. The actions tint a UI
 * image, show or hide cover sprites, stop or start BGM, toggle a target object, play sound
 * effects, or freeze the player's animator and fade into another scene. Because each firing
 * advances the counter, several instances set to consecutive values can fire one after another.
 */
using UnityEngine;
using UnityEngine.UI; // UIコンポーネントを使うためのネームスペースを追加
using KanKikuchi.AudioManager;

public class StandardEventTrigger : MonoBehaviour
{
	[SerializeField]
	public int storyCom;
	[SerializeField]
	public Image canvasImage;
	[SerializeField]
	SpriteRenderer coverCanvas;
	[SerializeField]
	SpriteRenderer exSpriteOne;
	[SerializeField]
	SpriteRenderer exSpriteTwo;
	[SerializeField]
	GameObject targetObject;
	/// <summary>
	/// Latch that limits each instance to a single firing, even if the counter later holds storyCom
	/// again.
	/// </summary>
	private bool eventTriggereds = false;
	private void Update()
	{
		if (!eventTriggereds && storyCom == EventAutoC.story)
		{
			// TriggerEvent メソッドを呼び出す
			TriggerEvent();
			eventTriggereds = true;
		}
	}
	private void TriggerEvent()
	{
		// Here the counter equals storyCom, so the Inspector value picks the case; a value with no
		// case still advances the counter through default.
		switch (EventAutoC.story)
		{
			case 3:
				canvasImage.color = new Color32(142, 45, 14, 109);
				break;
			case 5:
				canvasImage.color = new Color32(255, 255, 255, 255);
				break;
			case 14:
				OpenInventory.menuNow = 1;
				// Setting the Player's animator speed to 0 and clearing "run" freezes its
				// animation before the scene fade starts.
				Animator animplayer = GameObject.FindWithTag("Player").GetComponent<Animator>();
				animplayer.speed = 0;
				animplayer.SetBool("run", false);
				Initiate.Fade("KeyConfig", Color.black, 1.0f);
				break;
			case 18:
			case 46:
				coverCanvas.enabled = true;
				exSpriteOne.enabled = true;
				// Cases 18 and 46 both show the cover and extra sprite, but only 18 also stops the
				// BGM.
				if (EventAutoC.story == 18)
				{
					BGMManager bgmManager = SingletonMonoBehaviour<BGMManager>.Instance;
					bgmManager.Stop();
				}
				break;
			case 20:
			case 48:
				coverCanvas.enabled = false;
				exSpriteOne.enabled = false;
				if (EventAutoC.story == 20)
				{
					BGMManager bgmManager = SingletonMonoBehaviour<BGMManager>.Instance;
					bgmManager.Play("BGM/tm2_bird001", 0.5f, 0f, 1f, true, false);
				}
				break;
			case 28:
			case 33:
			case 57:
			case 64:
			case 75:
			case 86:
			case 102:
			case 115:
				coverCanvas.enabled = true;
				break;
			case 30:
			case 35:
			case 59:
			case 66:
			case 77:
			case 104:
				coverCanvas.enabled = false;
				break;
			case 92:
			case 93:
			case 121:
			case 124:
				targetObject.SetActive(false);
				break;
			case 96:
			case 97:
				targetObject.SetActive(true);
				break;
			case 128:
				OpenInventory.menuNow = 1;
				Animator animEleve = GameObject.FindWithTag("Player").GetComponent<Animator>();
				animEleve.speed = 0;
				animEleve.SetBool("run", false);
				SEManager sEManager = SingletonMonoBehaviour<SEManager>.Instance;
				sEManager.Play("SE/Ticket_Gate");
				Initiate.Fade("ElvSwitch", Color.black, 1.0f);
				break;
			case 132:
				OpenInventory.menuNow = 1;
				SEManager sEManager2 = SingletonMonoBehaviour<SEManager>.Instance;
				sEManager2.Stop();
				Animator animEleve2 = GameObject.FindWithTag("Player").GetComponent<Animator>();
				animEleve2.speed = 0;
				animEleve2.SetBool("run", false);
				// The floor count is raised before the fade, so the next scene sees the new floor.
				ReExitScene.numFloor++;
				sEManager2.Play("SE/elvclose");
				Initiate.Fade("ElvRoom", Color.black, 1.0f);
				break;
			case 133:
				OpenInventory.menuNow = 0;
				break;
			case 135:
				OpenInventory.menuNow = 1;
				Animator animEleve3 = GameObject.FindWithTag("Player").GetComponent<Animator>();
				animEleve3.speed = 0;
				animEleve3.SetBool("run", false);
				Initiate.Fade("Ending", Color.black, 1.0f);
				break;
			case 410:
				SEManager sEManager3 = SingletonMonoBehaviour<SEManager>.Instance;
				sEManager3.Play("SE/denkiswitch");
				coverCanvas.color = new Color32(47, 38, 67, 170);
				break;
			default:
				break;
		}
		// The increment comes after the switch, so every case reads the value that matched; for
		// example, storyCom 18 shows the cover and leaves the counter at 19.
		EventAutoC.story += 1;
	}
}
