/*
 * Checks what a start reads back and shows. ChampionshipData.saveData writes a "data" file in the
 * folder, and the next start reads it back with saveDataFound set. A first start in an empty
 * folder lands in the main menu with the version text.
 */
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void SavedDataIsReadBackAtTheNextStart()
    {
        string folder = Game.newFolder();
        Game.atMenu(folder);
        ChampionshipData.persistData.swapControlsPl = true;
        ChampionshipData.persistData.chmpGameNumber = 4;
        ChampionshipData.saveData();
        Assert.True(File.Exists(Path.Combine(folder, "data")));

        Game.atMenu(folder);
        Assert.True(ChampionshipData.persistData.saveDataFound);
        Assert.True(ChampionshipData.persistData.swapControlsPl);
        Assert.Equal(4, ChampionshipData.persistData.chmpGameNumber);
    }

    [Fact]
    public void FirstStartShowsTheAnalyticsAgreementInTheMainMenu()
    {
        Host host = Game.start(Game.newFolder());
        host.command("wait 2");
        string screen = host.command("show");
        Assert.Contains("scene: Main Menu", screen);
        // The trailing newline means the analytics agreement is the only panel listed.
        Assert.Contains("panels: analyticsAgreementPanel\n", screen);
        Assert.Contains("text versionText: Multi Table Tennis 3D version", screen);
    }
}
