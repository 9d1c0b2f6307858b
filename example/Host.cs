/*
 * Drives the game from typed lines. The constructor clears the static player loop, sets the data
 * folder, calls Scenes.register and then builds Splash. That order matters because LoadFirstScene
 * looks the scene builder up by name. command then sets input state and steps frames. click and
 * toggle reach the newest matching component by reflection, and show prints a text snapshot of the
 * running scene.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// The start: does Unity's part. Runs the game from its first scene, "Splash", with its data in
// dataPath, and takes the typed commands of the README, one a line.
public class Host
{
    public Host(string dataPath)
    {
        // Runs first because the loop's lists and Input are static, so a second Host in one
        // process would otherwise still see the old objects, keys and quit flag.
        PlayerLoop.Reset();
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
        Scenes.register();
        PlayerLoop.LoadFirstScene("Splash");
    }

    public bool quit { get { return Application.quitRequested; } }

    // Runs one command and returns what it prints.
    public string command(string line)
    {
        // A command missing its arguments throws IndexOutOfRangeException, which Program prints as
        // an error line.
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        switch (words[0])
        {
            case "wait":
                run(number(words[1]));
                return "";
            case "press":
                // The key is down for one frame, then up for one, so GetKeyDown is true in the
                // first frame and GetKeyUp in the second.
                key(words[1], true);
                frame();
                key(words[1], false);
                frame();
                return "";
            case "hold":
                key(words[1], true);
                // For example, hold A 0.5 keeps the key down for 25 frames, then releases it for
                // one more frame.
                run(number(words[2]));
                key(words[1], false);
                frame();
                return "";
            case "tap":
                Input.mousePosition = new Vector3(number(words[1]), number(words[2]), 0f);
                Input.SetMouseButton(0, true);
                frame();
                Input.SetMouseButton(0, false);
                frame();
                return "";
            case "click":
                return click(words[1], words.Length > 2 ? words[2] : null);
            case "toggle":
                return toggle(words[1]);
            case "show":
                return show();
        }
        return "unknown command: " + words[0] + "\n";
    }

    static float number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Key names match without regard to case, so escape gives KeyCode.Escape; a name outside
    /// KeyCode throws ArgumentException.
    /// </summary>
    static void key(string name, bool down) { Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), name, true), down); }

    void frame()
    {
        if (!quit) PlayerLoop.Frame();
    }

    void run(float seconds)
    {
        // wait 1 runs 1 / 0.02 = 50 frames. The count is rounded half to even, so wait 0.01 gives
        // 0.5 and runs none, and a quit ends the loop early.
        for (int i = (int)Math.Round(seconds / PlayerLoop.frameStep); i > 0 && !quit; i--)
            PlayerLoop.Frame();
    }

    // The newest component of that type, an active one where there is one.
    static Component find(string typeName)
    {
        // Reversed because allObjects is in creation order. Components match on the short type
        // name only, and no match gives null.
        Component[] found = PlayerLoop.allObjects.Reverse()
            .SelectMany(o => o.GetComponents<Component>()).Where(c => c.GetType().Name == typeName).ToArray();
        return found.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? found.FirstOrDefault();
    }

    // What a UI button wired to TYPE.METHOD does when it is pressed.
    static string click(string target, string arg)
    {
        string[] parts = target.Split('.');
        Component c = find(parts[0]);
        if (c == null) return "no " + parts[0] + " in this scene\n";
        MethodInfo method = c.GetType().GetMethod(parts[1]);
        if (method == null) return "no " + target + "\n";
        // Each parameter gets arg parsed as bool when its type is bool, else as int. So a method
        // with parameters needs the extra word, and a parameterless method ignores it.
        object[] args = method.GetParameters()
            .Select(p => p.ParameterType == typeof(bool) ? (object)bool.Parse(arg) : int.Parse(arg)).ToArray();
        // Exceptions thrown by the method arrive wrapped in TargetInvocationException; Program
        // prints the inner one.
        method.Invoke(c, args);
        return "";
    }

    // Flips the Toggle in TYPE.FIELD and calls what the scene wires to it.
    static string toggle(string target)
    {
        string[] parts = target.Split('.');
        Component c = find(parts[0]);
        if (c == null) return "no " + parts[0] + " in this scene\n";
        Toggle t = (Toggle)c.GetType().GetField(parts[1]).GetValue(c);
        // Flipped before the handler runs, so the handler reads the new state.
        t.isOn = !t.isOn;
        if (t.onValueChanged != null) t.onValueChanged();
        return "";
    }

    // What the screen would show.
    public static string show()
    {
        StringBuilder s = new StringBuilder();
        GameObject[] active = PlayerLoop.allObjects.Where(o => o.activeInHierarchy).ToArray();
        s.AppendLine("scene: " + PlayerLoop.sceneName);
        s.AppendLine("panels: " + string.Join(", ", active.Where(o => o.name.Contains("Panel")).Select(o => o.name)));
        // Animators are read from every object, inactive ones included, while texts come only from
        // active objects and empty texts are skipped.
        foreach (Animator a in PlayerLoop.allObjects.SelectMany(o => o.GetComponents<Animator>()))
            if (a.lastTrigger != null) s.AppendLine("animator " + a.name + ": " + a.lastTrigger);
        foreach (Text t in active.SelectMany(o => o.GetComponents<Text>()))
            if (t.text != "") s.AppendLine("text " + t.name + ": " + t.text);
        GameObject ball = GameObject.FindGameObjectWithTag("Ball");
        if (ball != null)
        {
            GameScript2 gS2 = ball.GetComponent<GameScript2>();
            s.AppendLine("ball " + ball.transform.position + ", player paddle " + gS2.playerPaddleG.transform.position
                + ", computer paddle " + gS2.enemyPaddleG.transform.position);
        }
        return s.ToString();
    }
}
