using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using KanKikuchi.AudioManager;

/// <summary>
/// A trigger that fades to black, loads sceneToLoad and places the player at px, py, pz. It can be
/// gated by story progress and darkness.
/// </summary>
public class ExitScene : MonoBehaviour
{
	[HideInInspector] [SerializeField] public string sceneToLoad;
    public int px;
    public int py;
    public int pz;
    public Image fadePanel; // Reference to the UI panel for fading
    public float fadeDuration = 1f; // Duration of the fade

    [SerializeField] public int inEvent = 0;
	Animator animEx;

    public bool dark;

    [SerializeField] private int leftRight;

    // Start is called before the first frame update
    void Start()
    {
    }

	private void OnTriggerEnter2D(Collider2D other)
	{
        if (other.tag == "Player")
        {
            // inEvent 0 means always active. Otherwise the exit opens only once the story is at
            // least inEvent, and a dark exit also needs the flashlight on.
            if (inEvent == 0)
            {
                if (dark == false || FlashLightController.turnOnFl == true)
                {
					// Locks menus and stops the walk animation during the fade. menuNow returns to
					// 0 at the end of the coroutine.
					OpenInventory.menuNow = 1;

					animEx = GameObject.FindWithTag("Player").GetComponent<Animator>();
					animEx.speed = 0f;
					animEx.SetBool("run", false);

					SEManager.Instance.Play("SE/SNES-RPG01-06(Stairs)");
					StartCoroutine(FadeOutAndLoadScene());
                }
            }
            else if (inEvent <= EventAutoC.story) {
                if (dark == false || FlashLightController.turnOnFl == true)
                {
					OpenInventory.menuNow = 1;

					animEx = GameObject.FindWithTag("Player").GetComponent<Animator>();
					animEx.speed = 0f;
					animEx.SetBool("run", false);

					SEManager.Instance.Play("SE/SNES-RPG01-06(Stairs)");
					StartCoroutine(FadeOutAndLoadScene());
				}
            }
        }
	}

    public IEnumerator FadeOutAndLoadScene()
    {
        // Enable the fade panel
        fadePanel.enabled = true;

        // How long will the fade last
        float elapsedTime = 0f;
        Color startColor = fadePanel.color;
        Color endColor = new Color(startColor.r, startColor.g, startColor.b, 1f);

        // Perform the fade
        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            // The value is clamped so a long last frame does not overshoot the opaque colour.
            float t = Mathf.Clamp01(elapsedTime / fadeDuration);

            // Lerp the alpha value of the color over time
            fadePanel.color = Color.Lerp(startColor, endColor, t);

            // Wait until the next frame
            yield return null;
        }
        // Ensure the fade panel is fully opaque
        fadePanel.color = endColor;

        // Load the specified scene
        SceneManager.LoadScene(sceneToLoad);


        // animations
        GameObject.FindWithTag("Player").transform.position = new Vector3(px, py, pz);

		// 1 faces left and 2 faces right with the animation frozen. 0 leaves the facing unchanged.
		if (leftRight != 0)
        {
			Vector2 vectorL = Vector2.left;
			Vector2 vectorR = Vector2.right;
			switch (leftRight)
			{
				case 1:
					animEx.speed = 0;
					animEx.SetFloat("x", vectorL.x);
					break;
				case 2:
					animEx.speed = 0;
					animEx.SetFloat("x", vectorR.x);
					break;
			}
		}

		OpenInventory.menuNow = 0;
	}
}
