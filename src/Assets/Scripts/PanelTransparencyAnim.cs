using UnityEngine;
using UnityEngine.UI;

public class PanelTransparencyAnim : MonoBehaviour {

	Image image;
	float transp;
	Color col = new Color();
	int sign = 1;

	// Use this for initialization
	void Start () {
		image = GetComponent<Image>();
		col = image.color;
	}
	
	// Update is called once per frame
	void Update () {
		// Alpha ping-pongs between 0 and 1, each sweep taking half a second.
		col.a = transp;
		image.color = col;
		transp+=Time.deltaTime*2*sign;
		if(transp>1){
			transp = 1;
			sign = -1;
		}
		if(transp<0){
			transp = 0;
			sign = 1;
		}
	}
}
