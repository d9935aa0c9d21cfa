/*
 * Follows the player's x and y each LateUpdate, so it runs after movement. The x and y are clamped
 * to the bounds, and the camera keeps its own z.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraController : MonoBehaviour {  // カメラの遠さ
  private GameObject player;
  private float minX = -160;  // 左限界
  private float maxX = 160;  // 右限界
  private float minY;  // 下限界
  private float maxY;  // 上限界

  void Start () {
    player = GameObject.FindGameObjectWithTag ("Player");  // プレイヤーを取得
    if (Screen.fullScreen) { // デフォ
        minX = -160; //値修正
        maxX = 160;
    }
  }

  private void LateUpdate () {
    // With no object tagged Player found in Start, the camera stays where it is.
    if (player == null) {
      return;
    }

    if (Screen.fullScreen && minX != -160 && maxX != 160) { //ウィンドウからフルスクリーン遷移
        minX = -160;
        maxX = 160;
    } else if (!Screen.fullScreen && minX != -160 && maxX != 160) { //フルスクリーンからウィンドウ遷移
        minX = -160;
        maxX = 160;
    }

    // A player at x 200 puts the camera at x 160, so it stops at the edge.
    float x = Mathf.Clamp (player.transform.position.x, minX, maxX);  // プレイヤーと連動
    float y = Mathf.Clamp (player.transform.position.y, minY, maxY);  // プレイヤーと連動
    transform.position = new Vector3 (x, y, transform.position.z);  // プレイヤーが限界値になったら止める
  }
}
