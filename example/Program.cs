// The example host: loads the scene, runs the engine stand-in's frame loop at 30 frames a second
// and takes typed commands, one a line, as a player gives input.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Program
{
    const string USAGE = "commands: wait N | tap X Y | key K | stick DX DY | release | click NAME | show | quit";

    public static void Main()
    {
        Scene.load();
        Engine.frame();
        Console.WriteLine(USAGE);
        Console.WriteLine(status());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string reply = command(line);
            if (reply != null) Console.WriteLine(reply);
            Console.WriteLine(status());
        }
    }

    // carries out one command; what it prints besides the status line, or null
    public static string command(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        int n;
        float x, y;
        KeyCode key;
        switch (words.Length > 0 ? words[0] : "")
        {
            case "wait" when words.Length == 2 && int.TryParse(words[1], out n):
                Engine.run(n);
                return null;
            case "tap" when words.Length == 3 && float.TryParse(words[1], out x) && float.TryParse(words[2], out y):
                Input.press(new Vector2(x, y));
                break;
            case "key" when words.Length == 2 && Enum.TryParse(words[1].ToUpper(), out key):
                Input.pressKey(key);
                break;
            case "stick" when words.Length == 3 && float.TryParse(words[1], out x) && float.TryParse(words[2], out y):
                JoystickPos stick = UnityEngine.Object.FindObjectsOfType<JoystickPos>()[0];
                stick.OnPointerDown(new PointerEventData { position = Scene.joystickCentre });
                stick.OnDrag(new PointerEventData { position = new Vector2(Scene.joystickCentre.x + x, Scene.joystickCentre.y + y) });
                break;
            case "release":
                UnityEngine.Object.FindObjectsOfType<JoystickPos>()[0].OnPointerUp(new PointerEventData { position = Input.mousePosition });
                break;
            case "click" when words.Length == 2:
                Button button = Array.Find(UnityEngine.Object.FindObjectsOfType<Button>(), b => b.name == words[1]);
                if (button == null || !button.IsInteractable()) return "no active button " + words[1];
                button.onClick.Invoke();
                break;
            case "show":
                return show();
            default:
                return USAGE;
        }
        Engine.frame();
        return null;
    }

    // game state, wave, saved gold, the player, and the enemies with their states and positions
    public static string status()
    {
        GameObject master = GameObject.FindGameObjectWithTag("GameMaster");
        GameMaster gm = master.GetComponent<GameMaster>();
        Player player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        List<string> enemies = new List<string>();
        foreach (Enemy enemy in gm.NinjasInMap)
            if (enemy != null) enemies.Add(enemy.transform.parent.name + " " + enemy.state + " at " + enemy.transform.position);
        return string.Format("state {0} | wave {1} | gold {2} | player {3} health {4}/{5} at {6} | enemies: {7}",
            gm.gameState, gm.waveCount, master.GetComponent<Settings>().getPlayerGold(), player.state, player.curHealth, player.health,
            player.transform.position, enemies.Count == 0 ? "none" : string.Join(", ", enemies));
    }

    // the screen: every active window with its visible texts and buttons, the world, and the log viewer
    public static string show()
    {
        List<string> lines = new List<string>();
        draw(GameObject.FindGameObjectWithTag("ui_menu").transform.parent, "", lines);
        lines.Add("world:");
        // each visible thing outside the canvas: an enabled renderer, a text mesh or particles playing
        foreach (Transform thing in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (thing is RectTransform) continue;
            Renderer renderer = thing.GetComponent<Renderer>();
            TextMesh text = thing.GetComponent<TextMesh>();
            ParticleSystem particles = thing.GetComponent<ParticleSystem>();
            if ((renderer != null && renderer.enabled) || text != null || (particles != null && particles.isPlaying))
                lines.Add("  " + thing.name + " at " + thing.position + (text != null ? ": " + text.text : ""));
        }
        lines.Add("log viewer: " + UnityEngine.Object.FindObjectsOfType<Reporter>()[0].screen.Replace("\n", " | "));
        return string.Join("\n", lines);
    }

    static void draw(Transform ui, string indent, List<string> lines)
    {
        if (!ui.gameObject.activeSelf) return;
        Text text = ui.GetComponent<Text>();
        Button button = ui.GetComponent<Button>();
        Image image = ui.GetComponent<Image>();
        if (button != null) lines.Add(indent + "[" + ui.name + "]" + (button.IsInteractable() ? "" : " (selected)"));
        else if (text != null && text.text != "") lines.Add(indent + ui.name + ": " + text.text);
        else if (image != null && image.enabled && image.color.a > 0) lines.Add(indent + ui.name + " " + image.color);
        else if (button == null && ui.childCount > 0) lines.Add(indent + ui.name);
        if (button == null)
            for (int i = 0; i < ui.childCount; i++) draw(ui.GetChild(i), indent + "  ", lines);
    }
}
