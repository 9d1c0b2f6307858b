/*
 * Runs the per-frame table tennis rules for a quick game, with all shared state kept on the
 * GameScript2 instance passed to the constructor. The constructor sets the flag icons, builds
 * difficulty data for both paddles from the saved quick-game difficulty, and records the extents
 * of the on-screen buttons. update then moves the player's paddle and camera and clamps both
 * paddles. It handles the serve toss and release from mouse, keyboard or touch, scores net hits
 * and dropped balls, and ends the game at 11 points with a two-point lead. It also drives the AI
 * paddle and the player's returns. Several early returns skip the end-of-frame bookkeeping, and
 * setBallShadow places the shadow plane separately.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickGameScript{
	
	public const string trigNameStart = "start";
	GameScript2 gS2;
	/// <summary>
	/// These four values are set once in the constructor, from each button's position plus half its
	/// rect width, through MyGameScripts.addWorldX_CanvasX2Screen.
	/// </summary>
	public float leftMoveButMaxX;
	public float rightMoveButMaxX;
	public float leftShotButMaxX;
	public float rightShotButMaxX;
	/// <summary>
	/// Records that a mouse press happened during the serve-tap phase, so a release counts only
	/// when its press was seen.
	/// </summary>
	bool mouseDown;
	Vector3 tPos=Vector3.zero;
	Vector3 tPos2=Vector3.zero;
	/// <summary>
	/// Scratch vectors for building a position before assigning it back, since Transform.position
	/// returns a Vector3 copy that cannot be edited in place.
	/// </summary>
	Vector3 tShadowPlanePos=Vector3.zero;
	Vector3 tPadPosVec=Vector3.zero;

    /// <summary>
    /// Needs gS2's scene references to be assigned already, because it reads images, buttons, the
    /// camera and the canvas straight away.
    /// </summary>
    public QuickGameScript(GameScript2 gameScript2)
    {
        gS2 = gameScript2;
		
        Vector3 plAccelLimit = new Vector3(15f, 0f, 0f);
        Vector3 plSpinObjAccel = new Vector3(50f, 0f, 0f);
		

        // Flag icons are set only in single player, indexed by the ids of the countries saved for
        // the quick game.
        if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_SINGLEPLAYER)
        {
            gS2.plFlagImageSmall.sprite= gS2.chmpData.flagIcons[ChampionshipData.persistData.qgPlCountry.id].sprite;
            gS2.plFlagImageMedium.sprite = gS2.chmpData.flagIcons[ChampionshipData.persistData.qgPlCountry.id].sprite;
            gS2.opFlagImageSmall.sprite = gS2.chmpData.flagIcons[ChampionshipData.persistData.qgOpCountry.id].sprite;
            gS2.opFlagImageMedium.sprite = gS2.chmpData.flagIcons[ChampionshipData.persistData.qgOpCountry.id].sprite;
		}
		
		// Maps the saved difficulty to a Lerp fraction, which Mathf.Lerp clamps to 0..1. For
		// example, difficulty 1 gives 0.333, so the enemy's accel limit x is
		// Lerp(10,12,0.333)=10.67 and its spin accel is Lerp(15,30,0.333)=20.
		float percent = ChampionshipData.persistData.quickGameDifficulty / 3.0f;
		Vector3 enAccelLimit = new Vector3(Mathf.Lerp(10f, 12f, percent), 0, 0);
		Vector3 enSpinObjAccel = new Vector3(Mathf.Lerp(15f, 30f, percent), 0, 0);
		DifficultyData difdata = new DifficultyData(Mathf.Lerp(0.5f, 1.7f, percent), Mathf.Lerp(0.4f, 0.7f, percent), enAccelLimit, Mathf.Lerp(2f, 5f, percent), Mathf.Lerp(0.15f, 0.17f, percent), Mathf.Lerp(0.45f, 0.45f, percent), Mathf.Lerp(20f, 170f, percent), enSpinObjAccel, gS2);
		// The player's data is fixed except the fourth argument, which scales with the same
		// fraction as the enemy's.
		DifficultyData plDifdata = new DifficultyData(2.3f, 2f, plAccelLimit, Mathf.Lerp(2f, 5f, percent), 0.17f, 0.45f, 100, plSpinObjAccel, gS2);
		// In multiplayer both sides get identical data: the player's data is rebuilt with a fixed
		// 3f, and the enemy's is built from it.
		if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER)
		{
			plDifdata = new DifficultyData(2.3f, 2f, plAccelLimit, 3f, 0.17f, 0.45f, 100, plSpinObjAccel, gameScript2);
			difdata = new DifficultyData(plDifdata, gameScript2);
		}
		gS2.playerPaddleGWrap.setDifficultyData(plDifdata);
		gS2.enemyPaddleGWrap.setDifficultyData(difdata);
		// Each button's position and half width are converted together with the camera and the
		// screen-space canvas rect.
		leftMoveButMaxX = MyGameScripts.addWorldX_CanvasX2Screen(gS2.leftMoveBut.transform.position, gS2.leftMoveBut.GetComponent<RectTransform>().rect.width / 2, gS2.cam, gS2.canvasScreenSpace.GetComponent<RectTransform>());
		rightMoveButMaxX = MyGameScripts.addWorldX_CanvasX2Screen(gS2.rightMoveBut.transform.position, gS2.rightMoveBut.GetComponent<RectTransform>().rect.width/2, gS2.cam, gS2.canvasScreenSpace.GetComponent<RectTransform>());
		leftShotButMaxX = MyGameScripts.addWorldX_CanvasX2Screen(gS2.leftShotBut.transform.position, gS2.leftShotBut.GetComponent<RectTransform>().rect.width / 2, gS2.cam, gS2.canvasScreenSpace.GetComponent<RectTransform>());
		rightShotButMaxX = MyGameScripts.addWorldX_CanvasX2Screen(gS2.rightShotBut.transform.position, gS2.rightShotBut.GetComponent<RectTransform>().rect.width / 2, gS2.cam, gS2.canvasScreenSpace.GetComponent<RectTransform>());
		
	}

    /// <summary>
    /// Must be called once per frame. The early returns in the tap phase, on a let, on game over
    /// and after a scored point all skip the previous-position bookkeeping and flag clearing at the
    /// end.
    /// </summary>
    public void update()
    {
		// The player's paddle moves first so the collider and camera below follow this frame's
		// position.
		gS2.playerPaddleGWrap.moveAndHit();
		if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER)
		{
			gS2.splitScreenScript.processPlayer2Side();
		}
		// The collider is snapped to the paddle before the swept strike test later compares it
		// with prevPlPadColPos.
		gS2.plPadCol.transform.position = gS2.playerPaddleG.transform.position;
		// The camera sits camDistFrmPlPad behind the paddle, along the line from tableFarMid
		// through the paddle.
		gS2.tDirVecTabMidToPlPad = (gS2.plPadCol.transform.position - gS2.tableFarMid).normalized;
		gS2.tempCamPos = gS2.plPadCol.transform.position + gS2.tDirVecTabMidToPlPad * gS2.camDistFrmPlPad;
		// The offset raises the camera to camHeightABovePad above the paddle, minus the height it
		// already has. For example, 1.5 wanted and 0.4 already above gives an offset of 1.1.
		gS2.camHeightOffsetVec.Set(0f, (gS2.camHeightABovePad - (gS2.tempCamPos.y - gS2.plPadCol.transform.position.y)), 0f);
		// Eases toward the target at deltaTime*7, which is about 0.117 of the remaining gap per
		// frame at 60 fps.
		gS2.cam.transform.position = Vector3.Lerp(gS2.cam.transform.position, gS2.tempCamPos + gS2.camHeightOffsetVec, Time.deltaTime * 7f);
		gS2.cam.transform.LookAt(gS2.tableFarMid);
		// Paddles may move ±3.5 in x during a rally and only ±1 while serving.
		float padMaxX = 3.5f;

		if (gS2.serv)
		{
			padMaxX = 1f;
		}
		tPadPosVec = gS2.playerPaddleG.transform.position;
		tPadPosVec.x = Mathf.Clamp(tPadPosVec.x, -padMaxX, padMaxX);
		gS2.playerPaddleG.transform.position = tPadPosVec;
		tPadPosVec = gS2.enemyPaddleG.transform.position;
		// Outside multiplayer the enemy is held to half that range: ±1.75 in a rally and ±0.5 on a
		// serve.
		if (GameScript2.GAMESTATE != GameScript2.GAMESTATE_MULTIPLAYER)
		{
			tPadPosVec.x = Mathf.Clamp(tPadPosVec.x, -padMaxX * 0.5f, padMaxX * 0.5f);
		}
		else
		{
			tPadPosVec.x = Mathf.Clamp(tPadPosVec.x, -padMaxX * 1f, padMaxX * 1f);
		}
		gS2.enemyPaddleG.transform.position = tPadPosVec;
		// While serving, the GameScript2 object's x follows the serving paddle's x.
		if (gS2.serv)
		{
			tPadPosVec = gS2.transform.position;
			if (gS2.playerServ)
			{
				tPadPosVec.x = gS2.playerPaddleG.transform.position.x;
			}
			else
			{
				tPadPosVec.x = gS2.enemyPaddleG.transform.position.x;
			}
			gS2.transform.position = tPadPosVec;

			// Tap phase of the serve: it waits for the toss tap when the human serves, or in
			// multiplayer for either side.
			if (!gS2.tapped && gS2.serv && (gS2.playerServ || (!gS2.playerServ && GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER)))
			{

			if (!Application.isMobilePlatform)
			{
				if (Input.GetMouseButtonDown(0))
				{
					this.mouseDown = true;
				}
				if (Input.GetMouseButtonUp(0) && this.mouseDown)
				{
					this.mouseDown = false;
					// Unity screen y starts at the bottom, so in split screen player one owns the
					// lower half and player two the upper half. The serve side of each half is
					// mirrored, and each player's swap setting flips it.
					if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER)
					{
						if (gS2.playerServ)
						{
							if (Input.mousePosition.y < gS2.screenMid.y && ((!ChampionshipData.persistData.swapControlsPl) ?
									(Input.mousePosition.x >= gS2.screenMid.x) : (Input.mousePosition.x < gS2.screenMid.x)))
							{
								gS2.tapped = true;
							}
						}
						else if (Input.mousePosition.y >= gS2.screenMid.y && ((!ChampionshipData.persistData.swapControlsOp) ?
								(Input.mousePosition.x < gS2.screenMid.x) : (Input.mousePosition.x >= gS2.screenMid.x)))
						{
							gS2.tapped = true;
						}
					}
					else if (!ChampionshipData.persistData.swapControlsPl ?
							Input.mousePosition.x >= gS2.screenMid.x : Input.mousePosition.x < gS2.screenMid.x)
					{
						gS2.tapped = true;
					}
				}
			}
			// Single player accepts a release of the arrow keys, or of A/D when the controls are
			// swapped.
			if (GameScript2.GAMESTATE != GameScript2.GAMESTATE_MULTIPLAYER)
			{
				if (!ChampionshipData.persistData.swapControlsPl ?
					(Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.LeftArrow)) : (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.D)))
				{
					gS2.tapped = true;
				}
			}
			else if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER)
			{
				// In multiplayer player one uses the arrows, or A/D when swapped. Player two uses
				// keypad 4/6, or M/B when swapped.
				if (gS2.playerServ ? ChampionshipData.persistData.swapControlsPl : ChampionshipData.persistData.swapControlsOp)
				{
					if (gS2.playerServ)
					{
						if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.D))
						{
							gS2.tapped = true;
						}
					}
					else if (Input.GetKeyUp(KeyCode.M) || Input.GetKeyUp(KeyCode.B))
					{
						gS2.tapped = true;
					}
				}
				else if (gS2.playerServ)
				{
					if (Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.LeftArrow))
					{
						gS2.tapped = true;
					}
				}
				else if (Input.GetKeyUp(KeyCode.Keypad6) || Input.GetKeyUp(KeyCode.Keypad4))
				{
					gS2.tapped = true;
				}
			}
			// Only touches that end or are cancelled in the server's quadrant count as taps.
			if (Input.touchCount > 0)
			{
				foreach (Touch touch in Input.touches)
				{
					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
					{
						if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER)
						{
							if (gS2.playerServ ? ChampionshipData.persistData.swapControlsPl : ChampionshipData.persistData.swapControlsOp)
							{
								if (gS2.playerServ ?
									(touch.position.y < gS2.screenMid.y && touch.position.x < gS2.screenMid.x) : (touch.position.y >= gS2.screenMid.y && touch.position.x >= gS2.screenMid.x))
								{
									gS2.tapped = true;
								}
							}
							else if (gS2.playerServ ?
									(touch.position.y < gS2.screenMid.y && touch.position.x >= gS2.screenMid.x) : (touch.position.y >= gS2.screenMid.y && touch.position.x < gS2.screenMid.x))
							{
								gS2.tapped = true;
							}
						}
						else if (!ChampionshipData.persistData.swapControlsPl ?
							touch.position.x >= gS2.screenMid.x : touch.position.x < gS2.screenMid.x)
						{
							gS2.tapped = true;
						}
					}
				}
			}
			// The tap starts the toss: physics is turned on, the ball gets upServVel, and the
			// instruction panels are hidden.
			if (gS2.tapped)
			{
				gS2.r.isKinematic = false;
				gS2.r.velocity = gS2.upServVel;
				gS2.tapInstrPanel.SetActive(false);
				gS2.tapInstrPanel2.SetActive(false);
			}
				// Returns on every frame of the tap phase, including the frame of the tap itself.
				// The next frame skips this block because tapped is now set.
				return;
			}
		}
		// mousePressed mirrors whether the button is held, and pressDownPoint keeps where the
		// current press began.
		if (Input.mousePresent)
		{
			if (Input.GetMouseButton(0))
			{
				gS2.mousePressed = true;
			}
			if (Input.GetMouseButtonDown(0))
			{
				gS2.pressDownPoint = Input.mousePosition;
			}
			if (Input.GetMouseButtonUp(0))
			{
				gS2.mousePressed = false;
			}
		}
		// During a serve, once the ball's bottom falls to the table top plus half the ball's
		// height, prepareServ is called.
		if (gS2.serv && gS2.ballMR.bounds.min.y <= gS2.tableBounds.max.y + gS2.ballBounds.extents.y)
		{
			gS2.prepareServ();
		}
		bool pointScored = false;
		// On a serve shot the receiver is found from opponentPlayed. A net hit moving back toward
		// the server's side scores for the receiver, and any other net hit is a let that re-serves
		// and returns. In a rally a net hit scores only when the ball moves back toward the side
		// that hit it.
		if (gS2.netHit)
		{
			if (gS2.servShot)
			{
				if (!gS2.opponentPlayed)
				{
					if (gS2.r.velocity.z < 0f)
					{
						gS2.opponentScore += 1f;
						pointScored = true;
						gS2.playerScoreUp = false;
					}
					else
					{
						gS2.let = true;
						gS2.prepareServ();
						return;
					}
				}
				else if (gS2.r.velocity.z > 0f)
				{
					gS2.playerScore += 1f;
					pointScored = true;
					gS2.playerScoreUp = true;
				}
				else
				{
					gS2.let = true;
					gS2.prepareServ();
					return;
				}
			}
			else if (gS2.opponentPlayed)
			{
				if (gS2.r.velocity.z > 0f)
				{
					gS2.playerScore += 1f;
					pointScored = true;
					gS2.playerScoreUp = true;
				}
			}
			else if (gS2.r.velocity.z < 0f)
			{
				gS2.opponentScore += 1f;
				pointScored = true;
				gS2.playerScoreUp = false;
			}
		}
		// The ball's centre dropping below the table's bottom ends the rally. The striker loses
		// unless the ball had bounced on the receiver's side, in which case the receiver loses.
		if (gS2.ballMR.bounds.center.y < gS2.tableBounds.min.y)
		{
			if (gS2.opponentPlayed)
			{
				if (gS2.bounced && gS2.bounceSide == GameScript2.BounceSide.PLAYER)
				{
					gS2.opponentScore += 1f;
					pointScored = true;
					gS2.playerScoreUp = false;
				}
				else
				{
					gS2.playerScore += 1f;
					pointScored = true;
					gS2.playerScoreUp = true;
				}
			}
			else if (gS2.bounced && gS2.bounceSide == GameScript2.BounceSide.OPPONENT)
			{
				gS2.playerScore += 1f;
				pointScored = true;
				gS2.playerScoreUp = true;
			}
			else
			{
				gS2.opponentScore += 1f;
				pointScored = true;
				gS2.playerScoreUp = false;
			}
		}
		// In training a point freezes nothing and updates no scores or panels.
		if (pointScored && GameScript2.GAMESTATE != GameScript2.GAMESTATE_TRAINING)
		{
			gS2.r.velocity = Vector3.zero;
			gS2.r.isKinematic = true;
			// The second highlight set is mirrored because player two's view shows the sides
			// swapped.
			if (gS2.playerScoreUp)
			{
				gS2.plScoreHighlight.SetActive(true);
				gS2.opScoreHighlight.SetActive(false);
				if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER)
				{
					gS2.plScoreHighlight2.SetActive(false);
					gS2.opScoreHighlight2.SetActive(true);
				}
			}
			else
			{
				gS2.plScoreHighlight.SetActive(false);
				gS2.opScoreHighlight.SetActive(true);
				if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER)
				{
					gS2.plScoreHighlight2.SetActive(true);
					gS2.opScoreHighlight2.SetActive(false);
				}
			}
			gS2.enemyPaddleGWrap.reset();
			gS2.playerPaddleGWrap.reset();
			gS2.playerScoreText.text = gS2.playerScore.ToString();
			gS2.opponentScoreText.text = gS2.opponentScore.ToString();
			gS2.scoreup_plScrText.text = gS2.playerScoreText.text;
			gS2.scoreup_oppScrtext.text = gS2.opponentScoreText.text;
			// Player two's score texts show the opponent's score as their own.
			if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER)
			{
				gS2.playerScoreText2.text = gS2.opponentScore.ToString();
				gS2.opponentScoreText2.text = gS2.playerScore.ToString();
				gS2.scoreup2_plScrText2.text = gS2.playerScoreText2.text;
				gS2.scoreup2_opScrText2.text = gS2.opponentScoreText2.text;
			}
			// A win needs at least 11 points and a lead of two. For example, 11-9 ends the game,
			// 11-10 continues and 12-10 ends it. Returning here skips the clap and the animations.
			if (gS2.playerScore >= 11f || gS2.opponentScore >= 11f)
			{
				if (Mathf.Abs(gS2.playerScore - gS2.opponentScore) >= 2f)
				{
					if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_SINGLEPLAYER)
					{
						gS2.showGameOver();
					}
					else if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_CHAMPIONSHIP)
					{
						gS2.chmpScript.processGameWin();
					}
					else
					{
						gS2.showGameOver();
					}
					return;
				}
			}
			if (gS2.playerScoreUp || GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER)
			{
				// Random.Range with ints excludes the upper bound, so 0..799 modulo 2 picks clap 0
				// or 1.
				gS2.audioSourceClap.PlayOneShot(gS2.clapSounds[Random.Range(0, 800) % 2]);
			}
			gS2.scoreUpAnimPlaying = true;
			gS2.scoreUpPanel.SetActive(true);
			gS2.scoreUpAnimScript.trigAnim();
			if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER)
			{
				gS2.scoreUpAnimPlaying2 = true;
				gS2.scoreUpPanel2.SetActive(true);
				gS2.scoreUp2AnimScript.trigAnim();
			}
			// At 10-10 or beyond, the service-change panel shows after every point. Before that it
			// shows only when servCount is 2.
			if (gS2.playerScore >= 10f && gS2.opponentScore >= 10f)
			{
				gS2.serviceChangePanel.SetActive(true);
				gS2.servChangeAnimScript.trigAnim();
				if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER)
				{
					gS2.serviceChangePanel2.SetActive(true);
					gS2.servChange2AnimScript.trigAnim();
				}
			}
			else if (gS2.servCount == 2)
			{
				gS2.serviceChangePanel.SetActive(true);
				gS2.servChangeAnimScript.trigAnim();
				if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER)
				{
					gS2.serviceChangePanel2.SetActive(true);
					gS2.servChange2AnimScript.trigAnim();
				}
			}
			return;
		}
		// The strike test sweeps the paddle collider from its previous position to its current
		// one, using its extents.
		if (!gS2.striked)
		{
			if (gS2.interimCollision_plPaddle() && (!gS2.bounced && gS2.serv))
			{
			}
			if (gS2.interimCollision(gS2.plPadCol.transform.position, gS2.prevPlPadColPos, gS2.plPadColExts))
			{
				gS2.striked = true;
			}
		}
		
		// A strike by the player when not serving means the serve shot is over. The paddle's
		// forward axis is saved as the hit direction.
		if (gS2.striked)
		{
			if (!gS2.playerServ)
			{
				gS2.servShot = false;
			}
			gS2.plPadHitDirVec = gS2.playerPaddleG.transform.forward;
		}
		// Serve release phase: in split screen a mouse release counts only in the server's half,
		// and touches count only in the server's quadrant.
		bool servReleased = false;
		if (gS2.serv)
		{
			if (!Application.isMobilePlatform && Input.GetMouseButtonUp(0))
			{
				if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER)
				{
					if (gS2.playerServ)
					{
						if (Input.mousePosition.y < gS2.screenMid.y)
						{
							servReleased = true;
						}
					}
					else if (Input.mousePosition.y >= gS2.screenMid.y)
					{
						servReleased = true;
					}
				}
				else
				{
					servReleased = true;
				}
			}
			if (Input.touchCount > 0)
			{
				foreach (Touch touch2 in Input.touches)
				{
					if (touch2.phase == TouchPhase.Ended || touch2.phase == TouchPhase.Canceled)
					{
						if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER)
						{
							if (gS2.playerServ)
							{
								if (ChampionshipData.persistData.swapControlsPl ?
										(touch2.position.y < gS2.screenMid.y && touch2.position.x < gS2.screenMid.x) : 
										(touch2.position.y < gS2.screenMid.y && touch2.position.x >= gS2.screenMid.x))
								{
									servReleased = true;
								}
							}
							else if (ChampionshipData.persistData.swapControlsOp ?
									(touch2.position.y >= gS2.screenMid.y && touch2.position.x >= gS2.screenMid.x) : 
									(touch2.position.y >= gS2.screenMid.y && touch2.position.x < gS2.screenMid.x))
							{
								servReleased = true;
							}
						}
						else if (!ChampionshipData.persistData.swapControlsPl ?
								(touch2.position.x >= gS2.screenMid.x) : (touch2.position.x < gS2.screenMid.x))
						{
							servReleased = true;
						}
					}
				}
			}
			// Only player one's serve is fired here. The opponent's serve is fired further down.
			if (servReleased && gS2.serv && gS2.tapped && gS2.playerServ)
			{
				gS2.doServ();
			}
			// While the player is serving, the AI, strikes and camera bookkeeping are skipped.
			if (gS2.serv && gS2.playerServ)
			{
				return;
			}
		}
		// The AI moves only outside multiplayer and training.
		if (GameScript2.GAMESTATE != GameScript2.GAMESTATE_MULTIPLAYER && GameScript2.GAMESTATE != GameScript2.GAMESTATE_TRAINING)
		{
			gS2.enemyPaddleGWrap.aiMove(gS2.xAccel, gS2.r.velocity,gS2.r.transform.position, gS2.opponentPlayed, gS2.initEnemyPadPos);
			gS2.enemyPaddle.transform.position = gS2.enemyPaddleG.transform.position;
		}
		gS2.setOpEnergySlider();
		gS2.setPlEnergySlider();
		// The ball's centre is on the opponent's side of the net.
		if (gS2.ballMR.bounds.center.z > gS2.netBounds.center.z)
		{
			gS2.strikeAvailable = true;
			// An enemy strike registers on contact after a bounce on the opponent's side, or
			// during a serve.
			if (!gS2.enPadStrike && gS2.interimCollision_enPaddle() && ((gS2.bounced && gS2.bounceSide == GameScript2.BounceSide.OPPONENT) || gS2.serv))
			{
				gS2.enPadStrike = true;
			}
			if (gS2.enPadStrike && !gS2.serv)
			{
				// The AI hit is skipped while the ball is still the AI's own serve shot.
				if (GameScript2.GAMESTATE != GameScript2.GAMESTATE_MULTIPLAYER && (!gS2.servShot || gS2.playerServ))
				{
					gS2.enemyPaddleGWrap.aiBallHit(gS2.playerPaddleGWrap.gameObject.transform.position);
				}
				if (gS2.servShot && gS2.playerServ)
				{
					gS2.servShot = false;
				}
				if (gS2.ballMR.bounds.center.z > gS2.netBounds.center.z)
				{
					// The camera target is offset by the predicted peak-bounce distance and pulled
					// 0.7 back in z. initBallPos marks the start point for the camera
					// interpolation below.
					gS2.targetCamPos = gS2.cam.transform.position;
					gS2.peakBounDist = gS2.getPeakBounceDist();
					gS2.targetCamPos.x = gS2.r.transform.position.x + gS2.peakBounDist.x;
					gS2.targetCamPos.z = gS2.r.transform.position.z + gS2.peakBounDist.z - 0.7f;
					gS2.initBallPos = gS2.r.transform.position;
					gS2.opponentPlayed = true;
				}
			}
			else if (gS2.serv && !gS2.playerServ)
			{
				if (GameScript2.GAMESTATE != GameScript2.GAMESTATE_MULTIPLAYER)
				{
					if (!gS2.tapped)
					{
						gS2.tapped = true;
						gS2.r.isKinematic = false;
						gS2.r.velocity = gS2.upServVel;
						gS2.tapInstrPanel.SetActive(false);
					}
					else if (gS2.r.velocity.y < 0f && gS2.r.transform.position.y <= gS2.netTopEdgeBounds.max.y + gS2.ballBounds.extents.y * 2f)
					{
						gS2.doServ();
					}
				}
				else if (servReleased)
				{
					gS2.doServ();
				}
			}
			gS2.start = false;
		}
		else if (gS2.bounced && gS2.striked && gS2.bounceSide == GameScript2.BounceSide.PLAYER)
		{
			if (gS2.servShot && !gS2.playerServ)
			{
				gS2.servShot = false;
			}
			if (!gS2.servShot || !gS2.playerServ)
			{
				gS2.strikeAvailable = true;
				// The strike velocity comes from the player's paddle spin value. Clearing bounced
				// and opponentPlayed starts a fresh exchange for the scoring rules above.
				gS2.strikeVel = gS2.getStrikeVel(gS2.playerPaddleGWrap.spinVal, false);
				gS2.r.velocity = gS2.strikeVel;
				gS2.autoPlay(false, true, true);
				gS2.bounced = false;
				gS2.opponentPlayed = false;
				gS2.targetCamPos = gS2.r.transform.position + gS2.getPeakBounceDist();
				gS2.testSphere.transform.position = gS2.targetCamPos;
			}
		}
		// Saves the previous positions that the next frame's swept collision tests rely on.
		gS2.prevEnPadPos = gS2.enemyPaddle.transform.position;
		gS2.prevBallPos = gS2.r.transform.position;
		gS2.prevPlPadColPos = gS2.plPadCol.transform.position;
		gS2.tempCamPos = gS2.cam.transform.position;
		// The fraction is how far the ball has moved in z from initBallPos toward the target. For
		// example, a start z of 0, a target z of 4 and a ball z of 1 give 0.25.
		gS2.tempCamPos.x = Mathf.Lerp(gS2.tempCamPos.x, gS2.targetCamPos.x, Mathf.Abs(gS2.initBallPos.z - gS2.r.transform.position.z) / Mathf.Abs(gS2.initBallPos.z - gS2.targetCamPos.z));
		gS2.tempCamPos.z = Mathf.Lerp(gS2.tempCamPos.z, gS2.targetCamPos.z, Mathf.Abs(gS2.initBallPos.z - gS2.r.transform.position.z) / Mathf.Abs(gS2.initBallPos.z - gS2.targetCamPos.z));
		gS2.tempCamVel = (gS2.targetCamPos - gS2.cam.transform.position).normalized * gS2.playerSpeed * Time.deltaTime;
		gS2.enemyPaddle.transform.position = gS2.enemyPaddleG.transform.position;
		// Strike flags hold for one frame only and are cleared for the next frame's detection.
		gS2.striked = false;
		gS2.enPadStrike = false;
	}

    /// <summary>
    /// Puts the shadow plane under the GameScript2 object's x and z, at table height when that
    /// point lies within the table's x/z bounds and at ground height otherwise.
    /// </summary>
    public void setBallShadow()
    {
		if (MyGameScripts.isInsideBounds(gS2.tableBounds.min.x, gS2.tableBounds.max.x
			, gS2.tableBounds.min.z, gS2.tableBounds.max.z, gS2.transform.position.x, gS2.transform.position.z))
		{
			tShadowPlanePos.x = gS2.transform.position.x;
			tShadowPlanePos.y = gS2.shadowPlaneTableY;
			tShadowPlanePos.z = gS2.transform.position.z;
		}
		else
		{
			tShadowPlanePos.x = gS2.transform.position.x;
			tShadowPlanePos.y = gS2.shadowPlaneGroundY;
			tShadowPlanePos.z = gS2.transform.position.z;
		}
		gS2.shadowPlane.transform.position = tShadowPlanePos;
	}
}
