using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Swaps the portrait sprite on this object's Image by expression index.
/// </summary>
public class FaceChange : MonoBehaviour
{
	// Reference to the sprites for each expression
	public Sprite[] expressions;

	private Image characterImage;

	private void Start()
	{
		characterImage = GetComponent<Image>();
	}


	public void ChangeExpression(int index)
	{
		// Check if the index is within the range of valid expressions
		if (index >= 0 && index < expressions.Length)
		{
			// Check if the characterImage is null and try to re-assign it
			if (characterImage == null)
			{
				// This can be called before Start has run, for example when the portrait has just
				// been activated, so the Image is fetched on demand.
				characterImage = GetComponent<Image>();

				// Log an error message if characterImage is still null after re-assignment
				if (characterImage == null)
				{
					Debug.LogError("Image component not found on " + gameObject.name);
					return;
				}
			}

			// Change the image based on the index of the selected expression
			characterImage.sprite = expressions[index];
		}
	}
}
