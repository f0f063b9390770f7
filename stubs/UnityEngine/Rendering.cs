// Stand-in for Unity's 2D rendering, camera, audio and animator: no pixels and no sound, but the state that the game
// reads (sprite bounds, camera projection, what plays) and the messages that follow from it (OnBecameInvisible,
// animation events).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A blank placeholder sprite: a name and a size in pixels.</summary>
    public class Sprite : Object
    {
        private readonly Vector3 size;

        public Sprite(string name, float width, float height, float pixelsPerUnit = 100f)
        {
            this.name = name;
            size = new Vector3(width / pixelsPerUnit, height / pixelsPerUnit, 0);
        }

        public Bounds bounds { get { return new Bounds(Vector3.zero, size); } }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool enabled = true;
        public Color color = Color.white;
        [System.NonSerialized] private bool visible;

        public Bounds bounds
        {
            get
            {
                Vector3 s = sprite == null ? Vector3.zero : Vector3.Scale(sprite.bounds.size, transform.lossyScale);
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), 0));
            }
        }

        internal void CheckVisibility(Camera camera)
        {
            bool inView = enabled && camera != null && camera.Sees(bounds);
            // Only OnBecameInvisible is sent; Unity also sends OnBecameVisible when a renderer
            // comes into view.
            if (visible && !inView) gameObject.SendMessage("OnBecameInvisible");
            visible = inView;
        }
    }

    /// <summary>An orthographic camera; the main one is tagged MainCamera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main { get { return Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }

        private Vector3 ViewSize { get { return new Vector3(orthographicSize * 2f * Screen.width / Screen.height, orthographicSize * 2f, 1f); } }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position, s = ViewSize;
            return new Vector3(p.x + (v.x - 0.5f) * s.x, p.y + (v.y - 0.5f) * s.y, p.z + v.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 p = transform.position, s = ViewSize;
            return new Vector3((w.x - p.x) / s.x + 0.5f, (w.y - p.y) / s.y + 0.5f, w.z - p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            return ViewportToWorldPoint(new Vector3(screen.x / Screen.width, screen.y / Screen.height, screen.z));
        }

        internal bool Sees(Bounds b)
        {
            Vector3 low = ViewportToWorldPoint(Vector3.zero), high = ViewportToWorldPoint(Vector3.one);
            return b.max.x >= low.x && b.min.x <= high.x && b.max.y >= low.y && b.min.y <= high.y;
        }
    }

    public class AudioClip : Object { }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioListener : Behaviour { }

    /// <summary>Keeps its settings and whether it plays; a one-shot sound leaves no trace.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true, loop;
        public float volume = 1f, spatialBlend, maxDistance = 500f, minDistance = 1f, dopplerLevel = 1f;
        public int priority = 128;
        public AudioRolloffMode rolloffMode;
        [System.NonSerialized] public bool isPlaying;

        /// <summary>
        /// isPlaying stays true until Pause, since no clip length is tracked; in Unity it turns
        /// false once a clip that does not loop has finished.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void PlayOneShot(AudioClip oneShot) { }
        public void Pause() { isPlaying = false; }
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public bool loop;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    /// <summary>One state per trigger, each playing the clip the host gave it; SetTrigger switches at once.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        private Dictionary<string, AnimationClip> states = new Dictionary<string, AnimationClip>();
        [System.NonSerialized] private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [System.NonSerialized] private AnimationClip current;
        [System.NonSerialized] private float stateTime;
        [System.NonSerialized] private int switches;

        /// <summary>Host side: the clip played when the trigger of that name is set.</summary>
        public void AddState(string trigger, AnimationClip clip) { states[trigger] = clip; }

        public void SetTrigger(string name)
        {
            if (!states.TryGetValue(name, out AnimationClip clip)) return;
            current = clip;
            stateTime = 0;
            switches++;
        }

        /// <summary>
        /// Does nothing, since SetTrigger switches at once and leaves no trigger set; in Unity this
        /// clears a trigger that has not yet been consumed.
        /// </summary>
        public void ResetTrigger(string name) { }
        /// <summary>
        /// The values are stored but no state reads them, unlike Unity, where conditions on bools
        /// can drive transitions.
        /// </summary>
        public void SetBool(string name, bool value) { bools[name] = value; }

        internal void Advance()
        {
            if (!enabled || current == null) return;
            float from = stateTime, to = stateTime + Time.deltaTime * speed;
            int state = switches;
            while (true)
            {
                float end = Mathf.Min(to, current.length);
                foreach (AnimationEvent e in current.events.OrderBy(e => e.time).ToList())
                {
                    if (!(e.time > from || from == 0 && e.time == 0 && to > 0) || e.time > end) continue;
                    gameObject.SendMessage(e.functionName);
                    if (state != switches || destroyed) return;
                }
                if (!current.loop || to < current.length || current.length <= 0) break;
                to -= current.length;
                from = 0;
            }
            stateTime = current.loop ? to : Mathf.Min(to, current.length);
        }
    }
}
