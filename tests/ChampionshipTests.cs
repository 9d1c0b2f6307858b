/*
 * Plays championship matches through the Host's text commands ("click Type.method arg", "wait
 * seconds"). To skip rallies, it sets scores on GameScript2 and calls the point handlers or
 * processGameWin directly. Progress is read from the static ChampionshipData.persistData, and a
 * new Host on the same folder checks what was saved. Each test starts from Game.newFolder, so no
 * test sees another's saved progress.
 */
using UnityEngine;
using Xunit;

public class ChampionshipTests
{
    // From the main menu to the championship's opponent panel, then the match against that opponent.
    static GameScript2 start(Host host, int opponent)
    {
        // Picks country button 3 and starts the championship, then picks the given opponent button
        // and starts the match; the waits let each load and panel settle before the next click.
        host.command("click ButtonClickProcessor.championshipClick");
        host.command("click ChampionshipData.plCountryClickProc 3");
        host.command("click ChampionshipData.chmpStartButClick");
        host.command("wait 1");
        host.command("click GameScript2.chmpOpCountryButClick " + opponent);
        host.command("click GameScript2.chmpStartClick");
        host.command("wait 3");
        return Game.find<GameScript2>();
    }

    static void winGame(Host host, GameScript2 gS2, bool player)
    {
        // Puts the side on 10 so the one point awarded next ends the game. It then waits until the
        // score-up, game-number and match animations have stopped, so the caller sees a settled
        // state.
        if (player) gS2.playerScore = 10f; else gS2.opponentScore = 10f;
        if (player) QuickGame.playerPoint(gS2); else QuickGame.computerPoint(gS2);
        host.command("wait 0.1");
        Game.waitUntil(host, () => !gS2.scoreUpAnimPlaying && !gS2.gameNumberAnimPlaying && !gS2.matchWonAnimPlaying);
    }

    [Fact]
    public void TwoGamesWonUnlockTheNextOpponentAndAreSaved()
    {
        string folder = Game.newFolder();
        Host host = Game.atMenu(folder);
        GameScript2 gS2 = start(host, 0);
        Assert.Equal(4f, GameScript2.GAMESTATE);
        Assert.Equal(11, ChampionshipData.persistData.opCountry.id);
        Assert.False(gS2.oppCountryButs[1].interactable);

        winGame(host, gS2, true);
        Assert.Equal("Game Won!", gS2.gameWonLoseText.text);
        Assert.Equal(2, gS2.round);
        Assert.Equal("0", gS2.playerScoreText.text);
        winGame(host, gS2, true);
        Assert.Equal("Match Won!", gS2.matchWonLostText.text);
        Assert.True(Game.panelShown(host, "championshipOppCountryPanel"));
        Assert.True(gS2.oppCountryButs[1].interactable);
        Assert.Equal(1, ChampionshipData.persistData.chmpGameNumber);
        Assert.Equal(20, ChampionshipData.persistData.opCountry.id);

        // A new Host on the same folder reloads the saved data, showing that the won match and the
        // unlock were stored.
        host = Game.atMenu(folder);
        Assert.Equal(1, ChampionshipData.persistData.chmpGameNumber);
        Assert.False(ChampionshipData.persistData.lockStatus[1]);
        host.command("click ChampionshipData.chmpContinueButClick");
        host.command("wait 1");
        Assert.Equal(ChampionshipData.persistData.selectedCountries[18].id, ChampionshipData.persistData.opCountry.id);
        Assert.True(Game.find<GameScript2>().oppCountryButs[1].interactable);
    }

    [Fact]
    public void OneGameEachGoesToAThirdAndALostMatchCanBePlayedAgain()
    {
        Host host = Game.atMenu(Game.newFolder());
        GameScript2 gS2 = start(host, 0);
        winGame(host, gS2, true);
        winGame(host, gS2, false);
        Assert.Equal(3, gS2.round);
        Assert.Equal("Game Lost!", gS2.gameWonLoseText.text);
        Assert.Equal("3", gS2.gameNumPanelGameNumText.text);
        // At one game each, this point decides round 3. The match is lost 1-2, and the
        // championship number and the lock stay unchanged.
        gS2.opponentScore = 10f;
        QuickGame.computerPoint(gS2);
        Game.waitUntil(host, () => gS2.matchWonAnimPlaying);
        Assert.Equal("Match Lost!", gS2.matchWonLostText.text);
        Assert.Equal("1 - 2", gS2.playerScoreGameText.text + " - " + gS2.opponentScoreGameText.text);
        Game.waitUntil(host, () => !gS2.matchWonAnimPlaying);
        Assert.Equal(0, ChampionshipData.persistData.chmpGameNumber);
        Assert.True(ChampionshipData.persistData.lockStatus[1]);
        Assert.True(Game.panelShown(host, "championshipOppCountryPanel"));

        // Playing the lost match again resets the round and game scores and hides the opponent
        // panel.
        host.command("click GameScript2.chmpStartClick");
        host.command("wait 3");
        Assert.Equal(1, gS2.round);
        Assert.Equal(0f, gS2.playerScoreGame + gS2.opponentScoreGame);
        Assert.False(Game.panelShown(host, "championshipOppCountryPanel"));
    }

    [Fact]
    public void TheLastThreeMatchesGiveBronzeSilverAndGoldThenTheFinalMessage()
    {
        Host host = Game.atMenu(Game.newFolder());
        GameScript2 gS2 = start(host, 0);
        ChampionshipData.PersistDataTrophy.Trophy[] trophies = new ChampionshipData.PersistDataTrophy.Trophy[3];
        for (int last = 0; last < 3; last++)
        {
            // Each pass fakes a finished deciding game (round 2, games 1-0, points 11-5) at
            // championship numbers 17, 18 and 19, and records the trophy it unlocks.
            ChampionshipData.persistData.chmpGameNumber = 17 + last;
            gS2.round = 2;
            gS2.playerScoreGame = 1f;
            gS2.opponentScoreGame = 0f;
            gS2.playerScore = 11f;
            gS2.opponentScore = 5f;
            gS2.chmpScript.processGameWin();
            trophies[last] = ChampionshipData.persistDataTrophy.unlockedTrophy;
        }
        Assert.Equal(new[] { ChampionshipData.PersistDataTrophy.Trophy.bronze, ChampionshipData.PersistDataTrophy.Trophy.silver,
            ChampionshipData.PersistDataTrophy.Trophy.gold }, trophies);
        // After the last game the number stays at 19, and the final message shows after the wait;
        // the data0 file confirms the progress was written.
        Assert.Equal(19, ChampionshipData.persistData.chmpGameNumber);
        host.command("wait 5");
        Assert.True(Game.panelShown(host, "championshipFinalMessagePanel"));
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "data0")));
    }
}
