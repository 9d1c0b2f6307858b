using UnityEngine;

public class WaitAndLoadMainMenu : MonoBehaviour {

    public GameObject analyticsAgreementPanel;
    private float since;

    // Use this for initialization
    void Start() {
        since = 0;
    }

    // Update is called once per frame
    void Update() {
        // Counts frame time, so the wait is about one second however many frames that takes.
        since += Time.deltaTime;
        if (since >= 1)
        {
            // The scene name must match an entry in the build settings.
            since = 0;
            UnityEngine.SceneManagement.SceneManager.LoadScene("Main Menu");
        }

    }
}
