/*
 * Runs a table tennis match from the ball's own object. Start reads the persisted game type into
 * the static GAMESTATE, builds audio sources, the AI and paddle wrappers, and the mode controller,
 * then sets up the first serve. After that, each Update hands the frame to the split-screen,
 * quick-game or championship controller unless the game is paused, training, or showing a score
 * animation. Ball motion comes from getBallVels, a closed-form projectile solver that getServeVel,
 * getStrikeVel and autoPlay all call. Collision callbacks record bounces and strikes, prepareServ
 * resets positions and rotates the server, and the panel handlers manage pause, game-over text,
 * ads and scene reloads.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Sits on the ball: Start takes its Rigidbody, MeshRenderer bounds and starting position as the
/// ball's physics body, size and serve spot.
/// </summary>
public class GameScript2 : MonoBehaviour
{
	[HideInInspector]
	public enum BounceSide {
		NONE, PLAYER, OPPONENT
	}

	#region all vars
	#region public vars

	/// <summary>
	/// Holds one of the GAMESTATE_ constants below, stored as a float and compared against the int
	/// values. Because it is static it outlives a scene reload, but Start overwrites it from the
	/// persisted data every time.
	/// </summary>
	[HideInInspector] public static float GAMESTATE;
	[HideInInspector] public const int GAMESTATE_SINGLEPLAYER = 1, GAMESTATE_MULTIPLAYER = 2, GAMESTATE_MAINMENU = 3, GAMESTATE_CHAMPIONSHIP = 4, GAMESTATE_TRAINING = 5;
	/// <summary>
	/// Positive gravity magnitude, for example 9.81 when Physics.gravity.y is -9.81. A static
	/// initializer runs once, so later changes to Physics.gravity are not picked up here.
	/// </summary>
	[HideInInspector] public static float GRAV_ACCEL = Physics.gravity.y * -1f;

	[HideInInspector] public Rigidbody r;
	public float
		aiSpeedEasy = 1f, aiSpeedMedium = 2f, aiSpeedHard = 3f, retreatSpeed = 5f;
	public GameObject paddleHand, enemyPaddle, net, table, netTopEdge, playerPaddleG, enemyPaddleG, testSphere;
	[HideInInspector] public Bounds netBounds, tableBounds, ballBounds, netTopEdgeBounds;

	/// <summary>
	/// netHeight is how far the net's top edge sits above the table top, for example 0.91 - 0.76 =
	/// 0.15. tabletop is the table's top y.
	/// </summary>
	[HideInInspector] public float netHeight, tabletop;
	/// <summary>
	/// Points in the current game. gameNumberAnimEnd and matchWonAnimEnd both clear them, and
	/// showGameOver compares them.
	/// </summary>
	[HideInInspector]
	public float playerScore, opponentScore;
	/// <summary>
	/// Cleared only in Start and in matchWonAnimEnd, unlike the pair above.
	/// </summary>
	[HideInInspector]
	public float playerScoreGame, opponentScoreGame; //points

	[HideInInspector] public MeshRenderer ballMR;

	/// <summary>
	/// serv stays true from prepareServ until doServ launches the ball. The *Pending flags let
	/// scoreUpAnimEnd chain the next panel once the score animation finishes.
	/// </summary>
	[HideInInspector]
	public bool bounced, scoreUpAnimPlaying, gameNumberAnimPlaying, matchWonAnimPlaying, playerServ, serv, scoreUpAnimPlaying2, gameNumberAnimPending, matchWonAnimPending;
	/// <summary>
	/// Serves taken in the current rotation. prepareServ increments it and hands the serve over
	/// once it passes 2.
	/// </summary>
	[HideInInspector]
	public int servCount;
	/// <summary>
	/// reachRadX and reachRadY are copied into both the AIScript and the enemy PaddleWrapper in
	/// Start.
	/// </summary>
	public float playerSpeed, reachRadX, reachRadY;
	private int gameOverHash = Animator.StringToHash("gameOver");
	/// <summary>
	/// ballSpawnPoint is the ball's position at Start and is where the player serves from. The
	/// opponent's serve spot is mirrored from it in prepareServ.
	/// </summary>
	private Vector3 ballSpawnPoint = Vector3.zero, initPlayerPadPos = Vector3.zero;
	[HideInInspector] public Vector3 initEnemyPadPos = Vector3.zero;
	private Vector3 initCamPos = Vector3.zero;
	private Quaternion initCamRot;
	/// <summary>
	/// tableFarMid is the centre of the far edge of the table top, and the camera looks at it on
	/// every serve reset. camHeightOffsetVec holds only the camera's height above the player paddle
	/// collider.
	/// </summary>
	[HideInInspector] public Vector3 plPadColExts, tableFarMid,
										tDirVecTabMidToPlPad, camHeightOffsetVec;
	/// <summary>
	/// gameNumberAnimEnd reads its parity to choose the server: odd rounds give the player the
	/// serve.
	/// </summary>
	[HideInInspector] public int round = 1;
	[HideInInspector] public Vector2 screenMid = Vector2.zero;

	public GameObject plPadCol;
	public PhysicMaterial ballPhysic, tablePhysic;
	public Camera cam;

	#endregion

	#region private vars
	private LList<float> pows, powsTouch;

	private MeshRenderer playerMR, opponentMR, playerPadColMR, enemyPaddleMR;
	[HideInInspector] public PaddleWrapper playerPaddleGWrap;
	/// <summary>
	/// The time scale restored after a pause, or before leaving the game-over panel.
	/// </summary>
	private float defaultTimeScale = 1;
	private Vector2 touchPos = Vector2.zero, touchInit = Vector2.zero, touchDelta = Vector2.zero;
	private Vector3 mouseInit = Vector3.zero, mousePrev = new Vector3(-1f, -1f, -1f), mousePos = Vector3.zero, mouseDelta = Vector3.zero;
	private int dir = 1, clickComplete = -1;
	[HideInInspector] public Vector3 strikeVel = Vector3.zero;
	private int touchComplete = -1;
	private Vector2 tUpdateVec = Vector2.zero;
	private float minVertVel;
	[HideInInspector]
	public float minDistFromNet,maxDistFromNet,minHeightAtNet;
	private float dpi;

	[HideInInspector] public bool start;
	private AIScript ai;
	private PaddleAnimScript paddleAnimScr;
	private Plane swipeTrailPlane = new Plane();
	private Vector3 tf = Vector3.zero;
	private Vector3 camPos = Vector3.zero;
	private float padHandHeight;
	private Vector3 initPadPos = new Vector3(-1f, -1f, -1f);
	[HideInInspector] public Vector3 targetCamPos = Vector3.zero;
	[HideInInspector]
	public Vector3 tempCamPos = Vector3.zero, initBallPos = Vector3.zero;
	private Vector3 lookVec = Vector3.zero;
	[HideInInspector]
	public Vector3 prevBallPos = Vector3.zero, peakBounDist = Vector3.zero;

	private bool gameOver, AIVelCalced;
	[HideInInspector] public BounceSide bounceSide;
	[HideInInspector] public bool enPadStrike;
	private Vector3 screenPoint;
	private float mouseDownTime, swipeDur;
	private Ray swipeTrailRay;
	private int lerpDrawPoint, nodeIter;
	private bool lerped;
	private float timeAtInit;
	/// <summary>
	/// Quadratic coefficients written by getBallVels. B is always 0 there.
	/// </summary>
	private float A, B, C;
	private Vector2 dFromNet;
	private Vector3 tVelVec = Vector3.zero;
	[HideInInspector] public Vector3 tempCamVel = Vector3.zero;
	private Vector3 zOffsetVec = new Vector3(0f, 0f, -0.7f);
	private Vector3 subtractVec = Vector3.zero, tpVec = Vector3.zero;

	/// <summary>
	/// Second-player versions of the game-over messages, shown on the split-screen panel.
	/// showGameOver pairs each one with its first-player counterpart.
	/// </summary>
	[HideInInspector] public string gameOverMessage_youRektOpp2, gameOverMessage_oppRektYou2, gameOverMessage_youPwnOpp2, gameOverMessage_oppPwnYou2, gameOverMessage_youDefeatOpp2, gameOverMessage_oppDefeatYou2;

	public Text playerScoreText, opponentScoreText, scoreup_plScrText, scoreup_oppScrtext, gameWonLoseText, matchWonLostText,
		playerScoreText2, opponentScoreText2, playerScoreGameText2, opponentScoreGameText2, scoreup2_plScrText2, scoreup2_opScrText2,
		playerNameText, opponentNameText, playerNameText2, opponentNameText2;
	public Text playerScoreGameText; public Text opponentScoreGameText;
	public GameObject  tapInstrPanel, tapInstrPanel2;
	public Text  tapInstrTextMove, tapInstrTextServe, tapInstrTextMove2, tapInstrTextServe2;
	public Text tapInstrPanelText;

	public const string YOU = "You ";
	public const string OPPONENT = "Opponent ";
	public const string stringGameWon = "Game Won!";
	public const string stringGameLost = "Game Lost!";
	public const string stringMatchWon = "Match Won!";
	public const string stringMatchLost = "Match Lost!";
	[HideInInspector] public string gameOverMessage_youRektOpp = "You rekt your opponent!";
	[HideInInspector] public string gameOverMessage_oppRektYou = "You got rekt by your opponent.";
	[HideInInspector] public string gameOverMessage_youPwnOpp = "You pwned your opponent!";
	[HideInInspector] public string gameOverMessage_oppPwnYou = "You got pwned by your opponent.";
	[HideInInspector] public string gameOverMessage_youDefeatOpp = "You defeated your opponent.";
	[HideInInspector] public string gameOverMessage_oppDefeatYou = "You got defeated by your opponent.";
	[HideInInspector] public string gameOverMessage_closeMatch = " Close Match!";
	[HideInInspector] public string gameOverMessage_itWasClose = " It was close.";

	private Vector3 tVec = Vector3.zero;
	private const string tagTable = "Table";
	private const string nameGround = "Ground", nameNetPart = "Net Part", nameEnemyPaddleCollider = "EnemyPaddleCollider", stringVictory = "VICTORY!", stringDefeat = "DEFEAT!", stringPlayerWin = "PlayerWin", stringPlayerLose = "PlayerDefeat", stringMultplMode = "multiplMode", stringQuickGMode = "quickGMode";
	private string stringTapAndHLeft = "Tap and hold left half", stringTapAndHRight = "Tap and hold right half";
	private const string stringServInstr = "Hold and then tap to serve", stringMoveInstr = "Touch to move paddle";
	private float EXTRA_HEIGHT;
	private const float HEIGHT_MARGIN = 0.3f;
	/// <summary>
	/// Fraction of energy kept through a bounce in getPeakBounceDist. Post-bounce vertical speed is
	/// scaled by sqrt(0.77) ≈ 0.877.
	/// </summary>
	private const float BOUNCE = 0.77f;
	private const float SWIPE_DUR_MIN = 0.09f;
	/// <summary>
	/// Off-screen parking spot for the pause panels once play resumes.
	/// </summary>
	private Vector3 panelAwayPos = new Vector3(-10000f, -10000f);
	private Vector3 paddleDummyPos = Vector3.zero;
	private Vector3 ballDummyPos = Vector3.zero;
	private Vector3 padExt = Vector3.zero, tPos_interimcol=Vector3.zero, tPos_interimcol2=Vector3.zero;
	private const string SCOREUPIDLEANIMNAME = "Scoreup_init";
	private Vector3 peakBouncePoint = Vector3.zero, pBounceDist = Vector3.zero;
	private Vector3 bVel = Vector3.zero;
	private Vector2 XZ = Vector2.zero;
	private Vector3 ballBoundsMin = Vector3.zero, ballBoundsMax = Vector3.zero;
	private Vector2 randPoint = Vector2.zero;
	/// <summary>
	/// Sideways (x) acceleration standing in for spin. FixedUpdate adds it to the ball's velocity
	/// every physics step, getStrikeVel sets it to 5 × spin, and prepareServ clears it.
	/// </summary>
	[HideInInspector]
	public float xAccel;
	private Vector3 sVel = Vector3.zero;
	private Vector3 retServeVel = Vector3.zero;
	private Vector3 tVel_getservevel = Vector3.zero,
					tVel_getservevel2 = Vector3.zero,
					firstPitchPoint = Vector3.zero,
					tServeBallPos = Vector3.zero;
	/// <summary>
	/// Set in Start to 2g/5 upward, for example 3.924 when g = 9.81.
	/// </summary>
	[HideInInspector]
	public Vector3 upServVel;
	/// <summary>
	/// let makes prepareServ skip the serve rotation once. servShot, set in doServ, makes
	/// getPeakBounceDist predict a two-bounce serve path.
	/// </summary>
	[HideInInspector]
	public bool tapped, servShot, let;
	/// <summary>
	/// maxBounceHeight is the apex height above the table top that OnCollisionExit predicts from
	/// the exit velocity.
	/// </summary>
	private float tt1, tt2, maxBounceHeight;
	private Vector3 playerPadGPos;
	private bool logged;
	/// <summary>
	/// Games started this session outside training, plus one per finished championship match. Every
	/// third one can bring up the share/rate panel.
	/// </summary>
	[HideInInspector] public static int gameCount = 0;

	#region bunch of components
	public Canvas canvasScreenSpace;
	[HideInInspector] public SplitScreenMPlayer splitScreenScript;
	private BoxCollider plPadColCollider;
	/// <summary>
	/// Straight-line distance and height from the camera to the player paddle collider, measured
	/// once in Start.
	/// </summary>
	[HideInInspector] public float camDistFrmPlPad;
	[HideInInspector] public float camHeightABovePad;
	private float initPadRotY; //angle from z when pad is in normal newtral position

	[HideInInspector] public QuickGameScript qGS;
	public Button[] oppCountryButs;
	public Image[] lockImages;
	public Button leftMoveBut, rightMoveBut, rightShotBut, leftShotBut,
					plFlagButton, opFlagButton, startButton, highlightButton;
	[HideInInspector] public ChampionshipData chmpData;
	[HideInInspector] public ChampionshipScript chmpScript;
	public Text gameNumPanelGameNumText;

	[HideInInspector] public bool netHit;
	public Image plFlagImageSmall, opFlagImageSmall, plFlagImageMedium, opFlagImageMedium;
	public Image plFlagImageSmall2, opFlagImageSmall2, plFlagImageMedium2, opFlagImageMedium2;

	public Image opEnerSliderOutline, opEnerSliderFill, plEnerSliderOutline, plEnerSliderFill;
	private Vector3 enerSliderWorldSize;

	public AudioClip[] paddleHitSounds, tableHitSounds, clapSounds;
	public AudioClip clapSoundFinal, buttonSound;
	private AudioSource audioSourcePlPaddle, audioSourceOpPaddle, audioSourceTable, audioSourceGround, audioSourceButtonSound;
	[HideInInspector] public AudioSource audioSourceClap;

	public Button pauseButton, pauseButton2;
	public GameObject pausePanelObject, pausePanelObject2;
	public GameObject plServHighlight, opServHighlight, plServHighlight2, opServHighlight2;
	public GameObject plScoreHighlight, opScoreHighlight, plScoreHighlight2, opScoreHighlight2;
	public GameObject resumeButton, resumeButton2;
	private RectTransform pausePanelRectTransform, pausePanel2RectTransform;
	private bool pausedByPlayer;
	[HideInInspector] public bool playerScoreUp;
	public Text gameOverTitle1, gameOverTitle2, gameOverText1, gameOverText2;
	private bool paused;

	public Toggle sharePanelNeverShowToggle;
	public Toggle soundToggle;
	public Toggle soundToggle2;
	public Sprite soundOnSprite, soundOffSprite;
	public Image soundImage, soundImage2;

	public GameObject shadowPlane, ground;
	public float shadowPlaneTableY, shadowPlaneGroundY;
	public GameObject
		championshipOppCountryPanael,   sharePanel,  gameCountPanel,         matchWonPanel,      gameWonPanel,
		gameEndMessagePanelQG,          gameEndMessagePanelQG2,              scoreUpPanel,       scoreUpPanel2,
		serviceChangePanel,             serviceChangePanel2, scorePanelObj,                      leftMoveButObj,
		rightMoveButObj,                leftShotButObj,      rightShotButObj, energyBarLeftObj,  energyBarRightObj;
	public GameObject trainingWelcomePanel, trainingPaddleMovementPanel,			  trainingPadMoveInstrPanel, trainingPadMoveGJobPanel,
		trainingShotDirectionPanel,     trainingShotDirInstrPanel,						  trainingShotDirGJobPanel,
		trainingMoveAndShotDirPanel,    trainingMovAndShotDirInstrPanel,				  trainingMoveAndShotDirGJobPanel,
		trainingServingPanel,			trainingServingInstrPanel,						  trainingServingGJobPanel,
		trainingAddingSpinPanel,		trainingAddingSpinInstrPanel,					  trainingAddingSpinGJobPanel,
		trainingEnergyPanel,
		trainingAllToPracticePanel,
		trainingDummyInstrPanel;
	public GameObject trainingNicePanel, trainingNicePanelDummy;
	public Text trainingNicePanelText;
	public GameObject tapPanel, canvas2;

	public Sprite leftMoveSprite, rightMoveSprite, leftShotSprite, rightShotSprite;

	[HideInInspector] public TrainingScreenScript trainingScript;
	private FPSScript fpsScript;
	public ScorePanelAnimScript scoreUpAnimScript, servChangeAnimScript, gameWonLostAnimScript,
								gameNumberPanelAnimScript, matchWonPanelAnimScript,
								scoreUp2AnimScript, servChange2AnimScript;
	public StretchedPanelAnimScript gameOverPanelAnimScript, gameOverPanelAnimScript2, sharePanelAnimScript, chmpOpCountryPanelAnimScript;

	/// <summary>
	/// The ball's x minus the player paddle's x at Start.
	/// </summary>
	[HideInInspector] public float ballServeXOffsetFrmPlPad;
	public int difficulty = 1;

	public GameObject leg1, leg2, leg3, leg4;
	public Texture[] tableTextures, groundTextures;

	[HideInInspector]
	public AdLoadScript adLoadScript;
	public GameObject championshipFinalMessage;
	public StretchedPanelAnimScript championshipFinalMessageAnim;

	public Sprite leftMoveButClickSprite, rightMoveButClickSprite, leftShotButClickSprite, rightShotButClickSprite;

	[HideInInspector]
	public bool strikeAvailable = true;

	[HideInInspector]
	public GameObject GAPersistObject;
	[HideInInspector]
	public GoogleAnalyticsV3 analyticsV3;
	#endregion

	#endregion
	#endregion
	/// <summary>
	/// The object is activated before its renderer is enabled; deactivateLeg reverses the order.
	/// </summary>
	public void activateLeg(GameObject leg)
	{
		leg.SetActive (true);
		leg.GetComponent<MeshRenderer> ().enabled = true;
	}

	public void deactivateLeg(GameObject leg)
	{
		leg.GetComponent<MeshRenderer> ().enabled = false;
		leg.SetActive (false);
	}

	#region Start
	// Use this for initialization
	void Start()
	{
		// Components are looked up on the ball's own object. Other handlers check adLoadScript for
		// null before using it.
		adLoadScript = GetComponent<AdLoadScript> ();

		// With no persisted data yet, a default is created and marked multiplayer, so GAMESTATE
		// below resolves to multiplayer.
		if (ChampionshipData.persistData == null) {
			ChampionshipData.persistData = new ChampionshipData.PersistData (20);
			ChampionshipData.persistData.gameType = GAMESTATE_MULTIPLAYER;
		}

		// Every mode branch in Start and Update reads this value.
		GAMESTATE = ChampionshipData.persistData.gameType;

		// Needs an object tagged this way that carries AnalyticsScript, because every analytics
		// call in the class goes through analyticsV3.
		GAPersistObject = GameObject.FindGameObjectWithTag ("GAPersitObject");
		analyticsV3 = GAPersistObject.GetComponent<AnalyticsScript> ().analyticsV3;

		if (GAMESTATE == GAMESTATE_TRAINING) {
			analyticsV3.LogScreen ("Training");
		}
		if (GAMESTATE == GAMESTATE_SINGLEPLAYER) {
			analyticsV3.LogScreen ("SinglePlayer");
		}
		if (GAMESTATE == GAMESTATE_CHAMPIONSHIP) {
			analyticsV3.LogScreen ("Championship");
		}
		if (GAMESTATE == GAMESTATE_MULTIPLAYER) {
			analyticsV3.LogScreen ("Multiplayer");
		}

		#region Select random background and ground textures
		// One of four table, leg and ground looks is picked at random outside training, each with
		// a 25% range. For example, rnd = 60 falls in the third band and gives leg3 with textures
		// [2]. The texture arrays need at least four entries, and training keeps whatever the
		// scene already has.
		if (GAMESTATE != GAMESTATE_TRAINING) {
			float rnd = UnityEngine.Random.Range (0f, 100f);
			if (rnd <= 25) {
				activateLeg (leg1);
				deactivateLeg (leg2);
				deactivateLeg (leg3);
				deactivateLeg (leg4);

				ground.GetComponent<MeshRenderer> ().material.mainTexture = groundTextures [0];
				table.GetComponent<MeshRenderer> ().material.mainTexture = tableTextures [0];
			} else if (rnd <= 50) {
				deactivateLeg (leg1);
				activateLeg (leg2);
				deactivateLeg (leg3);
				deactivateLeg (leg4);

				ground.GetComponent<MeshRenderer> ().material.mainTexture = groundTextures [1];
				table.GetComponent<MeshRenderer> ().material.mainTexture = tableTextures [1];
			} else if (rnd <= 75) {
				deactivateLeg (leg1);
				deactivateLeg (leg2);
				activateLeg (leg3);
				deactivateLeg (leg4);

				ground.GetComponent<MeshRenderer> ().material.mainTexture = groundTextures [2];
				table.GetComponent<MeshRenderer> ().material.mainTexture = tableTextures [2];
			} else {
				deactivateLeg (leg1);
				deactivateLeg (leg2);
				deactivateLeg (leg3);
				activateLeg (leg4);

				ground.GetComponent<MeshRenderer> ().material.mainTexture = groundTextures [3];
				table.GetComponent<MeshRenderer> ().material.mainTexture = tableTextures [3];
			}
		}
		#endregion

		fpsScript = GetComponent<FPSScript> ();
		trainingScript = GetComponent<TrainingScreenScript> ();

		pausePanelRectTransform = pausePanelObject.GetComponent<RectTransform> ();
		pausePanel2RectTransform = pausePanelObject2.GetComponent<RectTransform> ();

		// Measured while the ball still sits at its scene position.
		ballServeXOffsetFrmPlPad = transform.position.x - playerPaddleG.transform.position.x;

		paused = false;
		pausePanelObject.SetActive (false);
		pausePanelObject2.SetActive (false);

		// Separate sources on the camera let paddle, table, button and clap sounds overlap instead
		// of cutting each other off.
		audioSourcePlPaddle = cam.gameObject.AddComponent<AudioSource> ();
		audioSourceOpPaddle = cam.gameObject.AddComponent<AudioSource> ();
		audioSourceTable = cam.gameObject.AddComponent<AudioSource> ();
		audioSourceGround = cam.gameObject.AddComponent<AudioSource> ();
		audioSourceButtonSound = cam.gameObject.AddComponent<AudioSource> ();
		audioSourceButtonSound.clip = buttonSound;
		audioSourceButtonSound.playOnAwake = false;

		audioSourceClap = cam.gameObject.AddComponent<AudioSource> ();

		round = 1;
		upServVel = new Vector3 (0, 2 * GRAV_ACCEL / 5, 0);
		netHit = false;

		RectTransform enerSliderRectTransform = opEnerSliderFill.GetComponent<RectTransform> ();

		// World-space size of the opponent's energy slider fill, from its rect height and width
		// and the screen-space canvas.
		enerSliderWorldSize = MyGameScripts.getUIRectSizeInWorld (opEnerSliderFill.transform.position, enerSliderRectTransform.rect.height, enerSliderRectTransform.rect.width, canvasScreenSpace.GetComponent<RectTransform> (), cam);

		scoreUpAnimPlaying2 = false;

		splitScreenScript = GetComponent<SplitScreenMPlayer> ();

		gameNumberAnimPlaying = false;
		gameNumberAnimPending = false;
		matchWonAnimPending = false;
		matchWonAnimPlaying = false;

		opponentScoreGame = 0;
		playerScoreGame = 0;

		// The centre of the screen in pixels, for example (960, 540) on a 1920×1080 display.
		screenMid.x = Screen.width / 2f;
		screenMid.y = Screen.height / 2f;

		enPadStrike = false;
		bounceSide = BounceSide.NONE;
		serv = true;
		servCount = 1;
		playerServ = true;
		gameOver = false;
		ballSpawnPoint = transform.position;

		playerPadColMR = plPadCol.GetComponent<MeshRenderer>();
		enemyPaddleMR = enemyPaddle.GetComponent<MeshRenderer>();
		start = true;
		bounced = false;
		strikeAvailable = false;

		pows = new LList<float>(20);
		powsTouch = new LList<float>(20);

		dpi = Screen.dpi;

		strikeAvailable = true;

		#region bunch of initializations
		plPadColCollider = plPadCol.GetComponent<BoxCollider>();
		netTopEdgeBounds = netTopEdge.GetComponent<MeshRenderer>().bounds;
		ballMR = GetComponent<MeshRenderer>();
		ballBounds = ballMR.bounds;
		r = GetComponent<Rigidbody>();
		netBounds = net.GetComponent<MeshRenderer>().bounds;
		tableBounds = table.GetComponent<MeshRenderer>().bounds;
		// Bounds are read once here. Later moves of the table or net are not reflected in these
		// cached values.
		netHeight = netTopEdgeBounds.max.y - tableBounds.max.y;
		tabletop = tableBounds.max.y;
		Vector2 tableDimXZ = Vector2.zero;
		tableDimXZ.Set(tableBounds.extents.x * 2, tableBounds.extents.z * 2);

		// The landing band depends on the table's half-length. For a half-length of 1.37, min =
		// 0.274 and max = 1.37 - 0.685 = 0.685, so getRandDistFromNet's landing distance min + max
		// = 0.959 is 70% of the half-length.
		minDistFromNet = tableBounds.extents.z * 0.2f;
		maxDistFromNet = tableBounds.extents.z - minDistFromNet * 2.5f;
		// Clearance over the net of one ball diameter.
		minHeightAtNet = netHeight + ballBounds.extents.y * 2;
		padHandHeight = paddleHand.GetComponent<MeshRenderer>().bounds.extents.y * 2;
		opponentPlayed = false;
		// The two autoPlay calls below run with xAccel at 5. The first sets the ball's velocity,
		// but the ball is made kinematic and xAccel is zeroed right after, so they only prime tf
		// and the paddle animation.
		xAccel = 5f;
		prevBallPos = r.transform.position;

		ai = new AIScript();
		ai.aiSpeedEasy = aiSpeedEasy;
		ai.aiSpeedHard = aiSpeedHard;
		ai.aiSpeedMedium = aiSpeedMedium;
		ai.reachRadX = reachRadX;
		ai.reachRadY = reachRadY;

		paddleAnimScr = new PaddleAnimScript();

		initPlayerPadPos = playerPaddleG.transform.position;
		initEnemyPadPos = enemyPaddleG.transform.position;

		playerPaddleG.transform.position = initPlayerPadPos;
		enemyPaddleG.transform.position = initEnemyPadPos;

		playerScoreText.text = playerScore.ToString();
		opponentScoreText.text = opponentScore.ToString();

		autoPlay(true, false, false);
		autoPlay(false, true, true);

		scoreUpAnimPlaying = false;
		r.isKinematic = true;
		xAccel = 0;

		// Points on the table surface a quarter of the way in along x and z from each player's
		// end: the centre of each server's near quarter.
		servLandPointPlayerSide = new Vector3 (
			tableBounds.min.x + tableBounds.extents.x / 2,
			tableBounds.max.y + ballBounds.extents.y, 
			tableBounds.min.z + tableBounds.extents.z / 2);
		servLandPointOpponentSide = new Vector3 (
			tableBounds.max.x - tableBounds.extents.x / 2,
			tableBounds.max.y + ballBounds.extents.y,
			tableBounds.max.z - tableBounds.extents.z / 2);

		#endregion

		initCamPos = cam.transform.position;
		initCamRot = cam.transform.rotation;
		tempCamPos = initCamPos;
		tempCamVel = Vector3.zero;

		// The camera aims here in prepareServ.
		tableFarMid.Set (tableBounds.center.x, tableBounds.max.y, tableBounds.max.z);
		servCount = 1;

		plPadColExts = plPadCol.GetComponent<MeshRenderer> ().bounds.extents;

		// Camera offsets relative to the player paddle collider, taken before anything moves.
		camDistFrmPlPad = (cam.transform.position - plPadCol.transform.position).magnitude;
		camHeightABovePad = cam.transform.position.y - plPadCol.transform.position.y;

		camHeightOffsetVec.Set (0.0f, camHeightABovePad, 0.0f);

		initPadRotY = MyGameScripts.getObjRotationZ (playerPaddleG.transform);

		// Both paddle wrappers receive this script. The enemy wrapper gets the AI speeds and reach
		// copied in.
		playerPaddleGWrap = new PaddleWrapper (playerPaddleG, this, null);
		enemyPaddleGWrap = new PaddleWrapper (enemyPaddleG, this, null);

		enemyPaddleGWrap.aiSpeedEasy = aiSpeedEasy;
		enemyPaddleGWrap.aiSpeedHard = aiSpeedHard;
		enemyPaddleGWrap.aiSpeedMedium = aiSpeedMedium;
		enemyPaddleGWrap.reachRadX = reachRadX;
		enemyPaddleGWrap.reachRadY = reachRadY;

		// Outside training, championship data comes from the persistent object when one exists,
		// otherwise from a fresh instance.
		if (GAMESTATE != GAMESTATE_TRAINING) {
			GameObject chmpDataObj = GameObject.FindGameObjectWithTag ("PersistObject");
			if (chmpDataObj == null) {
				chmpData = new ChampionshipData ();
			}else{
				chmpData = chmpDataObj.GetComponent<ChampionshipData> ();
			}
		}

		// Created in every mode, because LateUpdate calls qGS.setBallShadow each frame, even when
		// Update hands control elsewhere.
		qGS = new QuickGameScript (this);
		chmpScript = null;

		if (GAMESTATE == GAMESTATE_MULTIPLAYER) {
			setMultiPlayer ();
		} else if (GAMESTATE == GAMESTATE_CHAMPIONSHIP) {
			// Fills the opponent-country buttons and lock icons, then slides the country panel in
			// before play.
			chmpData.initOpCountryButs (oppCountryButs, lockImages);
			chmpOpCountryPanelAnimScript.trigAnimInToLeft ();

			chmpScript = new ChampionshipScript (this);
		}

		#region ballshadow stuff
		// The ground shadow height keeps the same gap above the ground as the table shadow keeps
		// above the table. For example, with a shadow at 0.765 over a table top of 0.76 and a
		// ground top of 0, the ground shadow y is 0.005.
		shadowPlaneTableY = shadowPlane.transform.position.y;
		float diff = shadowPlaneTableY - tableBounds.max.y;
		MeshRenderer mr1 = ground.GetComponent<MeshRenderer> ();
		shadowPlaneGroundY = mr1.bounds.max.y + diff;
		qGS.setBallShadow ();
		#endregion

		#region game panel inits
		if (GAMESTATE != GAMESTATE_CHAMPIONSHIP) {
			championshipOppCountryPanael.SetActive (false);
			gameCountPanel.SetActive (false);
		}
		sharePanel.SetActive (false);
		scoreUpPanel.SetActive (false);
		scoreUpPanel2.SetActive (false);
		serviceChangePanel.SetActive (false);
		serviceChangePanel2.SetActive (false);
		gameEndMessagePanelQG.SetActive (false);
		gameEndMessagePanelQG2.SetActive (false);
		matchWonPanel.SetActive (false);
		gameWonPanel.SetActive (false);
		if (GAMESTATE != GAMESTATE_TRAINING) {
			championshipFinalMessage.SetActive (false);
		}
		// Training hides the score, energy bars and shot buttons, and offsets the paddle-movement
		// panel by its own width and height.
		if (GAMESTATE == GAMESTATE_TRAINING) {
			scorePanelObj.SetActive (false);
			energyBarLeftObj.SetActive (false);
			energyBarRightObj.SetActive (false);
			leftShotButObj.SetActive (false);
			rightShotButObj.SetActive (false);

			Rect panelRect = trainingPaddleMovementPanel.GetComponent<RectTransform> ().rect;
			trainingPaddleMovementPanel.GetComponent<RectTransform>().offsetMin = new Vector2(-panelRect.width,-panelRect.height);
			trainingPaddleMovementPanel.GetComponent<RectTransform>().offsetMax = new Vector2(-panelRect.width,-panelRect.height);

			tapPanel.SetActive (false);
		}
		#endregion

		// The saved sound setting is applied to both toggles, their icons and the global
		// AudioListener, so split-screen stays consistent.
		if (ChampionshipData.persistData.soundOn) {
			soundToggle.isOn = true;
			soundImage.sprite = soundOnSprite;
			soundToggle2.isOn = true;
			soundImage2.sprite = soundOnSprite;
			AudioListener.pause = false;
			AudioListener.volume = 1;
		} else {
			soundToggle.isOn = false;
			soundImage.sprite = soundOffSprite;
			soundToggle2.isOn = false;
			soundImage2.sprite = soundOffSprite;
			AudioListener.pause = true;
			AudioListener.volume = 0;
		}

		if (GAMESTATE != GAMESTATE_MULTIPLAYER) {
			canvas2.SetActive (false);
		}

		// Drives the every-third-game share/rate check in gameOverPanelPlayAgainClick.
		if (GAMESTATE != GAMESTATE_TRAINING) {
			gameCount++;
		}

		// Must come last: it depends on the wrappers, starting positions, camera data and
		// tableFarMid set above.
		prepareServ ();

		// Sprites are swapped only when a flag is set, because the scene's default sprites already
		// match the unswapped layout.
		if (ChampionshipData.persistData.swapControlsPl) {
			swapControlSprites (true);
		}
		if (ChampionshipData.persistData.swapControlsOp) {
			swapControlSprites (false);
		}
	}

	/// <summary>
	/// Applies the layout that the current saved flag describes, rather than toggling, so calling
	/// it again after the flag changes redraws correctly. pl = false targets the second player's
	/// split-screen buttons and needs splitScreenScript.
	/// </summary>
	public void swapControlSprites(bool pl){
		if (pl) {
			if (ChampionshipData.persistData.swapControlsPl) {
				leftMoveBut.GetComponent<Image> ().sprite = leftShotSprite;
				rightMoveBut.GetComponent<Image> ().sprite = rightShotSprite;
				leftShotBut.GetComponent<Image> ().sprite = leftMoveSprite;
				rightShotBut.GetComponent<Image> ().sprite = rightMoveSprite;
			} else {
				leftMoveBut.GetComponent<Image> ().sprite = leftMoveSprite;
				rightMoveBut.GetComponent<Image> ().sprite = rightMoveSprite;
				leftShotBut.GetComponent<Image> ().sprite = leftShotSprite;
				rightShotBut.GetComponent<Image> ().sprite = rightShotSprite;
			}
		} else {
			if (ChampionshipData.persistData.swapControlsOp) {
				splitScreenScript.leftMoveButton2.GetComponent<Image> ().sprite = leftShotSprite;
				splitScreenScript.rightMoveButton2.GetComponent<Image> ().sprite = rightShotSprite;
				splitScreenScript.leftShotButton2.GetComponent<Image> ().sprite = leftMoveSprite;
				splitScreenScript.rightShotButton2.GetComponent<Image> ().sprite = rightMoveSprite;
			} else {
				splitScreenScript.leftMoveButton2.GetComponent<Image> ().sprite = leftMoveSprite;
				splitScreenScript.rightMoveButton2.GetComponent<Image> ().sprite = rightMoveSprite;
				splitScreenScript.leftShotButton2.GetComponent<Image> ().sprite = leftShotSprite;
				splitScreenScript.rightShotButton2.GetComponent<Image> ().sprite = rightShotSprite;
			}
		}
	}
	#endregion

	public void chmpStartClick(){ //only to be used in championship game
		audioSourceButtonSound.Play ();
		chmpScript.startClick();
	}

	/// <summary>
	/// Flips and saves the swap flag, then redraws the buttons. While a serve is pending, the
	/// instruction labels are refreshed too, so they stay on the correct buttons.
	/// </summary>
	public void swapControlsClick(bool pl){
		audioSourceButtonSound.Play ();

		if (pl) {
			ChampionshipData.persistData.swapControlsPl = !ChampionshipData.persistData.swapControlsPl;
		} else {
			ChampionshipData.persistData.swapControlsOp = !ChampionshipData.persistData.swapControlsOp;
		}
		ChampionshipData.saveData ();
		swapControlSprites (pl);
		if (serv) {
			setTapInstrText ();
		}
	}

	public void chmpOpCountryButClick(int id){
		chmpScript.opCountryButtonClick (id);
	}

	/// <summary>
	/// prevPlPadColPos, prevEnPadPos and prevBallPos are the previous frame's positions, which the
	/// interimCollision sweeps interpolate from.
	/// </summary>
	public PaddleWrapper enemyPaddleGWrap { get; set; }
	public bool striked{ get; set;}
	public bool mousePressed { get; set; }
	public Vector3 prevPlPadColPos { get; set;}
	public Vector3 prevEnPadPos { get; set;}
	public bool opponentPlayed { get; set;}
	[HideInInspector] public Vector3 pressDownPoint { get; set;}
	public Vector3 plPadHitDirVec { get; set;}

	/// <summary>
	/// Escape is read before the paused check, so it still raises the pause panel while paused.
	/// Training returns early because the training script drives play itself. Score, game-number
	/// and match animations also freeze play until their end callbacks run.
	/// </summary>
	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			doPause (true);
		}
		if (paused)
		{
			return;
		}
		if (GAMESTATE == GAMESTATE_TRAINING) {			
			return;
		}
		if (gameOver || scoreUpAnimPlaying || gameNumberAnimPlaying ||matchWonAnimPlaying)
		{
			return;
		}

		if (GAMESTATE == GAMESTATE_MULTIPLAYER)
		{
			splitScreenScript.update ();
		}
		else if (GAMESTATE == GAMESTATE_SINGLEPLAYER)
		{
			qGS.update ();
		} else if (GAMESTATE == GAMESTATE_CHAMPIONSHIP) {
			chmpScript.update ();
		}
		// Physics callbacks run before Update, so a net contact seen by OnCollisionExit stays
		// visible to the mode controller for exactly one Update before it is cleared here.
		netHit = false;
	}

	/// <summary>
	/// Called when a score animation ends. In a championship with a match win pending, the
	/// match-won panel takes the place of the next serve. A pending game-number panel is shown
	/// afterwards, and all score and service-change panels are hidden.
	/// </summary>
	public void scoreUpAnimEnd(){
		if (GAMESTATE == GAMESTATE_CHAMPIONSHIP) {
			if (matchWonAnimPending) {
				matchWonAnimPending = false;
				matchWonPanel.SetActive (true);
				matchWonPanelAnimScript.trigAnim ();
				matchWonAnimPlaying = true;
			} else {
				prepareServ ();
			}
		} else {
			prepareServ ();
		}

		if (gameNumberAnimPending) {
			gameCountPanel.SetActive (true);
			gameNumberPanelAnimScript.trigAnim ();
			gameNumberAnimPlaying = true;
			gameNumberAnimPending = false;
		}
		serviceChangePanel.SetActive (false);scoreUpPanel.SetActive (false);scoreUpPanel2.SetActive (false);serviceChangePanel2.SetActive (false);gameWonPanel.SetActive (false);
	}

	/// <summary>
	/// Round 1 gives the player the serve and round 2 the opponent. prepareServ runs before
	/// servCount and the points are cleared, so its rotation step sees the finished game's values.
	/// </summary>
	public void gameNumberAnimEnd(){
		gameNumberAnimPlaying=false;
		gameCountPanel.SetActive (false);
		playerServ=round%2==0?false:true;
		prepareServ ();
		servCount = 1;
		playerScore = 0;
		opponentScore = 0;
		playerScoreText.text = playerScore.ToString ();
		opponentScoreText.text = opponentScore.ToString ();
	}

	/// <summary>
	/// Shows the next opponent-country panel while more opponents remain, otherwise the final
	/// message. With 5 countries, game number 3 shows the panel (3 &lt; 4) and game number 4 shows
	/// the final message. Both paths block play through oppCountryPanelShowing, and all scores
	/// reset.
	/// </summary>
	public void matchWonAnimEnd(){
		matchWonAnimPlaying = false;
		matchWonPanel.SetActive (false);
		if (ChampionshipData.persistData.chmpGameNumber < ChampionshipData.persistData.numOppCountries - 1) {
			championshipOppCountryPanael.SetActive (true);
			chmpOpCountryPanelAnimScript.trigAnimInToLeft ();
			chmpScript.oppCountryPanelShowing = true;
		} else {
			//start final message
			championshipFinalMessage.SetActive(true);
			championshipFinalMessageAnim.trigAnimInToLeft ();
			chmpScript.oppCountryPanelShowing = true;
		}
		prepareServ ();
		playerScore = 0;playerScoreGame = 0;opponentScore=0;opponentScoreGame=0;
		playerScoreText.text = playerScore.ToString ();
		opponentScoreText.text = opponentScore.ToString ();
		playerScoreGameText.text = playerScoreGame.ToString ();
		opponentScoreGameText.text = opponentScoreGame.ToString ();
		GameScript2.gameCount++;
	}

	/// <summary>
	/// Once the country panel leaves, the game-number panel animates in and Update stays blocked
	/// until gameNumberAnimEnd.
	/// </summary>
	public void oppCountryPanelGone(){
		matchWonPanel.SetActive (false);
		championshipOppCountryPanael.SetActive (false);
		chmpScript.oppCountryPanelShowing = false;
		gameCountPanel.SetActive (true);
		gameNumberPanelAnimScript.trigAnim ();
		gameNumPanelGameNumText.text = round.ToString ();
		gameNumberAnimPlaying = true;
	}

	/// <summary>
	/// Spin is applied as a steady sideways acceleration. Inside FixedUpdate, deltaTime is the
	/// fixed step, so xAccel 5 with a 0.02 s step adds 0.1 m/s of x velocity per step.
	/// </summary>
	private void FixedUpdate()
	{
		if(gameOver)
		{
			return;
		}
		tVelVec.Set (xAccel * Time.deltaTime, 0.0f, 0.0f);
		r.velocity += tVelVec;
	}

	/// <summary>
	/// Runs after all movement in the frame, so the shadow follows the ball's final position.
	/// </summary>
	private void LateUpdate()
	{
		qGS.setBallShadow ();
	}

	/// <summary>
	/// autoPlay already applies tf to the ball here. The reassignment and bounce reset repeat that.
	/// </summary>
	private void applyCalcedAIVel()
	{
		autoPlay(true, true, false);
		r.velocity = tf;
		bounced = false;
	}

	/// <summary>
	/// Time for gravity to stop a vertical speed: 3 m/s takes 3 / 9.81 ≈ 0.306 s. A negative speed
	/// gives a negative time.
	/// </summary>
	private float getTimeForMaxH(float vertVel)
	{
		return vertVel / GRAV_ACCEL;
	}

	/// <summary>
	/// Launch speed needed to rise a given height: 0.3 m needs sqrt(2·9.81·0.3) ≈ 2.43 m/s. A
	/// negative height gives NaN.
	/// </summary>
	private float getVelForMaxhFromMH(float maxHeight)
	{
		return Mathf.Sqrt (2.0f * GRAV_ACCEL * maxHeight);
	}

	/// <summary>
	/// bounced is set when the ball leaves the table, not when it hits it. maxBounceHeight is the
	/// rise v·t − ½gt² (which equals v²/2g) plus the ball's current height above the table top. An
	/// exit speed of 2 m/s adds about 0.204 m.
	/// </summary>
	private void OnCollisionExit(Collision collision)
	{
		if (collision.gameObject.tag == tagTable)
		{
			bounced = true;
			if (transform.position.z > netBounds.center.z)
				bounceSide = BounceSide.OPPONENT;
			else
				bounceSide = BounceSide.PLAYER;

			float t1 = getTimeForMaxH (r.velocity.y);
			maxBounceHeight = (r.velocity.y * t1) - ( 0.5f * GRAV_ACCEL * t1 * t1) + r.transform.position.y - tableBounds.max.y;

		}else if(collision.gameObject.name == nameNetPart)
		{
			netHit = true;
		}
	}

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so indices 0–3 are used and tableHitSounds
	/// needs four clips. In training, a bounce on the opponent's half before the opponent has
	/// played tells the training script a return landed.
	/// </summary>
	private void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == tagTable)
		{
			int i = UnityEngine.Random.Range (0, 4);
			audioSourceTable.PlayOneShot (tableHitSounds [i]);

			if (transform.position.z > netBounds.center.z && !opponentPlayed && GAMESTATE == GAMESTATE_TRAINING) {
				trainingScript.opponentSideReturnBounce ();
			}
		}
	}

	/// <summary>
	/// &amp;&amp; binds tighter than ||, so a strike counts when the ball has bounced on the
	/// striker's own half, or at any time during a serve. The hit sound plays either way.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == plPadCol.name)
		{
			int i = UnityEngine.Random.Range (0, 4);
			audioSourcePlPaddle.PlayOneShot (paddleHitSounds [i]);

            if (bounced && bounceSide == BounceSide.PLAYER || serv)
            {
                striked = true;
            }
        }

		if(other.gameObject.name == nameEnemyPaddleCollider)
		{
			int i = UnityEngine.Random.Range (0, 4);
			audioSourceOpPaddle.PlayOneShot (paddleHitSounds [i]);

			if (bounced && bounceSide == BounceSide.OPPONENT || serv)
			{
				enPadStrike = true;
			}
		}
	}

	/// <summary>
	/// The analytics label joins mode, result and difficulty, for example
	/// "quickGModePlayerWin_diff_2". In other modes, a null mode concatenates as empty, giving for
	/// example "PlayerLose_n/a". A tie goes to the loss branch.
	/// </summary>
	public void showGameOver(){
		string result = null;
		string trailerName = "_n/a";

		if (playerScore > opponentScore) {
			result = stringPlayerWin;
		} else {
			result = stringPlayerLose;
		}

		string mode=null;
		if (GAMESTATE == GAMESTATE_SINGLEPLAYER) {
			mode = stringQuickGMode;
			trailerName = "_diff_" + ChampionshipData.persistData.quickGameDifficulty.ToString ();
		}else if (GAMESTATE == GAMESTATE_MULTIPLAYER) {
			mode = stringMultplMode;
		}
		analyticsV3.LogEvent ("GameCheckPoint", "GameCompleted", mode + result + trailerName, 1);
		if (adLoadScript != null && GAMESTATE != GAMESTATE_MULTIPLAYER) {
			adLoadScript.bannerView.Show ();
		}

		// Message tiers: if either score is above 11 the game went past deuce and reads as close
		// (e.g. 13-11). Otherwise a margin of 8 or more uses the rekt text (11-3), 5 or more the
		// pwned text (11-6), and anything else the plain defeat text.
		int scoreDiff = (int)Mathf.Abs (opponentScore - playerScore);
		gameOver = true;
		string scr1 = playerScore.ToString () + " - " + opponentScore.ToString () + " ! ";
		string scr2 = opponentScore.ToString () + " - " + playerScore.ToString () + " ! ";
		// Panel 1 shows the player's view and panel 2 the second player's, so titles and texts are
		// mirrored. Applause plays for a player win in every mode, but for an opponent win only in
		// split-screen.
		if (opponentScore > playerScore) {
			if (GAMESTATE == GAMESTATE_MULTIPLAYER) {
				audioSourceClap.PlayOneShot (clapSoundFinal);
			}
			gameOverTitle1.text = stringDefeat;
			gameOverTitle2.text = stringVictory;
			if (playerScore > 11 || opponentScore > 11) {
				gameOverText1.text = scr1 + gameOverMessage_oppDefeatYou + gameOverMessage_itWasClose;
				gameOverText2.text = scr2 + gameOverMessage_youDefeatOpp2 + gameOverMessage_closeMatch;
			} else if (scoreDiff >= 8) {
				gameOverText1.text = scr1 + gameOverMessage_oppRektYou;
				gameOverText2.text = scr2 + gameOverMessage_youRektOpp2;
			} else if (scoreDiff >= 5) {
				gameOverText1.text = scr1 + gameOverMessage_oppPwnYou;
				gameOverText2.text = scr2 + gameOverMessage_youPwnOpp2;
			} else {
				gameOverText1.text = scr1 + gameOverMessage_oppDefeatYou;
				gameOverText2.text = scr2 + gameOverMessage_youDefeatOpp2;
			}
		} else {
			audioSourceClap.PlayOneShot (clapSoundFinal);
			gameOverTitle2.text = stringDefeat;
			gameOverTitle1.text = stringVictory;
			if (playerScore > 11 || opponentScore > 11) {
				gameOverText2.text = scr2 + gameOverMessage_oppDefeatYou2 + gameOverMessage_itWasClose;
				gameOverText1.text = scr1 + gameOverMessage_youDefeatOpp + gameOverMessage_closeMatch;
			} else if (scoreDiff >= 8) {
				gameOverText2.text = scr2 + gameOverMessage_oppRektYou2;
				gameOverText1.text = scr1 + gameOverMessage_youRektOpp;
			} else if (scoreDiff >= 5) {
				gameOverText2.text = scr2 + gameOverMessage_oppPwnYou2;
				gameOverText1.text = scr1 + gameOverMessage_youPwnOpp;
			} else {
				gameOverText2.text = scr2 + gameOverMessage_oppDefeatYou2;
				gameOverText1.text = scr1 + gameOverMessage_youDefeatOpp;
			}
		}
		gameEndMessagePanelQG.SetActive (true);
		gameOverPanelAnimScript.trigAnimInToLeft ();
		if (GAMESTATE == GAMESTATE_MULTIPLAYER) {
			gameEndMessagePanelQG2.SetActive (true);
			gameOverPanelAnimScript2.trigAnimInToLeft ();
		}
	}

	/// <summary>
	/// Puts the serve and move hints on the buttons that actually do those actions when controls
	/// are swapped. Training is skipped, and outside split-screen nothing changes on the opponent's
	/// serve.
	/// </summary>
	private void setTapInstrText(){
		if (playerServ) {
			if (GAMESTATE != GAMESTATE_TRAINING) {
				if (ChampionshipData.persistData.swapControlsPl) {
					tapInstrTextMove.text = stringServInstr;
					tapInstrTextServe.text = stringMoveInstr;
				} else {
					tapInstrTextMove.text = stringMoveInstr;
					tapInstrTextServe.text = stringServInstr;
				}
			}
		} else if (GAMESTATE == GAMESTATE_MULTIPLAYER) {
			if (ChampionshipData.persistData.swapControlsOp) {
				tapInstrTextMove2.text = stringServInstr;
				tapInstrTextServe2.text = stringMoveInstr;
			} else {
				tapInstrTextMove2.text = stringMoveInstr;
				tapInstrTextServe2.text = stringServInstr;
			}
		}
	}

	/// <summary>
	/// Resets paddles, camera and spin for a new point, then primes autoPlay and aims targetCamPos
	/// at the predicted bounce peak. Every path that starts the next serve goes through here.
	/// </summary>
	public void prepareServ(){

		matchWonAnimPlaying = false;
		matchWonAnimPending = false;
		enemyPaddleG.transform.position = initEnemyPadPos;
		playerPaddleG.transform.position = initPlayerPadPos;
		cam.transform.position = initCamPos;
		cam.transform.LookAt (tableFarMid);
		if (GAMESTATE == GAMESTATE_MULTIPLAYER) {
			splitScreenScript.resetCam2 ();
		}
		striked = false;
		xAccel = 0;
		tapped = false;
		autoPlay(true, false, false);
		autoPlay(false, true, true);
		targetCamPos = r.transform.position + getPeakBounceDist ();
		testSphere.transform.position = targetCamPos;
		opponentPlayed = false;
		scoreUpAnimPlaying = false;
		scoreUpAnimPlaying2 = false;
		gameNumberAnimPlaying = false;
		scoreUpPanel2.SetActive (false);
		gameCountPanel.SetActive (false);

		// The server changes only after a real serve that wasn't a let, so repeated calls with
		// serv still true keep the rotation. Normally it switches every two serves (servCount 2 →
		// 3 resets to 1 and switches). From 10-10 on, it switches every serve.
		if (!serv && !let) {
			servCount++;
			if (playerScore >= 10 && opponentScore >= 10) {
				playerServ = !playerServ;
			} else {
				if (servCount > 2) {
					servCount = 1;
					playerServ = !playerServ;
				}
			}
		}
		let = false;
		serv = true;

		// The opponent serves from the spawn point mirrored through the table. With x in [-0.76,
		// 0.76], z in [-1.37, 1.37] and spawn x -0.5, z -1.6, the ball moves to x 0.5, z 1.6 at
		// the same height above the table.
		if (!playerServ) {
			float dx = 0, dz = 0, dy = 0;
			dx = ballSpawnPoint.x - tableBounds.min.x;
			dy = ballSpawnPoint.y - tableBounds.max.y;
			dz = tableBounds.min.z - ballSpawnPoint.z;
			tVec.Set (tableBounds.max.x - dx, tableBounds.max.y + dy, tableBounds.max.z + dz);
			transform.position = tVec;
		} else
			transform.position = ballSpawnPoint;
		// The ball is held kinematic at the serve spot until the serve launches it.
		r.isKinematic = true;
		if (playerServ) {
			
			tapInstrPanel.SetActive (true);
			if (GAMESTATE == GAMESTATE_MULTIPLAYER) {
				tapInstrPanel2.SetActive (false);
			}
		} else if (GAMESTATE == GAMESTATE_MULTIPLAYER) {
			tapInstrPanel.SetActive (false);
			tapInstrPanel2.SetActive (true);
		}

		setTapInstrText ();

		if (playerServ) {
			plServHighlight.SetActive (true);
			opServHighlight.SetActive (false);
			if (GAMESTATE == GAMESTATE_MULTIPLAYER) {
				plServHighlight2.SetActive (false);
				opServHighlight2.SetActive (true);
			}
		} else {
			plServHighlight.SetActive (false);
			opServHighlight.SetActive (true);
			if (GAMESTATE == GAMESTATE_MULTIPLAYER) {
				plServHighlight2.SetActive (true);
				opServHighlight2.SetActive (false);
			}
		}

		// Paddle state is reset last, after the serve side and highlights are chosen.
		playerPaddleGWrap.reset ();
		enemyPaddleGWrap.reset ();
	}

	/// <summary>
	/// The resume button appears only on the panel of the side that paused: panel 1 when
	/// playerPause is true, panel 2 otherwise. Time scale 0 stops physics and FixedUpdate, and the
	/// paused flag makes Update return.
	/// </summary>
	public void doPause(bool playerPause){
		if (adLoadScript != null && GAMESTATE != GAMESTATE_MULTIPLAYER) {
			adLoadScript.bannerView.Show ();
		}
		audioSourceButtonSound.Play ();
		paused = true;

		pauseButton.enabled = false;
		pausePanelObject.SetActive (true);
		pausePanelRectTransform.anchoredPosition3D = Vector3.zero;
		if (playerPause) {
			resumeButton.SetActive (true);
		} else {
			resumeButton.SetActive (false);
		}
		if(GAMESTATE == GAMESTATE_MULTIPLAYER)
		{
			pauseButton2.enabled = false;
			pausePanelObject2.SetActive (true);
			pausePanel2RectTransform.anchoredPosition3D = Vector3.zero;
			if (playerPause) {
				resumeButton2.SetActive (false);
			} else {
				resumeButton2.SetActive (true);
			}
		}
		pausedByPlayer = playerPause;
		Time.timeScale = 0.0f;
	}

	/// <summary>
	/// The paused flag clears on any call. The panels, buttons and time scale are restored only
	/// when the same side that paused calls this.
	/// </summary>
	public void unPause(bool playerUnPause){
		if (adLoadScript != null) {
			adLoadScript.bannerView.Hide ();
		}

		audioSourceButtonSound.Play ();
		paused = false;
		if (pausedByPlayer == playerUnPause) {
			pauseButton.enabled = true;
			pausePanelRectTransform.anchoredPosition3D = panelAwayPos;
			pausePanelObject.SetActive (false);
			Time.timeScale = defaultTimeScale;
			if (GAMESTATE == GAMESTATE_MULTIPLAYER) {
				pauseButton2.enabled = true;
				pausePanel2RectTransform.anchoredPosition3D = panelAwayPos;
				pausePanelObject2.SetActive (false);
			}
		}
	}

	/// <summary>
	/// The serve velocity depends on playerServ. opponentPlayed is true after an opponent serve,
	/// and servShot switches getPeakBounceDist to the two-bounce serve prediction. Clearing serv
	/// makes the next prepareServ apply the rotation.
	/// </summary>
	public void doServ(){
		strikeAvailable = true;
		strikeVel = getServeVel();
		r.velocity = strikeVel;
		autoPlay (false, true, true);
		bounced = false;
		if (playerServ)
			opponentPlayed = false;
		else {
			opponentPlayed = true;
		}
		servShot = true;
		targetCamPos = transform.position + getPeakBounceDist ();
		testSphere.transform.position = targetCamPos;
		tapped = false;
		serv = false;
	}

	/// <summary>
	/// Forces landscape, then reloads the current scene, which runs Start again.
	/// </summary>
	public void reloadScene(){
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}
	public void setSinglePlayer()
	{
		GAMESTATE = GAMESTATE_SINGLEPLAYER;
	}
	/// <summary>
	/// Needs splitScreenScript already assigned, which Start does before calling this.
	/// </summary>
	public void setMultiPlayer()
	{
		GAMESTATE = GAMESTATE_MULTIPLAYER;
		splitScreenScript.initSplitScreen(this);
	}

	/// <summary>
	/// A swept test between the ball and the player paddle's collider box across the last frame.
	/// The sample count is the paddle's travel divided by a quarter of its half-width. For example,
	/// 0.1 of travel with extents.x 0.08 gives dT 5, sampling fractions 0, 0.2 … 1. Each sample
	/// checks whether the interpolated ball centre lies inside the interpolated box. The Epsilon
	/// floor avoids a division by zero, so a still paddle gets a single sample at t = 0.
	/// </summary>
	public bool interimCollision_plPaddle(){
		Collider c = plPadColCollider;
		float dT = Mathf.Max ((plPadCol.transform.position - prevPlPadColPos).magnitude / (plPadColCollider.bounds.extents.x / 4), Mathf.Epsilon);
		padExt = c.bounds.extents;
		for (float t = 0; t <= dT; t ++) {
			paddleDummyPos = Vector3.Lerp (prevPlPadColPos, plPadCol.transform.position, t / dT);
			ballDummyPos = Vector3.Lerp (prevBallPos, r.transform.position, t / dT);
			if (ballDummyPos.x <= paddleDummyPos.x + padExt.x && ballDummyPos.x >= paddleDummyPos.x - padExt.x &&
				ballDummyPos.y <= paddleDummyPos.y + padExt.y && ballDummyPos.y >= paddleDummyPos.y - padExt.y &&
				ballDummyPos.z <= paddleDummyPos.z + padExt.z && ballDummyPos.z >= paddleDummyPos.z - padExt.z) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// The same sweep against the enemy paddle, using its MeshRenderer bounds instead of a
	/// collider.
	/// </summary>
	public bool interimCollision_enPaddle(){
		float dT = Mathf.Max ((enemyPaddle.transform.position - prevEnPadPos).magnitude / (enemyPaddleMR.bounds.extents.x / 4), Mathf.Epsilon);
		padExt = enemyPaddleMR.bounds.extents;
		for (float t = 0; t <= dT; t ++) {
			paddleDummyPos = Vector3.Lerp (prevEnPadPos, enemyPaddle.transform.position, t / dT);
			ballDummyPos = Vector3.Lerp (prevBallPos, r.transform.position, t / dT);
			if (ballDummyPos.x <= paddleDummyPos.x + padExt.x && ballDummyPos.x >= paddleDummyPos.x - padExt.x &&
				ballDummyPos.y <= paddleDummyPos.y + padExt.y && ballDummyPos.y >= paddleDummyPos.y - padExt.y &&
				ballDummyPos.z <= paddleDummyPos.z + padExt.z && ballDummyPos.z >= paddleDummyPos.z - padExt.z) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// The same sweep for any box, given its current and previous centre and its extents.
	/// </summary>
	public bool interimCollision(Vector3 objPosition, Vector3 objPositionPrev, Vector3 objExtents){ //generic function
		float dT = Mathf.Max ((objPosition - objPositionPrev).magnitude / (objExtents.x / 4), Mathf.Epsilon);
		padExt = objExtents;
		for (float t = 0; t <= dT; t ++) {
			tPos_interimcol = Vector3.Lerp (objPositionPrev, objPosition, t / dT);
			tPos_interimcol2 = Vector3.Lerp (prevBallPos, r.transform.position, t / dT);
			if (tPos_interimcol2.x <= tPos_interimcol.x + padExt.x && tPos_interimcol2.x >= tPos_interimcol.x - padExt.x &&
				tPos_interimcol2.y <= tPos_interimcol.y + padExt.y && tPos_interimcol2.y >= tPos_interimcol.y - padExt.y &&
				tPos_interimcol2.z <= tPos_interimcol.z + padExt.z && tPos_interimcol2.z >= tPos_interimcol.z - padExt.z) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Predicts the offset from the ball's current position to the apex after its next bounce.
	/// Non-serve flight counts one bounce and serve flight counts two. The camera target is built
	/// from it.
	/// </summary>
	public Vector3 getPeakBounceDist(){
		if (!servShot) {
			float timeToPeak, z;
			float peakHeight = 0;
			float energyBefBounce = 0;
			float bouncyLoad =0;
			float vyAftBounce =0;

			// Time until the ball reaches table level. Rising adds apex time to the free fall from
			// the apex. Level is plain free fall. Falling solves −½g·t² + v·t + z = 0 and takes
			// the second root. For v = −1 and z = 0.3 that root is about 0.166 s.
			if (r.velocity.y > 0)
			{
				timeToPeak = getTimeForMaxH (r.velocity.y);
				peakHeight = r.transform.position.y + getPeakHeight (r.velocity.y);
				z = peakHeight - tableBounds.max.y - ballBounds.extents.y;
				timeToPeak += Mathf.Sqrt (Mathf.Abs (z / (0.5f * GRAV_ACCEL)));
			} else if (r.velocity.y == 0) {
				z = r.transform.position.y - tableBounds.max.y - ballBounds.extents.y;
				timeToPeak = (Mathf.Sqrt (Mathf.Abs (z / (0.5f * GRAV_ACCEL))));
			} else {
				z = r.transform.position.y - tableBounds.max.y - ballBounds.extents.y;
				timeToPeak = solveQuadEq (-0.5f * GRAV_ACCEL, r.velocity.y, z).y;
			}

			vyAftBounce = r.velocity.y - GRAV_ACCEL * timeToPeak;

			// Adds the rise time after impact, with the impact speed scaled by sqrt(BOUNCE).
			timeToPeak += Mathf.Abs (getTimeForMaxH (vyAftBounce * Mathf.Sqrt (BOUNCE)));

			float ht = getPeakHeight (r.velocity.y);
			energyBefBounce = r.mass * GRAV_ACCEL * ht;
			// Apex height after the bounce is the drop height times the mean of the two physic
			// materials' bounciness. Mass cancels out. The ball's current bottom height above the
			// table is then subtracted to make it an offset.
			float tMaxEnergy = energyBefBounce * ((ballPhysic.bounciness + tablePhysic.bounciness) / 2f);
			bouncyLoad = tMaxEnergy / (r.mass * GRAV_ACCEL);
			// x includes the spin term ½·xAccel·t², and z is linear in time.
			peakBouncePoint.x = r.velocity.x * timeToPeak + 0.5f * xAccel * timeToPeak * timeToPeak;
			peakBouncePoint.y = bouncyLoad - ((ballMR.bounds.min.y - tableBounds.max.y));
			peakBouncePoint.z = r.velocity.z * timeToPeak;
		} else {
			// Serve path: t2 is the time to the first bounce plus the whole arc to the second
			// bounce (twice its rise time), plus the rise after the second bounce.
			float t1=0,t2=0,vyAftBounce=0;
			float z = 0, vyAfterBounce = 0;
			float peakHeight = 0;
			if (r.velocity.y > 0)
			{
				t2 = getTimeForMaxH (r.velocity.y);
				peakHeight = r.transform.position.y + getPeakHeight (r.velocity.y);
				z = peakHeight - tableBounds.max.y - ballBounds.extents.y;
				t2 += Mathf.Sqrt (Mathf.Abs (z / (0.5f * GRAV_ACCEL)));
				vyAfterBounce = getVertVelAfterBounce (r.velocity.y, r.transform.position.y);
				t1 = getTimeForMaxH (vyAfterBounce) * 2;
				t2 += t1;
			} else if (r.velocity.y == 0) {
				z = r.transform.position.y - tableBounds.max.y - ballBounds.extents.y;
				t2 = (Mathf.Sqrt (Mathf.Abs (z / (0.5f * GRAV_ACCEL))));
				vyAfterBounce = getVertVelAfterBounce (r.velocity.y, r.transform.position.y);
				t1 = getTimeForMaxH (vyAfterBounce) * 2;
				t2 += t1;
			} else {
				z = r.transform.position.y - tableBounds.max.y - ballBounds.extents.y;
				t2 = solveQuadEq (-0.5f * GRAV_ACCEL, r.velocity.y, z).y;
				vyAfterBounce = getVertVelAfterBounce (r.velocity.y, r.transform.position.y);
				t1 = getTimeForMaxH (vyAfterBounce) * 2;
				t2 += t1;
			}

			vyAftBounce = vyAfterBounce - GRAV_ACCEL * t1;

			t2 += getTimeForMaxH (getVertVelAfterBounce (vyAftBounce, tableBounds.max.y + ballBounds.extents.y));
			float bouncePeakHeight = getPeakHeight(getVertVelAfterBounce(-vyAfterBounce, tableBounds.max.y + ballBounds.extents.y));
			peakBouncePoint.x = r.velocity.x * t2 + 0.5f * xAccel * t2 * t2;
			peakBouncePoint.y = bouncePeakHeight - ((ballMR.bounds.min.y - tableBounds.max.y));
			peakBouncePoint.z = r.velocity.z * t2;
		}

		return peakBouncePoint;
	}

	/// <summary>
	/// Reverses a bounce. The height reached after the bounce is divided by a third of the summed
	/// bounciness to get the drop height before it, then v = sqrt(2gh). With bounciness 0.8 and 0.7
	/// the divisor is 0.5, so 2 m/s after the bounce needs about 2.83 m/s before it.
	/// </summary>
	private float getVertVelBefBounce(float vertVelAftBoun){
		float ht = getPeakHeight (vertVelAftBoun);
		float energyAfterBounce = r.mass * GRAV_ACCEL * ht;
		float tMaxEnergy = energyAfterBounce / ((ballPhysic.bounciness + tablePhysic.bounciness) / 3f);
		float bouncyLoad = tMaxEnergy / (r.mass * GRAV_ACCEL);
		return Mathf.Sqrt(bouncyLoad * 2 * GRAV_ACCEL);
	}

	/// <summary>
	/// Converts that impact speed into the speed at atHeight above the bounce, using v'² = v² −
	/// 2g·h. It gives NaN if the ball cannot reach that height.
	/// </summary>
	private float getVertVelBefBounce(float vertVelAftBoun, float atHeight){
		float vertVel = getVertVelBefBounce (vertVelAftBoun);
		return Mathf.Sqrt(vertVel * vertVel - 2 * GRAV_ACCEL * atHeight);
	}

	/// <summary>
	/// Vertical speed just after the next bounce. Take the drop height to the table (from the apex
	/// if rising, from here if level, from above the current height if falling), scale it by the
	/// bounciness factor, and convert it back to a speed. A 0.4 m drop with mean bounciness 0.75
	/// gives sqrt(2·9.81·0.3) ≈ 2.43 m/s. Falling balls use a third of the summed bounciness
	/// instead of half.
	/// </summary>
	private float getVertVelAfterBounce(float curVel, float posY){
		if (curVel > 0) {
			float peakht2 = posY + getPeakHeight (curVel) - ballBounds.extents.y;
			float z1 = peakht2 - tableBounds.max.y;
			float eng1 = r.mass * GRAV_ACCEL * z1;
			float eng2 = eng1 * ((ballPhysic.bounciness + tablePhysic.bounciness) / 2f);
			float bouncyLoad2 = eng2 / (r.mass * GRAV_ACCEL);
			return getVelForMaxhFromMH(bouncyLoad2);
		} else if (curVel == 0) {
			float z1 = posY - tableBounds.max.y - ballBounds.extents.y;
			float eng1 = r.mass * GRAV_ACCEL * z1;
			float eng2 = eng1 * ((ballPhysic.bounciness + tablePhysic.bounciness) / 2f);
			float bouncyLoad2 = eng2 / (r.mass * GRAV_ACCEL);
			return getVelForMaxhFromMH(bouncyLoad2);
		} else {
			float peakht2First = getPeakHeight (-curVel);
			float peakht2 = posY + peakht2First - tableBounds.max.y - ballBounds.extents.y;
			float z1 = peakht2;
			float eng1 = r.mass * GRAV_ACCEL * z1;
			float eng2 = eng1 * ((ballPhysic.bounciness + tablePhysic.bounciness) / 3f);
			float bouncyLoad2 = eng2 / (r.mass * GRAV_ACCEL);
			return getVelForMaxhFromMH (bouncyLoad2);
		}
	}

	/// <summary>
	/// Rise height for a vertical speed: 3 m/s reaches 9 / 19.62 ≈ 0.459 m.
	/// </summary>
	private float getPeakHeight(float vertVel)
	{
		return vertVel * vertVel / ( 2 * GRAV_ACCEL);
	}

	/// <summary>
	/// Computes an AI-style return that clears the net by two ball diameters and lands at a random
	/// x in the landing band. forOpponent flips z to send the ball toward the player. fake aims
	/// from the predicted next bounce peak and passes the velocity to the paddle animation. The
	/// velocity is stored in tf and applied to the ball only when applyVel is set. Returns true
	/// only when start is false.
	/// </summary>
	public bool autoPlay(bool applyVel, bool forOpponent, bool fake)
	{
		//the minimum height is it'sown height, so it'll land at opposide player's minDist
		if(!forOpponent)
		{
			tf = getBallVels(netHeight+ballBounds.extents.y*4, 
				getRandDistFromNet(1,transform.position.x), xAccel, transform.position);
			if(applyVel)
			{
				r.velocity = tf;
				bounced = false;
			}

		} else {
			if(fake)
			{
				pBounceDist = getPeakBounceDist();
				tf = getBallVels(netHeight+ballBounds.extents.y*4, 
					getRandDistFromNet(0,transform.position.x+pBounceDist.x), xAccel, transform.position+pBounceDist);
				tf.z *= -1;
				if(applyVel)
				{
					r.velocity = tf;
					bounced = false;
				}
				paddleAnimScr.setVelToApply(tf);
			}else{
				tf = getBallVels(netHeight+ballBounds.extents.y*4, 
					getRandDistFromNet(0,transform.position.x), xAccel, transform.position);
				tf.z *= -1;

				if(applyVel)
				{
					r.velocity = tf;
					bounced = false;
				}
			}
		}

		if(!start)
			return true;

		return false;
	}

	/// <summary>
	/// A closed-form projectile solver. It returns a positive-z velocity that passes the net plane
	/// at heightAtNet and brings the ball's bottom back to table height at xz.y beyond the net,
	/// with xz.x of sideways drift by then. Callers negate z to play toward the player. It needs
	/// the ball off the net plane (z &gt; 0) and xz.y &gt; 0.
	/// </summary>
	public Vector3 getBallVels(float heightAtNet, Vector2 xz, 
		float xAccel, Vector3 ballPos)
	{
		ballBoundsMin = ballPos - ballMR.bounds.extents;
		ballBoundsMax = ballPos + ballMR.bounds.extents;

		float t_xAxis;
		// z is the horizontal distance to the net plane, and netDist is the total distance to the
		// landing point.
		float z = Mathf.Abs(ballPos.z-netBounds.center.z);
		float netDist = z+Mathf.Abs(xz.y);
		XZ = xz;
		float behindHeight, exptHeightAtNet;
		// Above the table, heights are measured from the ball's bottom. Below it, the gap from the
		// ball's top to the table is added to the net height.
		if(ballBoundsMin.y >= tableBounds.max.y)
		{
			behindHeight = ballBoundsMin.y - tableBounds.max.y; 
			exptHeightAtNet = heightAtNet - behindHeight;
		}else{
			behindHeight = 0;
			exptHeightAtNet = heightAtNet + (tableBounds.max.y - ballBoundsMax.y);
		}

		// With s as the time to the net and k = netDist / z, landing at time k·s gives ½g(k−1)·s²
		// + C = 0, where C = −h/k − E. For z 1.0, landing 0.96 beyond the net, h 0.2 and E 0.05: A
		// = 4.709, C = −0.152, s ≈ 0.180 s.
		A = 0.5f * GRAV_ACCEL * netDist / z - 0.5f * GRAV_ACCEL;
		B = 0;
		if(ballBoundsMin.y >= tableBounds.max.y)
		{
			if(heightAtNet >= behindHeight)
			{
				C = -(behindHeight * z/netDist) - exptHeightAtNet;
			}else{
				// When the ball starts above the requested net height and that target sits at or
				// below −h/k, half of −h/k replaces it in C, and the matching vy formula further
				// down uses the same substitution.
				if(exptHeightAtNet <= -(behindHeight * z/netDist)) {
					C = -(behindHeight*z/netDist) - -(behindHeight*z/netDist)/2;
				} else {
					C = -(behindHeight * z/netDist) - exptHeightAtNet;
				}
			}
		}else{
			C = (tableBounds.max.y - ballBoundsMax.y)*z/netDist - exptHeightAtNet; 
		}
		// Since B is 0, this is sqrt(−C/A). A positive C would give NaN.
		float sol =   (-B + Mathf.Sqrt (B*B - (4*A*C)))/(2*A);

		// Continuing the example: vz = 1 / 0.180 ≈ 5.57, total flight T ≈ 0.352 s, and vy = (0.05
		// + 4.905·s²) / s ≈ 1.16, which drops the ball 0.2 m by landing.
		bVel.z = z / sol;

		t_xAxis = netDist / bVel.z;
		// Horizontal speed that reaches xz.x at landing despite the spin acceleration. With no
		// spin, 0.3 m over 0.352 s needs 0.852 m/s.
		bVel.x = ((xz.x - 0.5f*xAccel*t_xAxis*t_xAxis)/t_xAxis);
		if(heightAtNet >= behindHeight)
		{
			bVel.y = (exptHeightAtNet + 0.5f*GRAV_ACCEL*sol*sol) / sol;
		}else{
			if(exptHeightAtNet <= -(behindHeight * z/netDist)) {
				bVel.y = -(-(behindHeight*z/netDist)/2 + 0.5f*GRAV_ACCEL*sol*sol) / sol;
			} else {
				bVel.y = (exptHeightAtNet + 0.5f*GRAV_ACCEL*sol*sol) / sol;
			}
		}
		return bVel;
	}

	/// <summary>
	/// Random landing x anywhere across the table, at least one ball radius from each edge,
	/// expressed relative to the ball's x. The distance beyond the net is fixed at min + max, for
	/// example 0.959.
	/// </summary>
	public Vector2 getRandDistFromNet(int side, float ballPosX )
	{
		float randX = UnityEngine.Random.Range(tableBounds.min.x+ballBounds.extents.x, tableBounds.max.x-ballBounds.extents.x);
		randPoint.Set(randX-ballPosX, minDistFromNet+maxDistFromNet);

		return randPoint;
	}

	public Vector3 getStrikeVel(float spinVal, bool splitScreenEnStrike)
	{
		// The aim point lies along the paddle's forward vector, at the ball's distance to the net
		// plus max + min/2. At 1.2 from the net, with max 0.685 and min 0.274, that is 2.022. A
		// split-screen enemy strike reverses the vector.
		float dist =Mathf.Abs(transform.position.z-netBounds.center.z)+maxDistFromNet+minDistFromNet/2;
		Vector3 aimVec = playerPaddleG.transform.forward * dist;
		if (splitScreenEnStrike) {
			aimVec=enemyPaddleG.transform.forward * dist * -1;
		}
		// Side effect: spin becomes the ball's sideways acceleration, which FixedUpdate applies
		// from then on.
		xAccel = 5*spinVal;
		// Landing distance beyond the net, never less than 2 × minDistFromNet. For a ball at z
		// −1.2 with the net at 0 and an aim of +2.022, this gives 0.822.
		float zDist = Mathf.Abs(transform.position.z+aimVec.z-netBounds.center.z);
		zDist = Mathf.Max(zDist, minDistFromNet*2);
		dFromNet.Set(aimVec.x, zDist);
		// Split-screen strikes use the higher AI clearance (net + 4 radii); single-player strikes
		// use minHeightAtNet (net + 2 radii).
		if (GAMESTATE == GAMESTATE_MULTIPLAYER) {
			sVel = getBallVels (netHeight + ballBounds.extents.y * 4, dFromNet, xAccel, transform.position);
		} else {
			sVel = getBallVels (minHeightAtNet, dFromNet, xAccel, transform.position);
		}
		if (splitScreenEnStrike) {
			sVel.z *= -1;
		}
		return sVel;
	}
	/// <summary>
	/// Set once in Start to the centre of each side's near quarter of the table.
	/// </summary>
	private Vector3 servLandPointPlayerSide, servLandPointOpponentSide;
	/// <summary>
	/// Builds a two-stage serve. x and z come from an arc landing at the middle of the server's
	/// half. The vertical speed is chosen so that, after the first bounce, the ball has the
	/// vertical speed of a second arc from that point over the net to minDistFromNet beyond it.
	/// </summary>
	public Vector3 getServeVel()
	{
		tServeBallPos = ballSpawnPoint;
		tServeBallPos.y = transform.position.y;
		float dx=0, dist = minDistFromNet;
		if (playerServ)
		{
			float pt = Mathf.Abs (transform.position.z - netBounds.center.z + dist);
			float paddleExtraX = pt / (playerPaddleG.transform.forward.z + 0.0001f);
			dx = playerPaddleG.transform.forward.x * paddleExtraX;
		} else if (GAMESTATE != GAMESTATE_MULTIPLAYER &&GAMESTATE != GAMESTATE_TRAINING) {
			dx=(UnityEngine.Random.Range(-tableBounds.extents.x/1.9f, tableBounds.extents.x/1.9f));
		}else if (GAMESTATE == GAMESTATE_MULTIPLAYER) {
			float pt = Mathf.Abs (transform.position.z - netBounds.center.z + dist);
			float paddleExtraX = pt / (enemyPaddleG.transform.forward.z + 0.0001f);
			dx = enemyPaddleG.transform.forward.x * paddleExtraX;
		}else if (GAMESTATE == GAMESTATE_TRAINING) {
			if (UnityEngine.Random.Range (0.0f, 1.0f) < 0.5f) {
				dx = -tableBounds.extents.x / 2.1f;
			} else {
				dx = tableBounds.extents.x / 2.1f;
			}
		}
		dFromNet.Set(dx, dist);
		// The net target rises by half of how far the ball's bottom sits above the net top plus
		// one radius. For example, 1.2 − (0.91 + 0.02) = 0.27 gives netHeight + 0.135. It never
		// drops below netHeight.
		tVel_getservevel = getBallVels (
			                  Mathf.Max(
			                  netHeight,
			                  netHeight + (
								  ballMR.bounds.min.y - 
								  (netTopEdgeBounds.max.y + 
									  ballMR.bounds.extents.y)) * 0.5f),
			                  dFromNet, xAccel, tServeBallPos);

		// Time to reach the first bounce point, a quarter of the table's length in from the near
		// end. Its x includes spin drift.
		float t = Mathf.Abs (tServeBallPos.z - (tableBounds.min.z + tableBounds.extents.z / 2)) / tVel_getservevel.z;
		firstPitchPoint.Set (
			tServeBallPos.x + tVel_getservevel.x * t + 0.5f * xAccel * t * t, 
			tableBounds.max.y + ballBounds.extents.y, 
			tableBounds.min.z + tableBounds.extents.z / 2);

		tVel_getservevel2 = getBallVels (
			Mathf.Max(
				netHeight,
				netHeight + (
					ballMR.bounds.min.y - 
					(netTopEdgeBounds.max.y + 
						ballMR.bounds.extents.y)) * 0.5f),
			dFromNet, xAccel, firstPitchPoint);

		float retServeVelY = -getVertVelBefBounce(
			tVel_getservevel2.y, 
			ballMR.bounds.min.y - tableBounds.max.y);
		retServeVel.Set(tVel_getservevel.x, retServeVelY, tVel_getservevel.z);

		// The arcs are solved on the player's side. An opponent serve mirrors x and z.
		if (!playerServ) {
			retServeVel.x *= -1;
			retServeVel.z *= -1;
		}
		return retServeVel;
	}

	/// <summary>
	/// A training variant: dx comes from the caller unless the player is serving, and both arcs use
	/// minHeightAtNet.
	/// </summary>
	public Vector3 getServeVel_training(float dx, bool plServe)
	{
		tServeBallPos = ballSpawnPoint;
		tServeBallPos.y = transform.position.y;
		float dist = minDistFromNet;
		if (playerServ)
		{
			float pt = Mathf.Abs (transform.position.z - netBounds.center.z + dist);
			float paddleExtraX = pt / (playerPaddleG.transform.forward.z + 0.0001f);
			dx = playerPaddleG.transform.forward.x * paddleExtraX;
		}
		dFromNet.Set(dx, dist);
		tVel_getservevel = getBallVels (minHeightAtNet,
			dFromNet, xAccel, tServeBallPos);

		float t = Mathf.Abs (tServeBallPos.z - (tableBounds.min.z + tableBounds.extents.z / 2)) / tVel_getservevel.z;
		firstPitchPoint.Set (
			tServeBallPos.x + tVel_getservevel.x * t + 0.5f * xAccel * t * t, 
			tableBounds.max.y + ballBounds.extents.y, 
			tableBounds.min.z + tableBounds.extents.z / 2);

		tVel_getservevel2 = getBallVels (minHeightAtNet,
			dFromNet, xAccel, firstPitchPoint);

		float retServeVelY = -getVertVelBefBounce(
			tVel_getservevel2.y, 
			ballMR.bounds.min.y - tableBounds.max.y);
		retServeVel.Set(tVel_getservevel.x, retServeVelY, tVel_getservevel.z);

		if (!playerServ) {
			retServeVel.x *= -1;
			retServeVel.z *= -1;
		}
		return retServeVel;
	}

	private Vector2 sol = Vector2.zero;
	/// <summary>
	/// Returns both quadratic roots, x with +√ and y with −√. Callers pass a negative A, which
	/// makes y the later, positive time. The Vector2 is returned by value, so reusing the field
	/// does not change earlier results.
	/// </summary>
	private Vector2 solveQuadEq(float A, float B, float C)
	{
		sol.x = (-B + Mathf.Sqrt(B*B - (4 * A * C)))/(2*A);

		sol.y = (-B - Mathf.Sqrt(B*B - (4 * A * C)))/(2*A);

		return sol;
	}

	private Vector3 tScaleVec = Vector3.zero;
	/// <summary>
	/// Scales the fill along x by the wrapper's energy ratio and leaves y and z at 1.
	/// </summary>
	public void setOpEnergySlider(){
		tScaleVec.Set (enemyPaddleGWrap.getEnergyRat (), 1.0f, 1.0f);
		opEnerSliderFill.transform.localScale = tScaleVec;
	}

	/// <summary>
	/// The same scaling for the player's energy slider.
	/// </summary>
	public void setPlEnergySlider(){
		tScaleVec.Set (playerPaddleGWrap.getEnergyRat (), 1.0f, 1.0f);
		plEnerSliderFill.transform.localScale = tScaleVec;
	}

	//the bunch of ad functions after this
	public void gameOverPanelPlayAgainClick(bool playerClick)
	{
		audioSourceButtonSound.Play ();
		if (adLoadScript != null) {
			adLoadScript.bannerView.Hide ();
		}
		// A loaded interstitial takes priority on mobile. Otherwise, when gameCount is a positive
		// multiple of 3 and the player has not shared, rated or opted out, the share/rate panel
		// appears. Failing that, split-screen returns to the main menu with multLoad set, and
		// other modes reload the scene.
		if (adLoadScript != null && adLoadScript.interstitial.IsLoaded () && Application.isMobilePlatform) {
			analyticsV3.LogEvent ("Interstitial", "Shown", "championshipStart", 1);
			adLoadScript.interstitial.Show ();
		} else {
			Time.timeScale = defaultTimeScale;
			if (gameCount > 0 && gameCount % 3 == 0 && !ChampionshipData.persistData.neverShowRatePanel && !ChampionshipData.persistData.shared && !ChampionshipData.persistData.rated) {
				sharePanel.SetActive (true);
				sharePanelAnimScript.trigAnimInToLeft ();
				unPause (true);
			} else if (GAMESTATE == GAMESTATE_MULTIPLAYER) {
				ButtonClickProcessor.multLoad = true;
				Time.timeScale = defaultTimeScale;
				SceneManager.LoadScene ("Main Menu");
			} else {
				reloadScene ();
			}
		}
	}
	/// <summary>
	/// Saves the opt-out only when the never-show toggle is on, then leaves the same way as the
	/// play-again path.
	/// </summary>
	public void sharePanelNotNowClick()
	{
		if (adLoadScript != null) {
			adLoadScript.bannerView.Hide ();
		}
		audioSourceButtonSound.Play ();
		Time.timeScale = defaultTimeScale;
		if (sharePanelNeverShowToggle.isOn) {
			ChampionshipData.persistData.neverShowRatePanel = true;
			ChampionshipData.saveData ();
		}
		if (GAMESTATE == GAMESTATE_MULTIPLAYER) {
			ButtonClickProcessor.multLoad = true;
			Time.timeScale = defaultTimeScale;
			SceneManager.LoadScene ("Main Menu");
		} else {
			reloadScene ();
		}
	}
	/// <summary>
	/// Marking the game as rated and opted out keeps the panel from showing again.
	/// </summary>
	public void sharePanelRateClick()
	{
		analyticsV3.LogEvent ("ButtonClick", "Clicked", "GameRate", 1);
		if (adLoadScript != null) {
			adLoadScript.bannerView.Hide ();
		}
		audioSourceButtonSound.Play ();
		rate ();
		Time.timeScale = defaultTimeScale;
		ChampionshipData.persistData.neverShowRatePanel = true;
		ChampionshipData.persistData.rated = true;
		ChampionshipData.saveData ();
		if (GAMESTATE == GAMESTATE_MULTIPLAYER) {
			ButtonClickProcessor.multLoad = true;
			Time.timeScale = defaultTimeScale;
			SceneManager.LoadScene ("Main Menu");
		} else {
			reloadScene ();
		}
	}
	/// <summary>
	/// Marking the game as shared and opted out keeps the panel from showing again.
	/// </summary>
	public void sharePanelShareClick()
	{
		analyticsV3.LogEvent ("ButtonClick", "Clicked", "GameShare", 1);
		if (adLoadScript != null) {
			adLoadScript.bannerView.Hide ();
		}
		audioSourceButtonSound.Play ();
		share ();
		Time.timeScale = defaultTimeScale;
		ChampionshipData.persistData.neverShowRatePanel = true;
		ChampionshipData.persistData.shared = true;
		ChampionshipData.saveData ();
		if (GAMESTATE == GAMESTATE_MULTIPLAYER) {
			ButtonClickProcessor.multLoad = true;
			Time.timeScale = defaultTimeScale;
			SceneManager.LoadScene ("Main Menu");
		} else {
			reloadScene ();
		}
	}
	/// <summary>
	/// Logs the click before quitting the application.
	/// </summary>
	public void exit(){
		analyticsV3.LogEvent ("ButtonClick", "Clicked", "Exit_Button", 1);
		Application.Quit ();
	}
	/// <summary>
	/// Restores the time scale before loading the menu, so the menu does not open frozen.
	/// </summary>
	public void gameOverPanelMainMenuClick()
	{
		analyticsV3.LogEvent ("ButtonClick", "Clicked", "MainMenu_Button", 1);
		audioSourceButtonSound.Play ();
		Time.timeScale = defaultTimeScale;
		SceneManager.LoadScene ("Main Menu");
	}
	/// <summary>
	/// On Android, opens a store details page through a view intent. On other platforms it does
	/// nothing.
	/// </summary>
	void rate(){
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");    
			AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent", intentClass.GetStatic<AndroidJavaObject> ("ACTION_VIEW"));
			AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("parse", "market://details?id=" + "YOUR_PACKAGE_ID");
			intentObject.Call<AndroidJavaObject> ("setData", uriObject);
			AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
			currentActivity.Call ("startActivity", intentObject);
		}
	}
	/// <summary>
	/// On Android, opens the system share chooser with a plain-text subject and message. On other
	/// platforms it does nothing.
	/// </summary>
	void share(){
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass intentClass = new 	AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new 	AndroidJavaObject("android.content.Intent", intentClass.GetStatic<AndroidJavaObject>("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject>("setType" , "text/plain");
			intentObject.Call<AndroidJavaObject>("putExtra" , intentClass.GetStatic<AndroidJavaObject>("EXTRA_SUBJECT") , "This game is fun! Try it!");
			intentObject.Call<AndroidJavaObject>("putExtra" , intentClass.GetStatic<AndroidJavaObject>("EXTRA_TEXT") , "https://play.google.com/store/apps/details?id=" + "YOUR_PACKAGE_ID");
			AndroidJavaObject jChooser = 
				intentClass.CallStatic<AndroidJavaObject>("createChooser",intentObject,"Share using");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("startActivity" , jChooser);
		}
	}
	/// <summary>
	/// Logs an analytics event each time it is invoked.
	/// </summary>
	void OnApplicationPause(){
		analyticsV3.LogEvent ("ButtonClick", "Clicked", "OnApplicationPause", 1);
	}

	/// <summary>
	/// Both toggles call this. The toggle whose state differs from the saved value is the one that
	/// was clicked: with saved true and soundToggle now false, sound turns off, and if soundToggle
	/// still matches, soundToggle2's state is used. Both are then synced. The button sound plays
	/// after the listener is unpaused, so it is heard when turning sound on.
	/// </summary>
	public void soundToggleClick(){ //also soundToggle2
		ChampionshipData.persistData.soundOn = soundToggle.isOn != ChampionshipData.persistData.soundOn ? soundToggle.isOn : soundToggle2.isOn;
		soundToggle.isOn = soundToggle2.isOn = ChampionshipData.persistData.soundOn;
		if (soundToggle.isOn) {
			soundImage.sprite = soundOnSprite;
			soundImage2.sprite = soundOnSprite;
			AudioListener.pause = false;
			AudioListener.volume = 1;
		} else {
			soundImage.sprite = soundOffSprite;
			soundImage2.sprite = soundOffSprite;
			AudioListener.pause = true;
			AudioListener.volume = 0;
		}
		audioSourceButtonSound.Play ();
		ChampionshipData.saveData ();
	}
}
