/*
 * Plays one scripted event from a CSV resource when the shared story counter equals storyDe and
 * the floor matches. The rows csvStart to csvEnd run in order: "talk" types text with a face
 * sprite and waits for Submit, "sound" changes BGM or plays a sound effect, "moving" moves,
 * animates or hides a tagged object, and "waitfor" pauses. While it runs, OpenInventory.menuNow is
 * 1; at the end it is reset and the story counter advances, which lets an instance whose storyDe
 * equals the new value start on its next Update.
 */
using System.Collections;
using KanKikuchi.AudioManager;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class EventDialogManager : MonoBehaviour
{
	/// <summary>
	/// Seconds per typed character; Start lowers it to 0.01 when fast message speed is on.
	/// </summary>
	public float delayE = 0.1f;
	/// <summary>
	/// Duration of a Move row in seconds; a zero-movement row changes it, and it is reset after
	/// each move.
	/// </summary>
	private float moveTime = 2.0f;

	[System.Serializable]
	public class DialogEntry
	{
		public string id;
		public string Text;
		public float Wait;
		public string Anim;
		public int AnimI;
		public string se;
		public int movex;
		public int movey;
		public string AnimTag;
	}

	public Canvas windowE;
	// MessageCanvas内textの参照を保持しておく為の変数
	public TextMeshProUGUI targetE = null;
	// DisplayMessageのコルーチンを保持する為の変数
	private IEnumerator coroutineE = null;
	// MessageCanvas内DisplayMessageオブジェクトを代入しておく為の変数
	public GameObject messageTextE = null;
	// MessageCanvas内MessageNextブリンクオブジェクトを代入しておく為の変数
	public GameObject blinkTextE = null;
	// 現在のテキスト表示コルーチンを保持する為の変数
	private Coroutine currentDisplayCoroutineE;
	//参照したい行の始まり
	[SerializeField] public int csvStart = 0;
	//参照したい行の終わり
	[SerializeField] public int csvEnd = 1;
	/// <summary>
	/// The story value that triggers this event.
	/// </summary>
	[SerializeField] public int storyDe = 0;
	
	/// <summary>
	/// 12 matches any floor; any other value must equal ReExitScene.numFloor.
	/// </summary>
	[SerializeField] private int floor = 12;
	public GameObject faceE;
	Animator animator;
	Rigidbody2D rb;
	bool tmpTrigger;
	Renderer rend;

	void Start()
    {
		if (ChoiceSelector.mSpeed == true)
        {
			delayE = 0.01f;
		}
	}

	void Update()
	{
		// tmpTrigger latches, so a later return of the counter to the same value does not replay
		// the event.
		if (storyDe == EventAutoC.story && !tmpTrigger)
        {
			if (floor == 12)
            {
				tmpTrigger = true; // so only works the first time
				tmpTrigger2();
			}
			else if (floor == ReExitScene.numFloor)
			{
				tmpTrigger = true;
				tmpTrigger2();
			}
		}
	}

	void tmpTrigger2() // 現在参照してるCSVファイルを取得する
	{
		TextAsset csvFileE = new TextAsset();

        // Example: storyDe 5 reads "Dialogs2"; storyDe 1 or lower reads "Dialogs".
        if (storyDe >= 7)
        {
			csvFileE = Resources.Load("Dialogst", typeof(TextAsset)) as TextAsset; //Resources内のCSVファイルを取得
		}
        else if (storyDe >= 2 && storyDe <= 6)
        {
			csvFileE = Resources.Load("Dialogs2", typeof(TextAsset)) as TextAsset; //Resources内のCSVファイルを取得
		}
        else
        {
			csvFileE = Resources.Load("Dialogs", typeof(TextAsset)) as TextAsset; //Resources内のCSVファイルを取得
		}
        
        dialogEntry = CSVSerializer.Deserialize<DialogEntry>(csvFileE.text);

        // 会話を実行するコルーチンを開始
        coroutineE = DisplayDialog();
		StartCoroutine(DisplayDialog());
	}

	IEnumerator DisplayDialog()
	{
		// Waits until every row has run before closing the window.
		yield return OnAction();

		// メッセージを初期化する
		targetE.text = "";

		faceE.gameObject.SetActive(false);
		// メッセージウィンドウを非表示にする
		windowE.gameObject.SetActive(false);

		StopCoroutine(coroutineE);
		coroutineE = null;

		if (MoveController.isRunningM)
		{
			MoveController.isRunningM = false;
		}
		OpenInventory.menuNow = 0;

		//story++ AUTO-START
		if (EventAutoC.story >= 1300)
		{
			// Example: 1408 becomes 108, which takes the counter out of the shifted range; an
			// unshifted 5 becomes 6.
			EventAutoC.story -= 1300;
		}
		else
        {
			EventAutoC.story++;
		}
	}

	public DialogEntry[] dialogEntry;
	IEnumerator OnAction()
	{
		// Set before the first row and reset only in DisplayDialog after all rows.
		OpenInventory.menuNow = 1;

		for (int i = csvStart; i <= csvEnd; i++)
		{
			if (i > dialogEntry.Length - 1) break;
			if (i > csvEnd) break;
			yield return null;
			if (i >= csvStart && i <= csvEnd)
			{
				if (dialogEntry[i].id == "talk")
				{
					targetE.text = "";
					// アクティブじゃない時だけアクティブにする
					windowE.gameObject.SetActive(true);
					// A null tag hides the face; "1" to "9" pick that expression and any other
					// value picks 0. FaceChange ignores an index outside its sprite array.
					if (dialogEntry[i].AnimTag != null)
					{
						faceE.gameObject.SetActive(true);
						switch (dialogEntry[i].AnimTag)
						{
							case "1":
								faceE.GetComponent<FaceChange>().ChangeExpression(1);
								break;
							case "2":
								faceE.GetComponent<FaceChange>().ChangeExpression(2);
								break;
							case "3":
								faceE.GetComponent<FaceChange>().ChangeExpression(3);
								break;
							case "4":
								faceE.GetComponent<FaceChange>().ChangeExpression(4);
								break;
							case "5":
								faceE.GetComponent<FaceChange>().ChangeExpression(5);
								break;
							case "6":
								faceE.GetComponent<FaceChange>().ChangeExpression(6);
								break;
							case "7":
								faceE.GetComponent<FaceChange>().ChangeExpression(7);
								break;
							case "8":
								faceE.GetComponent<FaceChange>().ChangeExpression(8);
								break;
							case "9":
								faceE.GetComponent<FaceChange>().ChangeExpression(9);
								break;
							default:
								faceE.GetComponent<FaceChange>().ChangeExpression(0);
								break;
						}
					}
					else
					{
						faceE.gameObject.SetActive(false);
					}
					showMessage($"{dialogEntry[i].Text}");
					// Submit is only read after typing ends, so pressing it mid-line does not skip
					// the text.
					yield return new WaitWhile(() => isDisplayingMessageE == true);
					// ユーザーがボタンを押すまで待機
					yield return new WaitUntil(() => Input.GetButtonDown("Submit"));
				}
				else if (dialogEntry[i].id == "sound")
				{
					switch (dialogEntry[i].se)
					{
						// This case fades the track in without stopping the current one; most
						// other BGM cases stop first.
						case "basement":
							BGMManager.Instance.Play("BGM/stairway", 0.5f);
							BGMManager.Instance.FadeIn("BGM/stairway", 4.0f);
							break;
						case "chaser":
							BGMManager.Instance.Stop();
							BGMManager.Instance.Play("BGM/chaser");
							break;
						case "birds":
							BGMManager.Instance.Stop();
							BGMManager.Instance.Play("BGM/tm2_bird001", 0.5f);
							break;
						case "stop":
							BGMManager.Instance.Stop();
							break;
						case "mall":
							BGMManager.Instance.Stop();
							BGMManager.Instance.Play("BGM/deadmall", 0.5f);
							break;
						case "closed":
							BGMManager.Instance.Stop();
							BGMManager.Instance.Play("BGM/closed", 0.5f);
							break;
						case "heaven":
							BGMManager.Instance.Stop();
							BGMManager.Instance.Play("BGM/heaven", 0.5f);
							BGMManager.Instance.FadeIn("BGM/heaven", 4.0f);
							break;
						case "clockingout":
							BGMManager.Instance.Stop();
							BGMManager.Instance.Play("BGM/clockingout", 0.5f);
							break;
						case "alarm":
							// Plays the sound effect named by the se value itself, without
							// stopping others; "wakeup" below stops all sound effects first.
							SEManager.Instance.Play($"{dialogEntry[i].se}", 0.5f);
							break;
						case "wakeup":
							SEManager.Instance.Stop();
							SEManager.Instance.Play($"{dialogEntry[i].se}", 0.5f);
							break;
						// Any unlisted se value is used directly as a sound effect path at default
						// volume.
						default:
							SEManager.Instance.Play($"{dialogEntry[i].se}");
							break;
					}
				}
				else if (dialogEntry[i].id == "moving")
				{
					targetE.text = "";

					windowE.gameObject.SetActive(false);
					// Anim chooses the action: "Move" slides the tagged Rigidbody2D by (movex,
					// movey), "Delete" hides its Renderer, and any other value is an Animator int
					// parameter name set to AnimI.
					if (dialogEntry[i].Anim == "Move")
					{
						float elapsedTime = 0f;
						animator = GameObject.FindWithTag($"{dialogEntry[i].AnimTag}").GetComponent<Animator>();
						Vector2 vectorL = Vector2.left;
						Vector2 vectorR = Vector2.right;
						Vector2 vectorU = Vector2.up;
						Vector2 vectorD = Vector2.down;
						// get the Rigidbody2D component
						rb = GameObject.FindWithTag($"{dialogEntry[i].AnimTag}").GetComponent<Rigidbody2D>();

						// get the current position of the Rigidbody2D
						Vector2 currentPosition = rb.position;

						while (elapsedTime < moveTime)
						{
							if (dialogEntry[i].movex == 0 && dialogEntry[i].movey == 0)
							{
								// A row with zero movement shrinks moveTime to 0.1 for this move
								// only.
								moveTime = 0.1f;
							}
							// X and Y move linearly with t. Example: movex 4 at t 0.5 gives +2
							// in x. The move after the loop snaps exactly to the end point.
							float t = elapsedTime / moveTime;

							// moveamount with t
							Vector2 targetPosition = currentPosition + new Vector2(dialogEntry[i].movex * t, dialogEntry[i].movey * t);

							// move the Rigidbody2D object to the target position
							rb.MovePosition(targetPosition);

							// set animator
							animator.speed = 1;
							animator.SetFloat("x", vectorL.x);
							animator.SetFloat("y", vectorU.y);
							animator.SetFloat("x", vectorR.x);
							animator.SetFloat("y", vectorD.y);

							// wait
							yield return null;

							// up elapsed time
							elapsedTime += Time.deltaTime;
						}
						// move the Rigidbody2D object to the target position
						rb.MovePosition(currentPosition + new Vector2(dialogEntry[i].movex, dialogEntry[i].movey));
						// moveTime is a field shared by all rows, so without this reset a
						// zero-movement row would shorten every later move to 0.1 s.
						moveTime = 2.0f;
					}
					else if (dialogEntry[i].Anim == "Delete")
					{
						rend = GameObject.FindWithTag($"{dialogEntry[i].AnimTag}").GetComponent<Renderer>();
						rend.enabled = false;
					}
					else
					{
						animator = GameObject.FindWithTag($"{dialogEntry[i].AnimTag}").GetComponent<Animator>();
						animator.speed = 1;
						animator.SetInteger($"{dialogEntry[i].Anim}", dialogEntry[i].AnimI);
					}
				}
				else if (dialogEntry[i].id == "waitfor")
				{
					targetE.text = "";

					windowE.gameObject.SetActive(false);
					// Uses scaled time, so a time scale of 0 would hold the event here.
					yield return new WaitForSeconds(dialogEntry[i].Wait);
				}
			}
		}
	}

	protected void showMessage(string message)
	{
		// Stops an earlier typing coroutine so two of them do not append to the same text.
		if (currentDisplayCoroutineE != null)
		{ // 前のコルーチンをキャンセルする
			StopCoroutine(currentDisplayCoroutineE);
		}
		currentDisplayCoroutineE = StartCoroutine(DisplayMessage(message, this.delayE));
	}

	private bool isDisplayingMessageE = false;

	/// <summary>
	/// Example: "Hi" at 0.1 s per character takes about 0.2 s, then the blink indicator appears.
	/// </summary>
	private IEnumerator DisplayMessage(string message, float delayE)
	{
		isDisplayingMessageE = true;
		this.GetComponent<AudioSource>().Play();
		messageTextE.GetComponent<TextMeshProUGUI>().text = "";
		blinkTextE.SetActive(false);
		string work = message;
		while (work != "")
		{
			// Appends the first remaining character, then drops it from work, until work is empty.
			messageTextE.GetComponent<TextMeshProUGUI>().text += work[0];
			work = work.Remove(0, 1);
			yield return new WaitForSeconds(delayE);
		}
		isDisplayingMessageE = false;
		blinkTextE.SetActive(true);
	}
}
