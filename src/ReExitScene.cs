/*
 * Turns a trigger zone into a floor exit. When the player enters and the story gate and flashlight
 * condition pass, it locks the inventory, freezes the player's animation, plays a stair sound and
 * starts FadeOutAndLoadScene. That coroutine fades a UI panel to opaque and picks the destination
 * from the static floor counter and the exit kind in mapWhere. It then loads that scene and moves
 * the player to px, py, pz. Because numFloor is static, it carries the current floor between
 * scenes, and Start reads it to switch restroom exits off except on floors 2 and 5.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI; // UIを扱うために必要
using System.Collections; // コルーチンを使用するため
using KanKikuchi.AudioManager;

//Scene遷移で使用するもの
/*
知識必須：ある条件下のみSceneIn・Out起動（ストーリー条件・ホラーモード条件など）外 - PrologueExit
Scene遷移1（遷移指定・ストーリー条件・イベントあり）ストーリー外 - ReExitScene
Scene遷移2（階段移動・遷移指定・イベントあり）ストーリー内 - ReExitScene
*/

public class ReExitScene : MonoBehaviour
{
    /// <summary>
    /// Keeps its inspector value only when the switch below finds no branch for the current floor
    /// and exit kind.
    /// </summary>
    public string sceneToLoad; // 移動先のシーン名
    /// <summary>
    /// Some branches overwrite this before the move, for example with -80 or 220, so the inspector
    /// value applies only on the others.
    /// </summary>
    public int px; // プレイヤーの移動先X座標
    public int py; // プレイヤーの移動先Y座標
    public int pz; // プレイヤーの移動先Z座標
    public Image fadePanel; // フェードアウト用のパネル
    public float fadeDuration = 1.0f; // フェードアウトの時間（秒）
    /// <summary>
    /// Zero means no gate. Any other value lets the exit work only once EventAutoC.story has
    /// reached it, so with 20 a story of 19 is ignored and 20 passes.
    /// </summary>
    [SerializeField]public int inEvent; //あるイベントが確認すべき時間
    private Animator animEx2; //アニメーション
    /// <summary>
    /// Starts at 0, which the switch handles in its default branch; upStairs there goes to
    /// 1FEntrance and sets it to 1.
    /// </summary>
    public static int numFloor; // 現在のフロア番号（static変数）
    [SerializeField]public string mapWhere; // 階段の種類（エレベーターエリア・トイレへの移動・校庭への移動）
    /// <summary>
    /// When true, the exit fires only while FlashLightController.turnOnFl is set.
    /// </summary>
    private bool darkRe; //true=フラッシュライトが必要なフェーズ

    void Start()
    {
        // maptoRestroomの場合、numFloorが2と5以外なら処理を無効化
        if (numFloor != 2 && numFloor != 5 && mapWhere == "toRestroom")
        {
            // Example: a toRestroom exit on floor 3 is switched off, while on floor 2 or 5 it
            // remains enabled.
            this.enabled = false;
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        // Unity still delivers trigger messages to a disabled component, so this check is what
        // actually mutes exits turned off in Start.
        if (!this.enabled) return; // 無効化されている場合は処理を終了

        if (other.tag == "Player")
        {
            if(inEvent == 0)
            {
                if(!darkRe || FlashLightController.turnOnFl) // フラッシュライトが必要なフェーズで条件式に合っていたらスルー
                {
                    // Locked here and unlocked at the end of FadeOutAndLoadScene, so the inventory
                    // stays shut for the whole fade.
                    OpenInventory.menuNow = 1; // インベントリを開けられないようにする
                    //プレイヤーの移動停止処理
                    animEx2 = GameObject.FindWithTag("Player").GetComponent<Animator>();
                    // Speed 0 freezes the current pose and clearing run drops the run state, so
                    // the animation holds still during the fade.
                    animEx2.speed = 0f;
                    animEx2.SetBool("run", false);   
                    //階段のSE           
                    SEManager.Instance.Play(SEPath.SE + "SNES-RPG01-06(Stairs)");       
                    // フェードアウトを開始
                    StartCoroutine(FadeOutAndLoadScene());
                }                
            }
            else if(inEvent <= EventAutoC.story)
            {
                if(!darkRe || FlashLightController.turnOnFl) // フラッシュライトが必要なフェーズで条件式に合っていたらスルー
                {
                    OpenInventory.menuNow = 1; // インベントリを開けられないようにする
                    //プレイヤーの移動停止処理
                    animEx2 = GameObject.FindWithTag("Player").GetComponent<Animator>();
                    animEx2.speed = 0f;
                    animEx2.SetBool("run", false);  
                    //階段のSE                   
                    SEManager.Instance.Play(SEPath.SE + "SNES-RPG01-06(Stairs)");                    
                    StartCoroutine(FadeOutAndLoadScene());
                }
            }
        }
    }

    public IEnumerator FadeOutAndLoadScene()
    {
        fadePanel.enabled = true; // パネルをアクティブにする

        float elapsedTime = 0f;
        Color startColor = fadePanel.color;
        Color endColor = new Color(startColor.r, startColor.g, startColor.b, 1f); // 完全に不透明にする

        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            // Dividing by fadeDuration gives the fraction done; clamping keeps it at 1 when the
            // last frame overshoots, e.g. 1.02 seconds into a 1.0 second fade.
            float alpha = Mathf.Clamp01(elapsedTime / fadeDuration); // 透明度を計算
            fadePanel.color = Color.Lerp(startColor, endColor, alpha);
            yield return null;
        }
        // Also covers a fadeDuration of 0 or less, where the loop never runs.
        fadePanel.color = endColor; // 最後に完全に暗くする

        // 各階層で条件を確認し、移動先を設定
        switch (numFloor)
        {
            // upStairs raises numFloor by one, downStairs lowers it and leads to ElvStairsTop, and
            // the other kinds keep the floor; floors 2 to 8 follow the same pattern. Example: on
            // floor 1 an upStairs exit makes numFloor 2 and loads 2FLadiesMOIRE.
            case 1:
                if (mapWhere == "upStairs") { numFloor++; sceneToLoad = "2FLadiesMOIRE"; }
                else if (mapWhere == "downStairs") { numFloor--; sceneToLoad = "ElvStairsTop"; }
                else if (mapWhere == "backElv") { px = -80; sceneToLoad = "1FCosmetics"; }
                else if (mapWhere == "proceedElv") { sceneToLoad = "ElvStairsUnder"; }
                break;

            // Floors 2 and 5 are the only ones with toRestroom and backLiminal branches, matching
            // the restroom check in Start; both restroom branches load 2FToilet.
            case 2:
                if (mapWhere == "upStairs") { numFloor++; sceneToLoad = "3FLadiesClosed"; }
                else if (mapWhere == "downStairs") { numFloor--; sceneToLoad = "ElvStairsTop"; }
                else if (mapWhere == "backElv") { sceneToLoad = "ElvBoss3F"; }
                else if (mapWhere == "toRestroom") { sceneToLoad = "2FToilet"; }
                else if (mapWhere == "backLiminal") { sceneToLoad = "ElvLiminal"; }
                else if (mapWhere == "proceedElv") { sceneToLoad = "ElvStairsUnder"; }
                break;

            case 3:
                if (mapWhere == "upStairs") { numFloor++; sceneToLoad = "4FMens30"; }
                else if (mapWhere == "downStairs") { numFloor--; sceneToLoad = "ElvStairsTop"; }
                else if (mapWhere == "backElv") { sceneToLoad = "3FBossCemetery"; }
                else if (mapWhere == "proceedElv") { sceneToLoad = "ElvStairsUnder"; }
                break;

            case 4:
                // On floors 4, 5 and 6, going up also sets px to 220, so the player appears at x
                // 220 on the next floor.
                if (mapWhere == "upStairs") { px = 220; numFloor++; sceneToLoad = "5FHouseHold"; }
                else if (mapWhere == "downStairs") { numFloor--; sceneToLoad = "ElvStairsTop"; }
                else if (mapWhere == "backElv") { sceneToLoad = "4FBossBBS"; }
                else if (mapWhere == "proceedElv") { sceneToLoad = "ElvStairsUnder"; }
                break;

            case 5:
                if (mapWhere == "upStairs") { px = 220; numFloor++; sceneToLoad = "6FToyRabbit"; }
                else if (mapWhere == "downStairs") { numFloor--; sceneToLoad = "ElvStairsTop"; }
                else if (mapWhere == "backElv") { sceneToLoad = "5FAd"; }
                else if (mapWhere == "toRestroom") { sceneToLoad = "2FToilet"; }
                else if (mapWhere == "backLiminal") { sceneToLoad = "ElvLiminal"; }
                else if (mapWhere == "proceedElv") { sceneToLoad = "ElvStairsUnder"; }
                break;

            case 6:
                if (mapWhere == "upStairs") { px = 220; numFloor++; sceneToLoad = "7FEventSpace"; }
                else if (mapWhere == "downStairs") { numFloor--; sceneToLoad = "ElvStairsTop"; }
                else if (mapWhere == "backElv") { sceneToLoad = "6FBookBoss"; }
                else if (mapWhere == "proceedElv") { sceneToLoad = "ElvStairsUnder"; }
                break;

            case 7:
                if (mapWhere == "upStairs") { numFloor++; sceneToLoad = "8FRestaurant"; }
                else if (mapWhere == "downStairs") { numFloor--; sceneToLoad = "ElvStairsTop"; }
                else if (mapWhere == "backElv") { px = -80; sceneToLoad = "7FMonitor"; }
                else if (mapWhere == "proceedElv") { sceneToLoad = "ElvStairsUnder"; }
                break;

            case 8:
                if (mapWhere == "upStairs") { numFloor++; sceneToLoad = "ElvRoom"; }
                else if (mapWhere == "downStairs") { numFloor--; sceneToLoad = "ElvStairsTop"; }
                else if (mapWhere == "backElv") { sceneToLoad = "8FAisle"; }
                else if (mapWhere == "proceedElv") { sceneToLoad = "ElvStairsUnder"; }
                break;

            case 9:
                // Floor 9 has only two exits: proceedElv goes on at x 20 without changing the
                // floor, and backElv returns to floor 8 at x -80.
                if (mapWhere == "proceedElv") { px = 20; sceneToLoad = "9FEndRoof"; }
                else if (mapWhere == "backElv") { numFloor--; px = -80; sceneToLoad = "ElvStairsTop"; }
                break;

            default:
                // Reached for floor 0 and any value outside 1 to 9. There is no downStairs branch
                // here, so such an exit keeps the scene name already in sceneToLoad.
                if (mapWhere == "upStairs") { numFloor++; sceneToLoad = "1FEntrance"; }
                else if (mapWhere == "backElv") { sceneToLoad = "ElvBasement"; }
                else if (mapWhere == "proceedElv") { sceneToLoad = "ElvStairsUnder"; }
                break;
        }

        // 設定されたシーンをロード
        SceneManager.LoadScene(sceneToLoad);

        // 移動先のプレイヤー位置を設定
        GameObject.FindWithTag("Player").transform.position = new Vector3(px, py, pz);
        // Releases the inventory lock taken on entry, right after the load is requested and the
        // player repositioned.
        OpenInventory.menuNow = 0; // インベントリを開けるようにする
    }
}
