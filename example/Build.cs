using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What both scene builders lay out with: objects, labels, buttons wired to their listeners,
/// popups and the settings block.
/// </summary>
public static class Build
{
    public static GameObject Obj(Transform parent, string name, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        g.SetActive(active);
        return g;
    }

    public static T Add<T>(Transform parent, string name) where T : Component, new() => Obj(parent, name).AddComponent<T>();

    public static Text Label(Transform parent, string name, string text = "")
    {
        Text label = Add<Text>(parent, name);
        label.text = text;
        return label;
    }

    public static Button Btn(Transform parent, string name, Action onClick)
    {
        Button button = Add<Button>(parent, name);
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// A listener that hides one panel and shows another.
    /// </summary>
    public static Action Open(GameObject show, GameObject hide) => () =>
    {
        hide.SetActive(false);
        show.SetActive(true);
    };

    /// <summary>
    /// An inactive popup with its Close button.
    /// </summary>
    public static GameObject Popup(Transform canvas, string name)
    {
        GameObject popup = Obj(canvas, name, active: false);
        Btn(popup.transform, "Close", () => popup.SetActive(false));
        return popup;
    }

    /// <summary>
    /// Sound and music toggles (both switch sound and music), the control type dropdown and, on
    /// the menu, the reset button.
    /// </summary>
    public static void Settings(GameObject panel, bool withReset)
    {
        SettingsController settings = panel.AddComponent<SettingsController>();
        (RectTransform, GameObject, Text) Toggle(string name)
        {
            Transform row = Obj(panel.transform, name).transform;
            Button toggle = Btn(row, "Toggle", settings.OnToggleSoundEffects);
            return (toggle.gameObject.AddComponent<RectTransform>(), Obj(row, "YellowBG"), Label(row, "Label"));
        }
        (settings.Sound_ToggleButton, settings.Sound_YellowBG, settings.Sound_ToggleLabel) = Toggle("Sound");
        (settings.Music_ToggleButton, settings.Music_YellowBG, settings.Music_ToggleLabel) = Toggle("Music");
        settings.ControlDropDown = Add<Dropdown>(panel.transform, "Control");
        settings.ControlDropDown.onValueChanged.AddListener(value => settings.OnControlChange());
        if (withReset)
            Btn(panel.transform, "Reset", settings.OnResetGame);
    }
}
