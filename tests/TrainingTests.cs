/*
 * Runs the training scene that a first start opens once the analytics agreement is answered. One
 * test steps through the tutorial panels with next, prev and skip, ending in the quick game's
 * country page with its saved game type and difficulty. The other plays the paddle-movement
 * practice. followBall steers the paddle with A and D toward the ball's predicted crossing point,
 * and the test checks the miss and success texts and the completion event.
 */
using UnityEngine;
using Xunit;

public class TrainingTests
{
    /// <summary>
    /// On a first start, disagreeing with analytics still opens the training scene after one
    /// second, which the tests then read.
    /// </summary>
    static GameScript2 start(Host host)
    {
        host.command("wait 2");
        host.command("click ButtonClickProcessor.analyticsAgreementDisagreeClick");
        host.command("wait 1");
        return Game.find<GameScript2>();
    }

    // Moves the paddle with A and D to where the coming ball will cross it, for about three seconds.
    static void followBall(Host host, GameScript2 gS2)
    {
        float prevX = gS2.playerPaddleG.transform.position.x;
        // 150 frames of 0.02 s give the three seconds.
        for (int i = 0; i < 150; i++)
        {
            Vector3 ball = gS2.transform.position, v = gS2.r.velocity, pad = gS2.playerPaddleG.transform.position;
            bool coming = !gS2.serv && v.z < -0.1f;
            // Predicts the ball's x where it reaches the paddle's z, takes off the paddle's x, and
            // subtracts six times last frame's movement to damp overshoot. Example: ball x 0.2, z
            // 1, velocity x 0.3, z -3, paddle still at x 0, z -1.5: 0.2 + 0.3 × (-2.5 / -3) =
            // 0.45. dx is 0.45, so D is held.
            float dx = coming ? ball.x + v.x * (pad.z - ball.z) / v.z - pad.x - (pad.x - prevX) * 6f : 0f;
            prevX = pad.x;
            // The 0.03 dead zone leaves both keys up once the paddle is close, so it stops instead
            // of switching every frame.
            Input.SetKey(KeyCode.A, dx < -0.03f);
            Input.SetKey(KeyCode.D, dx > 0.03f);
            host.command("wait 0.02");
        }
        Input.SetKey(KeyCode.A, false);
        Input.SetKey(KeyCode.D, false);
    }

    [Fact]
    public void PanelsGoForwardBackAndSkipAndTheLastOpensTheQuickGameCountries()
    {
        Host host = Game.start(Game.newFolder());
        GameScript2 gS2 = start(host);
        Assert.Contains("scene: trainingScene", host.command("show"));
        Assert.Equal(5f, GameScript2.GAMESTATE);
        RectTransform paddleMovement = gS2.trainingPaddleMovementPanel.GetComponent<RectTransform>();
        // Before the first next, the paddle-movement panel is moved off screen by its own width
        // and height. Next brings its offsets to zero.
        Assert.Equal(new Vector2(-paddleMovement.rect.width, -paddleMovement.rect.height), paddleMovement.offsetMin);
        Assert.Equal(paddleMovement.offsetMin, paddleMovement.offsetMax);
        host.command("click TrainingScreenScript.nextClick");
        Assert.False(Game.panelShown(host, "trainingWelcomePanel"));
        Assert.Equal(Vector2.zero, paddleMovement.offsetMin);
        Assert.Equal(Vector2.zero, paddleMovement.offsetMax);
        host.command("click TrainingScreenScript.nextClick");
        Assert.True(Game.panelShown(host, "trainingPadMoveInstrPanel"));
        Assert.Equal("Tap to start.", gS2.tapInstrPanelText.text);
        host.command("click TrainingScreenScript.prevClick");
        Assert.True(Game.panelShown(host, "trainingPaddleMovementPanel"));
        Assert.False(Game.panelShown(host, "trainingPadMoveInstrPanel"));
        host.command("click TrainingScreenScript.prevClick");
        Assert.True(Game.panelShown(host, "trainingWelcomePanel"));
        Assert.False(Game.panelShown(host, "trainingPaddleMovementPanel"));

        host.command("click TrainingScreenScript.nextClick");
        host.command("click TrainingScreenScript.nextClick");
        // From the shot-direction panel onward, skip opens each practice panel and next leaves it,
        // until the energy panel.
        foreach (string mode in new[] { "trainingShotDirectionPanel", "trainingMoveAndShotDirPanel", "trainingServingPanel", "trainingAddingSpinPanel" })
        {
            host.command("click TrainingScreenScript.skipClick");
            Assert.True(Game.panelShown(host, mode));
            host.command("click TrainingScreenScript.nextClick");
        }
        Assert.True(Game.panelShown(host, "trainingEnergyPanel"));
        host.command("click TrainingScreenScript.nextClick");
        Assert.True(Game.panelShown(host, "trainingAllToPracticePanel"));
        // The last panel's next returns to the main menu at the quick-game country page, with
        // gameType 1 and difficulty 0 saved.
        host.command("click TrainingScreenScript.nextClick");
        host.command("wait 0.1");
        string screen = host.command("show");
        Assert.Contains("scene: Main Menu", screen);
        Assert.Contains("animator animatorQGPlCountrySelectPanel: showFromRight", screen);
        Assert.Equal(1, ChampionshipData.persistData.gameType);
        Assert.Equal(0, ChampionshipData.persistData.quickGameDifficulty);
    }

    [Fact]
    public void PaddleMovementPracticeSaysOopsOnAMissAndOpensTheNextPanelAfterTwoReturns()
    {
        Host host = Game.start(Game.newFolder());
        GameScript2 gS2 = start(host);
        host.command("click TrainingScreenScript.nextClick");
        host.command("click TrainingScreenScript.nextClick");
        // The tap starts a practice ball. Three seconds without moving are enough for a miss and
        // the "Oops" text.
        host.command("tap 1500 500");
        host.command("wait 3");
        Assert.True(Game.panelShown(host, "trainingNicePanel"));
        Assert.Equal("Oops! You missed the ball. Try again.", gS2.trainingNicePanelText.text);

        host.command("tap 1500 500");
        followBall(host, gS2);
        // Each return that followBall makes counts. After the first, the "one more" text shows and
        // the instruction panel returns. The second opens the good-job panel and sends the
        // PaddleMovement completion event.
        Assert.Equal("Nice! One more.", gS2.trainingNicePanelText.text);
        Assert.True(Game.panelShown(host, "trainingPadMoveInstrPanel"));
        host.command("tap 1500 500");
        followBall(host, gS2);
        Assert.True(Game.panelShown(host, "trainingPadMoveGJobPanel"));
        Assert.Contains("event TrainingProgress/Completed/PaddleMovement/1", gS2.analyticsV3.hits);
    }
}
