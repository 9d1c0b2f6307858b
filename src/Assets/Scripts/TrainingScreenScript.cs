/*
 * Runs a step-by-step table tennis tutorial on the same GameObject as GameScript2, moving through
 * a fixed chain of UI panels and, for four of them, a short ball drill. nextClick, skipClick and
 * prevClick change which panel is active (activePanel) and call a prepare method that sets the
 * mode, toggles controls and target cubes, and resets the serve through gS2. Update reads the
 * mode, starts the drill only after a full click on an instruction panel, and checks this object's
 * position each frame for a miss. Hits on target cubes, or a bounce reported through
 * opponentSideReturnBounce, feed processModeSuccess; two successes advance to the next panel,
 * while any miss re-prepares the same drill.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TrainingScreenScript : MonoBehaviour
{
    /// <summary>
    /// Found on this same GameObject in Start; it supplies every panel, control object, table
    /// bound, score and serve call used below.
    /// </summary>
    private GameScript2 gS2;
    private GameObject movePaddleInstrPanel;
    private Text movePaddleInstrText;
    /// <summary>
    /// Picks the branch Update and the success and fumble handlers run. None halts Update entirely;
    /// Welcome passes Update's early return but has no drill branch and no success or fumble
    /// message.
    /// </summary>
    private enum TrainingMode
    {
        None,
        Welcome,
        PaddleMovement,
        StrikeDirection,
        MoveAndStrike,
        Serve,
        Spin
    }
    private TrainingMode mode;
    /// <summary>
    /// Records a mouse-down seen on an instruction panel so that only a later button-up on that
    /// panel counts as the start click.
    /// </summary>
    private bool mouseDowned = false;
    private string stringMovePaddleInstrTextAppend = " Nice! One more.";
    private string stringNicePanelOopsMissedHit = "Oops! You missed the ball. Try again.";
    private string stringNicePanelNice = "Nice! One more.";
    private string stringNicePanelOopsMissedDirection = "Oops! You missed the target. Try again.";
    private string stringNicePanelNiceShotDir = "Nice! One more.";
    private string stringNicePanelNiceMoveAndShot = "Great! One more.";
    private string stringNicePanelOopsMoveAndShot = "Oops! You missed the ball. Try again.";
    private string stringNicePanelNiceServe = "Good! One more.";
    private string stringNicePanelOopsServe = "Oops! You missed the target. Try again.";
    /// <summary>
    /// Scratch vector that aiBallHit reuses for the velocity it computes.
    /// </summary>
    Vector3 tf = Vector3.zero;
    Vector2 distsVec = Vector3.zero;
    /// <summary>
    /// Set from outside through opponentSideReturnBounce; in PaddleMovement it starts the
    /// one-second wait that ends in a success.
    /// </summary>
    bool oppSideReturnBounce;
    float sinceBounce;
    /// <summary>
    /// Seconds waitAndShowSuccess waits after that bounce. At 60 frames per second this is about 60
    /// Update calls.
    /// </summary>
    float delayAftBounce = 1f;
    /// <summary>
    /// Successes in the current drill. It goes up by one on each success, and a miss leaves it
    /// unchanged. showPanel resets it to 0 when an instruction panel opens. Values 0 and 2 select
    /// the same cube or position in the prepare methods, and 1 selects the other.
    /// </summary>
    int modeSuccesses = 0;
    /// <summary>
    /// Off-screen spot (-10000, -10000, 0) where hidePanel parks a panel before it deactivates the
    /// panel.
    /// </summary>
    Vector3 awayVec = new Vector3(-10000, -10000, 0);
    bool justReady = false;
    [HideInInspector]
    public static bool showWelcome = true;
    /// <summary>
    /// Built in Start around gS2. Its update is called only inside the drill branches of Update.
    /// </summary>
    TrainingUpdateScript tus;

    public GameObject shotDirCubeLeft, shotDirCubeRight, shotDirCubeTable;
    public GameObject leftDummyPadPos, rightDummyPadPos;
    public GameObject leftServeCube, rightServeCube;
    /// <summary>
    /// True after a prepare method runs and until the drill's first ball is launched, so each
    /// attempt is served only once.
    /// </summary>
    bool serve = true;
    Vector3 tBallPosVec = Vector3.zero;
    MeshRenderer shotDirCubeLeftMR;
    /// <summary>
    /// Set when the serving intro panel moves on, so the next Update call skips the drill and the
    /// miss checks once.
    /// </summary>
    bool servModeStartClick = false;
    float sinceTime = 0;
    /// <summary>
    /// Set by the start click on an instruction panel and cleared by fumble, by the prepare
    /// methods, and by Update whenever no accepting instruction panel is active. The
    /// PaddleMovement, StrikeDirection and MoveAndStrike branches run only while it is true.
    /// </summary>
    bool playerReady;
    // Use this for initialization
    void Start()
    {
        justReady = false;
        shotDirCubeLeftMR = shotDirCubeLeft.GetComponent<MeshRenderer>();
        mode = TrainingMode.None;
        gS2 = GetComponent<GameScript2>();
        // The update helper is built here, so gS2 must already be fetched on the line above.
        tus = new TrainingUpdateScript(gS2);
        mouseDowned = false;
        oppSideReturnBounce = false;
        sinceBounce = 0f;
        modeSuccesses = 0;

        // Hides every tutorial panel and target cube, so only the panel chosen below is shown at
        // startup.
        gS2.trainingPadMoveInstrPanel.SetActive(false);
        gS2.trainingPadMoveGJobPanel.SetActive(false);
        gS2.trainingShotDirectionPanel.SetActive(false);
        gS2.trainingShotDirInstrPanel.SetActive(false);
        gS2.trainingShotDirGJobPanel.SetActive(false);
        gS2.trainingMoveAndShotDirPanel.SetActive(false);
        gS2.trainingMoveAndShotDirGJobPanel.SetActive(false);
        gS2.trainingMovAndShotDirInstrPanel.SetActive(false);
        gS2.trainingServingPanel.SetActive(false);
        gS2.trainingServingInstrPanel.SetActive(false);
        gS2.trainingServingGJobPanel.SetActive(false);
        gS2.trainingAddingSpinPanel.SetActive(false);
        gS2.trainingAddingSpinInstrPanel.SetActive(false);
        gS2.trainingAddingSpinGJobPanel.SetActive(false);
        gS2.trainingEnergyPanel.SetActive(false);
        gS2.trainingAddingSpinPanel.SetActive(false);
        gS2.trainingEnergyPanel.SetActive(false);
        gS2.trainingAllToPracticePanel.SetActive(false);
        gS2.trainingNicePanel.SetActive(false);
        gS2.trainingNicePanelDummy.SetActive(false);
        shotDirCubeLeft.SetActive(false);
        shotDirCubeRight.SetActive(false);
        shotDirCubeTable.SetActive(false);
        leftServeCube.SetActive(false);
        rightServeCube.SetActive(false);

        RectTransform panelRT = null;
        // The chosen panel becomes activePanel without passing through showPanel, so modeSuccesses
        // and mode keep their Start values and Update stays idle until a prepare method sets a
        // mode.
        if (showWelcome)
        {
            panelRT = gS2.trainingWelcomePanel.GetComponent<RectTransform>();
            activePanel = gS2.trainingWelcomePanel;
        }
        else
        {
            panelRT = gS2.trainingPaddleMovementPanel.GetComponent<RectTransform>();
            activePanel = gS2.trainingPaddleMovementPanel;
        }


		// Zero offsets stretch the panel to fill its parent's rectangle.
		panelRT.offsetMin = Vector2.zero;
		panelRT.offsetMax = Vector2.zero;

        // The tutorial always runs with unswapped controls for both sides, and this choice is
        // saved to the persisted data right away.
        ChampionshipData.persistData.swapControlsOp = false;
        ChampionshipData.persistData.swapControlsPl = false;
        ChampionshipData.saveData();

        gS2.swapControlSprites(true);
    }

    // Update is called once per frame
    void Update()
    {
        // Outside the training game state, none of the drill or miss handling runs.
        if (GameScript2.GAMESTATE != GameScript2.GAMESTATE_TRAINING)
            return;

        if (mode == TrainingMode.None)
            return;

		// Only the four drill instruction panels accept the start click. The spin instruction
		// panel is not in this list.
		if (activePanel.name == gS2.trainingPadMoveInstrPanel.name ||
			activePanel.name == gS2.trainingShotDirInstrPanel.name || 
            activePanel.name == gS2.trainingMovAndShotDirInstrPanel.name ||
			activePanel.name == gS2.trainingServingInstrPanel.name
			)
		{
			// After two successes the click is ignored, and the ready flags are cleared every
			// frame until a new instruction panel resets the count.
			if (modeSuccesses < 2)
			{
				if (Input.GetMouseButtonDown(0))
					mouseDowned = true;

				// The click counts only when both its press and its release happen while such a
				// panel is active.
				if (mouseDowned && Input.GetMouseButtonUp(0))
				{
					mouseDowned = false;

					playerReady = true;
                    justReady = true;

					// The same frame falls through to the switch below, so the drill starts on the
					// frame the button is released.
					processModePlayerReady();
				}
			}
			else
			{
				playerReady = false;
				mouseDowned = false;
			}
		}
		else
		{
			playerReady = false;
			mouseDowned = false;
		}

        // The flag is cleared first, so exactly one frame is skipped.
        if (servModeStartClick)
        {
            servModeStartClick = false;
            return;
        }

		switch (mode)
		{
			case TrainingMode.PaddleMovement:
				// The drill waits for the start click. Until then the ball stays as the prepare
				// method left it.
				if (playerReady)
				{
					tus.update();

					// The ball is launched once gS2 is no longer in its serve state and this
					// attempt has not yet been served.
					if(!gS2.serv && serve)
					{
						// The first attempt passes minus half the table's x extent and later
						// attempts pass plus that amount, so the two attempts differ in the sign
						// of the x value given to the serve.
						if(modeSuccesses == 0)
						{
							gS2.r.velocity = gS2.getServeVel_training(-gS2.tableBounds.extents.x / 2f, false);
						}
						else
						{
                            gS2.r.velocity = gS2.getServeVel_training(gS2.tableBounds.extents.x / 2f, false);
                        }

						serve = false;
                        gS2.trainingNicePanel.SetActive(false);
					}

					// Success in this drill comes from the bounce reported from outside, not from
					// a cube collision.
					if (oppSideReturnBounce)
					{
						waitAndShowSuccess();
					}
				}
				break;
			case TrainingMode.StrikeDirection:
				if (playerReady)
				{
					tus.update();

					if (!gS2.serv && serve)
					{
						gS2.r.velocity = gS2.getServeVel_training(0f, false);

						serve = false;
                        gS2.trainingNicePanel.SetActive(false);
					}
				}
				break;
			case TrainingMode.MoveAndStrike:
				if (playerReady)
				{
					tus.update();

					if (!gS2.serv && serve)
					{
						// The sign of the x target flips with the success count. With a table x
						// extent of 1.5 it is 1.65 for counts 0 and 2 and -1.65 for count 1,
						// matching the opponent paddle position chosen in
						// prepareMoveAndShotDirMode.
						if(modeSuccesses == 0 || modeSuccesses == 2)
							aiBallHit(gS2.tableBounds.extents.x * 1.1f);
						else if(modeSuccesses == 1)
							aiBallHit(-gS2.tableBounds.extents.x * 1.1f);

						serve = false;
                        gS2.trainingNicePanel.SetActive(false);
					}
				}
				break;
			case TrainingMode.Serve:
				// The Serve drill does not wait for playerReady. Clearing serve here only hides
				// the feedback panel once gS2 leaves its serve state.
				if (!gS2.serv && serve)
				{
					serve = false;
                    gS2.trainingNicePanel.SetActive(false);
				}

				// This list includes the spin instruction panel and the energy panel, which the
				// four-panel check at the top of Update leaves out.
				if (activePanel.name == gS2.trainingPadMoveInstrPanel.name ||
                    activePanel.name == gS2.trainingShotDirInstrPanel.name ||
                    activePanel.name == gS2.trainingMovAndShotDirInstrPanel.name ||
                    activePanel.name == gS2.trainingServingInstrPanel.name ||
                    activePanel.name == gS2.trainingAddingSpinInstrPanel.name ||
                    activePanel.name == gS2.trainingEnergyPanel.name
                    )
					tus.update();

				break;
		}

		// Past the player's paddle along z counts as a miss in every mode that reaches this point.
		if (transform.position.z < gS2.plPadCol.transform.position.z)
        {
            fumble();
        }

        // Passing the far edge of the left shot cube counts as a miss only in the drills that aim
        // at a target. Because of the else, the table-height check is skipped on frames when this
        // object is past that edge.
        if (transform.position.z > shotDirCubeLeftMR.bounds.max.z)
        {
            if (mode == TrainingMode.StrikeDirection || mode == TrainingMode.MoveAndStrike || mode == TrainingMode.Serve)
                fumble();
        }
        else if (transform.position.y < gS2.tableBounds.min.y)
        {
            fumble();
        }

    }

    /// <summary>
    /// Gives this object a return velocity aimed at lateral offset x on the player's side, which
    /// reads as a shot from the opponent. Example: net distance 1, maxDistFromNet 1.5,
    /// minDistFromNet 0.4 and x 1.65 give z = 2.7, y = √(7.29 − 2.7225) ≈ 2.137, then |2.137 − 1| ≈
    /// 1.137, and then the maximum with 0.8 keeps 1.137.
    /// </summary>
    public void aiBallHit(float x)
    {
        // Treats z as a total shot length: the current distance from the net plus the maximum
        // landing distance and half the minimum.
        float z = Mathf.Abs(transform.position.z - gS2.netBounds.center.z) + gS2.maxDistFromNet + gS2.minDistFromNet / 2f;
        // Finds the forward leg of a right triangle whose hypotenuse is z and whose side is x. If
        // |x| > z the root is NaN; Unity's Mathf.Max then returns its second argument, so the
        // floor two lines below becomes the result.
        float y = Mathf.Sqrt(z * z - x * x);

        // Subtracts the distance already covered to the net, leaving how far past the net the ball
        // should land.
        y = Mathf.Abs(y - Mathf.Abs(gS2.netBounds.center.z - transform.position.z));

        // Keeps the landing spot at least twice minDistFromNet from the net.
        y = Mathf.Max(y, gS2.minDistFromNet * 2f);

        distsVec.Set(x, y);

        // The target height is the net height plus four ball half-heights, so the arc clears the
        // net.
        tf = gS2.getBallVels(gS2.netHeight + gS2.ballBounds.extents.y * 4f, distsVec, gS2.xAccel, transform.position);
        // The z component is negated so the velocity points back toward the player's side.
        tf.z *= -1;
        gS2.r.velocity = tf;
        // Clears the bounce flag so the new flight starts with no bounce counted.
        gS2.bounced = false;
    }

    /// <summary>
    /// Any contact with one of the five target cubes counts as a success. Only the active cubes can
    /// be hit, and the prepare methods pick those.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
		if (collision.gameObject.name == shotDirCubeRight.name ||
			collision.gameObject.name == shotDirCubeLeft.name ||
			collision.gameObject.name == shotDirCubeTable.name ||
            collision.gameObject.name == leftServeCube.name ||
            collision.gameObject.name == rightServeCube.name
            )
        {
            processModeSuccess();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == gS2.enemyPaddle.name)
        {
            // Reaching the opponent's paddle means the shot missed its target cube, so it is a
            // miss in the two target drills.
            if (mode == TrainingMode.StrikeDirection || mode == TrainingMode.Serve)
                fumble();
        }
    }

    /// <summary>
    /// Called every frame while the bounce flag is set. It adds up frame time and reports one
    /// success once delayAftBounce is reached, clearing the timer and the flag so the success is
    /// not reported twice.
    /// </summary>
    void waitAndShowSuccess()
    {
        sinceBounce += Time.deltaTime;
        if (sinceBounce >= delayAftBounce)
        {
            sinceBounce = 0f;
            oppSideReturnBounce = false;
            processModeSuccess();
        }
    }

    void waitAndShowSuccess(float delay)
    {
        sinceTime += Time.deltaTime;
        if (sinceTime >= delay)
        {
            sinceTime = 0;
            processModeSuccess();
        }
    }

    /// <summary>
    /// Entry point for code outside this file to report the return bounce that PaddleMovement waits
    /// for.
    /// </summary>
    public void opponentSideReturnBounce()
    {
        oppSideReturnBounce = true;
    }

    /// <summary>
    /// Handles a miss. It zeroes both scores and drops the ready state, so the player must click
    /// the instruction panel again before the next attempt.
    /// </summary>
    void fumble()
    {
        gS2.playerScore = 0;
        gS2.opponentScore = 0;

        mouseDowned = false;
        playerReady = false;

        processModeFumble();
    }

    /// <summary>
    /// Shows the "Oops" feedback and re-prepares the same drill. modeSuccesses is not touched, so a
    /// miss after one success keeps that success.
    /// </summary>
    void processModeFumble()
    {
        switch (mode)
        {
            case TrainingMode.PaddleMovement:
                showPanel(gS2.trainingNicePanel);
                gS2.trainingNicePanelText.text = stringNicePanelOopsMissedHit;
                preparePadMoveMode();
                break;
            case TrainingMode.StrikeDirection:
                showPanel(gS2.trainingNicePanel);
                gS2.trainingNicePanelText.text = stringNicePanelOopsMissedDirection;
                prepareShotDirMode();
                break;
            case TrainingMode.MoveAndStrike:
                showPanel(gS2.trainingNicePanel);
                gS2.trainingNicePanelText.text = stringNicePanelOopsMoveAndShot;
                prepareMoveAndShotDirMode();
                break;
            case TrainingMode.Serve:
                showPanel(gS2.trainingNicePanel);
                gS2.trainingNicePanelText.text = stringNicePanelOopsServe;
                prepareServeMode();
                break;
        }
    }

	/// <summary>
	/// Hides the leftover feedback panel when a PaddleMovement attempt starts. The other drills
	/// hide it in Update once the ball is launched.
	/// </summary>
	void processModePlayerReady()
	{
		switch (mode)
		{
			case TrainingMode.PaddleMovement:
				hidePanel(gS2.trainingNicePanel);
                break;
        }
    }

    /// <summary>
    /// The count goes up before the mode check, so a collision in a mode with no branch here still
    /// raises it.
    /// </summary>
    void processModeSuccess()
    {
        modeSuccesses++;

        switch (mode)
        {
            case TrainingMode.PaddleMovement:
                // The second success ends the drill: the serve is reset, the feedback panel is
                // hidden, and nextClick moves from the instruction panel to the matching well-done
                // panel. Fewer successes re-prepare the drill for the next attempt.
                if (modeSuccesses >= 2)
                {
                    gS2.analyticsV3.LogEvent("TrainingProgress", "Completed", "PaddleMovement", 1);

                    hidePanel(gS2.trainingNicePanel);
                    gS2.prepareServ();
                    nextClick();
                }
                else
                {
                    preparePadMoveMode();
                    showPanel(gS2.trainingNicePanel);
                    gS2.trainingNicePanelText.text = stringNicePanelNice;
                }
                break;
            case TrainingMode.StrikeDirection:
                if (modeSuccesses >= 2)
                {
                    gS2.analyticsV3.LogEvent("TrainingProgress", "Completed", "StrikeDirection", 1);

                    gS2.prepareServ();
                    hidePanel(gS2.trainingNicePanel);
                    nextClick();
                }
                else
                {
                    prepareShotDirMode();
                    showPanel(gS2.trainingNicePanel);
                    gS2.trainingNicePanelText.text = stringNicePanelNiceShotDir;
                }
                break;
            case TrainingMode.MoveAndStrike:
                if (modeSuccesses >= 2)
                {
                    gS2.analyticsV3.LogEvent("TrainingProgress", "Completed", "MoveAndStrike", 1);

                    gS2.prepareServ();
                    hidePanel(gS2.trainingNicePanel);
                    nextClick();
                }
                else
                {
                    prepareMoveAndShotDirMode();
                    showPanel(gS2.trainingNicePanel);
                    gS2.trainingNicePanelText.text = stringNicePanelNiceMoveAndShot;
                }

                break;
            case TrainingMode.Serve:
                if (modeSuccesses >= 2)
                {
                    gS2.analyticsV3.LogEvent("TrainingProgress", "Completed", "Serve", 1);

                    gS2.prepareServ();
                    hidePanel(gS2.trainingNicePanel);
                    nextClick();
                }
                else
                {
                    prepareServeMode();
                    showPanel(gS2.trainingNicePanel);
                    gS2.trainingNicePanelText.text = stringNicePanelNiceServe;
                }
                break;
        }

    }

    /// <summary>
    /// Advances one panel. The panel is hidden first, then the branch is chosen from activePanel,
    /// which still names the old panel because hidePanel does not change it. Where a prepare method
    /// follows showPanel, it runs after any instruction-panel reset of modeSuccesses.
    /// </summary>
    public void nextClick()
    {
        hidePanel(activePanel);

        if (activePanel.name == gS2.trainingWelcomePanel.name)
        {
            showPanel(getNextPanel());
        }
        else if (activePanel.name == gS2.trainingPaddleMovementPanel.name)
        {
            showPanel(getNextPanel());
            // showPanel has just opened the instruction panel and reset the count to 0, so the
            // drill starts with its count-0 layout.
            preparePadMoveMode();
        }
        else if (activePanel.name == gS2.trainingPadMoveInstrPanel.name)
        {
            showPanel(getNextPanel());
        }
        else if (activePanel.name == gS2.trainingPadMoveGJobPanel.name)
        {
            showPanel(getNextPanel());
            // The shot direction intro panel does not reset the count, so it is still 2 from the
            // drill just finished. 2 selects the same right cube as 0, so the cube stays correct
            // after the instruction panel later resets the count to 0.
            prepareShotDirMode();
        }
        else if (activePanel.name == gS2.trainingShotDirectionPanel.name)
        {
            showPanel(getNextPanel());
        }
        else if (activePanel.name == gS2.trainingShotDirInstrPanel.name)
        {
            showPanel(getNextPanel());
        }
        else if (activePanel.name == gS2.trainingShotDirGJobPanel.name)
        {
            showPanel(getNextPanel());
            prepareMoveAndShotDirMode();
        }
        else if (activePanel.name == gS2.trainingMoveAndShotDirPanel.name)
        {
            showPanel(getNextPanel());
        }
        else if (activePanel.name == gS2.trainingMovAndShotDirInstrPanel.name)
        {
            showPanel(getNextPanel());
        }
        else if (activePanel.name == gS2.trainingMoveAndShotDirGJobPanel.name)
        {
            showPanel(getNextPanel());
            prepareServeMode();
        }
        else if (activePanel.name == gS2.trainingServingPanel.name)
        {
            showPanel(getNextPanel());
            // Makes Update skip one frame after the serving instruction panel opens.
            servModeStartClick = true;
        }
        else if (activePanel.name == gS2.trainingServingInstrPanel.name)
        {
            showPanel(getNextPanel());
        }
        else if (activePanel.name == gS2.trainingServingGJobPanel.name)
        {
            showPanel(getNextPanel());
            prepareSpinMode();
        }
        else if (activePanel.name == gS2.trainingAddingSpinPanel.name)
        {
            showPanel(getNextPanel());
            // From the spin intro this chain jumps straight to the energy panel, which stops the
            // drills by setting mode to None.
            prepareEnergyLevelMode();
        }
        else if (activePanel.name == gS2.trainingAddingSpinInstrPanel.name)
        {
            showPanel(getNextPanel());
        }
        else if (activePanel.name == gS2.trainingAddingSpinGJobPanel.name)
        {
            showPanel(getNextPanel());
        }
        else if (activePanel.name == gS2.trainingEnergyPanel.name)
        {
            showPanel(getNextPanel());
            prepareLetsPlayMode();
        }
        else if (activePanel.name == gS2.trainingAllToPracticePanel.name)
        {
            // The last panel hands off to the main menu scene, with a static flag set so that a
            // match starts after training.
            ButtonClickProcessor.startMatchAfterTraining = true;
            SceneManager.LoadScene("Main Menu");
        }

    }

    /// <summary>
    /// Skipping from an instruction panel prepares the next drill, makes the current section's
    /// well-done panel the active one, and then opens whatever follows it. The prepare methods here
    /// run before any reset, so they read the count the skipped drill left.
    /// </summary>
    public void skipClick()
    {
        gS2.trainingNicePanel.SetActive(false);

        if (activePanel.name == gS2.trainingPadMoveInstrPanel.name)
        {
            gS2.analyticsV3.LogEvent("ButtonClick", "Clicked", "SkipClicked_padMoveInstr", 1);
            prepareShotDirMode();
            hidePanel(activePanel);
            activePanel = gS2.trainingPadMoveGJobPanel;
            showPanel(getNextPanel());
        }
        else if (activePanel.name == gS2.trainingShotDirInstrPanel.name)
        {
            gS2.analyticsV3.LogEvent("ButtonClick", "Clicked", "SkipClicked_shotDirInstr", 1);
            prepareMoveAndShotDirMode();
            hidePanel(activePanel);
            activePanel = gS2.trainingShotDirGJobPanel;
            showPanel(getNextPanel());
        }
        else if (activePanel.name == gS2.trainingMovAndShotDirInstrPanel.name)
        {
            gS2.analyticsV3.LogEvent("ButtonClick", "Clicked", "SkipClicked_moveAndShotInstr", 1);
            prepareServeMode();
            hidePanel(activePanel);
            activePanel = gS2.trainingMoveAndShotDirGJobPanel;
            showPanel(getNextPanel());
        }
        else if (activePanel.name == gS2.trainingServingInstrPanel.name)
        {
            gS2.analyticsV3.LogEvent("ButtonClick", "Clicked", "SkipClicked_servingInstr", 1);
            hidePanel(activePanel);
            activePanel = gS2.trainingServingGJobPanel;
            showPanel(getNextPanel());
            prepareSpinMode();
        }
    }

    /// <summary>
    /// Steps back to the intro panel of the current section, or of the previous section when
    /// already on an intro panel, and re-prepares the matching drill first.
    /// </summary>
    public void prevClick()
    {
        gS2.trainingNicePanel.SetActive(false);

        if (activePanel.name == gS2.trainingPaddleMovementPanel.name)
        {
            prepareWelcomeMode();
        }
        else if (activePanel.name == gS2.trainingPadMoveInstrPanel.name)
        {
            preparePadMoveMode();
        }
        else if (activePanel.name == gS2.trainingPadMoveGJobPanel.name)
        {
            preparePadMoveMode();
        }
        else if (activePanel.name == gS2.trainingShotDirectionPanel.name)
        {
            preparePadMoveMode();
        }
        else if (activePanel.name == gS2.trainingShotDirInstrPanel.name)
        {
            prepareShotDirMode();
        }
        else if (activePanel.name == gS2.trainingShotDirGJobPanel.name)
        {
            prepareShotDirMode();
        }
        else if (activePanel.name == gS2.trainingMoveAndShotDirPanel.name)
        {
            prepareShotDirMode();
        }
        else if (activePanel.name == gS2.trainingMovAndShotDirInstrPanel.name)
        {
            prepareMoveAndShotDirMode();
        }
        else if (activePanel.name == gS2.trainingMoveAndShotDirGJobPanel.name)
        {
            prepareMoveAndShotDirMode();
        }
        else if (activePanel.name == gS2.trainingServingPanel.name)
        {
            prepareMoveAndShotDirMode();
        }
        else if (activePanel.name == gS2.trainingServingInstrPanel.name)
        {
            prepareServeMode();
        }
        else if (activePanel.name == gS2.trainingServingGJobPanel.name)
        {
            prepareServeMode();
        }
        else if (activePanel.name == gS2.trainingAddingSpinPanel.name)
        {
            prepareServeMode();
        }
        else if (activePanel.name == gS2.trainingAddingSpinInstrPanel.name)
        {
            prepareSpinMode();
        }
        else if (activePanel.name == gS2.trainingAddingSpinGJobPanel.name)
        {
        }
        else if (activePanel.name == gS2.trainingEnergyPanel.name)
        {
            prepareSpinMode();
        }
        else if (activePanel.name == gS2.trainingAllToPracticePanel.name)
        {
            prepareEnergyLevelMode();
        }

        // The current panel is saved before showPanel replaces activePanel, so the right panel can
        // be hidden after the previous one is shown.
        GameObject currPanel = activePanel;
        showPanel(getPrevPanel());
        hidePanel(currPanel); //hide last
    }

    /// <summary>
    /// Moves the panel off-screen as well as deactivating it.
    /// </summary>
    void hidePanel(GameObject panelObj)
    {
        panelObj.transform.position = awayVec;
        panelObj.SetActive(false);
    }

    /// <summary>
    /// Activates a panel and places it by kind. Instruction panels reset the success count and snap
    /// to a dummy panel's position. The feedback panel snaps to its own dummy and leaves
    /// activePanel as it was, so showing feedback never changes navigation. Every other panel fills
    /// its parent.
    /// </summary>
    void showPanel(GameObject panelObj)
    {
        panelObj.SetActive(true);
        if (panelObj.name == gS2.trainingPadMoveInstrPanel.name ||
            panelObj.name == gS2.trainingShotDirInstrPanel.name ||
        panelObj.name == gS2.trainingMovAndShotDirInstrPanel.name ||
            panelObj.name == gS2.trainingAddingSpinInstrPanel.name ||
            panelObj.name == gS2.trainingServingInstrPanel.name)
        {
            // Opening any instruction panel starts its drill's count from zero.
            modeSuccesses = 0;
            activePanel = panelObj;
            panelObj.transform.position = gS2.trainingDummyInstrPanel.transform.position;

        }
        else if(panelObj.name == gS2.trainingNicePanel.name)
        {
            gS2.trainingNicePanel.transform.position = gS2.trainingNicePanelDummy.transform.position;
        }
        else
        {
            activePanel = panelObj;

            // Zero offsets stretch the panel to its parent. The anchored z is forced to 0 so the
            // panel sits in the canvas plane.
            RectTransform panelRT = panelObj.GetComponent<RectTransform>();
            panelRT.offsetMax = Vector2.zero;
            panelRT.offsetMin = Vector2.zero;
            Vector3 v3 = panelRT.anchoredPosition3D;
            v3.z = 0;
            panelRT.anchoredPosition3D = v3;
        }
    }

    /// <summary>
    /// Forward order of the panel chain. It returns null for the final panel and for any name not
    /// listed.
    /// </summary>
    GameObject getNextPanel()
    {
        if (activePanel.name == gS2.trainingWelcomePanel.name)
        {
            return gS2.trainingPaddleMovementPanel;
        }
        else if (activePanel.name == gS2.trainingPaddleMovementPanel.name)
        {
            return gS2.trainingPadMoveInstrPanel;
        }
        else if (activePanel.name == gS2.trainingPadMoveInstrPanel.name)
        {
            return gS2.trainingPadMoveGJobPanel;
        }
        else if (activePanel.name == gS2.trainingPadMoveGJobPanel.name)
        {
            return gS2.trainingShotDirectionPanel;
        }
        else if (activePanel.name == gS2.trainingShotDirectionPanel.name)
        {
            return gS2.trainingShotDirInstrPanel;
        }
        else if (activePanel.name == gS2.trainingShotDirInstrPanel.name)
        {
            return gS2.trainingShotDirGJobPanel;
        }
        else if (activePanel.name == gS2.trainingShotDirGJobPanel.name)
        {
            return gS2.trainingMoveAndShotDirPanel;
        }
        else if (activePanel.name == gS2.trainingMoveAndShotDirPanel.name)
        {
            return gS2.trainingMovAndShotDirInstrPanel;
        }
        else if (activePanel.name == gS2.trainingMovAndShotDirInstrPanel.name)
        {
            return gS2.trainingMoveAndShotDirGJobPanel;
        }
        else if (activePanel.name == gS2.trainingMoveAndShotDirGJobPanel.name)
        {
            return gS2.trainingServingPanel;
        }
        else if (activePanel.name == gS2.trainingServingPanel.name)
        {
            return gS2.trainingServingInstrPanel;
        }
        else if (activePanel.name == gS2.trainingServingInstrPanel.name)
        {
            return gS2.trainingServingGJobPanel;
        }
        else if (activePanel.name == gS2.trainingServingGJobPanel.name)
        {
            return gS2.trainingAddingSpinPanel;
        }
        else if (activePanel.name == gS2.trainingAddingSpinPanel.name)
        {
            // From the spin intro the chain goes straight to the energy panel. The spin
            // instruction and spin well-done panels link forward only when one of them is already
            // active.
            return gS2.trainingEnergyPanel;
        }
        else if(activePanel.name == gS2.trainingAddingSpinInstrPanel.name)
        {
            return gS2.trainingAddingSpinGJobPanel;
        }
        else if (activePanel.name == gS2.trainingAddingSpinGJobPanel.name)
        {
            return gS2.trainingEnergyPanel;
        }
        else if (activePanel.name == gS2.trainingEnergyPanel.name)
        {
            return gS2.trainingAllToPracticePanel;
        }

        return null;
    }

    /// <summary>
    /// Back order: each panel maps to the intro panel of its own section, or to the previous intro
    /// when it is an intro itself. It returns null for the welcome panel.
    /// </summary>
    GameObject getPrevPanel()
    {
        if (activePanel.name == gS2.trainingPaddleMovementPanel.name)
        {
            return gS2.trainingWelcomePanel;
        }
        else if (activePanel.name == gS2.trainingPadMoveInstrPanel.name ||
            activePanel.name == gS2.trainingPadMoveGJobPanel.name ||
            activePanel.name == gS2.trainingShotDirectionPanel.name
            )
        {
            return gS2.trainingPaddleMovementPanel;
        }
        else if (activePanel.name == gS2.trainingShotDirInstrPanel.name ||
            activePanel.name == gS2.trainingShotDirGJobPanel.name ||
            activePanel.name == gS2.trainingMoveAndShotDirPanel.name)
        {
            return gS2.trainingShotDirectionPanel;
        }
        else if (activePanel.name == gS2.trainingMovAndShotDirInstrPanel.name ||
            activePanel.name == gS2.trainingMoveAndShotDirGJobPanel.name ||
            activePanel.name == gS2.trainingServingPanel.name
            )
        {
            return gS2.trainingMoveAndShotDirPanel;
        }
        else if (activePanel.name == gS2.trainingServingInstrPanel.name ||
            activePanel.name == gS2.trainingServingGJobPanel.name ||
            activePanel.name == gS2.trainingAddingSpinPanel.name)
        {
            return gS2.trainingServingPanel;
        }
        else if (activePanel.name == gS2.trainingAddingSpinInstrPanel.name ||
            activePanel.name == gS2.trainingAddingSpinGJobPanel.name ||
            activePanel.name == gS2.trainingEnergyPanel.name
            )
        {
            return gS2.trainingAddingSpinPanel;
        }
        else if (activePanel.name == gS2.trainingAllToPracticePanel.name)
        {
            return gS2.trainingEnergyPanel;
        }

        return null;
    }

    /// <summary>
    /// The panel that navigation reads. Start sets it, and showPanel updates it for every panel
    /// except the feedback panel.
    /// </summary>
    GameObject activePanel;

    /// <summary>
    /// Hides every panel and cube, then resets the serve with the opponent serving and the velocity
    /// zeroed, and sets mode to Welcome.
    /// </summary>
    void prepareWelcomeMode()
    {
        gS2.trainingPaddleMovementPanel.SetActive(false);
        gS2.trainingPadMoveInstrPanel.SetActive(false);
        gS2.trainingPadMoveGJobPanel.SetActive(false);
        gS2.trainingShotDirectionPanel.SetActive(false);
        gS2.trainingShotDirInstrPanel.SetActive(false);
        gS2.trainingShotDirGJobPanel.SetActive(false);
        gS2.trainingMoveAndShotDirPanel.SetActive(false);
        gS2.trainingMoveAndShotDirGJobPanel.SetActive(false);
        gS2.trainingMovAndShotDirInstrPanel.SetActive(false);
        gS2.trainingServingPanel.SetActive(false);
        gS2.trainingServingInstrPanel.SetActive(false);
        gS2.trainingServingGJobPanel.SetActive(false);
        gS2.trainingAddingSpinPanel.SetActive(false);
        gS2.trainingAddingSpinInstrPanel.SetActive(false);
        gS2.trainingAddingSpinGJobPanel.SetActive(false);
        gS2.trainingEnergyPanel.SetActive(false);
        gS2.trainingAddingSpinPanel.SetActive(false);
        gS2.trainingEnergyPanel.SetActive(false);
        gS2.trainingAllToPracticePanel.SetActive(false);
        gS2.trainingNicePanel.SetActive(false);
        gS2.trainingNicePanelDummy.SetActive(false);
        shotDirCubeLeft.SetActive(false);
        shotDirCubeRight.SetActive(false);
        shotDirCubeTable.SetActive(false);
        leftServeCube.SetActive(false);
        rightServeCube.SetActive(false);

        oppSideReturnBounce = false;
        playerReady = false;

        // Every prepare method that resets the ball uses the same four steps: the serve count is
        // cleared, the server is chosen, gS2 prepares the serve, and the velocity is zeroed.
        gS2.servCount = 0;
        gS2.playerServ = false;
        gS2.prepareServ();
        gS2.r.velocity = Vector3.zero;

        mode = TrainingMode.Welcome;
        serve = true;
        gS2.tapInstrPanelText.text = "Tap to start.";
    }

    /// <summary>
    /// Paddle movement drill: only the move buttons and the tap prompt are shown, with no target
    /// cubes and no shot buttons.
    /// </summary>
    void preparePadMoveMode()
    {
        gS2.leftMoveButObj.SetActive(true);
        gS2.rightMoveButObj.SetActive(true);
        gS2.energyBarLeftObj.SetActive(false);
        gS2.energyBarRightObj.SetActive(false);
        gS2.leftShotButObj.SetActive(false);
        gS2.rightShotButObj.SetActive(false);
        gS2.tapInstrPanel.SetActive(true);
        shotDirCubeRight.SetActive(false);
        shotDirCubeLeft.SetActive(false);
        shotDirCubeTable.SetActive(false);
        oppSideReturnBounce = false;
        playerReady = false;

        gS2.servCount = 0;
        gS2.playerServ = false;
        gS2.prepareServ();
        gS2.r.velocity = Vector3.zero;

        mode = TrainingMode.PaddleMovement;
        serve = true;

        gS2.tapInstrPanelText.text = "Tap to start.";
    }

    /// <summary>
    /// Shot direction drill: only the shot buttons are shown, and the player aims at one side cube
    /// chosen by the success count.
    /// </summary>
    void prepareShotDirMode()
    {
        leftServeCube.SetActive(false);
        rightServeCube.SetActive(false);

        gS2.leftMoveButObj.SetActive(false);
        gS2.rightMoveButObj.SetActive(false);
        gS2.energyBarLeftObj.SetActive(false);
        gS2.energyBarRightObj.SetActive(false);
        gS2.leftShotButObj.SetActive(true);
        gS2.rightShotButObj.SetActive(true);
        gS2.tapInstrPanel.SetActive(true);
        shotDirCubeTable.SetActive(false);

        // Right cube for counts 0 and 2, left cube for count 1. No cube changes for any other
        // count.
        if (modeSuccesses == 2 || modeSuccesses == 0)
        {
            shotDirCubeRight.SetActive(true);
            shotDirCubeLeft.SetActive(false);
        }
        else if(modeSuccesses == 1)
        {
            shotDirCubeLeft.SetActive(true);
            shotDirCubeRight.SetActive(false);
        }

        playerReady = false;

        gS2.servCount = 0;
        gS2.playerServ = false;
        gS2.prepareServ();
        gS2.r.velocity = Vector3.zero;

        mode = TrainingMode.StrikeDirection;
        serve = true;

        gS2.tapInstrPanelText.text = "Tap to start.";
    }

	/// <summary>
	/// Combined drill: move and shot buttons are both on, and the target is the table cube.
	/// </summary>
	void prepareMoveAndShotDirMode()
	{
        leftServeCube.SetActive(false);
        rightServeCube.SetActive(false);

        gS2.leftMoveButObj.SetActive(true);
		gS2.rightMoveButObj.SetActive(true);
		gS2.energyBarLeftObj.SetActive(false);
		gS2.energyBarRightObj.SetActive(false);
		gS2.leftShotButObj.SetActive(true);
		gS2.rightShotButObj.SetActive(true);
		gS2.tapInstrPanel.SetActive(true);
		shotDirCubeRight.SetActive(false);
		shotDirCubeLeft.SetActive(false);
		shotDirCubeTable.SetActive(true);

		playerReady = false;

		gS2.servCount = 0;
		gS2.playerServ = false;
		gS2.prepareServ();
		gS2.r.velocity = Vector3.zero;

		mode = TrainingMode.MoveAndStrike;
        serve = true;

		// Counts 0 and 2 put the opponent paddle at the left dummy spot, and count 1 at the right
		// spot.
		if (modeSuccesses == 0 || modeSuccesses == 2)
		{
			gS2.enemyPaddleG.transform.position = leftDummyPadPos.transform.position;
		}
		else if (modeSuccesses == 1)
		{
			gS2.enemyPaddleG.transform.position = rightDummyPadPos.transform.position;
		}

		// This object's x is moved to the opponent paddle's x, so the ball starts in line with it.
		tBallPosVec = gS2.transform.position;
		tBallPosVec.x = gS2.enemyPaddleG.transform.position.x;
        gS2.transform.position = tBallPosVec;

        gS2.tapInstrPanelText.text = "Tap to start.";
    }

    /// <summary>
    /// Serve drill: the player serves this time, and the tap prompt is hidden because Update's
    /// Serve branch does not wait for a start click.
    /// </summary>
    void prepareServeMode()
    {
        servModeStartClick = false;

        gS2.leftMoveButObj.SetActive(true);
        gS2.rightMoveButObj.SetActive(true);
        gS2.energyBarLeftObj.SetActive(false);
        gS2.energyBarRightObj.SetActive(false);
        gS2.leftShotButObj.SetActive(true);
        gS2.rightShotButObj.SetActive(true);
        shotDirCubeRight.SetActive(false);
        shotDirCubeLeft.SetActive(false);
        shotDirCubeTable.SetActive(false);

        playerReady = false;

        gS2.servCount = 0;
        // The only prepare method that gives the serve to the player.
        gS2.playerServ = true;
        gS2.prepareServ();
        gS2.r.velocity = Vector3.zero;

        mode = TrainingMode.Serve;
        gS2.tapInstrPanel.SetActive(false);

        serve = true;



        // Left serve cube for counts 0 and 2, right serve cube for count 1.
        if (modeSuccesses == 0 || modeSuccesses == 2)
        {
            leftServeCube.SetActive(true);
            rightServeCube.SetActive(false);
        }
        else if (modeSuccesses == 1)
        {
            leftServeCube.SetActive(false);
            rightServeCube.SetActive(true);
        }
    }

    /// <summary>
    /// Shows only the energy bars and sets mode to None, so Update stops running drills and miss
    /// checks.
    /// </summary>
    void prepareEnergyLevelMode()
    {
        leftServeCube.SetActive(false);
        rightServeCube.SetActive(false);

        gS2.leftMoveButObj.SetActive(false);
        gS2.rightMoveButObj.SetActive(false);
        gS2.energyBarLeftObj.SetActive(true);
        gS2.energyBarRightObj.SetActive(true);
        gS2.leftShotButObj.SetActive(false);
        gS2.rightShotButObj.SetActive(false);
        gS2.tapInstrPanel.SetActive(false);
        shotDirCubeRight.SetActive(false);
        shotDirCubeLeft.SetActive(false);
        shotDirCubeTable.SetActive(false);

        mode = TrainingMode.None;
    }

    /// <summary>
    /// Hides every control and cube and sets mode to None for the spin section, which has no drill
    /// here.
    /// </summary>
    void prepareSpinMode()
    {
        leftServeCube.SetActive(false);
        rightServeCube.SetActive(false);


        gS2.leftMoveButObj.SetActive(false);
        gS2.rightMoveButObj.SetActive(false);
        gS2.energyBarLeftObj.SetActive(false);
        gS2.energyBarRightObj.SetActive(false);
        gS2.leftShotButObj.SetActive(false);
        gS2.rightShotButObj.SetActive(false);
        gS2.tapInstrPanel.SetActive(false);
        shotDirCubeRight.SetActive(false);
        shotDirCubeLeft.SetActive(false);
        shotDirCubeTable.SetActive(false);

        mode = TrainingMode.None;
    }

    /// <summary>
    /// Clears all controls and cubes before the final panel and sets mode to None.
    /// </summary>
    void prepareLetsPlayMode()
    {
        leftServeCube.SetActive(false);
        rightServeCube.SetActive(false);
        gS2.leftMoveButObj.SetActive(false);
        gS2.rightMoveButObj.SetActive(false);
        gS2.energyBarLeftObj.SetActive(false);
        gS2.energyBarRightObj.SetActive(false);
        gS2.leftShotButObj.SetActive(false);
        gS2.rightShotButObj.SetActive(false);
        gS2.tapInstrPanel.SetActive(false);
        shotDirCubeRight.SetActive(false);
        shotDirCubeLeft.SetActive(false);
        shotDirCubeTable.SetActive(false);

        mode = TrainingMode.None;
    }
}
