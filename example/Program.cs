// The host: plays the part that Unity plays for the game. It builds the scenes, feeds the player's
// typed input and runs the frames; what the player would see and hear is printed by the stand-in.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Register has to run before the first command, because "scene 0" only marks the scene as pending;
// the builder is looked up when the frame that Command runs comes to its end.
Host.Register();
Host.Command("scene 0");
string line;
// This loop runs until standard input ends and ReadLine returns null. Trimming turns a blank line
// into the empty command, which runs no frame.
while ((line = Console.ReadLine()) != null)
    Host.Command(line.Trim());

public static class Host
{
    public static void Register()
    {
        // The build indices map to scenes as follows: 0 is the menu, 1 is level selection, 2 is
        // the tutorial, and 3 and 4 share one level layout. Loading any other index fails with
        // KeyNotFoundException when the builder is looked up.
        SceneManager.builders[0] = Menu;
        SceneManager.builders[1] = LevelSelect;
        SceneManager.builders[2] = () => Level(true);
        SceneManager.builders[3] = SceneManager.builders[4] = () => Level(false);
    }

    /// <summary>
    /// Runs one command of the player's, then a frame, or the frames of a wait.
    /// </summary>
    public static void Command(string line)
    {
        // Splitting into at most two parts keeps the spaces in the argument, so "click Level 2"
        // looks for the object named "Level 2".
        string[] words = line.Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "scene":
                SceneManager.LoadScene(int.Parse(arg));
                break;
            case "move":
                string[] xy = arg.Split(' ');
                Input.mousePosition = new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0);
                break;
            case "down":
            case "up":
                // A press shows as GetMouseButtonDown only in the frame this command runs, because
                // the end of that frame copies the held buttons into the previous state.
                Input.SetMouseButton(int.Parse(arg), words[0] == "down");
                break;
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(arg));
                break;
            case "click":
                // Only an object that is active in its hierarchy counts, so a button under a
                // hidden page cannot be clicked. A missing object or button gives null, which the
                // bool conversion treats as false. The handler runs at once, before the frame
                // below.
                Button button = PlayerLoop.objects.Find(o => o.name == arg && o.activeInHierarchy)?.GetComponent<Button>();
                if (button && button.interactable)
                    button.onClick();
                break;
            case "wait":
                // Each frame stands for 0.02 seconds, so "wait 0.66" runs 33 frames, "wait 1" runs
                // 50 and "wait 0" runs none, with no extra frame after them. Time.timeScale
                // changes how far each frame moves the game clock, not how many frames run.
                for (int i = 0; i < MathF.Round(float.Parse(arg) / 0.02f); i++)
                    PlayerLoop.Frame();
                return;
            case "":
                return;
            default:
                Console.WriteLine($"unknown command: {line}");
                return;
        }
        PlayerLoop.Frame();
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        // The GameObject constructor adds the object to the loop's list, so the object joins the
        // scene being built. The position is stored as given, not offset by the parent; the parent
        // only decides whether the object is active in its hierarchy.
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0);
        if (!active)
            go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Sets serialized fields, name then value, as the engine does when it loads a scene.
    /// </summary>
    static T Set<T>(T component, params object[] fields)
    {
        // Fields come in name and value pairs and are looked up on the static type T among
        // non-public instance fields. A name that is not found makes GetField return null, and the
        // SetValue call then throws. Returning the component lets calls nest.
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        return component;
    }

    static void Menu()
    {
        Set(Make("Main menu").AddComponent<MainMenu>(), "tutorialBtn", Make("Tutorial button"), "playBtn", Make("Play button", active: false));
    }

    static void LevelSelect()
    {
        for (int level = 1; level <= 2; level++)
        {
            GameObject go = Make("Level " + level);
            List<GameObject> stars = new List<GameObject>();
            for (int i = 1; i <= 3; i++)
                stars.Add(Make($"Level {level} star {i}", go.transform, active: false));
            Button button = go.AddComponent<Button>();
            // The button's handler is the selector's Clicked method, and that is what the click
            // command calls.
            button.onClick = Set(go.AddComponent<LevelSelector>(), "level", level, "text", go.AddComponent<TextMeshProUGUI>(), "button", button, "stars", stars, "audioSource", go.AddComponent<AudioSource>()).Clicked;
        }
    }

    /// <summary>
    /// The tutorial, or a level: bubbles at (0, 0) and (2, 0), stars at (4, 0) and (4, 3), the
    /// endpoint at (8, 0), a spike ball at (-4, 0) and a wall at x = -5.
    /// </summary>
    static void Level(bool tutorial)
    {
        Make("Main Camera").AddComponent<Camera>();
        GameObject manager = Make("Game manager");
        manager.AddComponent<AudioSource>();
        GameManager gameManager = Set(manager.AddComponent<GameManager>(), "gameWin", new AudioClip { name = "level won" }, "gameFail", new AudioClip { name = "level lost" });
        GameObject sound = Make("Sound manager");
        sound.AddComponent<AudioSource>();
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        foreach (string clip in new[] { "bubblePops", "bubbleMoves", "bubbleCollected", "spikeball", "starCollected", "endPoint" })
            Set(soundManager, clip, new AudioClip { name = clip });

        GameObject ui = Make("UI");
        List<Animator> slots = new List<Animator>();
        List<Image> results = new List<Image>();
        for (int i = 1; i <= 3; i++)
        {
            slots.Add(Make("Star slot " + i, ui.transform).AddComponent<Animator>());
            results.Add(Make("Result star " + i, ui.transform).AddComponent<Image>());
        }
        GameObject endPage = Make("End page", ui.transform);
        endPage.AddComponent<EndPage>();
        Animator endAnim = endPage.AddComponent<Animator>();
        // Setting the "activate" trigger on the end page sends DisplayResults to the behaviours on
        // that object.
        endAnim.events["activate"] = "DisplayResults";
        GameObject pause = Make("Pause page", ui.transform, active: false);
        // Resume sits inside the pause page, which starts hidden, so "click Resume" only finds it
        // while that page is shown.
        Make("Resume", pause.transform).AddComponent<Button>().onClick = gameManager.Resume;
        Set(ui.AddComponent<UIManager>(), "starUIList", slots, "endPage", endAnim, "starSp", new Sprite { name = "star" }, "starsEnd", results,
            "success", Make("Success", ui.transform, active: false), "fail", Make("Fail", ui.transform, active: false), "homeBtn", Make("Home", ui.transform, active: false), "pausePage", pause);

        GameObject wind = Make("Wind");
        wind.AddComponent<LineRenderer>();
        wind.AddComponent<EdgeCollider2D>();
        // Wind sets a caught bubble's velocity to direction × force × Time.deltaTime. At normal
        // speed, 200 × 0.02 gives 4 units a second along the wind.
        Set(wind.AddComponent<Wind>(), "force", 200f);

        Transform parent = null;
        if (tutorial)
        {
            // In the tutorial the bubble and the endpoint are made children of this hidden object,
            // so they are not simulated until the tutorial shows it.
            GameObject objects = Make("Level objects", active: false);
            parent = objects.transform;
            GameObject box = Make("Textbox");
            Animator boxAnim = box.AddComponent<Animator>();
            boxAnim.events["open"] = "TextBoxOpened";
            boxAnim.events["close"] = "TextBoxClosed";
            Set(Make("Tutorial").AddComponent<TutorialManager>(), "textBox", Set(box.AddComponent<Textbox>(), "anim", boxAnim),
                "text", Make("Tutorial text").AddComponent<TextMeshProUGUI>(), "objects", objects);
        }
        else
        {
            foreach (float y in new[] { 0f, 3f })
            {
                GameObject star = Make("Star", null, 4, y);
                Set(star.AddComponent<Star>(), "particles", star.AddComponent<ParticleSystem>(), "trail", Make("Star trail", star.transform).AddComponent<ParticleSystem>(),
                    "sprite", star.AddComponent<SpriteRenderer>(), "col", star.AddComponent<CircleCollider2D>(), "outline", Make("Star outline", star.transform, active: false));
            }
            GameObject spike = Make("Spike ball", null, -4, 0);
            Set(spike.AddComponent<SpikeBall>(), "particle", spike.AddComponent<ParticleSystem>(), "sprite", spike.AddComponent<SpriteRenderer>(),
                "col", spike.AddComponent<CircleCollider2D>(), "anim", spike.AddComponent<Animator>());
            GameObject wall = Make("Wall", null, -5, 0);
            // The points are offset by the wall's position, so the wall runs from (-5, -1) to (-5,
            // 1).
            wall.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(0, -1), new Vector2(0, 1) };
            wall.AddComponent<Wall>();
        }

        for (int i = 1; i <= (tutorial ? 1 : 2); i++)
        {
            // Bubble i sits at x = 2i - 2, which gives one bubble at (0, 0) in the tutorial and a
            // second at (2, 0) in the level.
            GameObject bubble = Make("Bubble " + i, parent, 2 * i - 2, 0);
            bubble.tag = "Bubbles";
            Animator anim = bubble.AddComponent<Animator>();
            anim.enabled = false;
            Set(bubble.AddComponent<Bubble>(), "sprite", new[] { bubble.AddComponent<SpriteRenderer>(), bubble.AddComponent<SpriteRenderer>() }, "particle", bubble.AddComponent<ParticleSystem>(),
                "rb", bubble.AddComponent<Rigidbody2D>(), "col", bubble.AddComponent<CircleCollider2D>(), "anim", anim, "endDuration", 0.5f);
        }
        GameObject endpoint = Make("Endpoint", parent, 8, 0);
        endpoint.AddComponent<CircleCollider2D>();
        Set(endpoint.AddComponent<Endpoint>(), "pullForce", 100f);
    }
}
