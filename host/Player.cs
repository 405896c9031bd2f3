using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using CP.ProChart;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WPMF;

/// <summary>
/// Does Unity's part for one scene: runs the frames, turns typed commands into clicks and swipes,
/// and prints what the screen shows.
/// </summary>
public class Player
{
    /// <summary>Seconds of frames run after each command.</summary>
    public const float SettleTime = 0.6f;

    bool example;

    /// <summary>Builds the app's scene, or the "basics" or "sequences" example scene.</summary>
    public Player(string scene, string dataDir)
    {
        example = scene == "basics" || scene == "sequences";
        if (example) AppScene.BuildExample(scene);
        else AppScene.Build(dataDir);
    }

    public void Frames(float seconds)
    {
        int count = (int)Math.Round(seconds / Time.deltaTime);
        for (int i = 0; i < count; i++) Engine.Step();
    }

    /// <summary>Runs one command line, then the frames of SettleTime, and gives the screen.</summary>
    public string Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        string said = "";
        float seconds;
        try
        {
            if (words[0] == "click")
            {
                if (!Click(argument)) said = "Nothing named \"" + argument + "\" on the screen.\n";
            }
            else if (words[0] == "swipe" && (argument == "left" || argument == "right")) Swipe(argument == "left");
            else if (words[0] == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Frames(seconds);
            else if (words[0] != "") said = "Unknown command: " + line.Trim() + "\n";
        }
        catch (Exception e)
        {
            // As in Unity, a script's exception is logged and the app goes on.
            said = "Exception: " + e.Message + "\n";
        }
        Frames(SettleTime);
        return said + Screen();
    }

    /// <summary>
    /// A click on the visible object named name, or whose text reads name; of several, the one drawn
    /// last. It goes to the nearest object up from there with a click handler, a Button or a Toggle.
    /// </summary>
    public bool Click(string name)
    {
        GameObject target = Visible().LastOrDefault(g => g.name == name || (g.GetComponent<Text>() != null && Plain(g.GetComponent<Text>().text) == name));
        if (target == null) return false;
        for (Transform t = target.transform; t != null; t = t.parent)
        {
            IPointerClickHandler handler = t.GetComponent<IPointerClickHandler>();
            Button button = t.GetComponent<Button>();
            Toggle toggle = t.GetComponent<Toggle>();
            if (handler != null) handler.OnPointerClick(new PointerEventData());
            else if (button != null) button.onClick.Invoke();
            else if (toggle != null && !(toggle.isOn && toggle.group != null)) toggle.isOn = !toggle.isOn;
            if (handler != null || button != null || toggle != null) break;
        }
        return true;
    }

    /// <summary>A press, a move across the screen and a release, over a few frames.</summary>
    public void Swipe(bool left)
    {
        float y = UnityEngine.Screen.height / 2f;
        float from = UnityEngine.Screen.width * (left ? 0.8f : 0.2f);
        float to = UnityEngine.Screen.width * (left ? 0.2f : 0.8f);
        for (int i = 0; i <= 5; i++)
        {
            Input.mousePosition = new Vector3(from + (to - from) * i / 5f, y, 0);
            Input.mouseDown = i == 0;
            Input.mouseUp = i == 5;
            Engine.Step();
        }
    }

    /// <summary>Active in the hierarchy and not moved off screen, in hierarchy order.</summary>
    public static IEnumerable<GameObject> Visible()
    {
        return Engine.SceneObjects().Where(g => g.activeInHierarchy && !OffScreen(g));
    }

    static bool OffScreen(GameObject g)
    {
        for (Transform t = g.transform; t != null; t = t.parent)
            if (t.localPosition == AppScene.OffScreen) return true;
        return false;
    }

    /// <summary>One line for each visible object that shows something, indented by depth.</summary>
    public string Screen()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject g in Visible())
        {
            List<string> parts = new List<string>();
            Text text = g.GetComponent<Text>();
            if (text != null && Plain(text.text) != "")
                parts.Add("\"" + Plain(text.text) + "\"" + (text.color != Color.black ? " " + text.color : ""));
            Image image = g.GetComponent<Image>();
            if (image != null && (image.sprite != null || image.color != Color.white))
                parts.Add("[" + (image.sprite == null ? "" : image.sprite.name) + "]" + (image.color != Color.white ? " " + image.color : ""));
            Transform parent = g.transform.parent;
            if (parent != null && parent.name == "Segments")
            {
                RectTransform rt = (RectTransform)g.transform;
                parts.Add(string.Format(CultureInfo.InvariantCulture, "{0:0.00}-{1:0.00}", rt.anchorMin.x, rt.anchorMax.x));
            }
            if (parent != null && parent.GetComponent<WorldMap2D>() != null) parts.Add("at " + g.transform.localPosition);
            if (g.GetComponent<Button>() != null) parts.Add("button");
            Toggle toggle = g.GetComponent<Toggle>();
            if (toggle != null) parts.Add(toggle.isOn ? "on" : "off");
            PieChart pie = g.GetComponent<PieChart>();
            if (pie != null && pie.values.Length > 0)
                parts.Add(string.Join(" ", pie.values.Select((v, i) => v.ToString("0.00", CultureInfo.InvariantCulture) + (pie.colors.ContainsKey(i) ? " " + pie.colors[i] : ""))));
            WorldMap2D map = g.GetComponent<WorldMap2D>();
            if (map != null)
                parts.AddRange(map.surfaceColors.Where(c => c.Value != Color.grey).Select(c => c.Key + " " + c.Value));
            if (example && g.GetComponent<MonoBehaviour>() == null)
                parts.Add("position " + g.transform.position + " rotation " + g.transform.eulerAngles + " scale " + g.transform.localScale);
            if (parts.Count > 0)
                screen.Append(new string(' ', 2 * Depth(g))).Append(g.name).Append(": ").Append(string.Join(", ", parts)).Append('\n');
        }
        return screen.Append("----\n").ToString();
    }

    static int Depth(GameObject g)
    {
        int depth = 0;
        for (Transform t = g.transform.parent; t != null; t = t.parent) depth++;
        return depth;
    }

    /// <summary>A text with its rich-text tags removed, trimmed.</summary>
    public static string Plain(string text)
    {
        return Regex.Replace(text, "<[^>]*>", "").Trim();
    }
}
