/*
 * Switches between the two sample scenes, based on the name of the first loaded scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AssistantSampleButton : MonoBehaviour {
  public void LoadScene () {
    SceneManager.LoadScene (SceneManager.GetSceneAt (0).name == "AssistantSample1" ? "AssistantSample2" : "AssistantSample1");
  }
}
