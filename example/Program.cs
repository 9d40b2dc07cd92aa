/*
 * Drives the game from text: it registers the scenes and loads scene 0, then reads one command per
 * console line until input ends, "quit" arrives or the engine asks to quit. Each accepted command
 * is followed by one frame of FrameTime, so game state only moves forward through Execute. Touch
 * commands find an active object by name and send it Unity UI pointer events at a point taken from
 * its transform. Screen writes the visible state as plain text lines.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.Menus;

/// <summary>The host's part: loads scene 0, runs frames of 1/30 s and takes touches and keys as commands.</summary>
public static class Host
{
    public const float FrameTime = 1f / 30f;

    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
    }

    public static void Main()
    {
        Start();
        string line;
        // The loop stops when ReadLine returns null at end of input or when Execute returns false.
        while ((line = Console.ReadLine()) != null && Execute(line)) { }
    }

    /// <summary>Runs one command and then one frame; false once the game or the command has quit.</summary>
    public static bool Execute(string line)
    {
        // Everything after the first '#' is a comment, and the rest is split on spaces with empty
        // entries dropped, so "click  Play # go" gives ["click", "Play"].
        string[] words = line.Split('#')[0].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // Blank or comment-only lines return true without running a frame.
        if (words.Length == 0) return true;
        string command = words[0];
        // quit stops before a frame is run.
        if (command == "quit") return false;
        if (command == "screen") Console.Write(Screen());
        else if (command == "wait") Engine.Wait(Number(words[1]), FrameTime);
        else if (command == "key") Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
        else if (words.Length < 2) { Console.WriteLine("unknown command " + line); return true; }
        else
        {
            // Any command of two or more words other than wait and key reaches here. A one-word
            // command that matched nothing has already returned with a message and no frame.
            // GameObject.Find returns only active objects, so a hidden menu's buttons can't be
            // touched until it is shown.
            GameObject target = GameObject.Find(words[1]);
            if (target == null) { Console.WriteLine("no active object " + words[1]); return true; }
            Touch(target, command, words);
        }
        // Every command that gets this far costs one frame, including screen and a touch command
        // that Touch reported as unknown.
        Engine.Frame(FrameTime);
        return !Engine.quitRequested;
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same on any machine locale.
    /// </summary>
    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    static void Touch(GameObject target, string command, string[] words)
    {
        Vector2 at = target.transform.position;
        // For UI objects the touch point is raised by half the rect height: a sizeDelta.y of 40
        // moves it 20 units up from the position.
        if (target.transform is RectTransform rect) at += new Vector2(0, rect.sizeDelta.y / 2);
        var touch = new PointerEventData { position = at };
        switch (command)
        {
            case "click": ExecuteEvents.Execute(target, touch, ExecuteEvents.pointerClickHandler); break;
            case "down": ExecuteEvents.Execute(target, touch, ExecuteEvents.pointerDownHandler); break;
            case "up": ExecuteEvents.Execute(target, touch, ExecuteEvents.pointerUpHandler); break;
            case "drag":
                var delta = new Vector2(Number(words[2]), Number(words[3]));
                // Drag presses at the object, then sends one drag event already moved by the whole
                // delta, so "drag Wheel 30 0" ends 30 units to the right.
                ExecuteEvents.Execute(target, touch, ExecuteEvents.pointerDownHandler);
                ExecuteEvents.Execute(target, new PointerEventData { position = at + delta, delta = delta }, ExecuteEvents.dragHandler);
                break;
            // slide sets the slider value directly and sends no pointer events.
            case "slide": target.GetComponent<Slider>().value = Number(words[2]); break;
            default: Console.WriteLine("unknown command " + command); break;
        }
    }

    /// <summary>What the screen shows: the scene, the open menu, and every active text, button, slider, toggle, fill and moving body.</summary>
    public static string Screen()
    {
        var s = new StringBuilder();
        s.AppendLine("scene: " + Engine.SceneName);
        MenuManager menus = MenuManager.instance;
        // Shows "-" when the scene has no menu manager or no menu is open.
        s.AppendLine("menu: " + (menus != null && menus.currentMenu != null ? menus.currentMenu.name : "-"));
        // Only objects active in the hierarchy are listed, in the order Live returns them. One
        // object can produce several lines, one for each component kind it has.
        foreach (GameObject go in Engine.Live().Where(g => g.activeInHierarchy))
        {
            string name = go.name;
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled) s.AppendLine("text " + name + ": " + text.text);
            Button button = go.GetComponent<Button>();
            if (button != null) s.AppendLine("button " + name + (button.interactable ? "" : " off"));
            Slider slider = go.GetComponent<Slider>();
            // "0.##" prints at most two decimals with no trailing zeros: 0.5 gives "0.5", 0.333
            // gives "0.33" and 1 gives "1".
            if (slider != null) s.AppendLine("slider " + name + ": " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null) s.AppendLine("toggle " + name + ": " + (toggle.isOn ? "on" : "off"));
            Image image = go.GetComponent<Image>();
            // Images are listed only while partly filled, so full images add no lines.
            if (image != null && image.fillAmount < 1) s.AppendLine("image " + name + ": fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
            Rigidbody body = go.GetComponent<Rigidbody>();
            // Bodies appear only while moving faster than 0.01 and never while kinematic; the
            // speed is rounded to one decimal.
            if (body != null && !body.isKinematic && body.velocity.magnitude > 0.01f)
                s.AppendLine("body " + name + ": " + go.transform.position + " speed " + body.velocity.magnitude.ToString("0.#", CultureInfo.InvariantCulture));
        }
        return s.ToString();
    }
}
