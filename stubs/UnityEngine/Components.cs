// Stand-in for the Unity engine's components that only hold state here (UnityEngine, UnityEngine.UI):
// animation, audio, renderers, particles and UI. Nothing is drawn or heard: there is no device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string lastSetTrue;

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            if (value) lastSetTrue = name;
        }

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        // The clip named after the last bool set true, else the first clip.
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimationClip[] clips = runtimeAnimatorController.animationClips;
            return new[] { new AnimatorClipInfo { clip = Array.Find(clips, c => c.name == lastSetTrue) ?? clips[0] } };
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public bool Play() => isPlaying = true;
        public bool Play(string animation) => Play();
        public void Stop() => isPlaying = false;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// In this stub isPlaying stays true until Stop, while in Unity it turns false by itself
        /// once a clip that does not loop has finished.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class TrailRenderer : Component
    {
        public float time;
    }

    public class Material : Object
    {
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f, startSpeed = 5f, startLifetime = 5f;
        public bool isPlaying { get; private set; }
        bool emitting = true;

        public EmissionModule emission => new EmissionModule { system = this };

        /// <summary>
        /// Clear does nothing in this stub, while Unity removes the system's live particles.
        /// </summary>
        public void Clear() { }
        public void Play() => isPlaying = true;

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
