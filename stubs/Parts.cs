// Stand-in for the engine's built-in components (animation, sound, particles, rendering, bodies
// and colliders): a plain replacement written for this project. Art and sound are placeholders:
// a clip is a name with a length, a sound plays for its clip's length, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default, Once, Loop }

    public class AnimationClip : Object
    {
        public float length = 1, frameRate = 30;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public float speed = 1, time;
        public WrapMode wrapMode;
        public float length { get { return clip.length; } }
    }

    // the playing clip's time advances by deltaTime * speed; it loops, or stops at its end
    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationState playing;

        public void AddClip(AnimationClip clip, string newName)
        {
            states[newName] = new AnimationState { clip = clip, wrapMode = clip.wrapMode };
        }
        public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }
        public AnimationClip GetClip(string name) { return this[name]?.clip; }
        public bool IsPlaying(string name) { return playing != null && playing == this[name]; }

        // playing the clip that plays already goes on with it
        public void Play(string name)
        {
            AnimationState s = this[name];
            if (s == playing) return;
            playing = s;
            s.time = 0;
        }
        /// <summary>
        /// CrossFade here switches at once through Play, with no blending; in Unity the new clip
        /// fades in over a period of time.
        /// </summary>
        public void CrossFade(string name) { Play(name); }

        internal override void tick()
        {
            if (playing == null) return;
            playing.time += Time.deltaTime * playing.speed;
            if (playing.time >= playing.length)
                playing.time = playing.wrapMode == WrapMode.Loop ? playing.time % playing.length : playing.length;
        }

        internal override void cloned()
        {
            Dictionary<string, AnimationState> copy = new Dictionary<string, AnimationState>();
            foreach (KeyValuePair<string, AnimationState> s in states)
                copy[s.Key] = new AnimationState { clip = s.Value.clip, speed = s.Value.speed, wrapMode = s.Value.wrapMode };
            states = copy;
            playing = null;
        }
    }

    public class AudioClip : Object
    {
        public float length = 0.5f;
    }

    // plays for its clip's length
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, time;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            time = 0;
            isPlaying = clip != null;
        }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// PlayOneShot ignores its clip in this stub and plays nothing; in Unity it plays the clip
        /// once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }

        internal override void tick()
        {
            if (isPlaying && (time += Time.deltaTime) >= clip.length) isPlaying = false;
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Emit only adds to a count that never falls; in Unity particles die when their lifetime
        /// ends, and particleCount drops with them.
        /// </summary>
        public void Emit(int count) { particleCount += count; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Behaviour
    {
        public Material material;
        public int sortingOrder;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    public class Rigidbody : Component
    {
        bool sleeping;
        public bool IsSleeping() { return sleeping; }
        public void Sleep() { sleeping = true; }
        public void WakeUp() { sleeping = false; }
    }

    // a collider is taken as an axis-aligned box around its world centre
    public abstract class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center;
        internal abstract Vector3 halfSize { get; }

        Vector3 min { get { return transform.position + center - halfSize; } }
        Vector3 max { get { return transform.position + center + halfSize; } }

        internal bool overlaps(Collider other)
        {
            Vector3 a = min, b = max, c = other.min, d = other.max;
            return a.x <= d.x && c.x <= b.x && a.y <= d.y && c.y <= b.y && a.z <= d.z && c.z <= b.z;
        }

        // how far along the ray the box starts; a box that holds the origin is not hit
        internal bool rayDistance(Vector3 origin, Vector3 direction, out float distance)
        {
            float near = 0, far = float.MaxValue;
            float[] o = { origin.x, origin.y, origin.z }, dir = { direction.x, direction.y, direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                inside &= o[i] >= lo[i] && o[i] <= hi[i];
                if (Math.Abs(dir[i]) < 1e-6f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0; return false; }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return !inside && near <= far;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 halfSize { get { return size / 2; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2;
        /// <summary>
        /// The capsule is treated as an upright box, radius wide and half its height tall along y,
        /// so its corners count for overlaps and rays; a Unity capsule has rounded ends and may lie
        /// along x or z.
        /// </summary>
        internal override Vector3 halfSize { get { return new Vector3(radius, Math.Max(radius, height / 2), radius); } }
    }

    public class Collision
    {
        public Collision(Collider other) { collider = other; }
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }
}
