/*
 * Drives a chasing enemy that is active only while the shared story value equals its eventCheck.
 * Once active, each physics step it blocks the inventory, marks the action key and keeps the chase
 * music on; after a story-dependent delay it appears and moves toward the player with rising
 * speed. Touching the player runs a death sequence that destroys the persistent player and fades
 * to the title.
 */
using System.Collections;
using System.Collections.Generic;
using KanKikuchi.AudioManager;
using UnityEngine;

public class PlayerChaser : MonoBehaviour
{
    /// <summary>
    /// Units per second toward the player; it grows by one each physics step while chasing, up to
    /// 120.
    /// </summary>
    [SerializeField] public float moveSpeed;
    private Transform player;
    private Rigidbody2D rb;
    private Vector2 currentPosition;
    private Vector2 playerPosition;
    private Animator bossAnim;
    private Renderer bossre;
    /// <summary>
    /// Cleared on the first kill, which stops all FixedUpdate work and keeps the death sequence
    /// from starting twice.
    /// </summary>
    private bool stillAlive = true;
    /// <summary>
    /// Set when the appear delay ends; until then the enemy neither moves nor kills.
    /// </summary>
    private bool endWait = false;
    [SerializeField] int eventCheck;
    
    [SerializeField] GameObject targetObject;
    OpenInventory scriptI;

    [SerializeField] GameObject targetObjectAK;
    ActionKey scriptAK;

    /// <summary>
    /// Counters that cap each repeated sound at 11 plays, since the checks allow 0 through 10.
    /// </summary>
    int tmp = 0;
    int tmp2 = 0;
    Animator playAnim;
    GameObject playerGO;
    int Rnd;
    // Start is called before the first frame update
    void Start()
    {

    }

    void FixedUpdate()
    {
        if(eventCheck == EventAutoC.story && stillAlive == true) {
            player = GameObject.FindGameObjectWithTag("Player").transform;
            rb = GetComponent<Rigidbody2D>();
            bossre = GetComponent<Renderer>();
            bossAnim = GetComponent<Animator>();
            playAnim = GameObject.FindWithTag("Player").GetComponent<Animator>();

            scriptI = targetObject.GetComponent<OpenInventory>();
            // Disabling the inventory script stops its Escape check while the chase runs.
            scriptI.enabled = false;

            scriptAK = targetObjectAK.GetComponent<ActionKey>();
            scriptAK.exist = true;
            if(EventAutoC.story != 117)
            {
                scriptAK.danger = true;
            }

            if(EventAutoC.story >= 124 && tmp <= 10)
            {
                SEManager.Instance.Play(SEPath.MONOOTO);
                tmp++;
            }

            // The chase track starts once; playing it again each physics step would restart it.
            if(!BGMManager.Instance.GetCurrentAudioNames().Contains("chaser"))
            {
                BGMManager.Instance.Stop();
                BGMManager.Instance.Play(BGMPath.CHASER);
            }

            if(endWait == false)
            {
                StartCoroutine(WaitingForPlayer());
            }
        }
        else
        {
            return;
        }
        if(player != null && endWait == true && OpenInventory.menuNow == 0)
        {
            if(tmp2 <= 10)
            {
                SEManager.Instance.Play("SE/chaser_chase");
                tmp2++;
            }

            Vector2 direction = (player.position - transform.position).normalized;
            rb.MovePosition(rb.position + (direction * moveSpeed * Time.fixedDeltaTime));
            currentPosition = rb.position;
            playerPosition = player.position;
            // Example: story 80 sets check to 1 and lr to 3; stories 108, 109 and 117 set only
            // check, because the else pairs with the 108 to 109 test.
            if(EventAutoC.story >= 43)
            {
                if(EventAutoC.story >= 74 && EventAutoC.story <= 123)
                {
                    bossAnim.SetInteger("check", 1);
                }
                if(EventAutoC.story >= 108 && EventAutoC.story <= 109)
                {
                    bossAnim.SetInteger("check", 1);
                }
                else if(EventAutoC.story != 117)
                {
                    if(EventAutoC.story >= 124)
                    {
                        bossAnim.SetBool("Boss", true);
                    }
                    bossAnim.SetInteger("lr", 3);
                }
            }
            // The x value faces the animation toward the player: -1 when the player is to the
            // left.
            if(currentPosition.x > playerPosition.x)
            {
                bossAnim.SetFloat("x", -1);
            }
            else
            {
                bossAnim.SetFloat("x", 1);
            }
            bossAnim.SetFloat("y", 0);
            if(moveSpeed < 120)
            {
                moveSpeed++;
            }
        }
    }
    private void OnTriggerStay2D(Collider2D other) 
    {
        // Story 117 never kills, and a menuNow of 1, as during a running death, blocks it too.
        if(other.CompareTag("Player") && endWait == true && stillAlive == true && OpenInventory.menuNow != 1 && EventAutoC.story != 117)
        {
            stillAlive = false;
            StartCoroutine(Die());
        }
    }

    IEnumerator WaitingForPlayer() {
        
        // The appear delay depends on the story value: 2 s, 3.5 s, or 2.5 s for all others.
        if(EventAutoC.story == 23 || EventAutoC.story == 41 || EventAutoC.story == 49 || EventAutoC.story == 73)
        {
            yield return new WaitForSeconds(2f);
        }
        else if(EventAutoC.story == 108 || EventAutoC.story == 109 || EventAutoC.story == 124)
        {
            yield return new WaitForSeconds(3.5f);
        }
        else
        {
            yield return new WaitForSeconds(2.5f);
        }
        bossre.enabled = true;
        endWait = true;
    }

    IEnumerator Die() {
        // Freezes player movement for the three seconds of the death animation.
        OpenInventory.menuNow = 1;
        playerGO = GameObject.FindWithTag("Player");
        playAnim.SetInteger("handsurprise", 2);
        yield return new WaitForSeconds(1f);
        // Range with ints excludes the upper bound, so the death animation is 1, 2 or 3.
        Rnd = Random.Range(1,4);
        playAnim.SetInteger("death", Rnd);
        Rnd = 0;
        yield return new WaitForSeconds(2f);
        OpenInventory.menuNow = 0;
        Destroy(playerGO);

        // Story is kept for the listed values and reset to 0 for all others.
        switch(EventAutoC.story)
        {
            case 23:
                break;
            case 49:
                break;
            case 74:
                break;
            case 108:
                break;
            case 109:
                break;
            case 124:
                break;
            default:
                EventAutoC.story = 0;
                break;
        }
        BGMManager.Instance.Stop();
        Initiate.Fade("Title",Color.black, 1f);
    }
}
