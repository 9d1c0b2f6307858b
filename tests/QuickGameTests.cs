/*
 * Plays quick games opened from the main menu with QuickGame.start. Some tests run frames through
 * key, hold and click commands. Others set GameScript2 fields directly and call prepareServ,
 * qGS.update, showGameOver or the interim collision checks to test a single rule. The rules
 * covered are who scores, serve rotation, game-over texts, the computer paddle's reach and energy,
 * pause, swapped controls and the screens after a game. Each host starts from an empty folder, so
 * saved settings are the defaults unless the test changes them.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuickGameTests
{
    [Fact]
    public void MissedServesGiveTheComputerPointsAndElevenEndTheGame()
    {
        Host host = Game.atMenu(Game.newFolder());
        GameScript2 gS2 = QuickGame.start(host, "quickGameDiffEasy");
        // A quick game runs with GAMESTATE 1. The country picked as 3 shows the flag sprite
        // flagIcons3.
        Assert.Equal(1f, GameScript2.GAMESTATE);
        Assert.Equal("flagIcons3", gS2.plFlagImageSmall.sprite.name);
        // playerServ is cleared before prepareServ. Three seconds of frames with A held then end
        // with the point going to the computer.
        gS2.playerServ = false;
        gS2.prepareServ();
        host.command("hold A 3");
        Assert.Equal("0", gS2.playerScoreText.text);
        Assert.Equal("1", gS2.opponentScoreText.text);
        Assert.True(Game.panelShown(host, "scoreUpPanel"));
        // The frames run by the hold have updated the FPS text away from "0".
        Assert.NotEqual("0", Game.find<FPSScript>().fpsText.text);

        // The score-up panel hides once its animation ends. waitUntil gives up after 500 frames,
        // and the assert below then catches a stuck animation.
        Game.waitUntil(host, () => !gS2.scoreUpAnimPlaying);
        Assert.False(Game.panelShown(host, "scoreUpPanel"));
        // At 10 points, the computer's next point is its eleventh. A 0-11 loss brings the "rekt"
        // defeat text, the banner ad, and a GameCompleted event for difficulty 0, which is easy.
        gS2.opponentScore = 10f;
        host.command("hold A 3");
        string screen = host.command("show");
        Assert.Contains("text gameOverTitle1: DEFEAT!", screen);
        Assert.Contains("text gameOverText1: 0 - 11 ! You got rekt by your opponent.", screen);
        Assert.True(gS2.adLoadScript.bannerView.shown);
        Assert.Contains("event GameCheckPoint/GameCompleted/quickGModePlayerDefeat_diff_0/1", gS2.analyticsV3.hits);
    }

    [Fact]
    public void TheComputerReturnsThePlayersServeOntoThePlayersHalf()
    {
        Host host = Game.atMenu(Game.newFolder());
        GameScript2 gS2 = QuickGame.start(host, "quickGameDiffEasy");
        // With default controls RightArrow is the shot key. The first press tosses the ball, and
        // the second, a quarter second later, strikes it as the serve.
        host.command("press RightArrow");
        host.command("wait 0.25");
        host.command("press RightArrow");
        Game.waitUntil(host, () => gS2.opponentPlayed);
        // The wait stops on the return's bounce, or on a player point if the computer missed, so a
        // failed return fails the asserts rather than hanging the test.
        Game.waitUntil(host, () => gS2.bounced || gS2.playerScore > 0f);
        Assert.Equal(GameScript2.BounceSide.PLAYER, gS2.bounceSide);
        Assert.Equal(0f, gS2.playerScore);
    }

    [Fact]
    public void TheTapInstructionPanelPulsesWhileItShows()
    {
        Host host = Game.atMenu(Game.newFolder());
        GameScript2 gS2 = QuickGame.start(host, "quickGameDiffEasy");
        Image image = gS2.tapInstrPanel.GetComponent<Image>();
        float lowest = 1f, highest = 0f;
        // Sixty frames of 0.02 s cover 1.2 s. The alpha reaching both 0 and 1 shows at least one
        // full fade out and fade in.
        for (int i = 0; i < 60; i++)
        {
            host.command("wait 0.02");
            lowest = Mathf.Min(lowest, image.color.a);
            highest = Mathf.Max(highest, image.color.a);
        }
        Assert.True(Game.panelShown(host, "tapInstrPanel"));
        Assert.Equal(0f, lowest);
        Assert.Equal(1f, highest);
    }

    [Fact]
    public void PointsGoByWhereTheBallBouncedAndWhoPlayedIt()
    {
        Host host = Game.atMenu(Game.newFolder());
        GameScript2 gS2 = QuickGame.start(host, "quickGameDiffEasy");
        // Holding LeftArrow tilts the paddle away from 45 degrees on z. Scoring a point resets it
        // to that tilt, which the check after the first update relies on.
        host.command("hold LeftArrow 0.3");
        Assert.NotEqual(Quaternion.Euler(0f, 0f, 45f), gS2.playerPaddleG.transform.rotation);
        // "fallen" is below the table on the player's half and moving away. Negating it gives the
        // same spot on the far half. Each ballAt call sets who last played and where the ball
        // bounced, and qGS.update then awards one point.
        Vector3 fallen = new Vector3(0f, 0.5f, -2f), back = new Vector3(0f, 0f, -3f);
        // The computer played and the ball bounced on the player's half: the point goes to the
        // computer, 0-1.
        QuickGame.ballAt(gS2, fallen, back, true, true, GameScript2.BounceSide.PLAYER);
        gS2.qGS.update();
        Assert.Equal(new Vector2(0f, 1f), new Vector2(gS2.playerScore, gS2.opponentScore));
        Assert.Equal(Quaternion.Euler(0f, 0f, 45f), gS2.playerPaddleG.transform.rotation);
        Assert.Equal("1", gS2.scoreup_oppScrtext.text);
        // The computer played and the ball never bounced: the point goes to the player, 1-1.
        QuickGame.ballAt(gS2, fallen, back, true, false, GameScript2.BounceSide.NONE);
        gS2.qGS.update();
        Assert.Equal(new Vector2(1f, 1f), new Vector2(gS2.playerScore, gS2.opponentScore));
        // The player played and the ball bounced on the computer's half: the point goes to the
        // player, 2-1. The same shot bouncing on the player's own half gives 2-2.
        QuickGame.ballAt(gS2, -fallen, -back, false, true, GameScript2.BounceSide.OPPONENT);
        gS2.qGS.update();
        Assert.Equal(new Vector2(2f, 1f), new Vector2(gS2.playerScore, gS2.opponentScore));
        QuickGame.ballAt(gS2, -fallen, -back, false, true, GameScript2.BounceSide.PLAYER);
        gS2.qGS.update();
        Assert.Equal(new Vector2(2f, 2f), new Vector2(gS2.playerScore, gS2.opponentScore));

        // A ball that hit the net and fell on the player's side with no bounce gives the computer
        // the point.
        QuickGame.ballAt(gS2, new Vector3(0f, 0.9f, -0.05f), back, false, false, GameScript2.BounceSide.NONE);
        gS2.netHit = true;
        gS2.qGS.update();
        Assert.Equal(new Vector2(2f, 3f), new Vector2(gS2.playerScore, gS2.opponentScore));

        // A serve that touched the net and then bounced is a let. No one scores, serv is set
        // again, and the ball is made kinematic for the repeat.
        QuickGame.ballAt(gS2, new Vector3(0f, 0.9f, 0.05f), -back, false, true, GameScript2.BounceSide.PLAYER);
        gS2.servShot = true;
        gS2.netHit = true;
        gS2.qGS.update();
        Assert.Equal(new Vector2(2f, 3f), new Vector2(gS2.playerScore, gS2.opponentScore));
        Assert.True(gS2.serv);
        Assert.True(gS2.r.isKinematic);
    }

    [Fact]
    public void ServeChangesEveryTwoPointsAndEveryPointFromTenAll()
    {
        GameScript2 gS2 = QuickGame.start(Game.atMenu(Game.newFolder()), "quickGameDiffEasy");
        bool[] servers = new bool[5];
        // Each prepareServ call after clearing serv counts as one point played. The first five
        // give true, false, false, true, true, so the serve changes every two points.
        for (int i = 0; i < 5; i++)
        {
            gS2.serv = false;
            gS2.prepareServ();
            servers[i] = gS2.playerServ;
        }
        Assert.Equal(new[] { true, false, false, true, true }, servers);
        // Without the let, the sixth call would pass the serve to the computer. With let set, the
        // player keeps it.
        gS2.serv = false;
        gS2.let = true;
        gS2.prepareServ();
        Assert.True(gS2.playerServ);
        // From 10-10 each call switches the server: false, true, false.
        gS2.playerScore = gS2.opponentScore = 10f;
        for (int i = 0; i < 3; i++)
        {
            gS2.serv = false;
            gS2.prepareServ();
            servers[i] = gS2.playerServ;
        }
        Assert.Equal(new[] { false, true, false }, new[] { servers[0], servers[1], servers[2] });
    }

    [Fact]
    public void GameOverMessagesFollowTheMargin()
    {
        GameScript2 gS2 = QuickGame.start(Game.atMenu(Game.newFolder()), "quickGameDiffEasy");
        // Each row holds the scores, the expected title and the expected text. The text changes
        // with the margin: 8 gives "rekt", 6 "pwned", 2 "defeated", and past 10-all a close-match
        // line is added.
        string[][] cases = {
            new[] { "11", "3", "VICTORY!", "11 - 3 ! You rekt your opponent!" },
            new[] { "5", "11", "DEFEAT!", "5 - 11 ! You got pwned by your opponent." },
            new[] { "11", "9", "VICTORY!", "11 - 9 ! You defeated your opponent." },
            new[] { "12", "14", "DEFEAT!", "12 - 14 ! You got defeated by your opponent. It was close." },
            new[] { "13", "11", "VICTORY!", "13 - 11 ! You defeated your opponent. Close Match!" },
        };
        foreach (string[] c in cases)
        {
            gS2.playerScore = float.Parse(c[0]);
            gS2.opponentScore = float.Parse(c[1]);
            gS2.showGameOver();
            Assert.Equal(c[2], gS2.gameOverTitle1.text);
            Assert.Equal(c[3], gS2.gameOverText1.text);
        }
    }

    [Fact]
    public void HarderComputersReachFurtherAndTireAsTheyMove()
    {
        float[] reached = new float[2];
        string[] levels = { "quickGameDiffEasy", "quickGameDiffHard" };
        for (int level = 0; level < 2; level++)
        {
            GameScript2 gS2 = QuickGame.start(Game.atMenu(Game.newFolder()), levels[level]);
            PaddleWrapper computer = gS2.enemyPaddleGWrap;
            // Easy allows a speed limit of 0.5 and hard 1.3, compared to three decimals.
            Assert.Equal(level == 0 ? 0.5f : 1.3f, computer.getDifficultyData().velMagLimit, 3);
            // Fifteen aiMove steps toward a ball off to the positive x side. The paddle's x after
            // them measures how far each level reaches, and the moves lower the energy ratio below
            // 1.
            for (int i = 0; i < 15; i++)
                computer.aiMove(0f, new Vector3(0f, 0f, 3f), new Vector3(1f, 1f, 0f), false, gS2.initEnemyPadPos);
            reached[level] = computer.gameObject.transform.position.x;
            Assert.True(computer.getEnergyRat() < 1f);
        }
        Assert.True(reached[0] > 0f);
        Assert.True(reached[1] > reached[0]);
    }

    [Fact]
    public void APaddleThatStoodStillMeetsTheBallInIt()
    {
        GameScript2 gS2 = QuickGame.start(Game.atMenu(Game.newFolder()), "quickGameDiffEasy");
        Vector3 player = gS2.plPadCol.transform.position, computer = gS2.enemyPaddle.transform.position;
        // Ball and paddle sit at the same point, and each paddle's previous position equals its
        // current one. A paddle with zero movement between frames must still report a hit.
        gS2.prevBallPos = gS2.transform.position = player;
        Assert.True(gS2.interimCollision(player, player, gS2.plPadColExts));
        gS2.prevPlPadColPos = player;
        Assert.True(gS2.interimCollision_plPaddle());
        gS2.prevBallPos = gS2.transform.position = computer;
        gS2.prevEnPadPos = computer;
        Assert.True(gS2.interimCollision_enPaddle());
    }

    [Fact]
    public void PauseStopsTimeAndShowsTheBannerUntilResumed()
    {
        Host host = Game.atMenu(Game.newFolder());
        GameScript2 gS2 = QuickGame.start(host, "quickGameDiffEasy");
        host.command("press RightArrow");
        // Escape just after the toss pauses. With timeScale at 0, half a second of frames leaves
        // the ball where it was. The pause panel and the banner show until unPause restores
        // timeScale 1.
        host.command("press Escape");
        Vector3 tossed = gS2.transform.position;
        host.command("wait 0.5");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(tossed, gS2.transform.position);
        Assert.True(Game.panelShown(host, "pausePanelObject"));
        Assert.True(gS2.adLoadScript.bannerView.shown);
        host.command("click GameScript2.unPause true");
        host.command("wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.NotEqual(tossed, gS2.transform.position);
        Assert.False(Game.panelShown(host, "pausePanelObject"));
        Assert.False(gS2.adLoadScript.bannerView.shown);
    }

    [Fact]
    public void SwappedControlsMoveWithTheArrowsTossWithADAndAreSaved()
    {
        string folder = Game.newFolder();
        Host host = Game.atMenu(folder);
        GameScript2 gS2 = QuickGame.start(host, "quickGameDiffEasy");
        // Unswapped, RightArrow is the shot key. Holding it leaves the paddle at x 0 and sets
        // tapped.
        host.command("hold RightArrow 0.3");
        Assert.Equal(0f, gS2.playerPaddleG.transform.position.x);
        Assert.True(gS2.tapped);

        gS2.prepareServ();
        // Swapping exchanges the move and shot sprites and the serve hint. RightArrow then moves
        // the paddle, and A taps.
        host.command("click GameScript2.swapControlsClick true");
        Assert.Same(gS2.leftShotSprite, gS2.leftMoveBut.image.sprite);
        Assert.Same(gS2.rightMoveSprite, gS2.rightShotBut.image.sprite);
        Assert.Equal("Hold and then tap to serve", gS2.tapInstrTextMove.text);
        host.command("hold RightArrow 0.3");
        Assert.True(gS2.playerPaddleG.transform.position.x > 0f);
        Assert.False(gS2.tapped);
        host.command("press A");
        Assert.True(gS2.tapped);

        // Both the swap and the sound toggle are saved, so a relaunch on the same folder reads
        // them back.
        host.command("toggle GameScript2.soundToggle");
        Game.atMenu(folder);
        Assert.True(ChampionshipData.persistData.swapControlsPl);
        Assert.False(ChampionshipData.persistData.soundOn);
    }

    [Fact]
    public void AfterGamesPlayAgainMainMenuAndEveryThirdTheSharePanel()
    {
        string folder = Game.newFolder();
        Host host = Game.atMenu(folder);
        GameScript2 gS2 = QuickGame.start(host, "quickGameDiffEasy");
        for (int game = 1; game <= 6; game++)
        {
            // Play Again reloads the game scene, so a new GameScript2 is looked up each round. The
            // share panel and its never-show toggle appear only after the 3rd and 6th games.
            gS2.showGameOver();
            host.command("click GameScript2.gameOverPanelPlayAgainClick true");
            host.command("wait 0.1");
            Assert.Equal(game % 3 == 0, Game.panelShown(host, "sharePanel"));
            Assert.Equal(game % 3 == 0, Game.panelShown(host, "sharePanelNeverShowToggle"));
            // Ticking never-show on the 6th game is what sets neverShowRatePanel, so the flag is
            // checked as false for games 1 to 5.
            if (game == 6) host.command("toggle GameScript2.sharePanelNeverShowToggle");
            if (game % 3 == 0) host.command("click GameScript2.sharePanelNotNowClick");
            host.command("wait 0.1");
            Assert.NotSame(gS2, Game.find<GameScript2>());
            gS2 = Game.find<GameScript2>();
            Assert.Equal(game == 6, ChampionshipData.persistData.neverShowRatePanel);
        }
        host.command("click GameScript2.sharePanelShareClick");
        host.command("click GameScript2.gameOverPanelMainMenuClick");
        host.command("wait 0.1");
        Assert.Contains("scene: Main Menu", host.command("show"));
        Assert.True(ChampionshipData.persistData.shared);
        Assert.True(ChampionshipData.persistData.neverShowRatePanel);
    }
}
