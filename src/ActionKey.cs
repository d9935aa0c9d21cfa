/*
 * Lets the player trigger actions on a nearby object by typing digits. Update gathers digit keys
 * from Input.inputString until CODE_LENGTH is reached, then freezes the player animation, sets
 * OpenInventory.menuNow to 1 and compares the input with RegisterKey's two codes. A match starts
 * SaigaAction or ShitogidaAction; these play animations and sounds, may advance EventAutoC.story,
 * and then release actionNow and menuNow. The static contactedA is shared by all instances and
 * decides which instance may read the keys.
 */
using AudioManager = KanKikuchi.AudioManager;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using KanKikuchi.AudioManager;
using System.Collections.Generic;

public class ActionKey : MonoBehaviour {
  /// <summary>
  /// Typed digits build up here and are cleared after every comparison, whether or not the code
  /// matched.
  /// </summary>
  private string verifyCode = "";

  // 入力した番号の桁数
  private const int CODE_LENGTH = 1;

  private bool isContactedA = false;  // アクションを実行中フラグ
  /// <summary>
  /// Set on enter and cleared on exit only by the instance that holds it, so one instance leaving
  /// does not release another's hold.
  /// </summary>
  private static ActionKey contactedA;  // プレイヤーが接触中のActionKey（番号はこれが受け取る）

  // サクセスアクションフラグ
  private bool actionNow = false;

  private Animator playerAa;  // プレイヤーのアニメーター

  [SerializeField]
  private FieldObjectBase fieldObjectBase;  //2022.10.10男塾版「」セリフ入ります。
  
  public bool exist = true; //物体の存在
  public bool danger = false; //物体の危険性

  [SerializeField]
  private int inEventA; //物体を消去するイベント
  [SerializeField]
  private int endEventA; //物体を復活させるイベント
  /// <summary>
  /// Set to 1 only when Update hides the object before inEventA, so the restore step brings back
  /// only objects that Update itself hid.
  /// </summary>
  private int existCheck = 0; //物体の存在情報を切り替えさせる 

  void Start () {
    // Before story 16 the component disables itself before playerAa is fetched, so Update never
    // runs.
    if (EventAutoC.story <= 15) {
        this.enabled = false;
        return;
    }
    // Objects whose end event has passed start hidden, e.g. endEventA 20 with story 21 gives exist
    // false.
    if (endEventA < EventAutoC.story) {
      exist = false;
    }
    
    playerAa = GameObject.FindWithTag ("Player").GetComponent<Animator> ();  // プレイヤーのアニメ取得
  }

  private void OnTriggerEnter2D (Collider2D collider) {  // 当たり判定
    // Plain assignment, so the flag takes the result of the latest collider to enter, player or
    // not.
    isContactedA = collider.gameObject.tag.Equals ("Player");  // プレイヤー
    if (isContactedA) {
      contactedA = this;
    }
  }

  private void OnTriggerExit2D (Collider2D collider) {  // 当たり判定
    // Stays true only if it was already true and the collider leaving is not the player.
    isContactedA = isContactedA && !collider.gameObject.tag.Equals ("Player");  // プレイヤー
    if (collider.gameObject.tag.Equals ("Player") && contactedA == this) {
      contactedA = null;
    }
  }

  private void Update () {
    // Up to story 16, and before inEventA, the whole Update is skipped. With inEventA 20, story 16
    // returns here and story 17 goes on to hide the object.
    if (inEventA > EventAutoC.story && EventAutoC.story <= 16) {
      return;
    }
    // This also blocks input while this class's own coroutines run, because a full code sets
    // menuNow to 1.
    if (OpenInventory.menuNow == 1) {
      return;
    }
    if (inEventA > EventAutoC.story && exist && existCheck == 0) {
        existCheck = 1;
        exist = false;
    }
    if (inEventA <= EventAutoC.story && existCheck == 1) {
        existCheck = 0;
        exist = true;
    }
    // While the player touches another ActionKey, that one takes the digits.
    if (SoldierController.IsShooting == false && actionNow == false && (contactedA == null || contactedA == this)) {
      foreach(var character in Input.inputString) {
        if(character >= '0' && character <= '9') {
          verifyCode += character;
        }
      }

      // With CODE_LENGTH 1 this fires on the first digit, but several digits typed in one frame
      // are all appended first.
      if (verifyCode.Length >= CODE_LENGTH) {  // 規定の桁数を入力したならば
        actionNow = true;  // 処理中をONにする
        // Setting menuNow before the coroutine starts makes Update return early until the
        // coroutine sets it back to 0.
        OpenInventory.menuNow = 1;
        playerAa.speed = 0f;  // アニメーションをストップ
        playerAa.SetBool ("run", false);  // 歩きアニメをストップ

        // This is a plain string comparison, so a code only matches when it is the same digit
        // string.
        if (verifyCode == RegisterKey.correctCodeOne) {  // もし入力した番号が一つ目の番号と同じなら
          verifyCode = "";
          StartCoroutine (SaigaAction ());  // 再臨の構えコルーチン
        }
        else if (verifyCode == RegisterKey.correctCodeTwo) {  // もし入力した番号が二つ目の番号と同じなら
          verifyCode = "";
          StartCoroutine (ShitogidaAction ());  // 死闘の構えコルーチン
        }
        else {  // 間違っていたら
          // A wrong code resets the flags at once and plays no sound.
          verifyCode = "";
          actionNow = false;  // 処理中をOFFにする
          OpenInventory.menuNow = 0;
        }
      }
    }
  }

  /// <summary>
  /// Story advances by one only when the player is touching the object, it exists, it is not
  /// dangerous and story is not 117. If fieldObjectBase is set, this also needs ActionLock, which
  /// is then cleared so the same object cannot advance story again. If ActionLock is already false,
  /// nothing plays. Otherwise the exit sound plays.
  /// </summary>
  private IEnumerator SaigaAction () {  // 再臨の構えコルーチン
    // isContactedA = trueなら近づいた対象オブジェクトに対して
    // 一つ目の暗証番号を入力すると、
    // オブジェクトに予め持たせた指定の情報が取得できる処理を行っている。
    // 以下一つ目の暗証番号を入力後の処理
    
    
    if(isContactedA && exist && !danger && EventAutoC.story != 117) { // 1.対象オブジェクトに近づいている時
      if (fieldObjectBase != null) { //ダイアログ処理(一部イベント連動またはメッセージをプレイヤーの脳内に表示)
        if (fieldObjectBase.ActionLock) {
          AudioManager.SingletonMonoBehaviour<SEManager>.Instance.Play ("SE/cursor");  // カーソル音
          playerAa.speed = 1f;  // アニメーションを再生
          playerAa.SetInteger ("action", 1);  // 真剣に見つめる
          yield return new WaitForSeconds (1f);  // 1秒待つ
          playerAa.SetInteger ("action", 0);  // アニメーションをストップ
          fieldObjectBase.ActionLock = false; //メッセージを開かれたらfalseに移行
          AudioManager.SingletonMonoBehaviour<SEManager>.Instance.Play ("SE/mirageface", 0.5f);  // SEは流す
          EventAutoC.story++;  // story+1
        }
      }
      else {
        AudioManager.SingletonMonoBehaviour<SEManager>.Instance.Play ("SE/cursor");  // カーソル音
        playerAa.speed = 1f;  // アニメーションを再生
        playerAa.SetInteger ("action", 1);  // 真剣に見つめる
        yield return new WaitForSeconds (1f);  // 1秒待つ
        playerAa.SetInteger ("action", 0);  // アニメーションをストップ
        AudioManager.SingletonMonoBehaviour<SEManager>.Instance.Play ("SE/mirageface", 0.5f);  // SEは流す
        EventAutoC.story++;  // story+1
      }
      // This check runs after the increment, so with endEventA 30 the step from story 30 to 31
      // hides the object.
      if(endEventA < EventAutoC.story) {
        exist = false;
      }
    } else  {  // 2.対象オブジェクトから離れている時 3.入力した暗証番号が間違っていた時(誤魔化す)
      AudioManager.SingletonMonoBehaviour<SEManager>.Instance.Play ("SE/exitmenu");  // カーソルの戻す音
    }
    // Released last, after the one-second wait, so no new digits are read while the animation
    // runs.
    actionNow = false;  // 処理中をOFFにする
    OpenInventory.menuNow = 0;
  }

  /// <summary>
  /// Picks animation value 2 if the object is gone, 3 if it is dangerous, 4 if touched and 5
  /// otherwise. It resets the value to 0 after one second and never changes story.
  /// </summary>
  private IEnumerator ShitogidaAction () {  // 死闘の構えコルーチン
    AudioManager.SingletonMonoBehaviour<SEManager>.Instance.Play ("SE/cursor");  // カーソル音

    if (exist) { // 4.スライスしたオブジェクトが存在する、かつ
      if (danger) { //対象オブジェクトが危険な時
        playerAa.speed = 1f;  // アニメーションを再生
        playerAa.SetInteger ("action", 3);  // メガネを触る
        yield return new WaitForSeconds (1f);  // 1秒待つ
        playerAa.SetInteger ("action", 0);  // アニメーションをストップ
      }
      else if (isContactedA) { //対象オブジェクトに近づいている時
        playerAa.speed = 1f;  // アニメーションを再生
        playerAa.SetInteger ("action", 4);  // 頭を掻く
        yield return new WaitForSeconds (1f);  // 1秒待つ
        playerAa.SetInteger ("action", 0);  // アニメーションをストップ
      }
      else { // 5.対象オブジェクトから離れている時
        playerAa.speed = 1f;  // アニメーションを再生
        playerAa.SetInteger ("action", 5);  // 瞬き
        yield return new WaitForSeconds (1f);  // 1秒待つ
        playerAa.SetInteger ("action", 0);  // アニメーションをストップ
      }
    }
    else {  // スライスしたオブジェクトが存在しない場合 
      playerAa.speed = 1f;  // アニメーションを再生
      playerAa.SetInteger ("action", 2);  // 目を擦る
      yield return new WaitForSeconds (1f);  // 1秒待つ
      playerAa.SetInteger ("action", 0);  // アニメーションをストップ
    }
    actionNow = false;  // 処理中をOFFにする
    OpenInventory.menuNow = 0;
  }
}
