// Replacement for the Initiate scene-fade package: a fade object kept across the load waits out the fade, loads the scene, then removes itself.
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Initiate
{
    /// <summary>The fade out and the fade in each take 1 / multiplier seconds.</summary>
    public static void Fade(string scene, Color col, float multiplier)
    {
        var fader = new GameObject("Fader");
        Object.DontDestroyOnLoad(fader);
        Fader behaviour = fader.AddComponent<Fader>();
        behaviour.StartCoroutine(behaviour.Run(scene, 1 / multiplier));
    }

    class Fader : MonoBehaviour
    {
        internal IEnumerator Run(string scene, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            SceneManager.LoadScene(scene);
            yield return new WaitForSeconds(seconds);
            Destroy(gameObject);
        }
    }
}
