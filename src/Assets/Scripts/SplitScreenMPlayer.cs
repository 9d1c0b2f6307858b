/*
 * Adds a second player to a portrait split screen. The main GameScript2 camera is confined to the
 * bottom half, and cam2 follows the opponent paddle. initSplitScreen must run first: it stores
 * gS2, the paddle references, the table's far-middle point and the camera offsets that the other
 * methods read. It also rescales the button edge values and fills flags, names and game-over texts
 * mirrored for the second view. Each frame the caller uses processPlayer2Side to move paddle and
 * camera, and processTapping to start a serve from the serving player's screen half.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplitScreenMPlayer : MonoBehaviour
{
	private const float accelValue = 15f;
	private const float KEY_SENSITVIT = 3f;

	public Button leftMoveButton2;
	public Button rightMoveButton2;
	public Button leftShotButton2;
	public Button rightShotButton2;

	private GameScript2 gS2;
	public Canvas canvasScreenSpaceCam2;
	public Camera cam2;
	private Vector3 initCam2Pos;
	private Quaternion initCam2Rot;

	private PaddleWrapper enemyPaddleGWrap;
	private GameObject enemyPaddleG;
	private GameObject enPadCol;

	public Text playerScoreDigit2;
	public Text opponentScoreDigit2;
	public Text gameOverTitle2;
	public Text scoreup_plScrDigit2;
	public Text scoreup_oppScrDigit2;

	public Text fpsDigit2;

	[HideInInspector] public float leftMoveButMinX;
	[HideInInspector] public float rightMoveButMinX;
	[HideInInspector] public float leftShotButMinX;
	[HideInInspector] public float rightShotButMinX;
	
	//Private Vars
	private float camDistFrmEnPad;
	private float plPadRotY;
	private int lastPrsdArwKey;
	private int shotPower;
	private Vector3 enPadHitDirVec = Vector3.zero;
	private Vector3 tempCamPos = Vector3.zero;
	private Vector3 tDirVecTabMidToEnPad = Vector3.zero;
	private Vector3 tableFarMid = Vector3.zero;
	private Vector3 camHeightOffsetVec = Vector3.zero;
	private Vector3 camForward = Vector3.zero;
	/// <summary>
	/// Used as the up vector in LookRotation, so the second view is rendered upside down relative
	/// to the first.
	/// </summary>
	private Vector3 invertVec = new Vector3(0, -1f, 0);
	private Vector2 dFromNet = Vector3.zero;
	private Vector3 sVel = Vector3.zero;
	private float paddleRotSpeed = 50f;
	private Vector3 paddleAccelVec = new Vector3(accelValue, 0f, 0f);
	private bool leftMoveButPrsd;
	private bool rightMoveButPrsd;
	private bool leftShotButPrsd;
	private bool rightShotButPrsd;

	/// <summary>
	/// Puts cam2 back at the pose saved by initSplitScreen and aims it at the far middle of the
	/// table. It must not be called before initSplitScreen has set initCam2Pos and tableFarMid.
	/// </summary>
	public void resetCam2()
	{
		cam2.transform.position = initCam2Pos;
		camForward = (tableFarMid - cam2.transform.position).normalized;
		cam2.transform.rotation = Quaternion.LookRotation(camForward, invertVec);
	}

	public void initSplitScreen(GameScript2 gS2)
	{
		Screen.orientation = ScreenOrientation.Portrait;

		this.gS2 = gS2;
		// The main camera draws only the bottom half of the screen, leaving the top half to cam2.
		gS2.cam.rect = new Rect(0, 0, 1, 0.5f);
		cam2.enabled = true;
		enemyPaddleGWrap = gS2.enemyPaddleGWrap;
		enemyPaddleG = gS2.enemyPaddleG;
		enPadCol = gS2.enemyPaddle;
		
		// This point is the table's centre in x, its top in y and its minimum z. Both the camera
		// aim and the follow direction use it.
		tableFarMid.Set(gS2.tableBounds.center.x, gS2.tableBounds.max.y, gS2.tableBounds.min.z);

		// The camera distance and height are measured from cam2's scene position before anything
		// moves it. processPlayer2Side keeps those values as the camera follows the paddle.
		camDistFrmEnPad = (cam2.transform.position - enemyPaddleG.transform.position).magnitude;
		float groundDistCam = (cam2.transform.position.y - enPadCol.transform.position.y);
		camHeightOffsetVec.Set(0, groundDistCam, 0);

		Vector3 leftMoveWorldPos = leftMoveButton2.transform.position;
		Vector3 rightMoveWorldPos = rightMoveButton2.transform.position;
		Vector3 leftShotWorldPos = leftShotButton2.transform.position;
		Vector3 rightShotWorldPos = rightShotButton2.transform.position;
		// Each button's world position is passed with minus half the button width, in cam2 and its
		// canvas.
		leftMoveButMinX = MyGameScripts.addWorldX_CanvasX2Screen(leftMoveWorldPos, -leftMoveButton2.GetComponent<RectTransform>().rect.width/2, cam2, canvasScreenSpaceCam2.GetComponent<RectTransform>());
		rightMoveButMinX = MyGameScripts.addWorldX_CanvasX2Screen(rightMoveWorldPos, -rightMoveButton2.GetComponent<RectTransform>().rect.width/2, cam2, canvasScreenSpaceCam2.GetComponent<RectTransform>());
		leftShotButMinX = MyGameScripts.addWorldX_CanvasX2Screen(leftShotWorldPos, -leftShotButton2.GetComponent<RectTransform>().rect.width/2, cam2, canvasScreenSpaceCam2.GetComponent<RectTransform>());
		rightShotButMinX = MyGameScripts.addWorldX_CanvasX2Screen(rightShotWorldPos, -rightShotButton2.GetComponent<RectTransform>().rect.width/2, cam2, canvasScreenSpaceCam2.GetComponent<RectTransform>());

		RectTransform canvRect = gS2.canvasScreenSpace.GetComponent<RectTransform>();
		float scrnRat = 1;
		float scrnHeightRat = 1;
		if(Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
		{
			scrnRat = Screen.width/canvRect.rect.width;
			gS2.screenMid.x = Screen.width/2f;
			gS2.screenMid.y = Screen.height/2f;
		}
		else
		{
			scrnRat = Screen.height/canvRect.rect.width;
			// In portrait, the edge values are scaled by height / width. For example, 1920 / 1080
			// ≈ 1.78. In landscape the ratio stays 1, so the multiplications below leave the
			// values unchanged.
			scrnHeightRat = (float)Screen.height / (float)Screen.width;
			// In portrait the screen-middle components are taken from the swapped dimensions.
			gS2.screenMid.x = Screen.height/2f;
			gS2.screenMid.y = Screen.width/2f;

			leftMoveButMinX *= scrnHeightRat;
			rightMoveButMinX *= scrnHeightRat;
			leftShotButMinX *= scrnHeightRat;
			rightShotButMinX *= scrnHeightRat;
		}

		gS2.qGS.leftMoveButMaxX *= scrnHeightRat;
		gS2.qGS.rightMoveButMaxX *= scrnHeightRat;
		gS2.qGS.leftShotButMaxX *= scrnHeightRat;
		gS2.qGS.rightShotButMaxX *= scrnHeightRat;
		if(ChampionshipData.persistData == null)
		{
			// A missing persistData is created here so that the country ids and names read below
			// exist.
			ChampionshipData.persistData = new ChampionshipData.PersistData(20);
		}

		gS2.plFlagImageSmall.sprite = gS2.chmpData.flagIcons[ChampionshipData.persistData.mpPlCountry.id].sprite;
		gS2.plFlagImageMedium.sprite = gS2.chmpData.flagIcons[ChampionshipData.persistData.mpPlCountry.id].sprite;

		gS2.opFlagImageSmall.sprite = gS2.chmpData.flagIcons[ChampionshipData.persistData.mpOpCountry.id].sprite;
		gS2.opFlagImageMedium.sprite = gS2.chmpData.flagIcons[ChampionshipData.persistData.mpOpCountry.id].sprite;

		// Controls suffixed 2 take the other player's data, so each half labels its own player as
		// the player.
		gS2.plFlagImageSmall2.sprite = gS2.chmpData.flagIcons[ChampionshipData.persistData.mpOpCountry.id].sprite;
		gS2.plFlagImageMedium2.sprite = gS2.chmpData.flagIcons[ChampionshipData.persistData.mpOpCountry.id].sprite;

		gS2.opFlagImageSmall2.sprite = gS2.chmpData.flagIcons[ChampionshipData.persistData.mpPlCountry.id].sprite;
		gS2.opFlagImageMedium2.sprite = gS2.chmpData.flagIcons[ChampionshipData.persistData.mpPlCountry.id].sprite;

		gS2.playerNameText.text = ChampionshipData.persistData.mpPlName;
		gS2.opponentNameText.text = ChampionshipData.persistData.mpOpName;

		gS2.playerNameText2.text = ChampionshipData.persistData.mpOpName;
		gS2.opponentNameText2.text = ChampionshipData.persistData.mpPlName;

		gS2.gameOverMessage_youRektOpp = "You rekt " + ChampionshipData.persistData.mpOpName;
		gS2.gameOverMessage_youRektOpp2 = "You rekt " + ChampionshipData.persistData.mpPlName;

		gS2.gameOverMessage_oppRektYou = "You got rekt by " + ChampionshipData.persistData.mpOpName;
		gS2.gameOverMessage_oppRektYou2 = "You got rekt by " + ChampionshipData.persistData.mpPlName;

		gS2.gameOverMessage_youPwnOpp = "You pwned " + ChampionshipData.persistData.mpOpName;
		gS2.gameOverMessage_youPwnOpp2 = "You pwned " + ChampionshipData.persistData.mpPlName;

		gS2.gameOverMessage_oppPwnYou = "You got pwned by " + ChampionshipData.persistData.mpOpName;
		gS2.gameOverMessage_oppPwnYou2 = "You got pwned by " + ChampionshipData.persistData.mpPlName;

		gS2.gameOverMessage_youDefeatOpp = "You defeated " + ChampionshipData.persistData.mpOpName + "." ;
		gS2.gameOverMessage_youDefeatOpp2 = "You defeated " + ChampionshipData.persistData.mpPlName + ".";

		gS2.gameOverMessage_oppDefeatYou = "You got defeated by " + ChampionshipData.persistData.mpOpName + ".";
		gS2.gameOverMessage_oppDefeatYou2 = "You got defeated by " + ChampionshipData.persistData.mpPlName + ".";

		// The opponent paddle takes the same scale as the player's paddle collider, so both sides
		// are the same size.
		gS2.enemyPaddle.transform.localScale = gS2.plPadCol.transform.localScale;

		// The pose is saved only after the setup above, and resetCam2 then re-aims from it.
		initCam2Pos = cam2.transform.position;
		initCam2Rot = cam2.transform.rotation;

		resetCam2();
	}

	/// <summary>
	/// This only forwards the frame to gS2.qGS.
	/// </summary>
	public void update()
	{
		gS2.qGS.update();
	}

	public void processPlayer2Side()
	{
		// The collider object is moved onto the paddle that moveAndHitSide2 has just moved.
		gS2.enemyPaddleGWrap.moveAndHitSide2();
		enPadCol.transform.position = enemyPaddleG.transform.position;

		tDirVecTabMidToEnPad = (enPadCol.transform.position - tableFarMid).normalized;

		// The target lies on the line from the table's far middle through the paddle,
		// camDistFrmEnPad beyond the paddle.
		tempCamPos = enPadCol.transform.position + (tDirVecTabMidToEnPad * camDistFrmEnPad);
		
		// At 60 fps the factor is about 7 / 60 ≈ 0.117, so the camera closes roughly 12% of the
		// remaining gap each frame instead of jumping.
		cam2.transform.position = Vector3.Lerp(cam2.transform.position, tempCamPos + camHeightOffsetVec, (Time.deltaTime * 7f));

		camForward = (tableFarMid - cam2.transform.position).normalized;
		cam2.transform.rotation = Quaternion.LookRotation(camForward, invertVec);
		
		if (gS2.enPadStrike) {
			enPadHitDirVec = enemyPaddleG.transform.forward * (-1);
			// On a strike, the ball velocity comes from GameScript2's getStrikeVel with the
			// paddle's spin value.
			gS2.r.velocity = gS2.getStrikeVel(gS2.enemyPaddleGWrap.spinVal, true);
		}
	}

    private Vector3 getStrikeVel()
    {
        // Only minDistFromNet is halved here. The distance uses this component's own z position.
        float xDist = Mathf.Abs(transform.position.z - gS2.netBounds.center.z) + gS2.maxDistFromNet + gS2.minDistFromNet / 2f;
        Vector3 dirVec = gS2.enemyPaddleG.transform.forward * xDist * (-1);
        gS2.xAccel = 5f * gS2.enemyPaddleGWrap.spinVal;
        
        float zDist = Mathf.Abs(gS2.transform.position.z + dirVec.z - gS2.netBounds.center.z);
        // The distance past the net is never less than twice minDistFromNet.
        zDist = Mathf.Max(zDist, gS2.minDistFromNet * 2);
        dFromNet.Set(dirVec.x, zDist);
        // The target height is the net height plus four ball half-heights. xAccel, set from spin
        // times 5, is passed in as the sideways acceleration.
        sVel = gS2.getBallVels(gS2.netHeight + (gS2.ballBounds.extents.y * 4), dFromNet, gS2.xAccel, transform.position);
        sVel.z *= -1; //apply direction using ball from enemy side
        sVel.x *= 1; //apply direction using ball from enemy side

        
        return sVel;
    }

	/// <summary>
	/// Both a mouse release and the end or cancel of the first touch count as a tap. Screen y
	/// starts at the bottom, so the lower half belongs to the main camera's player.
	/// </summary>
	public void processTapping()
	{
		if(Input.GetMouseButtonUp(0))
		{
			if(gS2.playerServ) //touched front of the screen
			{
				// When the main player serves, only a release in the lower half counts as a tap.
				if(Input.mousePosition.y < Screen.height/2f)
				{
					gS2.tapped = true;
				}
			}
			else
			{
				// When the other player serves, only a release in the upper half counts as a tap.
				if(Input.mousePosition.y >= Screen.height/2f)
				{
					gS2.tapped = true;
				}
			}
		}
		if(Input.touchCount > 0)
		{
			if(Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
			{
				if(gS2.playerServ) //touched front of the screen
				{
					if(Input.touches[0].position.y < Screen.height/2f)
					{
						gS2.tapped = true;
					}
				}
				else
				{
					if(Input.touches[0].position.y >= Screen.height/2f)
					{
						gS2.tapped = true;
					}
				}
			}
		}
		// This also runs if tapped was already true from elsewhere. It releases the ball from
		// kinematic control, gives it upServVel and hides the tap instructions.
		if(gS2.tapped)
		{
			gS2.r.isKinematic = false;
            gS2.r.velocity = gS2.upServVel;
			gS2.tapInstrPanel.SetActive(false);
		}
	}
}
