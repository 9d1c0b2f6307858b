/*
 * Slides or snaps a UI panel into the horizontal centre of its parent and back out, then tells the
 * GameScript2 on the "Ball" object that the panel's animation has ended. OnLevelWasLoaded records
 * the start and centred poses, and trigAnim resets the panel and starts playback. Update then
 * advances a per-frame timer through boolean phase flags. In multiplayer mode the panel snaps to
 * centre and waits; otherwise it slides in, overshoots, holds and slides back out. The panel's tag
 * decides which GameScript2 callback animComplete calls.
 */
using UnityEngine;

public class ScorePanelAnimScript : MonoBehaviour
{
	private const string tagScoreUpPanel = "scoreUpPanel";
	private const string tagGameNumberPanel = "gameNumberPanel";
	private const string tagMatchWonPanel = "matchWonPanel";
	private RectTransform rt;
	private float animProg;
	private float fullDur;
	private PanelPos initPanelPos = new PanelPos();
	private PanelPos pos1 = new PanelPos();
	private PanelPos posExtra = new PanelPos();
	/// <summary>
	/// updateMoveIn runs these flags in order: slide in, overshoot, hold, slide out. updateSimple
	/// uses only state1.
	/// </summary>
	private bool state1, state2, state3, state4;
	private GameScript2 gS2;
	private bool playAnim;
	/// <summary>
	/// time1 is overwritten by trigAnim: 1.5 s in multiplayer, 0.3 s otherwise.
	/// </summary>
	private float time1 = 1.5f;
	private float time2 = 0.2f;
	private float time3 = 1.0f;
	private float time4 = 0.3f;

	struct PanelPos
	{
		public Vector3 anchoredPos;
		public Vector2 anchorMax;
		public Vector2 anchorMin;
	}

	/// <summary>
	/// This must run before trigAnim, because it fills rt and the poses. It needs an object tagged
	/// "Ball" that has a GameScript2.
	/// </summary>
	void OnLevelWasLoaded()
	{
		GameObject ball = GameObject.FindGameObjectWithTag ("Ball");
		gS2 = ball.GetComponent<GameScript2>();

		rt = GetComponent<RectTransform>();
		playAnim = false;
		animProg = 0;

		initPanelPos.anchoredPos = rt.anchoredPosition3D;
		// The start pose keeps the panel's own anchors and offsets it by half its width plus 10.
		// For example, a width of 400 gives x = 210.
		initPanelPos.anchoredPos.x = (rt.rect.width/2f + 10f);
		initPanelPos.anchoredPos.z = 0;

		initPanelPos.anchorMax = rt.anchorMax;
		initPanelPos.anchorMin = rt.anchorMin;

		pos1 = initPanelPos;
		pos1.anchoredPos.x = 0;
		// The centred pose anchors horizontally at 0.5 with a zero offset, so the panel sits in
		// the middle of its parent.
		pos1.anchorMax.x = 0.5f;
		pos1.anchorMin.x = 0.5f;

		posExtra = pos1;
		// The overshoot pose is 30 units left of centre and is used only for the bounce.
		posExtra.anchoredPos.x = -30;

		state1 = true;
		state2 = state3 = state4 = false;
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
		if(playAnim)
		{
			animProg += Time.deltaTime;

			if (state1)
			{
				float animagedProg = Mathf.Clamp(animProg, 0, time1) / time1;

				rt.anchoredPosition3D = pos1.anchoredPos;
				rt.anchorMax = pos1.anchorMax;
				rt.anchorMin = pos1.anchorMin;

				if(animagedProg >= 1f)
				{
					state1 = false;
					// The phase timer restarts from this frame's delta instead of 0.
					animProg = Time.deltaTime;
					animComplete();
				}
			}
		}
	}

	void updateMoveIn()
	{
		if(playAnim)
		{
			animProg += Time.deltaTime;

			if (state1)
			{
				float animagedProg = Mathf.Clamp(animProg, 0, time1) / time1;

				rt.anchoredPosition3D = Vector3.Lerp(initPanelPos.anchoredPos, pos1.anchoredPos, animagedProg);
				rt.anchorMax = Vector2.Lerp(initPanelPos.anchorMax, pos1.anchorMax, animagedProg);
				rt.anchorMin = Vector2.Lerp(initPanelPos.anchorMin, pos1.anchorMin, animagedProg);

				if(animagedProg >= 1f)
				{
					state1 = false;
					state2 = true;
					animProg = Time.deltaTime;
				}
			}
			else if(state2)
			{
				float animagedProg = Mathf.Clamp(animProg, 0, time2) / time2;

				// Sin over 0..π goes from 0 up to 1 and back to 0. Over the 0.2 s phase, the panel
				// reaches x = -30 at 0.1 s and returns to centre.
				float diffFuncVal = Mathf.Sin(animagedProg * 3.14159f);
				rt.anchoredPosition3D = Vector3.Lerp(pos1.anchoredPos, posExtra.anchoredPos, diffFuncVal);
				// The exact comparison works because the clamp returns time2 itself, and time2 /
				// time2 is exactly 1.
				if(animagedProg == 1)
				{
					state2 = false;
					state3 = true;
					animProg = Time.deltaTime;
				}
			}
			else if(state3)
			{
				// The hold phase only waits out time3 with the panel left at centre.
				float animagedProg = Mathf.Clamp(animProg, 0, time3) / time3;
				if(animagedProg == 1)
				{
					state3 = false;
					state4 = true;
					animProg = Time.deltaTime;
				}
			}
			else if(state4)
			{
				float animagedProg = Mathf.Clamp(animProg, 0, time4) / time4;
				
				rt.anchoredPosition3D = Vector3.Lerp(pos1.anchoredPos, initPanelPos.anchoredPos, animagedProg);
				rt.anchorMax = Vector3.Lerp(pos1.anchorMax, initPanelPos.anchorMax, animagedProg);
				rt.anchorMin = Vector3.Lerp(pos1.anchorMin, initPanelPos.anchorMin, animagedProg);
				
				if(animagedProg == 1)
				{
					state3 = false;
					state4 = false;
					animProg = Time.deltaTime;
					animComplete();
				}
			}
		}
	}

	/// <summary>
	/// The mode is checked here and again in Update, so GAMESTATE must stay the same while the
	/// panel plays. Outside multiplayer the full run lasts 0.3 + 0.2 + 1.0 + 0.3 = 1.8 s.
	/// </summary>
	public void trigAnim()
	{
		animProg = 0f;
		playAnim = true;

		if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER) {
			time1 = 1.5f;

			rt.anchoredPosition3D = pos1.anchoredPos;
			rt.anchorMax = pos1.anchorMax;
			rt.anchorMin = pos1.anchorMin;

			fullDur = time1;
		} 
		else {
			time1 = 0.3f;

			rt.anchoredPosition3D = initPanelPos.anchoredPos;
			rt.anchorMax = initPanelPos.anchorMax;
			rt.anchorMin = initPanelPos.anchorMin;
			
			state2 = state3 = state4 = false;
			
			fullDur = time1 + time2 + time3 + time4;
		}
		
		state1 = true;
	}

	/// <summary>
	/// A tag that matches none of the three constants just stops playback without notifying anyone.
	/// </summary>
	void animComplete()
	{
		playAnim = false;

		if(tag == tagScoreUpPanel) {
			gS2.scoreUpAnimEnd();
		} else if(tag == tagGameNumberPanel) {
			gS2.gameNumberAnimEnd();
		} else if(tag == tagMatchWonPanel) {
			gS2.matchWonAnimEnd();
		}
	}
}
