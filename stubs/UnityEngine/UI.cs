// Stand-in for Unity's UI, events and scene management (Unity itself is not rebuilt here): texts,
// fills, buttons and dropdowns as the game's scripts and the example's scenes use them, and scene
// loading through the scene builders that the host registers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class RectTransform : Component { }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> mCalls = new List<Action>();

        public void AddListener(Action call) => mCalls.Add(call);
        public void Invoke() => mCalls.ToList().ForEach(call => call());
    }

    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> mCalls = new List<Action<T0>>();

        public void AddListener(Action<T0> call) => mCalls.Add(call);
        public void Invoke(T0 arg0) => mCalls.ToList().ForEach(call => call(arg0));
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1f;
    }

    /// <summary>
    /// A click (Host.Click) reaches the listeners only while the button is active and enabled.
    /// </summary>
    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Dropdown : Behaviour
    {
        int mValue;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        /// <summary>
        /// Changing it raises onValueChanged.
        /// </summary>
        public int value
        {
            get => mValue;
            set
            {
                if (mValue == value)
                    return;
                mValue = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    /// <summary>
    /// A load destroys the old scene's objects and builds the new one at the end of the frame.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.sNextScene = sceneBuildIndex;
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Host.sLoading = new AsyncOperation { mScene = sceneBuildIndex };
        public static Scene GetActiveScene() => new Scene { buildIndex = Host.sScene };
    }
}

namespace UnityEngine.SocialPlatforms
{
    interface ISocialPlatform { }
}
