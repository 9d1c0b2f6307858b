using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as a new run of the program would: the game's static state as a new process
// has it, the engine stand-in reset, and the example's scenes from "Splash".
static class Game
{
    /// <summary>
    /// A fresh folder per test means no saved data from other tests. Tests that check read-back
    /// pass the same folder to a second start.
    /// </summary>
    public static string newFolder()
    {
        return Path.Combine(Path.GetTempPath(), "mtt3d-tests", Guid.NewGuid().ToString());
    }

    /// <summary>
    /// The game keeps its state in statics, so each start resets them by hand. This is also why the
    /// assembly turns off parallel test runs. The fixed seed makes the computer's play repeat from
    /// run to run.
    /// </summary>
    public static Host start(string dataPath)
    {
        ChampionshipData.persistData = null;
        ChampionshipData.persistDataTrophy = null;
        GameScript2.gameCount = 0;
        ButtonClickProcessor.multLoad = false;
        ButtonClickProcessor.startMatchAfterTraining = false;
        TrainingScreenScript.showWelcome = true;
        // Not Android, so rate and share record no AndroidJavaObject calls unless a test switches
        // the platform after start.
        Application.platform = RuntimePlatform.LinuxPlayer;
        AndroidJavaObject.calls.Clear();
        UnityEngine.Random.InitState(7);
        return new Host(dataPath);
    }

    // A host already in the main menu, past the analytics agreement.
    public static Host atMenu(string dataPath)
    {
        Host host = start(dataPath);
        host.command("wait 2");
        // Only a first run shows the agreement. Disagreeing saves that choice, and the second
        // start then reaches the menu as a later run would.
        if (AnalyticsScript.agreementData.getFirstStart())
        {
            host.command("click ButtonClickProcessor.analyticsAgreementDisagreeClick");
            host.command("wait 1");
            host = start(dataPath);
            host.command("wait 2");
        }
        return host;
    }

    // The names of the active objects whose name holds "Panel", as the start's show prints them.
    public static bool panelShown(Host host, string name)
    {
        // Line two of the show output is "panels: " followed by names separated by ", ". The names
        // are matched whole, so "sharePanel" does not match "sharePanelNeverShowToggle".
        string panels = host.command("show").Split('\n')[1].Substring("panels: ".Length);
        return Array.IndexOf(panels.Split(new[] { ", " }, StringSplitOptions.None), name) >= 0;
    }

    // Runs frames until the condition holds, for ten seconds at most.
    public static void waitUntil(Host host, Func<bool> condition)
    {
        // 500 frames of 0.02 s each make ten seconds. On timeout it returns silently and leaves
        // the failure to the next assert.
        for (int i = 0; i < 500 && !condition(); i++)
            host.command("wait 0.02");
    }

    public static T find<T>() where T : Component
    {
        T found = null;
        // Gives the last match in allObjects, or null when there is none.
        foreach (GameObject o in PlayerLoop.allObjects)
            if (o.GetComponent<T>() != null) found = o.GetComponent<T>();
        return found;
    }
}

static class QuickGame
{
    // Puts the ball where QuickGameScript's next update scores a point.
    public static void ballAt(GameScript2 gS2, Vector3 position, Vector3 velocity, bool opponentPlayed, bool bounced, GameScript2.BounceSide side)
    {
        // Clearing the serve flags and the kinematic flag puts the ball in free play with the
        // given flight state.
        gS2.serv = false;
        gS2.servShot = false;
        gS2.opponentPlayed = opponentPlayed;
        gS2.bounced = bounced;
        gS2.bounceSide = side;
        gS2.transform.position = position;
        gS2.r.isKinematic = false;
        gS2.r.velocity = velocity;
    }

    // The player's shot bounced on the far half and fell: the player's point.
    public static void playerPoint(GameScript2 gS2)
    {
        ballAt(gS2, new Vector3(0f, 0.5f, 2f), new Vector3(0f, 0f, 3f), false, true, GameScript2.BounceSide.OPPONENT);
    }

    // The computer's shot bounced on the near half and fell: the computer's point.
    public static void computerPoint(GameScript2 gS2)
    {
        ballAt(gS2, new Vector3(0f, 0.5f, -2f), new Vector3(0f, 0f, -3f), true, true, GameScript2.BounceSide.PLAYER);
    }

    // From the main menu into a quick game at that difficulty (quickGameDiffEasy, ...Medium, ...Hard).
    public static GameScript2 start(Host host, string difficulty)
    {
        host.command("click ButtonClickProcessor.quickGameClick");
        host.command("click ButtonClickProcessor." + difficulty);
        host.command("click ButtonClickProcessor.plCountryClickProc 3");
        host.command("click ButtonClickProcessor.qgStartClick");
        host.command("wait 1");
        return Game.find<GameScript2>();
    }
}
