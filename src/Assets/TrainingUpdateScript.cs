/*
 * Runs the per-frame match logic for a table-tennis game on behalf of GameScript2, whose fields
 * hold all the shared state. The constructor gives both paddles their difficulty data and works
 * out screen limits for the four control buttons. update() moves the player paddle and trails the
 * camera behind it, clamps both paddles, and waits for the serve tap. It then scores net and
 * off-table balls, checks the 11-point, win-by-2 rule, detects paddle strikes, drives the AI or
 * second player, and sends the ball back. It saves the previous positions that the next frame's
 * swept collision tests need. setBallShadow drops the shadow onto the table or the ground.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TrainingUpdateScript
{
	public const string trigNameStart = "start";

	/// <summary>
	/// The game script this class reads and writes every frame; scores, flags, ball, paddles and
	/// camera all live on it.
	/// </summary>
	private GameScript2 gS2;
	
	/// <summary>
	/// These four limits are set once in the constructor from each button's centre plus half its
	/// rect width, converted by MyGameScripts.addWorldX_CanvasX2Screen, so each marks the button's
	/// right-hand extent.
	/// </summary>
	public float leftMoveButMaxX;
	public float rightMoveButMaxX;
	public float leftShotButMaxX;
	public float rightShotButMaxX;
	
	private Vector3 tPos = Vector3.zero;
	private Vector3 tPos2 = Vector3.zero;
	/// <summary>
	/// Scratch vector reused by setBallShadow.
	/// </summary>
	private Vector3 tShadowPlanePos = Vector3.zero;
	/// <summary>
	/// Scratch vector for clamping paddle X and for placing the ball under the server.
	/// </summary>
	private Vector3 tPadPosVec = Vector3.zero;
	
	public TrainingUpdateScript(GameScript2 gameScript2)
	{
		gS2 = gameScript2;
		
		// The player's acceleration limit acts on X only and is fixed, whatever the difficulty.
		Vector3 plAccelLimit = new Vector3(15.0f, 0.0f, 0.0f);
		Vector3 plSpinObjAccel = new Vector3(50.0f, 0.0f, 0.0f);
		
		// Player difficulty values are constants, so only the opponent scales with the chosen
		// difficulty.
		DifficultyData tDiffDataTrain = new DifficultyData(2.3f,
		                                                   2.0f,
		                                                   plAccelLimit,
		                                                   3.0f,
		                                                   0.2f,
		                                                   0.35f,
		                                                   100.0f,
		                                                   plSpinObjAccel,
		                                                   gameScript2);
		
		// Maps the stored difficulty into a Lerp factor, e.g. 0 gives 0, 2 gives 0.667 and 3 gives
		// 1. Mathf.Lerp clamps t to [0,1], so anything above 3 behaves like 3.
		float difficultyScale = ChampionshipData.persistData.quickGameDifficulty / 3.0f;
		
		// At scale 0.667 the enemy's X acceleration limit is 10 + 2 × 0.667 ≈ 11.33.
		Vector3 enAccelLimit = new Vector3(Mathf.Lerp(10.0f, 12.0f, difficultyScale), 0.0f, 0.0f);
		
		Vector3 enSpinObjAccel = new Vector3(Mathf.Lerp(15.0f, 30.0f, difficultyScale), 0.0f, 0.0f);
		
		// Each enemy parameter moves from its easy value to its hard value as difficulty rises,
		// e.g. the first goes 0.5 → 2.1, which is 1.3 at scale 0.5. The sixth runs downward (0.55
		// → 0.45), so that value shrinks as the game gets harder.
		DifficultyData tDiffDataTrain2 = new DifficultyData(Mathf.Lerp(0.5f, 2.1f, difficultyScale),
		                                                   Mathf.Lerp(0.5f, 0.7f, difficultyScale),
		                                                   enAccelLimit,
		                                                   Mathf.Lerp(1.0f, 1.5f, difficultyScale),
		                                                   Mathf.Lerp(0.1f, 0.2f, difficultyScale),
		                                                   Mathf.Lerp(0.55f, 0.45f, difficultyScale),
		                                                   Mathf.Lerp(20.0f, 170.0f, difficultyScale),
		                                                   enSpinObjAccel,
		                                                   gS2);
		
		// Both paddle wrappers must get their data before update() calls moveAndHit or aiMove on
		// them.
		gS2.playerPaddleGWrap.setDifficultyData(tDiffDataTrain);
		gS2.enemyPaddleGWrap.setDifficultyData(tDiffDataTrain2);
		
		// Half the rect width is added to the button centre's X before conversion, so the result
		// is the button's right edge in screen terms.
		leftMoveButMaxX = MyGameScripts.addWorldX_CanvasX2Screen(gS2.leftMoveBut.transform.position,
		                                                         gS2.leftMoveBut.GetComponent<RectTransform>().rect.width
		                                                         / 2.0f,
		                                                         gS2.cam,
		                                                         gS2.canvasScreenSpace.GetComponent<RectTransform>());
		
		rightMoveButMaxX = MyGameScripts.addWorldX_CanvasX2Screen(gS2.rightMoveBut.transform.position,
		                                                          gS2.rightMoveBut.GetComponent<RectTransform>().rect.width
		                                                          / 2.0f,
		                                                          gS2.cam,
		                                                          gS2.canvasScreenSpace.GetComponent<RectTransform>());
		
		leftShotButMaxX = MyGameScripts.addWorldX_CanvasX2Screen(gS2.leftShotBut.transform.position,
		                                                         gS2.leftShotBut.GetComponent<RectTransform>().rect.width
		                                                         / 2.0f,
		                                                         gS2.cam,
		                                                         gS2.canvasScreenSpace.GetComponent<RectTransform>());
		
		rightShotButMaxX = MyGameScripts.addWorldX_CanvasX2Screen(gS2.rightShotBut.transform.position,
		                                                          gS2.rightShotBut.GetComponent<RectTransform>().rect.width
		                                                          / 2.0f,
		                                                          gS2.cam,
		                                                          gS2.canvasScreenSpace.GetComponent<RectTransform>());
	}
	
	public void update()
	{
		// The paddle moves first, so the collider, camera and clamping below all use this frame's
		// paddle position.
		gS2.playerPaddleGWrap.moveAndHit();
		
		gS2.plPadCol.transform.position = gS2.playerPaddleG.transform.position;
		
		// The camera sits camDistFrmPlPad beyond the paddle, along the line from the table's far
		// midpoint through the paddle. The vertical offset then lifts it to camHeightABovePad
		// above the paddle.
		gS2.tDirVecTabMidToPlPad = (gS2.plPadCol.transform.position - gS2.tableFarMid).normalized;
		
		gS2.tempCamPos = gS2.plPadCol.transform.position + gS2.tDirVecTabMidToPlPad * gS2.camDistFrmPlPad;
		
		gS2.camHeightOffsetVec.Set(0.0f, gS2.camHeightABovePad
		                           - (gS2.tempCamPos.y - gS2.plPadCol.transform.position.y), 0.0f);
		
		// Eases toward the target rather than snapping: at 60 fps, t ≈ 0.117, so the camera covers
		// about 12% of the remaining gap each frame.
		gS2.cam.transform.position = Vector3.Lerp(gS2.cam.transform.position,
		                                          gS2.tempCamPos + gS2.camHeightOffsetVec, Time.deltaTime* 7.0f);
		
		gS2.cam.transform.LookAt(gS2.tableFarMid);
		
		// Paddles may range ±3.5 on X during a rally but only ±1 while serving; the same limit
		// applies to both paddles.
		float constrainingPadPosFactor = 3.5f;
		
		if (gS2.serv) {
			constrainingPadPosFactor = 1.0f;
		}
		
		tPadPosVec = gS2.playerPaddleG.transform.position;
		tPadPosVec.x = Mathf.Clamp(tPadPosVec.x, -constrainingPadPosFactor, constrainingPadPosFactor);
		gS2.playerPaddleG.transform.position = tPadPosVec;
		tPadPosVec = gS2.enemyPaddleG.transform.position;
		tPadPosVec.x = Mathf.Clamp(tPadPosVec.x, -constrainingPadPosFactor, constrainingPadPosFactor);
		gS2.enemyPaddleG.transform.position = tPadPosVec;
		
		// While serving, GameScript2's own transform (the one setBallShadow tracks) follows the
		// serving paddle's X, so the ball is tossed from in front of the server.
		if (gS2.serv) {
			tPadPosVec = gS2.transform.position;
			if (gS2.playerServ) {
				tPadPosVec.x = gS2.playerPaddleG.transform.position.x;
			} else {
				tPadPosVec.x = gS2.enemyPaddleG.transform.position.x;
			}
			gS2.transform.position = tPadPosVec;
		}
		
		// This is the pre-serve wait. It runs only until a tap is seen, and only when the player
		// serves or, in multiplayer, when the second player serves.
		if (!gS2.tapped && gS2.serv && ((gS2.playerServ) ||
		                               (!gS2.playerServ && GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER))) {
			// A release counts only on the control half of the screen: the left half (x < mid)
			// when controls are swapped, otherwise the right half (x ≥ mid).
			if (Input.GetMouseButtonUp(0)) {
				if (ChampionshipData.persistData.swapControlsPl) {
					if (Input.mousePosition.x < gS2.screenMid.x) {
						gS2.tapped = true;
					}
				}
				else {
					if (Input.mousePosition.x >= gS2.screenMid.x) {
						gS2.tapped = true;
					}
				}
			}
			
			// Keyboard serving is only accepted outside multiplayer: A/D with swapped controls,
			// the arrow keys otherwise.
			if (GameScript2.GAMESTATE != GameScript2.GAMESTATE_MULTIPLAYER) {
				if (ChampionshipData.persistData.swapControlsPl) {
					if (Input.GetKeyUp (KeyCode.A) || Input.GetKeyUp (KeyCode.D)) {
						gS2.tapped = true;
					}
				}
				else {
					if (Input.GetKeyUp (KeyCode.RightArrow) || Input.GetKeyUp (KeyCode.LeftArrow)) {
						gS2.tapped = true;
					}
				}
			}
			
			// Any touch that ends or is cancelled on the control half counts, not just the first
			// touch.
			if (Input.touchCount > 0) {
				foreach (Touch touch in Input.touches) {
					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
						if (ChampionshipData.persistData.swapControlsPl) {
							if (touch.position.x < gS2.screenMid.x) {
								gS2.tapped = true;
							}
						}
						else {
							if (touch.position.x >= gS2.screenMid.x) {
								gS2.tapped = true;
							}
						}
					}
				}
			}
			
			// Releases the ball from kinematic hold and tosses it upward with upServVel to start
			// the serve.
			if (gS2.tapped) {
				gS2.r.isKinematic = false;
				gS2.r.velocity = gS2.upServVel;
				gS2.tapInstrPanel.SetActive(false);
			}
			
			// Returns whether or not a tap was seen, so scoring, AI and the camera pass below wait
			// until the serve has been tossed.
			return;
		}
		
		// Tracks mouse hold state and the press-down point on GameScript2 for other code to read.
		if (Input.mousePresent) {
			if (Input.GetMouseButton(0)) {
				gS2.mousePressed = true;
			}
			if (Input.GetMouseButtonDown(0)) {
				gS2.pressDownPoint = Input.mousePosition;
			}
			if (Input.GetMouseButtonUp(0)) {
				gS2.mousePressed = false;
			}
		}
		
		if (gS2.serv) {
			// During a serve, once the ball's lowest point falls to the table top plus the ball's
			// half-height, the serve is re-prepared.
			if (gS2.ballMR.bounds.min.y <= (gS2.tableBounds.max.y + gS2.ballBounds.extents.y)) {
				gS2.prepareServ();
			}
		}
		
		bool pointScored = false;
		
		// On a net hit, +Z points toward the opponent (see the net-side test further down).
		// Whether the ball rebounds back toward its hitter decides the outcome.
		if (gS2.netHit) {
			if (gS2.servShot) {
				// On a serve the player hit, a ball bouncing back (z < 0) gives the opponent the
				// point; a ball carrying on is a let, the serve is redone and the frame ends.
				if (!gS2.opponentPlayed) {
					if (gS2.r.velocity.z < 0) {
						gS2.opponentScore += 1;
						pointScored = true;
						gS2.playerScoreUp = false;
					} else {
						gS2.let = true;
						gS2.prepareServ();
						return;
					}
				} else {
					if (gS2.r.velocity.z > 0) {
						gS2.playerScore += 1;
						pointScored = true;
						gS2.playerScoreUp = true;
					} else {
						gS2.let = true;
						gS2.prepareServ();
						return;
					}
				}
			} else {
				// In a rally a net hit only scores when the ball rebounds toward its hitter; a
				// ball still moving forward plays on.
				if (gS2.opponentPlayed) {
					if (gS2.r.velocity.z > 0) {
						gS2.playerScore += 1;
						pointScored = true;
						gS2.playerScoreUp = true;
					}
				} else {
					if (gS2.r.velocity.z < 0) {
						gS2.opponentScore += 1;
						pointScored = true;
						gS2.playerScoreUp = false;
					}
				}
			}
		}
		
		// The ball's centre dropping below the table's underside means the ball is out and
		// somebody scores.
		if (gS2.ballMR.bounds.center.y < gS2.tableBounds.min.y) {
			if (gS2.opponentPlayed) {
				// After an opponent shot, the opponent scores only if the ball last bounced on the
				// player's side (the player failed to return it); otherwise the opponent's shot
				// missed and the player scores.
				if (gS2.bounced && gS2.bounceSide == GameScript2.BounceSide.PLAYER) {
					gS2.opponentScore += 1;
					pointScored = true;
					gS2.playerScoreUp = false;
				} else {
					gS2.playerScore += 1;
					pointScored = true;
					gS2.playerScoreUp = true;
				}
			} else {
				// Mirror rule after a player shot: a bounce on the opponent's side means the
				// opponent failed to return it.
				if (gS2.bounced && gS2.bounceSide == GameScript2.BounceSide.OPPONENT) {
					gS2.playerScore += 1;
					pointScored = true;
					gS2.playerScoreUp = true;
				} else {
					gS2.opponentScore += 1;
					pointScored = true;
					gS2.playerScoreUp = false;
				}
			}
		}
		
		// In training the scores above still change, but the ball isn't stopped, nothing is shown
		// and play continues.
		if (pointScored && GameScript2.GAMESTATE != GameScript2.GAMESTATE_TRAINING) {
			gS2.r.velocity = Vector3.zero;
			gS2.r.isKinematic = true;
			
			// In multiplayer the second-screen highlights are mirrored, because that screen shows
			// player 2's view, where "player" is the opponent.
			if (gS2.playerScoreUp) {
				gS2.plScoreHighlight.SetActive(true);
				gS2.opScoreHighlight.SetActive(false);
				if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER) {
					gS2.plScoreHighlight2.SetActive(false);
					gS2.opScoreHighlight2.SetActive(true);
				}
			} else {
				gS2.plScoreHighlight.SetActive(false);
				gS2.opScoreHighlight.SetActive(true);
				if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER) {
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
			
			// The second screen swaps the numbers so each side sees its own score in the player
			// slot.
			if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER) {
				gS2.playerScoreText2.text = gS2.opponentScore.ToString();
				gS2.opponentScoreText2.text = gS2.playerScore.ToString();
				
				gS2.scoreup2_plScrText2.text = gS2.playerScoreText2.text;
				gS2.scoreup2_opScrText2.text = gS2.opponentScoreText2.text;
			}
			
			// The game ends at 11 or more with at least a 2-point lead: 11–9 ends it, 11–10
			// continues, 12–10 ends it.
			if (gS2.playerScore >= 11 || gS2.opponentScore >= 11) {
				if (Mathf.Abs(gS2.playerScore - gS2.opponentScore) >= 2) {
					if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_SINGLEPLAYER) {
						gS2.showGameOver();
					} else if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_CHAMPIONSHIP) {
						gS2.chmpScript.processGameWin();
					} else {
						gS2.showGameOver();
					}
					return;
				}
			}
			
			// Claps after a player point, or after any point in multiplayer. Range(0, 800) yields
			// 0–799, so % 2 picks clip 0 or 1 and clapSounds needs at least two entries.
			if (gS2.playerScoreUp || GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER) {
				gS2.audioSourceClap.PlayOneShot(gS2.clapSounds[UnityEngine.Random.Range(0, 800) % 2]);	
			}
			
			// Ends the frame after a point with the ball frozen; the previous-position bookkeeping
			// at the end is skipped.
			return;
		}
		
		// Strike detection needs prevPlPadColPos from the end of the last frame, so the swept test
		// covers the paddle's whole path since then.
		if (!gS2.striked) {
			gS2.interimCollision_plPaddle();
			if (gS2.interimCollision(gS2.plPadCol.transform.position, gS2.prevPlPadColPos, gS2.plPadColExts)) {
				gS2.striked = true;
			}
		}
		
		// A strike while the opponent is serving ends the serve phase; the paddle's forward vector
		// is kept as the hit direction.
		if (gS2.striked) {
			if (!gS2.playerServ) {
				gS2.servShot = false;
			}
			
			gS2.plPadHitDirVec = gS2.playerPaddleG.transform.forward;
		}
		
		bool servReleased = false;
		
		// In multiplayer, a serve release must land on the server's half: the player uses the
		// bottom half (Unity screen y starts at the bottom), the second player the top. In other
		// modes any release counts.
		if (gS2.serv) {
			if (Input.GetMouseButtonUp(0)) {
				if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER) {
					if (gS2.playerServ) {
						if (Input.mousePosition.y < Screen.height / 2.0f) {
							servReleased = true;
						}
					} else {
						if (Input.mousePosition.y >= Screen.height / 2.0f) {
							servReleased = true;
						}
					}
				} else {
					servReleased = true;
				}
			}
			
			// Only the first touch's phase is checked here.
			if (Input.touchCount > 0) {
				if (Input.touches[0].phase == TouchPhase.Canceled || Input.touches[0].phase == TouchPhase.Ended) {
					if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER) {
						if (gS2.playerServ) {
							if (Input.mousePosition.y < Screen.height / 2.0f) {
								servReleased = true;
							}
						} else {
							if (Input.mousePosition.y >= Screen.height / 2.0f) {
								servReleased = true;
							}
						}
					} else {
						servReleased = true;
					}
				}
			}
			
			// The player's serve fires only after the toss tap and a release.
			if (servReleased && gS2.serv && gS2.tapped && gS2.playerServ) {
				gS2.doServ();
			}
		}
		
		// While the player is still serving, AI, energy sliders, strike handling and position
		// saving are all skipped.
		if (gS2.serv && gS2.playerServ) {
			return;
		}
		
		// The AI drives the enemy paddle in every state except multiplayer and training; the
		// visible enemy paddle is then snapped to the moved one.
		if (GameScript2.GAMESTATE != GameScript2.GAMESTATE_MULTIPLAYER
		    && GameScript2.GAMESTATE != GameScript2.GAMESTATE_TRAINING) {
			gS2.enemyPaddleGWrap.aiMove(gS2.xAccel, gS2.r.velocity, gS2.r.transform.position, gS2.opponentPlayed,
			                          gS2.initEnemyPadPos);
			
			gS2.enemyPaddle.transform.position = gS2.enemyPaddleG.transform.position;
		} else {
			if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_MULTIPLAYER) {
				gS2.splitScreenScript.processPlayer2Side();
			}
		}
		
		// Energy sliders refresh every rally frame once serving by the player is done.
		gS2.setOpEnergySlider();
		gS2.setPlEnergySlider();
		
		// Ball past the net, on the opponent's side.
		if (gS2.ballMR.bounds.center.z > gS2.netBounds.center.z) {
			gS2.strikeAvailable = true;
			
			// The enemy strike is registered at most once per frame, and only after the ball
			// bounced on the opponent's side or during a serve.
			if (!gS2.enPadStrike && gS2.interimCollision_enPaddle()) {
				if ((gS2.bounced && gS2.bounceSide == GameScript2.BounceSide.OPPONENT) || gS2.serv) {
					gS2.enPadStrike = true;
				}
			}
			
			if (gS2.enPadStrike && !gS2.serv) {
				
				// An opponent strike on the player's serve ends the serve phase, so the AI return
				// below always runs in that case.
				if (gS2.playerServ) {
					gS2.servShot = false;
				}
				
				if (GameScript2.GAMESTATE != GameScript2.GAMESTATE_MULTIPLAYER) {
					if (!gS2.servShot || gS2.playerServ) {
						gS2.enemyPaddleGWrap.aiBallHit(gS2.playerPaddleGWrap.gameObject.transform.position);
					}
				}
				
				if (gS2.servShot && gS2.playerServ) {
					gS2.servShot = false;
				}
				
				// Aims the camera at the predicted bounce peak, 0.7 closer on Z. initBallPos is
				// stored as the start of the camera interpolation, and opponentPlayed marks who
				// hit last for the scoring rules.
				if (gS2.ballMR.bounds.center.z > gS2.netBounds.center.z) {
					gS2.targetCamPos = gS2.cam.transform.position;
					
					gS2.peakBounDist = gS2.getPeakBounceDist();
					
					gS2.targetCamPos.x = gS2.r.transform.position.x + gS2.peakBounDist.x;
					
					gS2.targetCamPos.z = gS2.r.transform.position.z + gS2.peakBounDist.z - 0.7f;
					
					gS2.initBallPos = gS2.r.transform.position;
					
					gS2.opponentPlayed = true;
				}
			} else if (gS2.serv && !gS2.playerServ) {
				if (GameScript2.GAMESTATE != GameScript2.GAMESTATE_MULTIPLAYER) {
					if (!gS2.tapped) {
						gS2.tapped = true;
						gS2.r.isKinematic = false;
						gS2.r.velocity = gS2.upServVel;
						gS2.tapInstrPanel.SetActive(false);
					} else
					if (gS2.r.velocity.y < 0) {
						if (gS2.r.transform.position.y <= (gS2.tableBounds.max.y + gS2.ballBounds.extents.y * 15.0f)) {
							gS2.doServ();
						}
					}
				} else {
					if (servReleased) {
						gS2.doServ();
					}
				}
			}
			
			gS2.start = false;
			
		} else if (gS2.bounced && gS2.striked && gS2.bounceSide == GameScript2.BounceSide.PLAYER) {
			if (gS2.servShot && !gS2.playerServ) {
				gS2.servShot = false;
			}
			
			// After the line above this condition reduces to "not serving, or the opponent
			// served", so the player's own serve never triggers a return here.
			if (!gS2.servShot || (gS2.servShot && !gS2.playerServ)) {
				gS2.strikeAvailable = true;
				
				// The ball's new velocity comes from the player paddle's spin. The bounce and
				// last-hitter flags are reset for the opponent's turn, and the camera target is
				// moved to the predicted peak.
				gS2.strikeVel = gS2.getStrikeVel(gS2.playerPaddleGWrap.spinVal, false);
				
				gS2.r.velocity = gS2.strikeVel;
				
				gS2.autoPlay(false, true, true);
				
				gS2.bounced = false;
				
				gS2.opponentPlayed = false;
				
				gS2.targetCamPos = gS2.r.transform.position + gS2.getPeakBounceDist();
				
				gS2.testSphere.transform.position = gS2.targetCamPos;
			}
		}
		
		// Saves this frame's positions; the next frame's swept strike tests rely on them.
		gS2.prevEnPadPos = gS2.enemyPaddle.transform.position;
		
		gS2.prevBallPos = gS2.r.transform.position;
		
		gS2.prevPlPadColPos = gS2.plPadCol.transform.position;
		
		// Runs the camera follow again with the end-of-frame collider position, so the camera
		// eases toward its target twice per rally frame.
		gS2.tDirVecTabMidToPlPad = (gS2.plPadCol.transform.position - gS2.tableFarMid).normalized;
		
		gS2.tempCamPos = gS2.plPadCol.transform.position + gS2.tDirVecTabMidToPlPad * gS2.camDistFrmPlPad;
		
		gS2.camHeightOffsetVec.Set(0.0f, gS2.camHeightABovePad
		                           - (gS2.tempCamPos.y - gS2.plPadCol.transform.position.y), 0.0f);
		
		gS2.cam.transform.position = Vector3.Lerp(gS2.cam.transform.position,
		                                          gS2.tempCamPos + gS2.camHeightOffsetVec, Time.deltaTime* 7.0f);
		
		gS2.cam.transform.LookAt(gS2.tableFarMid);
		
		gS2.tempCamPos = gS2.cam.transform.position;
		
		// The blend factor is the ball's Z travel from initBallPos divided by the target's Z
		// distance from it, e.g. start 0, ball 1, target 2 gives t = 0.5. Lerp clamps t at 1.
		gS2.tempCamPos.x = Mathf.Lerp(gS2.tempCamPos.x, gS2.targetCamPos.x, Mathf.Abs(gS2.initBallPos.z
		                                                                             - gS2.r.transform.position.z)/
		                              Mathf.Abs(gS2.initBallPos.z
		                                        - gS2.targetCamPos.z));
		
		gS2.tempCamPos.z = Mathf.Lerp(gS2.tempCamPos.z, gS2.targetCamPos.z, Mathf.Abs(gS2.initBallPos.z
		                                                                             - gS2.r.transform.position.z)/
		                              Mathf.Abs(gS2.initBallPos.z
		                                        - gS2.targetCamPos.z));
		
		// Points from the camera toward the target, scaled by playerSpeed × deltaTime.
		gS2.tempCamVel = (gS2.targetCamPos - gS2.cam.transform.position).normalized * gS2.playerSpeed * Time.deltaTime;
		
		gS2.enemyPaddle.transform.position = gS2.enemyPaddleG.transform.position;
		
		// Both strike flags are per-frame and are cleared so the next frame detects strikes
		// afresh.
		gS2.striked = false;
		
		gS2.enPadStrike = false;
	}

	/// <summary>
	/// Puts the shadow under the ball's X/Z: at table height while that point lies within the
	/// table's X/Z bounds, otherwise at ground height.
	/// </summary>
	public void setBallShadow()
	{
		if (MyGameScripts.isInsideBounds(gS2.tableBounds.min.x, gS2.tableBounds.max.x, gS2.tableBounds.min.z,
		                                 gS2.tableBounds.max.z, gS2.transform.position.x, gS2.transform.position.z)) {
			tShadowPlanePos.x = gS2.transform.position.x;
			tShadowPlanePos.y = gS2.shadowPlaneTableY;
			tShadowPlanePos.z = gS2.transform.position.z;
		} else {
			tShadowPlanePos.x = gS2.transform.position.x;
			tShadowPlanePos.y = gS2.shadowPlaneGroundY;
			tShadowPlanePos.z = gS2.transform.position.z;
		}
		gS2.shadowPlane.transform.position = tShadowPlanePos;
	}
}
