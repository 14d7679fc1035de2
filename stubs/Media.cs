// Stand-in for the Unity engine (namespaces UnityEngine and UnityEngine.UI): animation, sound,
// materials, textures and the UI's texts, images, sliders and outlines stand in as plain state;
// nothing is drawn or heard. Also the stand-in for Standard Assets' Joystick, a type alone.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] readonly List<int> triggers = new List<int>();

        /// <summary>The triggers set so far, oldest first.</summary>
        public IList<int> Triggers { get { return triggers; } }

        public static int StringToHash(string name)
        {
            int hash = 17;
            foreach (char c in name) hash = hash * 31 + c;
            return hash;
        }

        public void SetFloat(string name, float value) { floats[name] = value; }

        /// <summary>Moves toward the value, by the share of dampTime that deltaTime is.</summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(name);
            floats[name] = current + (value - current) * Mathf.Min(1f, deltaTime / dampTime);
        }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public void SetTrigger(int id) { triggers.Add(id); }
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public class AnimationCurve { }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Sprite : Object { }

    public class Texture2D : Object { }

    public class Material : Object
    {
        public Texture2D mainTexture;
    }

    public class SkinnedMeshRenderer : Behaviour
    {
        public Material material;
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
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float value;
        public float maxValue = 1f;
    }

    public class Outline : Behaviour { }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>Stand-in for Standard Assets' on-screen joystick: the component type alone.</summary>
    public class Joystick : UnityEngine.MonoBehaviour { }
}
