/*
 * Runs a ten-switch panel puzzle against a timer: this object is moved as a cursor over ten
 * positions in two columns, Confirm toggles the switch under it, and the panel is solved when all
 * seven counted switches are on and the three wrong ones are off. While the panel is up the shared
 * menuNow flag stays at 1, which stops player movement and the Escape menu. Each frame reads input
 * first and then checks the outcome, so a toggle is judged on the frame it happens. Solving fades
 * to the next scene; a timeout ends the run at the title.
 */
using UnityEngine;
using KanKikuchi.AudioManager;

public class OnOffSwitchE : MonoBehaviour
{
    /// <summary>
    /// Number of counted switches now on; the counted ones are positions 2 to 7 and 9, so toggling
    /// gives 0 to 7, and 8 is set only to mark that the timeout was handled.
    /// </summary>
    private int keyCount = 0;
    /// <summary>
    /// Cursor position 0 to 9: 0 to 4 are the left column (x -9.5) from bottom to top, 5 to 9 the
    /// right column (x 41.5) from bottom to top, with 5 level with 1 and 9 one row above 4.
    /// </summary>
    private int currentCursorS = 0;
    /// <summary>
    /// Set once solved; from then on Update returns at once, so input is ignored during the fade.
    /// </summary>
    private bool correct = false;
    /// <summary>
    /// Each flag mirrors one wrong switch (positions 0, 1 and 8) being on; any of them blocks the
    /// solve.
    /// </summary>
    private bool incorrectOne = false;
    private bool incorrectTwo = false;
    private bool incorrectThr = false;

    [SerializeField] GameObject cursor;
    [SerializeField] Renderer keyZero;
    [SerializeField] Renderer keyOne;
    [SerializeField] Renderer keyTwo;
    [SerializeField] Renderer keyThree;
    [SerializeField] Renderer keyFour;
    [SerializeField] Renderer keyFive;
    [SerializeField] Renderer keySix;
    [SerializeField] Renderer keySeven;
    [SerializeField] Renderer keyEight;
    [SerializeField] Renderer keyNine;
    /// <summary>
    /// Disabled on solve so its per-frame Update no longer runs; its static gameover flag is what
    /// ends the puzzle on failure.
    /// </summary>
    [SerializeField] TimeCounter timeCounter;
    /// <summary>
    /// Kept hidden until the timeout, when it is shown as part of the failure.
    /// </summary>
    [SerializeField] private SpriteRenderer theHand;

    GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        // Set to 1 so the player's movement script zeroes its velocity and the Escape menu stays
        // closed while the panel is open.
        OpenInventory.menuNow = 1;

        // Every switch starts off, which matches keyCount 0 and all three wrong flags false.
        keyZero.enabled = false;
        keyOne.enabled = false;
        keyTwo.enabled = false;
        keyThree.enabled = false;
        keyFour.enabled = false;
        keyFive.enabled = false;
        keySix.enabled = false;
        keySeven.enabled = false;
        keyEight.enabled = false;
        keyNine.enabled = false;

        player = GameObject.FindWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        // The timeout was already handled (keyCount 8), so nothing more runs while the title fade
        // plays.
        if(TimeCounter.gameover == true && keyCount == 8)
        {
            return;
        }

        if(correct == true)
        {
            return;
        }
        // Up moves within a column and wraps: left 0 to 1 to 2 to 3 to 4 and back to 0, right 5 to
        // 6 to 7 to 8 to 9 and back to 5.
        if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            // Each move plays the menu sound and snaps this object to the fixed coordinates of the
            // new position.
            switch (currentCursorS) {
                case 1: 
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 2;
                    this.transform.position = new Vector3(-9.5f, -17.5f);
                    break;
                case 2: 
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 3;
                    this.transform.position = new Vector3(-9.5f, 16.5f);
                    break;
                case 3: 
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 4;
                    this.transform.position = new Vector3(-9.5f, 50.5f);
                    break;
                case 4:
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 0;
                    this.transform.position = new Vector3(-9.5f, -85.5f);
                    break;
                case 5: 
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 6;
                    this.transform.position = new Vector3(41.5f, -17.5f);
                    break;
                case 6: 
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 7;
                    this.transform.position = new Vector3(41.5f, 16.5f);
                    break;
                case 7: 
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 8;
                    this.transform.position = new Vector3(41.5f, 50.5f);
                    break;
                case 8:
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 9;
                    this.transform.position = new Vector3(41.5f, 84.5f);
                    break;
                case 9:
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 5;
                    this.transform.position = new Vector3(41.5f, -51.5f);
                    break;
                // Position 0 and any unexpected value move to 1.
                default:
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 1;
                    this.transform.position = new Vector3(-9.5f, -51.5f);
                    break;
            }
        }
        // Down is the reverse of Up, wrapping 0 to 4 and 5 to 9.
        if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
        {
            switch (currentCursorS) {
                case 1: 
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 0;
                    this.transform.position = new Vector3(-9.5f, -85.5f);
                    break;
                case 2: 
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 1;
                    this.transform.position = new Vector3(-9.5f, -51.5f);
                    break;
                case 3: 
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 2;
                    this.transform.position = new Vector3(-9.5f, -17.5f);
                    break;
                case 4:
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 3;
                    this.transform.position = new Vector3(-9.5f, 16.5f);
                    break;
                case 5: 
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 9;
                    this.transform.position = new Vector3(41.5f, 84.5f);
                    break;
                case 6: 
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 5;
                    this.transform.position = new Vector3(41.5f, -51.5f);
                    break;
                case 7: 
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 6;
                    this.transform.position = new Vector3(41.5f, -17.5f);
                    break;
                case 8: 
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 7;
                    this.transform.position = new Vector3(41.5f, 16.5f);
                    break;
                case 9:
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 8;
                    this.transform.position = new Vector3(41.5f, 50.5f);
                    break;
                default:
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 4;
                    this.transform.position = new Vector3(-9.5f, 50.5f);
                    break;
            }
        }
        // Left and Right act the same, switching columns row by row: 1 and 5, 2 and 6, 3 and 7, 4
        // and 8 swap, 9 goes to 4 and 0 goes to 5.
        if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.D))
        {
            switch (currentCursorS) {
                case 1: 
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 5;
                    this.transform.position = new Vector3(41.5f, -51.5f);
                    break;
                case 2: 
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 6;
                    this.transform.position = new Vector3(41.5f, -17.5f);
                    break;
                case 3: 
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 7;
                    this.transform.position = new Vector3(41.5f, 16.5f);
                    break;
                case 4:
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 8;
                    this.transform.position = new Vector3(41.5f, 50.5f);
                    break;
                case 5: 
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 1;
                    this.transform.position = new Vector3(-9.5f, -51.5f);
                    break;
                case 6: 
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 2;
                    this.transform.position = new Vector3(-9.5f, -17.5f);
                    break;
                case 7: 
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 3;
                    this.transform.position = new Vector3(-9.5f, 16.5f);
                    break;
                case 8: 
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 4;
                    this.transform.position = new Vector3(-9.5f, 50.5f);
                    break;
                // The left column has no row level with 9, so it lands on 4, the top left
                // position.
                case 9:
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 4;
                    this.transform.position = new Vector3(-9.5f, 50.5f);
                    break;
                default:
                    SEManager.Instance.Play(SEPath.OPENMENU);
                    currentCursorS = 5;
                    this.transform.position = new Vector3(41.5f, -51.5f);
                    break;
            }
        }
        // Confirm flips the switch under the cursor; the renderer's enabled state is the switch
        // state, and the count or flag is set from it.
        if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
        {
            switch (currentCursorS) {
                // Position 1 is a wrong switch: it sets a flag instead of counting.
                case 1:
                    SEManager.Instance.Play(SEPath.SWITCHKEY);
                    keyOne.enabled = !keyOne.enabled;
                    if(keyOne.enabled == true)
                    {
                        incorrectTwo = true;
                    }
                    else if(keyOne.enabled == false)
                    {
                        incorrectTwo = false;
                    }
                    break;
                // A counted switch: on adds one and off subtracts one, and the nonzero guard keeps
                // the count from going below 0.
                case 2: 
                    SEManager.Instance.Play(SEPath.SWITCHKEY);
                    keyTwo.enabled = !keyTwo.enabled;
                    if(keyTwo.enabled == true)
                    {
                        keyCount = keyCount + 1;
                    }
                    else if(keyTwo.enabled == false && keyCount != 0)
                    {
                        keyCount = keyCount - 1;
                    }
                    break;
                case 3: 
                    SEManager.Instance.Play(SEPath.SWITCHKEY);
                    keyThree.enabled = !keyThree.enabled;
                    if(keyThree.enabled == true)
                    {
                        keyCount = keyCount + 1;
                    }
                    else if(keyThree.enabled == false && keyCount != 0)
                    {
                        keyCount = keyCount - 1;
                    }
                    break;
                case 4: 
                    SEManager.Instance.Play(SEPath.SWITCHKEY);
                    keyFour.enabled = !keyFour.enabled;
                    if(keyFour.enabled == true)
                    {
                        keyCount = keyCount + 1;
                    }
                    else if(keyFour.enabled == false && keyCount != 0)
                    {
                        keyCount = keyCount - 1;
                    }
                    break;
                case 5: 
                    SEManager.Instance.Play(SEPath.SWITCHKEY);
                    keyFive.enabled = !keyFive.enabled;
                    if(keyFive.enabled == true)
                    {
                        keyCount = keyCount + 1;
                    }
                    else if(keyFive.enabled == false && keyCount != 0)
                    {
                        keyCount = keyCount - 1;
                    }
                    break;
                case 6: 
                    SEManager.Instance.Play(SEPath.SWITCHKEY);
                    keySix.enabled = !keySix.enabled;
                    if(keySix.enabled == true)
                    {
                        keyCount = keyCount + 1;
                    }
                    else if(keySix.enabled == false && keyCount != 0)
                    {
                        keyCount = keyCount - 1;
                    }
                    break;
                case 7: 
                    SEManager.Instance.Play(SEPath.SWITCHKEY);
                    keySeven.enabled = !keySeven.enabled;
                    if(keySeven.enabled == true)
                    {
                        keyCount = keyCount + 1;
                    }
                    else if(keySeven.enabled == false && keyCount != 0)
                    {
                        keyCount = keyCount - 1;
                    }
                    break;
                // Position 8 is the third wrong switch.
                case 8: 
                    SEManager.Instance.Play(SEPath.SWITCHKEY);
                    keyEight.enabled = !keyEight.enabled;
                    if(keyEight.enabled == true)
                    {
                        incorrectThr = true;
                    }
                    else if(keyEight.enabled == false)
                    {
                        incorrectThr = false;
                    }
                    break;
                case 9: 
                    SEManager.Instance.Play(SEPath.SWITCHKEY);
                    keyNine.enabled = !keyNine.enabled;
                    if(keyNine.enabled == true)
                    {
                        keyCount = keyCount + 1;
                    }
                    else if(keyNine.enabled == false && keyCount != 0)
                    {
                        keyCount = keyCount - 1;
                    }
                    break;
                // The default covers position 0, the first wrong switch, and any unexpected cursor
                // value.
                default: 
                    SEManager.Instance.Play(SEPath.SWITCHKEY);
                    keyZero.enabled = !keyZero.enabled;
                    if(keyZero.enabled == true)
                    {
                        incorrectOne = true;
                    }
                    else if(keyZero.enabled == false)
                    {
                        incorrectOne = false;
                    }
                    break;
            }
        }
        // Example: switches 2 to 7 and 9 on with 0, 1 and 8 off gives keyCount 7 and no flags, so
        // it is solved; turning on 0 as well leaves the count at 7 but its flag blocks the solve.
        // A timeout already reported by the counter wins over a late solve.
        if(keyCount == 7 && incorrectOne == false && incorrectTwo == false && incorrectThr == false && TimeCounter.gameover == false)
        {
            // Clearing the count and setting correct make this branch run only once.
            keyCount = 0;
            correct = true;
            timeCounter.enabled = false;
            currentCursorS = 0;
            // menuNow is static and outlives the scene, so it is reset here as on a timeout.
            OpenInventory.menuNow = 0;
            Initiate.Fade("LastElevator",Color.black, 1f);
        }
        else if(TimeCounter.gameover == true && keyCount != 8)
        {
            // Setting 8 marks the timeout as handled, so this branch and the rest of Update stop
            // after one frame; toggling alone never reaches 8.
            keyCount = 8;
            theHand.enabled = true;
            SEManager.Instance.Play("SE/mirageface");

            // The player object survives scene loads, so it is found and destroyed here; otherwise
            // it would carry into the title scene.
            player = GameObject.FindWithTag("Player");
            OpenInventory.menuNow = 0;
            Destroy(player);
            // Story progress is reset to 0 before returning to the title.
            EventAutoC.story = 0;
            BGMManager.Instance.Stop();

            // menuNow was cleared first because it is static and would otherwise leave the next
            // scene's player frozen.
            Initiate.Fade("Title",Color.black, 1f);
        }
    }
}
