using UnityEngine;

public class AnalyticsAgreementScript : MonoBehaviour {

    GoogleAnalyticsV3 analyticsV3;

    // Use this for initialization
    void Start() {
        // Looked up on this same GameObject; the field stays null if that component is not
        // attached.
        analyticsV3 = this.GetComponent<GoogleAnalyticsV3>();
    }

    // Update is called once per frame
    void Update() {

    }
}
