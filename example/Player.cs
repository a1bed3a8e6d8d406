/*
 * Turns text commands into host actions. Start registers both scene builders and loads scene 0; Do
 * then parses one line, resolves slash paths such as Canvas/MainMenu/Play through Host.Find, acts,
 * and runs a single frame so the effect lands before the next command. Wait runs many frames and
 * show runs none. A bad path or an unknown command throws ArgumentException, which the read loop
 * prints; the paths that show prints are the same ones click and pick accept.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the host's part: registers the two scenes, loads the menu and carries out the player's
/// commands, running one frame after each.
/// </summary>
public static class Player
{
    /// <summary>
    /// Thirty frames per second, so each frame is about 0.0333 s; Host.Frame multiplies this by
    /// Time.timeScale.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    public static void Start()
    {
        Host.Register(0, MenuScene.Build);
        Host.Register(1, RideScene.Build);
        SceneManager.LoadScene(0);
        // Host.Frame switches to a pending scene only at its end, so the first frame builds the
        // menu and the second runs its Start and first Update.
        Host.Frame(FrameTime);
        Host.Frame(FrameTime);
    }

    public static void Do(string line)
    {
        // Repeated spaces are ignored, and a blank line returns without running a frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // A one-word command gets a null path; only show has a meaning without one.
        string path = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "click": Host.Click(Part<Button>(path)); break;
            // For example, pick Canvas/Settings/Control 1 selects the dropdown's second entry;
            // words[2] must be an integer.
            case "pick": Part<Dropdown>(path).value = int.Parse(words[2]); break;
            // The key name must match a KeyCode member exactly, such as Escape, and Host.Press
            // holds the key down only for the frame run below.
            case "key": Host.Press(Enum.Parse<KeyCode>(path)); break;
            // The value stays in Host.Horizontal until the next steer command, so it acts on every
            // later frame.
            case "steer": Host.Horizontal = Number(path); break;
            // Only the x of the tilt is set; y and z are zero.
            case "tilt": Host.Tilt = new Vector3(Number(path), 0, 0); break;
            // touch, leave and hit send trigger enter, trigger exit and collision enter to the
            // player's bike.
            case "touch": Contact(path, "OnTriggerEnter"); break;
            case "leave": Contact(path, "OnTriggerExit"); break;
            case "hit": Contact(path, "OnCollisionEnter"); break;
            case "wait":
                // Seconds are rounded to frames: wait 1 runs 30 frames, wait 0.5 runs 15 and wait
                // 0.01 runs none; it returns without the single frame the other commands get.
                for (int i = (int)Math.Round(Number(path) / FrameTime); i > 0; i--)
                    Host.Frame(FrameTime);
                return;
            case "show":
                if (path == null)
                {
                    Debug.Log($"fog {RenderSettings.fog}, volume {AudioListener.volume}, audio paused {AudioListener.pause}, time scale {Time.timeScale}");
                    // Only the Canvas and Showroom roots are printed, skipping inactive branches,
                    // and no frame runs.
                    Host.Roots.Where(r => r.name == "Canvas" || r.name == "Showroom").ToList().ForEach(r => ShowScreen(r.transform, ""));
                }
                else
                    ShowObject(path);
                return;
            // The read loop catches this, prints it and goes on reading.
            default: throw new ArgumentException("unknown command " + words[0]);
        }
        // The Canvas is looked up before the frame; if that frame switches scenes, this old Canvas
        // is destroyed and reads false below.
        GameObject canvas = Host.Find("Canvas");
        Host.Frame(FrameTime);
        // A scene built at the end of that frame is shown once it has started.
        if (!canvas)
            Host.Frame(FrameTime);
    }

    /// <summary>
    /// The invariant culture makes 0.5 parse the same in every locale, and 0,5 fails.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// Host.Find returns a plain null for a missing object, so this throws with the path in the
    /// message.
    /// </summary>
    static GameObject Find(string path) => Host.Find(path) ?? throw new ArgumentException("no object " + path);

    /// <summary>
    /// GetComponent gives null when the object lacks the component, which turns into a readable
    /// error here.
    /// </summary>
    static T Part<T>(string path) where T : Component => Find(path).GetComponent<T>() ?? throw new ArgumentException($"no {typeof(T).Name} at {path}");

    /// <summary>
    /// Contacts are between the player's bike and the object at path.
    /// </summary>
    static void Contact(string path, string message)
    {
        // GameManager.Agent reads false when it is unset or when its object has been destroyed by
        // a scene switch.
        if (!GameManager.Agent)
            throw new InvalidOperationException("no ride");
        // The bike receives the message; an inactive target, or one without the needed collider,
        // makes this do nothing and raises no error.
        Host.Contact(GameManager.Agent.PlayerBike, Find(path), message);
    }

    /// <summary>
    /// Every active object with its text, fill, dropdown value or button.
    /// </summary>
    static void ShowScreen(Transform t, string path)
    {
        // Inactive objects and everything under them are skipped; since the walk stops here,
        // activeSelf is enough.
        if (!t.gameObject.activeSelf)
            return;
        // Paths are built the way Host.Find reads them, so a printed line such as
        // Canvas/MainMenu/Play can be clicked as it stands.
        path += t.name;
        string line = path;
        if (t.GetComponent<Text>() is Text text)
            line += "  \"" + text.text + "\"";
        if (t.GetComponent<Image>() is Image image)
            line += "  fill " + image.fillAmount;
        if (t.GetComponent<Dropdown>() is Dropdown dropdown)
            line += "  value " + dropdown.value;
        // A disabled button is marked because Host.Click ignores it.
        if (t.GetComponent<Button>() is Button button)
            line += button.enabled ? "  [button]" : "  [button, disabled]";
        Debug.Log(line);
        foreach (Transform child in t)
            ShowScreen(child, path + "/");
    }

    static void ShowObject(string path)
    {
        GameObject g = Find(path);
        // Unlike show without a path, this works on inactive objects and reports
        // activeInHierarchy, world position and tag.
        Debug.Log($"{path}: active {g.activeInHierarchy}, position {g.transform.position}, tag {g.tag}");
        foreach (Component c in g.GetComponents<Component>())
            Debug.Log("  " + c.GetType().Name + " " + Fields(c));
        Debug.Log("  children: " + string.Join(", ", g.transform.Cast<Transform>().Select(t => t.name)));
    }

    /// <summary>
    /// Only public instance fields are listed, so properties such as Transform.position are left
    /// out.
    /// </summary>
    static string Fields(object o) => "{ " + string.Join(", ", o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
        .Select(f => f.Name + " = " + Format(f.GetValue(o)))) + " }";

    /// <summary>
    /// Unity objects print their name, or null when missing or destroyed. Strings and value types
    /// use ToString, tested before IEnumerable so a string is not spelled out char by char.
    /// Collections print item by item, and other classes print their public fields, for example a
    /// BikeSetting as { MainBody = Body, maxSteerAngle = 45 }.
    /// </summary>
    static string Format(object value) => value is UnityEngine.Object o ? (o ? o.name : "null")
        : value == null || value is string || value.GetType().IsValueType ? value?.ToString() ?? "null"
        : value is IEnumerable items ? "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]"
        : Fields(value);
}
