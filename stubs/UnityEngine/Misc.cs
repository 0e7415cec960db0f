// Stand-in for the Unity engine (UnityEngine): animation states, particle systems, cameras, GUI drawing
// (recorded for the host) and blank placeholders for textures and fonts.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationState
    {
        public string name;
        public float speed = 1;
        public float normalizedTime;
        public float weight = 1;
        public bool enabled;
    }

    /// <summary>A state per clip name, made on first use; every clip lasts 1 s.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState state))
                    states[name] = state = new AnimationState { name = name };
                return state;
            }
        }

        /// <summary>Restarts the clip and stops the others.</summary>
        public void Play(string name)
        {
            foreach (AnimationState other in states.Values)
                other.enabled = false;
            AnimationState state = this[name];
            state.enabled = true;
            state.normalizedTime = 0;
        }

        public bool IsPlaying(string name) => states.TryGetValue(name, out AnimationState state) && state.enabled;

        public IEnumerator GetEnumerator() => states.Values.ToList().GetEnumerator();

        /// <summary>Runs the playing clips on by scaled time; a clip stops at its end.</summary>
        internal void Advance(float dt)
        {
            foreach (AnimationState state in states.Values.Where(s => s.enabled))
            {
                state.normalizedTime += dt * state.speed;
                if (state.normalizedTime >= 1)
                {
                    state.normalizedTime = 1;
                    state.enabled = false;
                }
            }
        }

        internal override void Copied()
        {
            states = states.Values.Select(s => new AnimationState { name = s.name, speed = s.speed, normalizedTime = s.normalizedTime, weight = s.weight, enabled = s.enabled }).ToDictionary(s => s.name);
        }
    }

    public class ParticleSystem : Component
    {
        public float startSize;
        public float startSpeed;
        public int maxParticles;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
    }

    /// <summary>Blank placeholder: there is no art.</summary>
    public class Texture : Object
    {
    }

    /// <summary>Blank placeholder: there is no art.</summary>
    public class Texture2D : Texture
    {
    }

    /// <summary>Blank placeholder: there is no art.</summary>
    public class Font : Object
    {
    }

    public enum TextAnchor
    {
        MiddleCenter
    }

    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
        public Font font;
    }

    /// <summary>Nothing is rendered: what OnGUI draws is recorded in Engine.Drawn for the host.</summary>
    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;

        public static void DrawTexture(Rect position, Texture image)
        {
            Engine.Drawn.Add((position, null));
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Engine.Drawn.Add((position, text));
        }
    }
}
