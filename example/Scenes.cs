/*
 * Builds each scene from code when PlayerLoop asks for it by name, after register has linked
 * "Splash", "Main Menu", "game" and "trainingScene" to the builders here. A builder creates
 * GameObjects with the game's components and sets the fields that need real positions, sizes or
 * links. It then calls fill, which walks the component's public fields by reflection and gives
 * each field still left empty a blank made by blank. Order matters: fields a builder sets before
 * fill are kept. Handlers and parents set after fill depend on objects that fill created.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Does the part of the game's scene files: builds the objects of each scene and wires the fields
// of the game's components. What no code needs a shape for is a blank object named after its field.
public static class Scenes
{
    /// <summary>
    /// Lengths for the array fields fill creates, looked up by field name alone, so a field called
    /// flagIcons gets 25 slots in whichever component declares it. An array field not named here is
    /// never touched by fill, even when null.
    /// </summary>
    static readonly Dictionary<string, int> arraySizes = new Dictionary<string, int> {
        { "flagIcons", 25 }, { "qgPlCountryButtons", 24 }, { "plCountryButs", 24 }, { "oppCountryButtons", 20 },
        { "oppCountryButs", 20 }, { "lockImages", 20 }, { "paddleHitSounds", 4 }, { "tableHitSounds", 4 },
        { "clapSounds", 2 }, { "tableTextures", 4 }, { "groundTextures", 4 }
    };

    public static void register()
    {
        PlayerLoop.RegisterScene("Splash", splash);
        PlayerLoop.RegisterScene("Main Menu", mainMenu);
        PlayerLoop.RegisterScene("game", () => table(false));
        PlayerLoop.RegisterScene("trainingScene", () => table(true));
    }

    static void splash()
    {
        GameObject gaPersist = new GameObject("GAPersitObject");
        gaPersist.tag = "GAPersitObject";
        gaPersist.AddComponent<GoogleAnalyticsV3>();
        gaPersist.AddComponent<AnalyticsScript>();
        gaPersist.AddComponent<DontDestroyOnLoad>();
        fill(new GameObject("Splash").AddComponent<WaitAndLoadMainMenu>(), false);
    }

    static void mainMenu()
    {
        GameObject persist = new GameObject("PersistObject");
        persist.tag = "PersistObject";
        ChampionshipData data = persist.AddComponent<ChampionshipData>();
        persist.AddComponent<DontDestroyOnLoad>();
        fill(data, false);
        // fill has just put the 25 flagIcons holders at the scene root; this moves each under the
        // persisted object, and so must run after fill.
        foreach (SpriteRenderer flag in data.flagIcons)
            flag.transform.parent = persist.transform;

        GameObject menu = new GameObject("Main Menu");
        menu.AddComponent<AudioSource>();
        ButtonClickProcessor buttons = menu.AddComponent<ButtonClickProcessor>();
        fill(buttons, false);
        // Must follow fill: if ButtonClickProcessor leaves soundToggle empty, fill is what gives
        // it a Toggle, and without that this line throws on null.
        buttons.soundToggle.onValueChanged = buttons.soundToggleClick;

        GameObject version = new GameObject("versionText");
        version.AddComponent<Text>();
        version.AddComponent<VersionTextScript>();
    }

    // The table scene: "game" for every kind of match, "trainingScene" with the tutorial on the ball.
    static void table(bool training)
    {
        PhysicMaterial ballPhysic = new PhysicMaterial { name = "ballPhysic", bounciness = 0.85f };
        PhysicMaterial tablePhysic = new PhysicMaterial { name = "tablePhysic", bounciness = 0.85f };
        // The table top spans y 0.73 to 0.76 (0.745 ± 0.03/2). The net, legs, shadow plane and
        // camera targets below are placed against that 0.76 surface.
        GameObject table = cube("Table", new Vector3(0f, 0.745f, 0f), new Vector3(1.525f, 0.03f, 2.74f), true);
        table.tag = "Table";
        table.GetComponent<Collider>().material = tablePhysic;
        // The ball is a box like every shape here, starting over the player's end at z -1.45. It
        // carries the Rigidbody and all of the scene's scripts on one GameObject.
        GameObject ball = cube("Ball", new Vector3(0f, 1f, -1.45f), new Vector3(0.06f, 0.06f, 0.06f), true);
        ball.tag = "Ball";
        ball.GetComponent<Collider>().material = ballPhysic;
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<AdLoadScript>();
        FPSScript fps = ball.AddComponent<FPSScript>();
        SplitScreenMPlayer split = ball.AddComponent<SplitScreenMPlayer>();
        GameScript2 gS2 = ball.AddComponent<GameScript2>();

        gS2.table = table;
        gS2.ballPhysic = ballPhysic;
        gS2.tablePhysic = tablePhysic;
        // The net spans y 0.76 to 0.9125 (0.83625 ± 0.07625), and netTopEdge sits at 0.9125, its
        // top. The ground's top is at y 0 (-0.05 + 0.1/2).
        gS2.net = cube("Net Part", new Vector3(0f, 0.83625f, 0f), new Vector3(1.83f, 0.1525f, 0.01f), true);
        gS2.netTopEdge = cube("netTopEdge", new Vector3(0f, 0.9125f, 0f), new Vector3(1.83f, 0.005f, 0.01f), false);
        gS2.ground = cube("Ground", new Vector3(0f, -0.05f, 0f), new Vector3(20f, 0.1f, 20f), true);
        // 0.761 puts the shadow just above the 0.76 table top, under the ball's starting x and z.
        gS2.shadowPlane = cube("shadowPlane", new Vector3(0f, 0.761f, -1.45f), new Vector3(0.04f, 0.001f, 0.04f), false);
        // Each leg spans y 0 to 0.73, meeting the table's underside; all four share the same
        // centre.
        gS2.leg1 = cube("leg1", new Vector3(0f, 0.365f, 0f), new Vector3(1.4f, 0.73f, 0.1f), false);
        gS2.leg2 = cube("leg2", new Vector3(0f, 0.365f, 0f), new Vector3(1.4f, 0.73f, 0.1f), false);
        gS2.leg3 = cube("leg3", new Vector3(0f, 0.365f, 0f), new Vector3(1.4f, 0.73f, 0.1f), false);
        gS2.leg4 = cube("leg4", new Vector3(0f, 0.365f, 0f), new Vector3(1.4f, 0.73f, 0.1f), false);
        gS2.playerPaddleG = cube("playerPaddleG", new Vector3(0f, 1.04f, -1.65f), new Vector3(0.15f, 0.15f, 0.01f), false);
        gS2.enemyPaddleG = cube("enemyPaddleG", new Vector3(0f, 0.95f, 1.65f), new Vector3(0.15f, 0.15f, 0.01f), false);
        gS2.playerPaddleG.transform.rotation = gS2.enemyPaddleG.transform.rotation = Quaternion.Euler(0f, 0f, 45f);
        gS2.paddleHand = cube("paddleHand", new Vector3(0f, 0.85f, -1.7f), new Vector3(0.03f, 0.1f, 0.03f), false);
        // The paddle colliders share the centres of the paddle visuals but measure 0.3 by 0.6 by
        // 0.3, far larger than the 0.15 paddle face; the next line makes both triggers.
        gS2.plPadCol = cube("plPadCol", new Vector3(0f, 1.04f, -1.65f), new Vector3(0.3f, 0.6f, 0.3f), true);
        gS2.enemyPaddle = cube("EnemyPaddleCollider", new Vector3(0f, 0.95f, 1.65f), new Vector3(0.3f, 0.6f, 0.3f), true);
        gS2.plPadCol.GetComponent<Collider>().isTrigger = gS2.enemyPaddle.GetComponent<Collider>().isTrigger = true;
        // Each camera stands 2.6 behind its own end at height 1.5 and looks at the middle of the
        // far edge of the table top (z ±1.37, half of 2.74). cam2 is the mirror image and starts
        // disabled.
        gS2.cam = camera("cam", new Vector3(0f, 1.5f, -2.6f), new Vector3(0f, 0.76f, 1.37f));
        split.cam2 = camera("cam2", new Vector3(0f, 1.5f, 2.6f), new Vector3(0f, 0.76f, -1.37f));
        split.cam2.enabled = false;
        gS2.canvasScreenSpace = canvas("canvasScreenSpace");
        split.canvasScreenSpaceCam2 = canvas("canvasScreenSpaceCam2");

        // Each line stores the panel's animation component in one gS2 field and its GameObject in
        // another. Because these are set before fill, fill keeps them rather than making blanks.
        gS2.scoreUpPanel = (gS2.scoreUpAnimScript = panel<ScorePanelAnimScript>("scoreUpPanel", "scoreUpPanel")).gameObject;
        gS2.scoreUpPanel2 = (gS2.scoreUp2AnimScript = panel<ScorePanelAnimScript>("scoreUpPanel2", "Untagged")).gameObject;
        gS2.serviceChangePanel = (gS2.servChangeAnimScript = panel<ScorePanelAnimScript>("serviceChangePanel", "Untagged")).gameObject;
        gS2.serviceChangePanel2 = (gS2.servChange2AnimScript = panel<ScorePanelAnimScript>("serviceChangePanel2", "Untagged")).gameObject;
        gS2.gameWonPanel = (gS2.gameWonLostAnimScript = panel<ScorePanelAnimScript>("gameWonPanel", "Untagged")).gameObject;
        gS2.gameCountPanel = (gS2.gameNumberPanelAnimScript = panel<ScorePanelAnimScript>("gameCountPanel", "gameNumberPanel")).gameObject;
        gS2.matchWonPanel = (gS2.matchWonPanelAnimScript = panel<ScorePanelAnimScript>("matchWonPanel", "matchWonPanel")).gameObject;
        gS2.gameEndMessagePanelQG = (gS2.gameOverPanelAnimScript = panel<StretchedPanelAnimScript>("gameEndMessagePanelQG", "Untagged")).gameObject;
        gS2.gameEndMessagePanelQG2 = (gS2.gameOverPanelAnimScript2 = panel<StretchedPanelAnimScript>("gameEndMessagePanelQG2", "Untagged")).gameObject;
        gS2.sharePanel = (gS2.sharePanelAnimScript = panel<StretchedPanelAnimScript>("sharePanel", "Untagged")).gameObject;
        gS2.championshipOppCountryPanael = (gS2.chmpOpCountryPanelAnimScript = panel<StretchedPanelAnimScript>("championshipOppCountryPanel", "chmpOppCountryPanel")).gameObject;
        gS2.championshipFinalMessage = (gS2.championshipFinalMessageAnim = panel<StretchedPanelAnimScript>("championshipFinalMessagePanel", "Untagged")).gameObject;
        gS2.tapInstrPanel = panel<PanelTransparencyAnim>("tapInstrPanel", "Untagged").gameObject;
        gS2.tapInstrPanel.AddComponent<Image>();

        // true leaves fill's blank panels active in this scene. Everything below reads fields that
        // fill may have just created, so it must come after these calls.
        fill(gS2, true);
        fill(split, true);
        fill(fps, true);
        foreach (Image lockImage in gS2.lockImages)
            lockImage.transform.parent = gS2.championshipOppCountryPanael.transform;
        gS2.soundToggle.onValueChanged = gS2.soundToggleClick;
        gS2.soundToggle2.onValueChanged = gS2.soundToggleClick;
        // The Toggle stub starts with isOn true, so this switches the never-show toggle off. Text
        // starts as an empty string, so both game scores are set to "0".
        gS2.sharePanelNeverShowToggle.isOn = false;
        gS2.playerScoreGameText.text = gS2.opponentScoreGameText.text = "0";

        // Parents each text to the panel or canvas it belongs to. Several parents and children
        // here come from fill, so these calls cannot move above it.
        under(gS2.scorePanelObj, gS2.playerScoreText, gS2.opponentScoreText, gS2.playerScoreGameText, gS2.opponentScoreGameText,
            gS2.playerNameText, gS2.opponentNameText);
        under(gS2.scoreUpPanel, gS2.scoreup_plScrText, gS2.scoreup_oppScrtext);
        under(gS2.gameWonPanel, gS2.gameWonLoseText);
        under(gS2.matchWonPanel, gS2.matchWonLostText);
        under(gS2.gameCountPanel, gS2.gameNumPanelGameNumText);
        under(gS2.gameEndMessagePanelQG, gS2.gameOverTitle1, gS2.gameOverText1);
        under(gS2.tapInstrPanel, gS2.tapInstrTextMove, gS2.tapInstrTextServe, gS2.tapInstrPanelText);
        under(gS2.trainingNicePanel, gS2.trainingNicePanelText);
        under(gS2.scoreUpPanel2, gS2.scoreup2_plScrText2, gS2.scoreup2_opScrText2);
        under(gS2.gameEndMessagePanelQG2, gS2.gameOverTitle2, gS2.gameOverText2);
        under(gS2.sharePanel, gS2.sharePanelNeverShowToggle);
        under(gS2.tapInstrPanel2, gS2.tapInstrTextMove2, gS2.tapInstrTextServe2);
        under(gS2.canvas2, gS2.playerScoreText2, gS2.opponentScoreText2, gS2.playerScoreGameText2, gS2.opponentScoreGameText2,
            gS2.playerNameText2, gS2.opponentNameText2, split.fpsDigit2, gS2.scoreUpPanel2.transform, gS2.serviceChangePanel2.transform,
            gS2.gameEndMessagePanelQG2.transform, gS2.tapInstrPanel2.transform, gS2.pausePanelObject2.transform);

        if (training)
        {
            gS2.championshipFinalMessage.SetActive(false);
            TrainingScreenScript tutorial = ball.AddComponent<TrainingScreenScript>();
            tutorial.shotDirCubeLeft = cube("shotDirCubeLeft", new Vector3(-0.45f, 1f, 1.6f), new Vector3(0.6f, 0.5f, 0.2f), true);
            tutorial.shotDirCubeRight = cube("shotDirCubeRight", new Vector3(0.45f, 1f, 1.6f), new Vector3(0.6f, 0.5f, 0.2f), true);
            // shotDirCubeTable covers the far half of the table, z 0 to 1.37 and y 0.76 to 0.77.
            // The serve cubes span x -0.7 to -0.1 and 0.1 to 0.7 over z 0.2 to 1.2.
            tutorial.shotDirCubeTable = cube("shotDirCubeTable", new Vector3(0f, 0.765f, 0.685f), new Vector3(1.525f, 0.01f, 1.37f), true);
            tutorial.leftServeCube = cube("leftServeCube", new Vector3(-0.4f, 0.765f, 0.7f), new Vector3(0.6f, 0.01f, 1f), true);
            tutorial.rightServeCube = cube("rightServeCube", new Vector3(0.4f, 0.765f, 0.7f), new Vector3(0.6f, 0.01f, 1f), true);
            // The dummy paddle positions take the enemy paddle's height and z (0.95, 1.65), 0.5 to
            // either side, and get no collider.
            tutorial.leftDummyPadPos = cube("leftDummyPadPos", new Vector3(-0.5f, 0.95f, 1.65f), Vector3.one, false);
            tutorial.rightDummyPadPos = cube("rightDummyPadPos", new Vector3(0.5f, 0.95f, 1.65f), Vector3.one, false);
        }
        else
        {
            // Outside training, every public GameObject field of GameScript2 whose name starts
            // with "training" is deactivated, for example trainingNicePanel. The value is used
            // with no null check, so each such field must already hold an object, as fill gives
            // it.
            foreach (FieldInfo field in typeof(GameScript2).GetFields())
                if (field.Name.StartsWith("training") && field.FieldType == typeof(GameObject))
                    ((GameObject)field.GetValue(gS2)).SetActive(false);
        }
    }

    static GameObject cube(string name, Vector3 position, Vector3 scale, bool collider)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        go.transform.localScale = scale;
        go.AddComponent<MeshRenderer>();
        if (collider) go.AddComponent<BoxCollider>();
        return go;
    }

    static Camera camera(string name, Vector3 position, Vector3 lookAt)
    {
        Camera cam = new GameObject(name).AddComponent<Camera>();
        cam.transform.position = position;
        cam.transform.LookAt(lookAt);
        return cam;
    }

    static Canvas canvas(string name)
    {
        // The cast assumes the canvas's transform is a RectTransform; otherwise it throws
        // InvalidCastException.
        Canvas canvas = new GameObject(name).AddComponent<Canvas>();
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1920f, 1080f);
        return canvas;
    }

    static T panel<T>(string name, string tag) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        return go.AddComponent<T>();
    }

    static void under(GameObject parent, params Component[] children)
    {
        foreach (Component child in children)
            child.transform.parent = parent.transform;
    }

    // Gives every public field that the scene would wire and the code left empty a blank object
    // named after the field; panels start inactive where the scene's code only ever shows them.
    static void fill(Component component, bool panelsActive)
    {
        // Only public instance fields declared on the component's own class are visited; inherited
        // fields are left as they are.
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            if (field.IsDefined(typeof(HideInInspector)) || field.IsInitOnly) continue;
            Type type = field.FieldType;
            // Unity object arrays are filled only when arraySizes names the field. Any other array
            // reaches the else branch, where an array type is not a Unity object, so it is
            // skipped.
            if (type.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(type.GetElementType()) && arraySizes.ContainsKey(field.Name))
            {
                // An array the component already holds keeps its length and its set slots; only
                // null slots get blanks. Example: flagIcons left null becomes 25 blanks named
                // flagIcons0 to flagIcons24, while an existing 3-slot array stays at 3.
                Array array = (Array)field.GetValue(component);
                if (array == null || array.Length == 0)
                    array = Array.CreateInstance(type.GetElementType(), arraySizes[field.Name]);
                for (int i = 0; i < array.Length; i++)
                    if (array.GetValue(i) == null) array.SetValue(blank(type.GetElementType(), field.Name + i, panelsActive), i);
                field.SetValue(component, array);
            }
            else if (typeof(UnityEngine.Object).IsAssignableFrom(type) && field.GetValue(component) == null)
                field.SetValue(component, blank(type, field.Name, panelsActive));
        }
    }

    static UnityEngine.Object blank(Type type, string name, bool panelsActive)
    {
        // Types that are neither GameObject nor Component are made as bare assets through their
        // public parameterless constructor, named after the field and with no GameObject.
        if (!typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type))
        {
            UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        GameObject holder = new GameObject(name);
        // Contains is case-sensitive, so only "Panel" counts. With panelsActive false, a holder
        // named gameWonPanel starts inactive, while one named panelX stays active. Array slots
        // such as flagIcons3 are active in every scene.
        holder.SetActive(panelsActive || !name.Contains("Panel"));
        if (type == typeof(GameObject)) return holder;
        // Button and Toggle get an Image first; the UI stub's Button.image reads it with
        // GetComponent, so it is not null.
        if (type == typeof(Button) || type == typeof(Toggle)) holder.AddComponent<Image>();
        Component c = holder.AddComponent(type);
        // A blank SpriteRenderer gets a Sprite named like its holder, so its sprite is never null.
        if (c is SpriteRenderer) ((SpriteRenderer)c).sprite = new Sprite { name = name };
        return c;
    }
}
