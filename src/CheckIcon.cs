/*
 * Shows an examine icon while the player is inside the trigger and story is between inEventC and
 * endEventC, inclusive. The cursor sound plays once each time the icon appears. The icon hides
 * when any collider leaves or when story passes endEventC. Toilet objects are deactivated unless
 * ReExitScene.numFloor is 2, 3, 5 or 6.
 */
using AudioManager = KanKikuchi.AudioManager;
using UnityEngine;
using UnityEngine.UI;
using KanKikuchi.AudioManager;

public class CheckIcon : MonoBehaviour {
  private bool isContactedI = false;  // 調べるを実行中フラグ
  public bool isActiveIcon = false;  // 調べる表示フラグ
  [SerializeField]
  private Renderer rd;  // 調べるを消し始めるまで
  [SerializeField]
  public int inEventC; //物体を表示させるイベント
  [SerializeField]
  public int endEventC; //物体を表示させなくするイベント
  public bool toilet = false; //トイレに表示出来る物体
  void Start () {
    // The icon always starts hidden, so it only appears through FixedUpdate.
    rd.enabled = false;
    if(toilet) {
        int floor = ReExitScene.numFloor;
        if(floor != 2 && floor != 3 && floor != 5 && floor != 6) {
            this.gameObject.SetActive(false);
        }
    }
  }

  private void OnTriggerEnter2D (Collider2D collider) {  // 当たり判定
    isContactedI = collider.gameObject.tag.Equals ("Player");  // プレイヤー
  }

  private void OnTriggerExit2D (Collider2D collider) {  // 当たり判定
    // Any collider leaving hides the icon, not only the player.
    if (rd.enabled == true) {
      rd.enabled = false;
      isActiveIcon = false;
    }
    isContactedI = isContactedI && !collider.gameObject.tag.Equals ("Player");  // プレイヤー
  }

  private void FixedUpdate () {
    // isActiveIcon keeps the sound from repeating every physics step. With inEventC 5 and
    // endEventC 8, the icon can show for story 5 through 8.
    if (isContactedI && !isActiveIcon && inEventC <= EventAutoC.story && endEventC >= EventAutoC.story) {  // もし対象オブジェクトに近づいていて、まだ空白アイコンが表示されていないならば、かつインベントが範囲内なら
      AudioManager.SingletonMonoBehaviour<SEManager>.Instance.Play ("SE/cursor");  // カーソル音
      rd.enabled = true;  // 調べるのアイコンを表示する
      isActiveIcon = true;
    }
    if (rd.enabled && EventAutoC.story > endEventC) {
      rd.enabled = false; // 連続でアイコンを出さないようにする
      isActiveIcon = false;
    }
  }
}
