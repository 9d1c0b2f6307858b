using UnityEngine;
using UnityEngine.UI;

public class VersionTextScript : MonoBehaviour
{
    // Use this for initialization
    void Start()	{
        // Needs a Text component on this object. Application.version is the player's build
        // version.
        this.GetComponent<Text>().text = "Multi Table Tennis 3D version " + Application.version;
    }

    // Update is called once per frame
    void Update()	{	}
}
