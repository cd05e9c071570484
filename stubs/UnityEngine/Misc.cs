// Stand-in for the Unity engine: animator, navigation agent, sound, saved settings, log, UI and input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    // Holds the parameters; no clips are played
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public void SetBool(string _name, bool _value) => parameters[_name] = _value ? 1 : 0;
        public bool GetBool(string _name) => GetFloat(_name) != 0;
        public void SetInteger(string _name, int _value) => parameters[_name] = _value;
        public int GetInteger(string _name) => (int)GetFloat(_name);

        public float GetFloat(string _name)
        {
            parameters.TryGetValue(_name, out float value);
            return value;
        }

        // Moves toward the value by _deltaTime / _dampTime of the way
        public void SetFloat(string _name, float _value, float _dampTime, float _deltaTime)
        {
            float current = GetFloat(_name);
            parameters[_name] = current + (_value - current) * Math.Min(1, _deltaTime / _dampTime);
        }

        // Bones are looked up by name on each call, so there is nothing to bind
        public void Rebind()
        {
        }

        /// <summary>
        /// The stub returns the first object named like the enum member, searching the animator's
        /// object and its descendants, inactive ones included; Unity maps bones through the avatar
        /// instead.
        /// </summary>
        public Transform GetBoneTransform(HumanBodyBones _bone) => GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.gameObject.name == _bone.ToString());
    }

    public enum HumanBodyBones
    {
        Hips,
        RightHand
    }

    // Walks straight to its destination and does not turn the body
    public class NavMeshAgent : Behaviour
    {
        public bool updateRotation = true;
        public bool updatePosition = true;
        public float speed = 3.5f;
        public float stoppingDistance;
        Vector3 destination;
        bool stopped;

        public void SetDestination(Vector3 _target) => destination = _target;
        public float remainingDistance => Vector3.Distance(transform.position, destination);
        public Vector3 desiredVelocity => stopped || remainingDistance <= stoppingDistance ? Vector3.zero : (destination - transform.position).normalized * speed;
        public void Stop() => stopped = true;
        public void Resume() => stopped = false;

        internal void Move(float _deltaTime)
        {
            if (updatePosition)
            {
                transform.position += desiredVelocity * _deltaTime;
            }
        }
    }

    public class AudioClip : Object
    {
    }

    // Stands in for the sound device: playing a clip logs its name
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip _clip) => Debug.Log("Sound: " + _clip.name);

        public static void PlayClipAtPoint(AudioClip _clip, Vector3 _position, float _volume) => Debug.Log("Sound: " + _clip.name);
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public Material material;
    }

    // Kept in memory only
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string _key) => values.TryGetValue(_key, out object value) && value is int number ? number : 0;
        public static void SetInt(string _key, int _value) => values[_key] = _value;
        public static float GetFloat(string _key) => values.TryGetValue(_key, out object value) && value is float number ? number : 0;
        public static void SetFloat(string _key, float _value) => values[_key] = _value;
        public static bool HasKey(string _key) => values.ContainsKey(_key);
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object _message) => Console.WriteLine(_message);
    }

    public enum SystemLanguage
    {
        English,
        Russian
    }

    public static class Application
    {
        /// <summary>
        /// This uses the current UI culture, and the enum has only two members, so every language
        /// other than Russian reads as English. Unity's SystemLanguage lists many languages.
        /// </summary>
        public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        float fill = 1;

        public float fillAmount
        {
            get => fill;
            set => fill = Math.Clamp(value, 0, 1);
        }
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    // A button's down or up reads true during the next frame only; an axis holds its value
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
        static HashSet<string> nextDown = new HashSet<string>(), nextUp = new HashSet<string>();

        public static float GetAxis(string _name)
        {
            axes.TryGetValue(_name, out float value);
            return value;
        }

        public static void SetAxis(string _name, float _value) => axes[_name] = _value;
        public static bool GetButtonDown(string _name) => down.Contains(_name);
        public static bool GetButtonUp(string _name) => up.Contains(_name);
        public static void SetButtonDown(string _name) => nextDown.Add(_name);
        public static void SetButtonUp(string _name) => nextUp.Add(_name);

        internal static void NextFrame()
        {
            (down, up) = (nextDown, nextUp);
            (nextDown, nextUp) = (new HashSet<string>(), new HashSet<string>());
        }

        internal static void Clear()
        {
            axes.Clear();
            NextFrame();
            NextFrame();
        }
    }
}
