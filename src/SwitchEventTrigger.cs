/*
 * When the Player enters this trigger while the story counter equals switchTrigger, sets
 * OpenInventory.menuNow to 1, advances the counter, freezes the player's animator, and flips the
 * enabled state of the EventDialogManager taken from targetObject in Start.
 */
using UnityEngine;

public class SwitchEventTrigger : MonoBehaviour
{
	private bool isContactedS; //Player contact
	[SerializeField]
	private int switchTrigger;//1 is 1FSwitch.
	[SerializeField]
	public GameObject targetObject; // Assign the target object in the Inspector
	private EventDialogManager scriptE;
    private Animator AnimS;
    private void Start()
	{
		// ターゲットオブジェクトからスクリプトを取得
		if (targetObject != null)
		{
			scriptE = targetObject.GetComponent<EventDialogManager>();
		}
	}
	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.CompareTag("Player"))
		{
			isContactedS = true;
			if (switchTrigger == EventAutoC.story&&isContactedS)
			{
				OpenInventory.menuNow = 1;
				// Advancing first means this switch cannot fire again on re-entry unless the
				// counter comes back to switchTrigger.
				EventAutoC.story += 1;
				AnimS = GameObject.FindWithTag("Player").GetComponent<Animator>();
				AnimS.speed = 0;
				AnimS.SetBool("run", false);
				scriptE.enabled = !scriptE.enabled;
			}
		}
	}
	private void OnTriggerExit2D(Collider2D collider)
	{
		if (collider.CompareTag("Player"))
		{
			isContactedS = false;
		}
    }
}
