using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditsScript : MonoBehaviour
{
    [SerializeField] private Transform credits;
    [SerializeField] private float speed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // FixedUpdate runs at a fixed rate, so speed is a distance per physics step, not per
        // second.
        credits.Translate(new Vector3(0, speed, 0));
    }
    public void MainMenuButtonPressed()
    {
        SceneManager.LoadScene("Main_Menu");
    }
}
