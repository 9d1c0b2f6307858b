/*
 * Moves a UI panel horizontally between an off-side pose and its own resting pose.
 * OnLevelWasLoaded records both poses. trigAnimInToLeft and trigAnimOutToRight reset the panel and
 * raise a direction flag, which Update plays out. In multiplayer the panel snaps to the target
 * pose and waits 0.1 s; otherwise it slides over 0.4 s. When the opponent-country panel finishes
 * leaving, GameScript2 is notified.
 */
using UnityEngine;

public class StretchedPanelAnimScript : MonoBehaviour
{
	private const string tagChmpOppCountPanel = "chmpOppCountryPanel";
	private RectTransform rt;
	private float animProg;
	private PanelPos initPanelPos = new PanelPos();
	private PanelPos pos1 = new PanelPos();
	private bool state1;
	private GameScript2 gS2;
	private bool playAnimInToLeft;
	/// <summary>
	/// If both direction flags are set, the in-to-left branch wins. Neither trigger clears the
	/// other flag; only animComplete clears both.
	/// </summary>
	private bool playAnimOutToRight;
	private float time1 = 0.1f;

	struct PanelPos
	{
		public Vector3 anchoredPos;
		public Vector2 anchorMax;
		public Vector2 anchorMin;
	}

	void OnLevelWasLoaded()
	{
		GameObject ball = GameObject.FindGameObjectWithTag ("Ball");
		gS2 = ball.GetComponent<GameScript2>();
		
		rt = GetComponent<RectTransform>();
		animProg = 0;

		initPanelPos.anchoredPos = rt.anchoredPosition3D;
		// The off-side pose is offset by the full width plus 10 and keeps the same anchors. For
		// example, a width of 300 starts at x = 310.
		initPanelPos.anchoredPos.x = (rt.rect.width + 10f);
		initPanelPos.anchoredPos.z = 0;
		
		initPanelPos.anchorMax = rt.anchorMax;
		initPanelPos.anchorMin = rt.anchorMin;
		
		pos1 = initPanelPos;
		// The resting pose differs only in its x offset of 0.
		pos1.anchoredPos.x = 0;
		
		state1 = true;
	}

	void Update ()
	{
		if(GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER) {
			updateSimple();
		}
		else {
			updateMoveIn();
		}
	}

	void updateSimple()
	{
		if(playAnimInToLeft)
		{
			animProg += Time.deltaTime;
			
			if (state1)
			{
				// In multiplayer, time1 is 0.1 s, so the snapped panel waits that long before
				// completing.
				float animagedProg = Mathf.Clamp(animProg, 0, time1) / time1;
				
				rt.anchoredPosition3D = pos1.anchoredPos;
				rt.anchorMax = pos1.anchorMax;
				rt.anchorMin = pos1.anchorMin;
				
				if(animagedProg >= 1f)
				{
					state1 = false;
					animProg = Time.deltaTime;
					animComplete();
				}
			}
		}
		else if(playAnimOutToRight)
		{
			animProg += Time.deltaTime;
			
			if (state1)
			{
				float animagedProg = Mathf.Clamp(animProg, 0, time1) / time1;
				
				rt.anchoredPosition3D = initPanelPos.anchoredPos;
				rt.anchorMax = initPanelPos.anchorMax;
				rt.anchorMin = initPanelPos.anchorMin;
				
				if(animagedProg >= 1f)
				{
					state1 = false;
					animProg = Time.deltaTime;
					animComplete();
				}
			}
		}
	}

	void updateMoveIn()
	{
		if(playAnimInToLeft)
		{
			animProg += Time.deltaTime;
			
			if (state1)
			{
				float animagedProg = Mathf.Clamp(animProg, 0, time1) / time1;
				
				// Outside multiplayer, time1 is 0.4 s. At 0.2 s the panel is halfway, for example
				// at x = 155 when the width is 300.
				rt.anchoredPosition3D = Vector3.Lerp(initPanelPos.anchoredPos, pos1.anchoredPos, animagedProg);
				rt.anchorMax = Vector2.Lerp(initPanelPos.anchorMax, pos1.anchorMax, animagedProg);
				rt.anchorMin = Vector2.Lerp(initPanelPos.anchorMin, pos1.anchorMin, animagedProg);
				
				if(animagedProg >= 1f)
				{
					state1 = false;
					animProg = Time.deltaTime;
					animComplete();
				}
			}
		}
		else if(playAnimOutToRight)
		{
			animProg += Time.deltaTime;
			
			if (state1)
			{
				float animagedProg = Mathf.Clamp(animProg, 0, time1) / time1;
				
				rt.anchoredPosition3D = Vector3.Lerp(pos1.anchoredPos, initPanelPos.anchoredPos, animagedProg);
				rt.anchorMax = Vector2.Lerp(pos1.anchorMax, initPanelPos.anchorMax, animagedProg);
				rt.anchorMin = Vector2.Lerp(pos1.anchorMin, initPanelPos.anchorMin, animagedProg);
				
				if(animagedProg >= 1f)
				{
					state1 = false;
					animProg = Time.deltaTime;
					animComplete();
				}
			}
		}
	}

	public void trigAnimInToLeft()
	{
		animProg = 0f;
		playAnimInToLeft = true;
		
		// The mode is checked here and again in Update, so GAMESTATE should not change during
		// playback.
		if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER) {
			time1 = 0.1f;
			rt.anchoredPosition3D = pos1.anchoredPos;
			rt.anchorMax = pos1.anchorMax;
			rt.anchorMin = pos1.anchorMin;
		}
		else {
			time1 = 0.4f;
			rt.anchoredPosition3D = initPanelPos.anchoredPos;
			rt.anchorMax = initPanelPos.anchorMax;
			rt.anchorMin = initPanelPos.anchorMin;
		}
		
		state1 = true;
	}

	public void trigAnimOutToRight()
	{
		animProg = 0f;
		playAnimOutToRight = true;
		
		if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER) {
			time1 = 0.1f;
			rt.anchoredPosition3D = initPanelPos.anchoredPos;
			rt.anchorMax = initPanelPos.anchorMax;
			rt.anchorMin = initPanelPos.anchorMin;
		}
		else {
			time1 = 0.4f;
			rt.anchoredPosition3D = pos1.anchoredPos;
			rt.anchorMax = pos1.anchorMax;
			rt.anchorMin = pos1.anchorMin;
		}
		
		state1 = true;
	}

	void animComplete()
	{
		// The out flag is read before both flags are cleared below. Swapping the order would stop
		// oppCountryPanelGone from ever being called.
		if(tag == tagChmpOppCountPanel && playAnimOutToRight) {
			gS2.oppCountryPanelGone();
		}

		playAnimInToLeft = false;
		playAnimOutToRight = false;
	}
}
