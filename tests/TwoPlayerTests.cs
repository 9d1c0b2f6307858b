/*
 * Plays split-screen two-player games, where keys B, M and the keypad drive the far paddle and
 * touches on the upper half stand for player two's buttons. The tests check that player two
 * returns a serve, that scores and game-over texts are mirrored on the second half, that Play
 * Again passes through the main menu into a new two-player game, that swapped controls remap the
 * keys, and that the second sound toggle switches sound for both.
 */
using UnityEngine;
using Xunit;

public class TwoPlayerTests
{
    static GameScript2 start(Host host)
    {
        // The split-screen path through the multiplayer setup panels loads a game with GAMESTATE 2
        // and the second camera enabled.
        host.command("click ButtonClickProcessor.multiplayerClick");
        host.command("click ButtonClickProcessor.mpModeSelectSplitScreenClick");
        host.command("click ButtonClickProcessor.mpPlSetupPanelNextClick");
        host.command("click ButtonClickProcessor.mpOpSetupPanelNextClick");
        host.command("wait 1");
        return Game.find<GameScript2>();
    }

    [Fact]
    public void PlayerTwoReturnsScoresShowOnBothHalvesAndPlayAgainStartsANewTwoPlayerGame()
    {
        Host host = Game.atMenu(Game.newFolder());
        GameScript2 gS2 = start(host);
        Assert.Equal(2f, GameScript2.GAMESTATE);
        Assert.True(gS2.splitScreenScript.cam2.enabled);
        Assert.Contains("event ButtonClick/Clicked/MultiplayerOpSetupNext/1", gS2.analyticsV3.hits);
        // Player one serves with two RightArrow presses. The loop waits up to 100 frames for
        // player two's AI or input to return the ball past z -0.3 on the near half.
        host.command("press RightArrow");
        host.command("wait 0.3");
        host.command("press RightArrow");
        bool returned = false;
        for (int i = 0; i < 100 && !returned; i++)
        {
            host.command("wait 0.02");
            returned = gS2.opponentPlayed && gS2.transform.position.z < -0.3f;
        }
        Assert.True(returned);

        // With the opponent at 9, the player's point gives 1-9. The second half mirrors it: its
        // own score shows 1 and the other shows 9.
        gS2.opponentScore = 9f;
        QuickGame.playerPoint(gS2);
        host.command("wait 0.02");
        Assert.Equal("1", gS2.playerScoreText.text);
        Assert.Equal("1", gS2.opponentScoreText2.text);
        Assert.Equal("9", gS2.playerScoreText2.text);
        // The three-second wait lets the score-up animation finish before the game-winning point,
        // 11-9.
        host.command("wait 3");
        gS2.playerScore = 10f;
        QuickGame.playerPoint(gS2);
        host.command("wait 1");
        Assert.Equal("VICTORY!", gS2.gameOverTitle1.text);
        Assert.Equal("11 - 9 ! You defeated Player2.", gS2.gameOverText1.text);
        Assert.Equal("DEFEAT!", gS2.gameOverTitle2.text);
        Assert.Equal("9 - 11 ! You got defeated by Player1.", gS2.gameOverText2.text);
        Assert.True(Game.panelShown(host, "gameEndMessagePanelQG2"));

        // Play Again goes through the main menu and, 0.1 s later, into a new game that is still
        // two-player.
        host.command("click GameScript2.gameOverPanelPlayAgainClick true");
        host.command("wait 0.02");
        Assert.Contains("scene: Main Menu", host.command("show"));
        host.command("wait 0.1");
        Assert.Contains("scene: game", host.command("show"));
        Assert.Equal(2f, GameScript2.GAMESTATE);
        Assert.Equal("Player2", Game.find<GameScript2>().opponentNameText.text);
    }

    [Fact]
    public void PlayerTwoMovesWithBAndMAndAnglesWithTheKeypadUnlessSwappedAndSwitchesTheSound()
    {
        Host host = Game.atMenu(Game.newFolder());
        GameScript2 gS2 = start(host);
        Transform far = gS2.enemyPaddleG.transform;
        // B moves the far paddle to positive x and M to negative x, the reverse of what player one
        // sees. Keypad6 angles it between 1 and 45 degrees.
        host.command("hold B 0.3");
        Assert.True(far.position.x > 0f);
        host.command("hold M 0.6");
        Assert.True(far.position.x < 0f);
        host.command("hold Keypad6 0.3");
        Assert.InRange(far.rotation.eulerAngles.y, 1f, 45f);

        gS2.playerServ = false;
        gS2.prepareServ();
        // Keypad4 is player two's shot key: the first press tosses and the second serves the ball
        // toward the near half.
        host.command("press Keypad4");
        Assert.True(gS2.tapped);
        host.command("wait 0.2");
        host.command("press Keypad4");
        Assert.False(gS2.serv);
        Assert.True(gS2.r.velocity.z < 0f);

        gS2.prepareServ();
        // After player two's swap, B angles the paddle instead of moving it, and Keypad4 moves it.
        host.command("click GameScript2.swapControlsClick false");
        Assert.Same(gS2.leftShotSprite, gS2.splitScreenScript.leftMoveButton2.image.sprite);
        host.command("hold B 0.3");
        Assert.Equal(0f, far.position.x);
        Assert.InRange(far.rotation.eulerAngles.y, 315f, 359f);
        Assert.True(gS2.tapped);
        gS2.prepareServ();
        // Touches are screen positions. Up and left of screenMid does not tap, while up and right
        // does, so player two's shot button is on the upper right after the swap.
        Input.touches = new[] { new Touch { position = new Vector2(gS2.screenMid.x - 100f, gS2.screenMid.y + 100f), phase = TouchPhase.Ended } };
        host.command("wait 0.02");
        Assert.False(gS2.tapped);
        Input.touches = new[] { new Touch { position = new Vector2(gS2.screenMid.x + 100f, gS2.screenMid.y + 100f), phase = TouchPhase.Ended } };
        host.command("wait 0.02");
        Input.touches = new Touch[0];
        Assert.True(gS2.tapped);
        host.command("hold Keypad4 0.3");
        Assert.True(far.position.x > 0f);

        // The second half's sound toggle saves sound off, unticks player one's toggle and pauses
        // AudioListener.
        host.command("toggle GameScript2.soundToggle2");
        Assert.False(ChampionshipData.persistData.soundOn);
        Assert.False(gS2.soundToggle.isOn);
        Assert.True(AudioListener.pause);
    }
}
