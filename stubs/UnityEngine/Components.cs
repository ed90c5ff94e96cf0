// Stand-in for the Unity engine, which is not here: camera, animator, sound, particles and the
// renderers, which keep their values and print a line where the engine would play something.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Unlike Unity, which takes the first enabled camera tagged MainCamera, this takes any
        /// camera on an active object.
        /// </summary>
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class SpriteRenderer : Component
    {
    }

    public class Animator : Behaviour
    {
        System.Collections.Generic.Dictionary<string, object> values = new System.Collections.Generic.Dictionary<string, object>();

        public void SetFloat(string name, float value)
        {
            values[name] = value;
        }

        public void SetBool(string name, bool value)
        {
            values[name] = value;
        }

        public void SetTrigger(string name)
        {
            values[name] = true;
        }

        public float GetFloat(string name) => values.TryGetValue(name, out var v) ? (float)v : 0;

        public bool GetBool(string name) => values.TryGetValue(name, out var v) && (bool)v;
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1f;
        public bool isPlaying;

        public void Play()
        {
            // Here isPlaying never turns false again; in Unity it clears when the clip ends.
            isPlaying = true;
            Console.WriteLine("sound: " + gameObject.name);
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("particles: " + gameObject.name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1f;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
