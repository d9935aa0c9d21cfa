/*
 * Lets the player start a fan by pressing Submit inside its trigger when the story counter equals
 * storyDeT and the flashlight flag is on; this plays its animation and sound, then either advances
 * the counter or sets the static inBattle flag depending on the floor.
 */
using UnityEngine;
using KanKikuchi.AudioManager;

public class TurnTheFan : MonoBehaviour
{
    public static bool inBattle;
    [SerializeField]
	private int storyDeT;
    private bool isContactedF; // flag for contact handling
    private bool isTurnedon;
    private Animator animFan;
    void Start()
	{
        animFan = GetComponent<Animator>();
        // A fan whose step has already passed starts out turning, except when the counter is 1408.
        if (storyDeT < EventAutoC.story && EventAutoC.story != 1408)
        {
            animFan.SetBool("turn", true);
        }
    }
    private void OnTriggerEnter2D(Collider2D collider)
	{
		// Any collider entering overwrites the flag, so a non-Player entering clears it.
		isContactedF = collider.gameObject.tag.Equals("Player");
	}
	private void OnTriggerExit2D(Collider2D collider)
	{
		// Only the Player leaving clears contact; other colliders leaving keep it.
		isContactedF = isContactedF && !collider.gameObject.tag.Equals("Player");
	}
    void FixedUpdate()
	{
		if (isContactedF && !isTurnedon&& Input.GetButton("Submit") && storyDeT == EventAutoC.story&& FlashLightController.turnOnFl)
		{
			isTurnedon = true;
			animFan.SetBool("turn", true);
            SEManager sEManager = SingletonMonoBehaviour<SEManager>.Instance;
            sEManager.Play("SE/kankisen");
            // Floors 3, 5 and 7 advance the story; any other floor sets inBattle instead.
            if (ReExitScene.numFloor == 3 || ReExitScene.numFloor == 5 || ReExitScene.numFloor == 7)
            {
                EventAutoC.story += 1;
            }
            else
            {
                inBattle = true;
			}
			
        }
	}
}
