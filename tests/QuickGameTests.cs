using UnityEngine;
using Xunit;

public class QuickGameTests
{
    [Fact]
    public void MissedServesGiveTheComputerPointsAndElevenEndTheGame()
    {
        Host host = Game.atMenu(Game.newFolder());
        GameScript2 gS2 = QuickGame.start(host, "quickGameDiffEasy");
        Assert.Equal(1f, GameScript2.GAMESTATE);
        gS2.playerServ = false;
        gS2.prepareServ();
        host.command("hold A 3");
        Assert.Equal("0", gS2.playerScoreText.text);
        Assert.Equal("1", gS2.opponentScoreText.text);
        Assert.Contains("scoreUpPanel", host.command("show"));

        host.command("wait 2");
        Assert.DoesNotContain("scoreUpPanel", host.command("show"));
        gS2.opponentScore = 10f;
        host.command("hold A 3");
        string screen = host.command("show");
        Assert.Contains("text gameOverTitle1: DEFEAT!", screen);
        Assert.Contains("text gameOverText1: 0 - 11 ! You got rekt by your opponent.", screen);
        Assert.True(gS2.adLoadScript.bannerView.shown);
    }
}
