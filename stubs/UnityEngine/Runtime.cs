// Stand-in for the Unity engine runtime (Unity itself is not rebuilt here): maths, time, input,
// PlayerPrefs, audio, physics and animation types as far as the game's scripts call them. What
// would reach the player (sounds, URLs, quitting) is printed as it happens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => default;
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            return distance <= maxDistanceDelta ? target : current + toTarget * (maxDistanceDelta / distance);
        }

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    /// <summary>
    /// Kept as Euler angles in degrees.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        /// <summary>
        /// Unity keeps quaternions as x, y, z, w and reads eulerAngles back in 0 to 360, but this
        /// stub stores the given angles with C#'s %, which keeps the sign, so Euler(0, -90, 0)
        /// reads back -90 where Unity would give 270.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x % 360, y % 360, z % 360) };

        public override string ToString() => eulerAngles.ToString();
    }

    public static class Time
    {
        /// <summary>
        /// The frame's time times timeScale.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum KeyCode { Escape, Z, X, N, M }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.sDown.Contains(key);
        /// <summary>
        /// Any axis name other than "Horizontal" gives 0 here, while Unity reads the axis from its
        /// input settings and throws for a name that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal" ? Host.Horizontal : 0f;
        public static Vector3 acceleration => Host.Tilt;
    }

    public static class Random
    {
        static readonly System.Random sRandom = new System.Random();

        /// <summary>
        /// The maximum is excluded.
        /// </summary>
        public static int Range(int min, int max) => sRandom.Next(min, max);
    }

    /// <summary>
    /// Typed values kept in the file that PLAYERPREFS_FILE names, by default
    /// ~/.bike-rider-playerprefs.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> sValues;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bike-rider-playerprefs");

        static Dictionary<string, object> Values
        {
            get
            {
                if (sValues == null)
                {
                    sValues = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                        foreach (string[] f in File.ReadAllLines(FilePath).Select(l => l.Split('\t', 3)))
                            sValues[f[1]] = f[0] == "i" ? int.Parse(f[2], CultureInfo.InvariantCulture)
                                : f[0] == "f" ? float.Parse(f[2], CultureInfo.InvariantCulture) : (object)f[2];
                }
                return sValues;
            }
        }

        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Every set rewrites the whole file at once, whereas Unity holds changes in memory
            // until PlayerPrefs.Save or a normal quit.
            Save();
        }

        static void Save() => File.WriteAllLines(FilePath, Values.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s")
            + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Out.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// Only prints the line that the tests search for; no browser is opened as in Unity.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("open url: " + url);

        /// <summary>
        /// Unity closes the player here, but this stub only prints "quit" and sets Host.Quitting,
        /// so the calling script and the frame carry on running.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("quit");
            Host.Quitting = true;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public void Play() => Debug.Log($"sound: {name} (volume {AudioListener.volume}, pause {AudioListener.pause})");
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class RenderSettings
    {
        public static bool fog;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider { }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public Material material;
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class MeshRenderer : Renderer { }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    /// <summary>
    /// Records triggers and IK goals. Its clips are blank placeholders: a trigger named in clips
    /// plays for that many seconds of scaled time, then its end event calls the named method on
    /// the object's behaviours.
    /// </summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, (float length, string endEvent)> clips = new Dictionary<string, (float, string)>();
        public List<string> triggers = new List<string>();
        public float[] ikPositionWeights = new float[4];
        public float[] ikRotationWeights = new float[4];
        public Vector3[] ikPositions = new Vector3[4];
        public Quaternion[] ikRotations = new Quaternion[4];
        List<(string endEvent, float left)> mPlaying = new List<(string, float)>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            if (clips.TryGetValue(name, out var clip))
                mPlaying.Add((clip.endEvent, clip.length));
        }

        public void SetIKPositionWeight(AvatarIKGoal goal, float value) => ikPositionWeights[(int)goal] = value;
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) => ikRotationWeights[(int)goal] = value;
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => ikPositions[(int)goal] = goalPosition;
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) => ikRotations[(int)goal] = goalRotation;

        internal void Tick()
        {
            mPlaying = mPlaying.Select(p => (p.endEvent, p.left - Time.deltaTime)).ToList();
            foreach (var ended in mPlaying.Where(p => p.left <= 0).ToList())
            {
                mPlaying.Remove(ended);
                foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
                    Host.Call(b, ended.endEvent);
            }
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
                if (b.mStarted && b.isActiveAndEnabled)
                    Host.Call(b, "OnAnimatorIK");
        }
    }

    public class AsyncOperation
    {
        internal int mScene;

        /// <summary>
        /// Stops at 0.9 while allowSceneActivation is false.
        /// </summary>
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute { }

    public class HideInInspector : Attribute { }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
}
