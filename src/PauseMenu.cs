using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    /// <summary>
    /// Reloads the current level. Like every other scene load, it first clears everything but the
    /// music object.
    /// </summary>
    public void RestartButtonPressed()
    {
        Transform[] objarr = FindObjectsOfType<Transform>();
        foreach (Transform obj in objarr)
        {
            if (obj.tag != "music")
            {
                Destroy(obj.gameObject);
            }
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().name, LoadSceneMode.Single);
    }
}
