/*
 * Finds the Boss-tagged object's Animator and SpriteRenderer once, then in FixedUpdate, when the
 * SoldierController conditions hold and registerKey reports correct input, runs a damage coroutine
 * that sets the boss's "check" animation value, plays a sound and flashes the sprite; isAttacked
 * blocks overlapping runs.
 */
using System.Collections;
using UnityEngine;
using KanKikuchi.AudioManager;

public class VsEnemy : MonoBehaviour
{
    private Animator animBoss;
    private bool isAttacked; // flag for checked handling
    private SpriteRenderer bossRen;
    private bool isFlashing = false; // Renderer flashing.for ref
    private int tmp;
    [SerializeField]
    private RegisterKey registerKey;
    void Start()
    {
        animBoss = GameObject.FindWithTag("Boss").GetComponent<Animator>();
        bossRen = GameObject.FindWithTag("Boss").GetComponent<SpriteRenderer>();
    }
    private void FixedUpdate()
    {
        // gaugeCur must be below 3, so the switch maps 1 to check 2, 2 to check 3, and 0 or
        // negative values to check 1.
        if (SoldierController.holdOn && !isAttacked && SoldierController.gaugeCur < 3 && SoldierController.IsShooting && registerKey.IsInputCorrect)
        {
            isAttacked = true;
            StartCoroutine(enemyDamaged());
        }
    }
    IEnumerator enemyDamaged()
    {
        yield return null;
        animBoss.speed = 1;
        switch (SoldierController.gaugeCur)
        {
            case 1:
                // １点ダメージで特定のアニメーションに切り替え
                animBoss.SetInteger("check", 2);
                break;
            case 2:
                // ２点ダメージで特定のアニメーションに切り替え
                animBoss.SetInteger("check", 3);
                break;
            default:
                animBoss.SetInteger("check", 1);
                break;
        }
        // tmp starts at 0 and allows plays at 0 through 3, so the sound plays on the first four
        // hits only.
        if (tmp <= 3)
        {
            SEManager sEManager = SingletonMonoBehaviour<SEManager>.Instance;
            sEManager.Play("SE/chaser");
            tmp++;
        }
        isFlashing = true;
        // Five toggles 0.1 seconds apart leave the sprite hidden after about half a second, so the
        // next line forces it visible.
        for (int i = 0; i < 5 && isFlashing; i++)
        {
            bossRen.enabled = !bossRen.enabled;
            yield return new WaitForSeconds(0.1f);
        }
        bossRen.enabled = true; // 点滅を終了
        isFlashing = false;
        // Clearing the flag re-arms FixedUpdate for the next hit.
        isAttacked = false;
        yield break;
    }
}
