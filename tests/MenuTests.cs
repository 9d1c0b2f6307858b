/*
 * Drives the main menu through the host's text commands and checks what each handler leaves
 * behind: the analytics agreement and its dry run, the saved sound and rating flags, the Android
 * calls recorded in AndroidJavaObject.calls, the animator triggers and panels that "show" prints,
 * and quitting. Each test starts from a new folder, so the first start has no saved data. Calling
 * Game.start or Game.atMenu again on the same folder acts as a relaunch that has to read back what
 * the earlier run saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Looked up again on each call rather than kept. After a restart, a check therefore reads
    /// whichever object carries the tag at that moment.
    /// </summary>
    static GoogleAnalyticsV3 analytics()
    {
        return GameObject.FindGameObjectWithTag("GAPersitObject").GetComponent<GoogleAnalyticsV3>();
    }

    [Fact]
    public void AgreeingSendsHitsOpensTheTutorialOnceAndIsRemembered()
    {
        string folder = Game.newFolder();
        Host host = Game.start(folder);
        // Two seconds of frames bring a first start from "Splash" to the main menu, where the
        // agreement panel is waiting.
        host.command("wait 2");
        Assert.True(analytics().dryRun);
        // Until the user agrees, hits are not sent: dryRun is true. Agreeing clears dryRun and
        // records a "session start" hit straight away, before any more frames run.
        host.command("click ButtonClickProcessor.analyticsAgreementAgreeClick");
        Assert.False(analytics().dryRun);
        Assert.Contains("session start", analytics().hits);
        host.command("wait 1");
        // After agreeing on a first start, one second of frames is enough to open the tutorial
        // scene in place of the menu.
        Assert.Contains("scene: trainingScene", host.command("show"));

        // Relaunching on the same folder has to restore the agreement. The menu then opens
        // directly, the panel stays hidden, and the game-select page slides in from the right.
        host = Game.start(folder);
        host.command("wait 2");
        Assert.False(analytics().dryRun);
        Assert.Contains("scene: Main Menu", host.command("show"));
        Assert.False(Game.panelShown(host, "analyticsAgreementPanel"));
        Assert.Contains("animator animatorGameSelect: showFromRight", host.command("show"));
    }

    [Fact]
    public void TheAnalyticsButtonAsksAgainAndDisagreeingGoesBackToTheDryRun()
    {
        string folder = Game.newFolder();
        Host host = Game.start(folder);
        host.command("wait 2");
        host.command("click ButtonClickProcessor.analyticsAgreementAgreeClick");
        host = Game.start(folder);
        host.command("wait 2");
        // The menu's analytics button shows the agreement panel again. Disagreeing hides it and
        // puts analytics back into dry run at once.
        host.command("click ButtonClickProcessor.googleAnalyticsButtonClick");
        Assert.True(Game.panelShown(host, "analyticsAgreementPanel"));
        host.command("click ButtonClickProcessor.analyticsAgreementDisagreeClick");
        Assert.False(Game.panelShown(host, "analyticsAgreementPanel"));
        Assert.True(analytics().dryRun);
        host.command("wait 1");
        Assert.Contains("scene: Main Menu", host.command("show"));

        // The disagreement is saved. The next launch stays in dry run and does not count as a
        // first start, so the panel is not forced on the user.
        Game.start(folder).command("wait 2");
        Assert.True(analytics().dryRun);
        Assert.False(AnalyticsScript.agreementData.getFirstStart());
    }

    [Fact]
    public void SoundOffAndRatedAreSavedAndReadBack()
    {
        string folder = Game.newFolder();
        Host host = Game.atMenu(folder);
        // The sound toggle pauses AudioListener immediately. Because Game.start runs on
        // LinuxPlayer, the rate click makes no Android call here.
        host.command("toggle ButtonClickProcessor.soundToggle");
        Assert.True(AudioListener.pause);
        host.command("click ButtonClickProcessor.mainMenuRateClick");
        Assert.Empty(AndroidJavaObject.calls);

        // Game.start does not reset AudioListener, so it is cleared by hand. The pause and zero
        // volume seen after the relaunch must then come from the saved setting.
        AudioListener.pause = false;
        Game.atMenu(folder);
        ButtonClickProcessor menu = Game.find<ButtonClickProcessor>();
        Assert.False(menu.soundToggle.isOn);
        Assert.Same(menu.soundOffSprite, menu.soundImage.sprite);
        Assert.True(AudioListener.pause);
        Assert.Equal(0f, AudioListener.volume);
        // One rate click sets both rated and neverShowRatePanel. Sharing is stored separately and
        // stays false.
        Assert.True(ChampionshipData.persistData.rated);
        Assert.True(ChampionshipData.persistData.neverShowRatePanel);
        Assert.False(ChampionshipData.persistData.shared);
    }

    [Fact]
    public void RateAndShareOnAndroidStartTheStorePageAndTheChooser()
    {
        Host host = Game.atMenu(Game.newFolder());
        // The platform is switched only after atMenu, because Game.start always sets LinuxPlayer.
        // Only the click handlers below see Android.
        Application.platform = RuntimePlatform.Android;
        host.command("click ButtonClickProcessor.mainMenuRateClick");
        // Each Java call is recorded as a string. The rate click builds an ACTION_VIEW intent for
        // the store page, and starting that activity is its last call.
        Assert.Contains(AndroidJavaObject.calls, c => c.Contains("setData(android.net.Uri.parse(market://details?id=com.example.multitabletennis3d))"));
        Assert.EndsWith("startActivity(android.content.Intent(android.content.Intent.ACTION_VIEW))", AndroidJavaObject.calls.Last());
        host.command("click ButtonClickProcessor.mainMenuShareClick");
        // Sharing goes through a chooser around an ACTION_SEND intent, and the shared flag is
        // saved.
        Assert.Contains("currentActivity.startActivity(android.content.Intent.createChooser(android.content.Intent(android.content.Intent.ACTION_SEND), Share using))", AndroidJavaObject.calls.Last());
        Assert.True(ChampionshipData.persistData.shared);
    }

    [Fact]
    public void MenuPagesSetTheTriggersAndPanelsTheirHandlersName()
    {
        Host host = Game.atMenu(Game.newFolder());
        host.command("click ButtonClickProcessor.aboutButtonClick");
        Assert.Contains("animator animatorAboutPanel: showFromRight", host.command("show"));
        // Each back click fires its panel's hideToRight trigger and slides the game-select page in
        // from the left. "show" prints the last trigger of every animator.
        host.command("click ButtonClickProcessor.aboutPanelBackClick");
        host.command("click ButtonClickProcessor.creditsClick");
        host.command("click ButtonClickProcessor.creditsPanelBackClick");
        string screen = host.command("show");
        Assert.Contains("animator animatorAboutPanel: hideToRight", screen);
        Assert.Contains("animator animatorCreditsPanel: hideToRight", screen);
        Assert.Contains("animator animatorGameSelect: showFromLeft", screen);

        host.command("click ButtonClickProcessor.quickGameClick");
        host.command("click ButtonClickProcessor.quickGameBack");
        Assert.Contains("animator animatorQuickgameDiffPanel: hideToRight", host.command("show"));
        host.command("click ButtonClickProcessor.multiplayerClick");
        host.command("click ButtonClickProcessor.mpModeSelectOnlineClick");
        // The online multiplayer choice only shows comingSoonPanel, which the "cool" button hides
        // again.
        Assert.True(Game.panelShown(host, "comingSoonPanel"));
        host.command("click ButtonClickProcessor.mpModeComingSoonCoolClick");
        Assert.False(Game.panelShown(host, "comingSoonPanel"));
        host.command("click ButtonClickProcessor.mpModeSelectBackClick");
        Assert.Contains("animator animatorMPModeSelectPanel: hideToRight", host.command("show"));

        // Help opens the tutorial panels inside the menu. Two nexts reach shotDirectionPanel, and
        // one prev goes back to paddleMovementPanel, hiding the other. Skip closes the panel that
        // is showing.
        host.command("click ButtonClickProcessor.helpButtonClick");
        Assert.True(Game.panelShown(host, "welcomePanel"));
        host.command("click ButtonClickProcessor.trainingPanelNextClick");
        host.command("click ButtonClickProcessor.trainingPanelNextClick");
        Assert.True(Game.panelShown(host, "shotDirectionPanel"));
        host.command("click ButtonClickProcessor.trainingPanelPrevClick");
        Assert.True(Game.panelShown(host, "paddleMovementPanel"));
        Assert.False(Game.panelShown(host, "shotDirectionPanel"));
        host.command("click ButtonClickProcessor.trainingPanelSkipClick");
        Assert.False(Game.panelShown(host, "paddleMovementPanel"));

        // The welcome panel's next loads the training scene and clears showWelcome, which
        // Game.start had set to true.
        host.command("click ButtonClickProcessor.welcomePanelNextClick");
        host.command("wait 0.1");
        Assert.Contains("scene: trainingScene", host.command("show"));
        Assert.False(TrainingScreenScript.showWelcome);
    }

    [Fact]
    public void EscapeInTheMainMenuEndsTheRun()
    {
        Host host = Game.atMenu(Game.newFolder());
        Assert.False(host.quit);
        // In the main menu, Escape ends the run through host.quit and records the Exit button
        // event.
        host.command("press Escape");
        Assert.True(host.quit);
        Assert.Contains("event ButtonClick/Click/Exit/1", analytics().hits);
    }
}
