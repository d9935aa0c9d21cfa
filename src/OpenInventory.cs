using KanKikuchi.AudioManager;
using UnityEngine;
using UnityEngine.SceneManagement;

public class OpenInventory : MonoBehaviour
{
    public static int menuNow;
    public static string sceneNow;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Escape opens the inventory only from story 11 on, and not while menuNow is 1. The
        // current scene name is stored in sceneNow before LoadScene replaces the scene.
        if(Input.GetKeyDown(KeyCode.Escape) && EventAutoC.story >= 11 && menuNow != 1)
        {
            SEManager.Instance.Play(SEPath.OPENMENU);
            menuNow = 1;
            sceneNow = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene("Inventory");
        }
    }
}
