/*
 * Runs the fight at a trigger zone while TurnTheFan.inBattle is set. Update starts Shot when the
 * player is inside, holding Submit with the flashlight on, and no other action is running. Shot
 * plays a stretch pose, waits on RegisterKey.ExecuteKeyInput and, on a correct key, raises the
 * static gaugeCur; at 3 it ends the battle and advances the story. If the player is inside while
 * isDamaged is set, Update starts Die, which plays a random death animation and ends the battle.
 * isExcited, holdOn and isDamaged are static and shared with other code.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using KanKikuchi.AudioManager;

public class SoldierController : MonoBehaviour //落ちた骨によるor石器（戦争）
{
    /// <summary>
    /// Set and cleared by the trigger callbacks for the Player-tagged collider only.
    /// </summary>
    private bool isContactedSol; // 接触中が発生しているかどうかのフラグ
    public static bool IsShooting { get; private set; } // 戦闘しているか
    public static bool isExcited; //接敵中 → slimeA or somethingA
    /// <summary>
    /// Set when a Shot begins and cleared after a wrong key, after the two-second pause, or when
    /// the battle ends. While it is true, neither Shot nor Die can start.
    /// </summary>
    public static bool holdOn; //slimeA or somethingA → false でトゥルシャット
    public static bool isDamaged; //被弾
    /// <summary>
    /// Successful hits in the current battle; reset to 0 on reaching 3 and in Die.
    /// </summary>
    public static int gaugeCur; //被弾ゲージ（攻撃に使用）
    private Animator animSol; //animator（プレイヤー）
    private Animator animGau; //animator（被弾ゲージ）
    public GameObject gauge; //被弾ゲージ（オブジェクト）
    private int Rnd; //animatorにて遷移条件（ランダム）
    private int tmp; //ゲージの活発化に使用（解説略）
    private bool isShooting; //StartCoroutine(Shot()) → StopCoroutine()
    private bool isDying; //StartCoroutine(Die()) → StopCoroutine()
    /// <summary>
    /// Taken from this GameObject; when absent, Shot skips the key check and every attempt counts
    /// as a hit.
    /// </summary>
    private RegisterKey registerKey; // RegisterKey.cs

   
    void Start()
    {
        animSol = GameObject.FindWithTag("Player").GetComponent<Animator>();
        if(gauge != null) //ゲージが存在すればアニメーターを取得
        {
            animGau = gauge.GetComponent<Animator>();
        }
        registerKey = GetComponent<RegisterKey>();
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.gameObject.CompareTag("Player")) //骨の範囲内にプレイヤーが入った場合
        {
            isContactedSol = true;
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        if(collider.gameObject.CompareTag("Player")) //骨の範囲外にプレイヤーが出た場合
        {
            isContactedSol = false;
        }
    }

    void Update() //骨と接触でき、Submitボタンが押されたらShotを起動
    {
        if(TurnTheFan.inBattle)
        {
            if(tmp==0 && gauge != null) //ゲージが存在すれば表示
            {
                gauge.SetActive(true);
                tmp=1;
            }
            //戦闘判定
            if(!isShooting && isContactedSol && Input.GetButton("Submit") && FlashLightController.turnOnFl 
            && !isExcited && !holdOn && !isDamaged)
            {
                holdOn = true;
                StartCoroutine(Shot());
            }
            //敗北判定
            else if(!isShooting && isContactedSol && !holdOn && isDamaged && !animSol.GetBool("shot") && !isDying)
            {
                StartCoroutine(Die());
            }
        }
    }

    public IEnumerator Shot()
    {
        if(isShooting)
        {
            yield break; //戦闘してるならreturn
        }
        isShooting = true; // 連続攻撃防止
        IsShooting = true; //戦闘中
        OpenInventory.menuNow=1; //フリーズ
        animSol.speed = 1;
        if(EventAutoC.story == 94) //6時以降の骨による戦争について
        {
            animSol.SetInteger("injection",6);
        }    
        else    
        {
            animSol.SetInteger("injection",1); //Sol_Stretch 待機時間 
        }      
        if (registerKey != null) //キー登録クラスが完備されるなら
        {
            registerKey.enabled = true; // RegisterKey（有効範囲内）
            // Shot pauses here until both digits are entered and CheckCode has set IsInputCorrect.
            yield return StartCoroutine(registerKey.ExecuteKeyInput()); //キー判定（条件式・「どっちがいいともで入力したキーが実際に設定された　コード」と一致してるか）
            
            // A wrong key undoes everything set above and leaves gaugeCur unchanged, so the player
            // can try again.
            if (!registerKey.IsInputCorrect) // 入力が不正解だった場合、戦闘終了
            {
                isShooting = false; // 連続攻撃防止
                IsShooting = false; //戦闘終わり
                OpenInventory.menuNow=0; //インベントリ開けるようにする
                holdOn = false; // 再度ストレッチを再開させるため
                registerKey.enabled = false; // 判定終了（戦闘終了）
                animSol.SetInteger("injection",0); //手を降ろす（顔はうつむいている状態）
                if(MoveController.isRunningM) //走ってたら歩くに切り替える
                {
                    MoveController.isRunningM = false;
                }
                yield break; // コルーチン終了
            }
        }

        yield return new WaitForSeconds(1.0f);

        animSol.SetInteger("injection",0); //キー入力のストレッチから元に戻す（手を降ろす）
        if(MoveController.isRunningM)
        {
            MoveController.isRunningM = false;
        }        
        isShooting = false; //連続攻撃防止
        IsShooting = false; //戦闘終わり
        //動作条件
        gaugeCur++; //ゲージの残量
        if(gauge != null) //ゲージが存在すれば反映
        {
            animGau.SetInteger("gaugenum",gaugeCur); //ゲージ反映
        }
        if(gaugeCur == 3)
        {
            TurnTheFan.inBattle = false;
            holdOn = false;
            if(gauge != null)
            {
                gauge.SetActive(false);
                animGau.SetInteger("gaugenum",0);
            }
            gaugeCur = 0; //初期化。2回目以降の戦争に対応
            // The counter is reset before the story moves on, so a later battle counts from 0
            // again.
            EventAutoC.story++; //２回目以降は，戦闘終了時に，次の条件パッチへ
            OpenInventory.menuNow=0; //インベントリ開ける
        }
        else
        {
            OpenInventory.menuNow=0; //インベントリ開ける
            // Two seconds pass before holdOn clears, so a held Submit cannot start the next Shot
            // sooner.
            yield return new WaitForSeconds(2.0f);
            holdOn = false; // 次のサイクル：ストレッチから再スタート（引いては時計が巻き上がったことを指し示す）
        }
    }

    //ゲームオーバー
    public IEnumerator Die()
    {
        if(isDying)
        {
            yield break; //死亡中だったらreturn
        }
        isDying = true; // 二重死亡防止
        OpenInventory.menuNow=1; //フリーズ
        animSol.SetInteger("handsurprise",2);
        yield return new WaitForSeconds(1.0f); //モーション
        // The integer overload excludes the upper bound, so the death animation is 1, 2 or 3.
        Rnd = Random.Range(1,4); //ランダムで亡くなり方が何かしら変わる
        animSol.SetInteger("death",Rnd);
        Rnd = 0; //次に起動できるよう初期化
        gaugeCur =0; //初期化。被弾が増えるため
        yield return new WaitForSeconds(2.0f);
        Debug.Log("ゲームオーバー・オートロード処理");
        if(gauge != null)
        {
            gauge.SetActive(false); //被弾ゲージ非表示
            animGau.SetInteger("gaugenum",0); //初期化。アニメーションで非表示になった
        }
        // Clearing inBattle stops Update from starting Shot or Die again.
        TurnTheFan.inBattle = false;
        isDying = false; //二重死亡防止
    }

}
