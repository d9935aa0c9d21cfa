/*
 * Runs a two-digit key entry whose behaviour depends on the static checkInputMode. In mode 0,
 * ExecuteKeyInput takes two different digits and waits for Return to confirm or Backspace to redo.
 * CheckCode then stores them in the static code fields, switches to mode 1, advances the story and
 * fades to 1FLadies. In mode 1, Start disables the component; SoldierController enables it and
 * waits on ExecuteKeyInput, which reads two digits with animation and sound. CheckCode then
 * compares them with correctCode and sets IsInputCorrect. SaveLoadSystem saves the static mode and
 * codes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using KanKikuchi.AudioManager;

public class RegisterKey : MonoBehaviour
{
    //キー入力に関する
    public static string correctCode; // 正解コード
    /// <summary>
    /// The first and second registered digits on their own, also written by SaveLoadSystem.
    /// </summary>
    public static string correctCodeOne;
    public static string correctCodeTwo;
    private string inputCode = "";   // プレイヤーの入力値
    private const int maxDigits = 2; //最大入力数
    //テキスト入力に関する
    [SerializeField] Text codeDisplay; // コードを表示するUIテキスト
    [SerializeField] Text codeDisplayTwo; //2個目のコード
    //assign default（元々の値）, input（登録用）
    private bool checkInputCode = true; //正誤判定用
    /// <summary>
    /// Registration keeps each digit here as well as in inputCode, so the two displays can show
    /// them separately.
    /// </summary>
    private string inputCodeOne = ""; //0.どっちがいいともで登録するための
    private string inputCodeTwo = "";
    public TextMeshProUGUI textMeshProR;
    /// <summary>
    /// Count of accepted registration digits; it decides which of inputCodeOne and inputCodeTwo
    /// AddInput fills and what UpdateDisplay shows.
    /// </summary>
    private int countCode; //入力したキーの数
    /// <summary>
    /// 0 means registration and 1 means checking against correctCode; CheckCode moves it from 0 to
    /// 1.
    /// </summary>
    public static int checkInputMode; // 入力判定条件
    /// <summary>
    /// Cleared at the start of every ExecuteKeyInput run and set by CheckCode, so a caller reads it
    /// after the coroutine ends.
    /// </summary>
    public bool IsInputCorrect { get; private set; } // 入力が正解かどうか
    //金属片登録処理で必要
    private int tmpint; // 処理動作（条件式に使用）
    private Animator animSolR; // アニメーション登録
    /// <summary>
    /// 0 before the first digit of a check round and 1 before the second, choosing which animation
    /// stage a key press plays.
    /// </summary>
    private int tmproop;
    private Rigidbody2D solCoo;
    private Rigidbody2D bossCoo;
    /// <summary>
    /// Compared on a correct code: injection 4 plays when the player is at or to the right of the
    /// boss, 5 otherwise.
    /// </summary>
    private float solX,bossX;

    void Start()
    {
        //アニメーション動作登録       
        animSolR = GameObject.FindWithTag("Player").GetComponent<Animator>();
        solCoo = GameObject.FindWithTag("Player").GetComponent<Rigidbody2D>();
        //テキストの処理
        if(checkInputMode==1) //すでに登録されていた場合
        {
            // The boss body is looked up only here, in mode 1; the check round needs it when the
            // code matches.
            bossCoo = GameObject.FindWithTag("Boss").GetComponent<Rigidbody2D>();
            this.enabled = false;
        }
        else
        {
            animSolR.speed = 1;
            animSolR.SetInteger("injection",1);
            StartCoroutine(ExecuteKeyInput());
        }
    }

    public IEnumerator ExecuteKeyInput()
    {
        // Resetting first means a caller never sees the previous round's result.
        IsInputCorrect = false;
        inputCode = "";
        UpdateDisplay();//初期化
        if(checkInputMode==1)
        {
            while (inputCode.Length < maxDigits) // 桁数に達するまで
                {
                    for (int i = 0; i <= 9; i++) // テンキーと数字キーの入力を検出
                    {
                        // Digit KeyCode values are consecutive, so Alpha0 + i and Keypad0 + i give
                        // the top-row and keypad key for digit i; e.g. i = 7 matches Alpha7 or
                        // Keypad7.
                        if (Input.GetKeyDown((KeyCode)((int)KeyCode.Alpha0 + i)) ||
                            Input.GetKeyDown((KeyCode)((int)KeyCode.Keypad0 + i)))
                        {
                            AddInput(i.ToString()); // 押された数字を追加
                            // First digit of the round: plays the opening stage, 7 then 8 at story
                            // 94 and 2 then 3 otherwise, half a second apart.
                            if(tmproop==0)
                            {
                                animSolR.speed = 2;
                                SEManager.Instance.Play(SEPath.SE + "unlock");
                                if(EventAutoC.story==94)
                                {
                                    animSolR.SetInteger("injection",7); //10まで
                                    yield return new WaitForSeconds(0.5f);
                                    animSolR.SetInteger("injection",8);
                                }
                                else
                                {
                                    animSolR.SetInteger("injection",2); //4まで
                                    yield return new WaitForSeconds(0.5f);
                                    animSolR.SetInteger("injection",3);
                                }
                                tmproop = 1;
                            }
                            else
                            {
                                // By now inputCode holds both digits, so the outcome animation is
                                // chosen here. With correctCode "37", pressing 3 then 7 plays the
                                // hit, while 3 then 8 plays the surprised reaction.
                                if(inputCode == correctCode)
                                {
                                    solX = solCoo.position.x;
                                    bossX = bossCoo.position.x;
                                    animSolR.speed = 1.5f;
                                    SEManager.Instance.Play(SEPath.SE + "unlock");
                                    yield return null;
                                    animSolR.SetInteger("injection",(solX >= bossX ) ? 4:5);
                                    SEManager.Instance.Play(SEPath.SE + "nebulizer");
                                }
                                else
                                {
                                    animSolR.speed = 2;
                                    SEManager.Instance.Play(SEPath.SE + "unlock");
                                    yield return null;
                                    animSolR.SetInteger("injection",0);
                                    yield return null;
                                    animSolR.SetInteger("handsurprise",2);
                                }
                                // The one-second pause lets the outcome animation play before the
                                // loop sees two digits and calls CheckCode; tmproop returns to 0
                                // for the next round.
                                yield return new WaitForSeconds(1.0f);
                                tmproop = 0;
                            }
                        }
                    }
                    yield return null; // 1フレーム待機
                }           
            CheckCode();
        }
        else
        {
            //初期化
            OpenInventory.menuNow=1; //インベントリを開けられない
            if (textMeshProR != null)
                textMeshProR.text = "ことなる2つのキーを　せってい。\nにゅうりょく：すうじ\nさくじょ：Backspace";
            while (inputCode.Length < 2) // 桁数に達するまで
            {
                for (int i = 0; i <= 9; i++) // テンキーと数字キーの入力を検出
                {
                    if (Input.GetKeyDown((KeyCode)((int)KeyCode.Alpha0 + i)) ||
                        Input.GetKeyDown((KeyCode)((int)KeyCode.Keypad0 + i)))
                    {
                        // The first digit is accepted whatever it is and remembered in tmpint.
                        if(countCode == 0)
                        {
                            tmpint = i;
                            SEManager.Instance.Play(SEPath.SE + "openmenu");
                            AddInput(i.ToString()); // 押された数字を追加
                            countCode++;
                        }
                        else if(tmpint == i)
                        {
                            // Repeating the first digit only plays a sound and adds nothing, so
                            // the pair is always two different keys: 4 then 4 keeps waiting, 4
                            // then 6 gives "46".
                            SEManager.Instance.Play(SEPath.SE + "exitmenu");
                        }
                        else
                        {
                            tmpint = 0;
                            SEManager.Instance.Play(SEPath.SE + "openmenu");
                            AddInput(i.ToString()); // 押された数字を追加
                            countCode++;
                        }
                    }                   
                }
                // Backspace removes the last character of inputCode and lowers countCode without
                // going below 0.
                if (Input.GetKeyDown(KeyCode.Backspace)) // バックスペースで削除
                {
                    SEManager.Instance.Play(SEPath.SE + "exitmenu");
                    RemoveInput();
                    if(countCode>0) countCode--;
                }
                yield return null; // 1フレーム待機
            }
            // Both digits are in; from here only the confirm and redo keys are read.
            textMeshProR.text = "あとから　へんこうは　できません。\nかくてい：Return\nさくじょ：Backspace";           
            bool waitbackspace=false;
            // Polled once per frame until Return, keypad Enter or Backspace is pressed; other keys
            // are ignored.
            while(true)
            {            
                if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
                {
                    waitbackspace = true;
                    break;
                }
                else if(Input.GetKeyDown(KeyCode.Backspace))
                {
                    SEManager.Instance.Play(SEPath.SE + "exitmenu");
                    waitbackspace = false;
                    break;
                }
                yield return null;
            }
            // Confirmed: the player looks up for two seconds before the code is stored.
            if(waitbackspace)
            {
                SEManager.Instance.Play(SEPath.SE + "cursor");
                animSolR.SetInteger("injection",0);
                animSolR.speed = 1; 
                animSolR.SetInteger("action",1); // 上を目線
                yield return new WaitForSeconds(2.0f); // 上目線させた状態で待機        
                checkInputCode = true;
                countCode = 0;
                yield return null;
                CheckCode();
            }
            else
            {
                // Redo: CheckCode clears the digits and starts a fresh ExecuteKeyInput.
                checkInputCode = false;
                countCode = 0;
                yield return null;
                CheckCode();
            }
        }
    }

    /// <summary>
    /// Nothing is added once maxDigits characters are held. In registration, callers raise
    /// countCode only after this call, so the first digit lands in inputCodeOne and the second in
    /// inputCodeTwo.
    /// </summary>
    private void AddInput(string input)
    {
        if (inputCode.Length < maxDigits) // 桁数制限を超えないようにする
        {
            if(checkInputMode==1)
            {
                inputCode += input;
                UpdateDisplay();
            }
            else
            {
                inputCode += input;
                if(countCode == 0)
                {
                    inputCodeOne += input;
                }
                else
                    inputCodeTwo += input;
                UpdateDisplay();
            }
        }
    }

    /// <summary>
    /// Does nothing on empty input. In registration it drops one character from inputCode but
    /// empties inputCodeOne and inputCodeTwo entirely whenever they hold text.
    /// </summary>
    private void RemoveInput() //初期化
    {
        if (inputCode.Length > 0) // 1文字以上あれば削除
        {
            if(checkInputMode==1)
            {
                inputCode = inputCode.Substring(0, inputCode.Length - 1);
            }
            else
            {
                inputCode = inputCode.Substring(0, inputCode.Length - 1);
                if(inputCodeOne.Length > 0)
                {
                    inputCodeOne = inputCodeOne.Substring(0, inputCodeOne.Length - 1);
                    inputCodeOne = "";
                }
                if(inputCodeTwo.Length > 0)
                {
                    inputCodeTwo = inputCodeTwo.Substring(0, inputCodeTwo.Length - 1);
                    inputCodeTwo = "";
                }
            }    
            UpdateDisplay();
        }
    }
    /// <summary>
    /// Check mode shows inputCode in one field. Registration chooses by countCode: at 0 only the
    /// first field, at 1 both, and at 2 both, after which it resets countCode to 0. CheckCode's
    /// redo path relies on that reset to blank both fields.
    /// </summary>
    private void UpdateDisplay()
    {
        if(checkInputMode==1)
        {
            if (codeDisplay != null)
            {
                codeDisplay.text = inputCode;
            }
        }
        else
        {
            if(countCode == 0)
            {
                if(codeDisplay != null)
                {
                    codeDisplay.text = inputCodeOne;
                }
            }
            else if(countCode==1)
            {
                if (codeDisplayTwo != null)
                {
                    codeDisplay.text = inputCodeOne;
                    codeDisplayTwo.text = inputCodeTwo;
                }
            }
            else if(countCode==2)
            {
                codeDisplay.text = inputCodeOne;
                codeDisplayTwo.text = inputCodeTwo;
                countCode = 0;
            }
        }
        Debug.Log("現在の入力: " + inputCode);
    }

    /// <summary>
    /// Runs at the end of each ExecuteKeyInput round; checkInputMode picks the branch, and in
    /// registration checkInputCode picks the sub-branch.
    /// </summary>
    private void CheckCode()
    {
        //ここはストーリーによって順番を変えるものとする

        if (checkInputMode == 0) // 登録条件
        {
            //checkInputCode=タッチパネルで「あとから　へんこうは　できません」の答え
            if (checkInputCode) // 正誤判定:Returnキー=>認証:処理が指定の条件
            {
                Debug.Log("コード登録: " + inputCode);
                correctCode = inputCode; // 入力値を記録
                correctCodeOne = inputCodeOne; //入力値1じ目
                correctCodeTwo = inputCodeTwo; //入力値2じ目
                // Later instances see mode 1 in Start and disable themselves until
                // SoldierController enables them.
                checkInputMode = 1; //登録条件を満たしたので登録条件を変更
                codeDisplay.text = "";
                codeDisplayTwo.text = "";
                textMeshProR.text = "";
                inputCode = "";    // 次の判定に備えて初期化
                inputCodeOne = ""; // 次の判定に備え1じ目初期化
                inputCodeTwo = ""; // 次の判定に備え2じ目初期化
                StopCoroutine(ExecuteKeyInput());
                animSolR.SetInteger("action",0); //キー設定完了（切り札の一部を取得したことを想定）
                EventAutoC.story++;
                animSolR.speed = 0;
                Initiate.Fade("1FLadies",Color.black,1.0f);
            }
            else //登録するのをやめるとき（答えがNoだった場合）
            {
                Debug.Log("コード削除");
                inputCode = "";   //初期化
                inputCodeOne = "";//初期化
                inputCodeTwo = "";//初期化
                // With both strings empty, countCode 2 makes UpdateDisplay blank both fields and
                // set countCode back to 0 for the new round.
                countCode = 2;
                UpdateDisplay();

                // The current run ends right after this call returns, so only the new run reads
                // keys.
                StartCoroutine(ExecuteKeyInput()); //もう一度キー設定
            }
        }
        else // 判定条件
        {
            // Repeats the comparison the check round used for its animation; here it sets
            // IsInputCorrect, which SoldierController reads.
            if (inputCode == correctCode)
            {
                Debug.Log("攻撃成功");
                IsInputCorrect = true;
                inputCode = "";    // 次の判定に備えて初期化
                codeDisplay.text = "";
                animSolR.SetInteger("injection",0); //元に戻す
                animSolR.speed = 0;
                UpdateDisplay();
                StopCoroutine(ExecuteKeyInput());
            }
            else
            {
                Debug.Log("入力失敗");
                IsInputCorrect = false;
                inputCode = "";    // 次の判定に備えて初期化
                codeDisplay.text = "";
                animSolR.SetInteger("handsurprise",0);
                animSolR.speed = 0;
                UpdateDisplay();
                StopCoroutine(ExecuteKeyInput());
            }
        }
    }
}
