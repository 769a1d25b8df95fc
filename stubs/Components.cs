// Stand-in for the game engine (not the engine): the plain physics, Animator with its clip events,
// and the renderer, camera and audio components that the scripts in src/ use. No rendering or
// sound happens. See README and shared/STANDIN.md.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public virtual float Radius => 0;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public override float Radius => radius;
    }

    [Serializable]
    public struct ContactFilter2D
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public class Rigidbody2D : Component
    {
        public bool freezeRotation;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void MovePosition(Vector2 target) => position = target;

        public int Cast(Vector2 direction, ContactFilter2D filter, List<RaycastHit2D> results, float distance)
        {
            results.Clear();
            var own = GetComponent<Collider2D>();
            var end = position + direction.normalized * distance;
            foreach (var other in Physics2D.Colliders(EngineHost.ActiveObjects()))
            {
                if (other.isTrigger || other.gameObject == gameObject) continue;
                if ((end - (Vector2)other.transform.position).magnitude < (own?.Radius ?? 0) + other.Radius)
                {
                    results.Add(new RaycastHit2D { collider = other });
                }
            }
            return results.Count;
        }
    }

    internal static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() => touching.Clear();

        internal static IEnumerable<Collider2D> Colliders(IEnumerable<GameObject> objects) =>
            objects.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled);

        internal static void Step(List<GameObject> objects)
        {
            var colliders = Colliders(objects).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    var gap = ((Vector2)a.transform.position - (Vector2)b.transform.position).magnitude;
                    if (gap < a.Radius + b.Radius) now.Add((a, b));
                }
            }
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                Send(a, "OnTriggerEnter2D", b);
                Send(b, "OnTriggerEnter2D", a);
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList())
            {
                Send(a, "OnTriggerExit2D", b);
                Send(b, "OnTriggerExit2D", a);
            }
            touching = now;
        }

        private static void Send(Collider2D to, string message, Collider2D other)
        {
            if (!to.gameObject.destroyed) EngineHost.SendMessage(to.gameObject, message, other);
        }
    }

    public class Texture2D : Object
    {
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
    }

    public class Material : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public Material material;
    }

    public class Camera : Behaviour
    {
        /// <summary>Screen and world coincide here.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Canvas : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public float pitch = 1;
        public float panStereo;
        public float spatialBlend;
    }

    public enum AnimatorUpdateMode
    {
        Normal, UnscaledTime
    }

    /// <summary>A table of clips: the parameter value that plays each, and its events' names.</summary>
    public class RuntimeAnimatorController : Object
    {
        internal readonly List<(string parameter, object value, string[] events)> clips =
            new List<(string, object, string[])>();

        public RuntimeAnimatorController AddClip(string parameter, object value, params string[] events)
        {
            clips.Add((parameter, value, events));
            return this;
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] private Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] private List<string> pending = new List<string>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public AnimatorUpdateMode updateMode;

        public void SetBool(string name, bool value) => Set(name, value);
        public void SetInteger(string name, int value) => Set(name, value);
        public void SetFloat(string name, float value) => Set(name, value);
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) ? (int)v : 0;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? (float)v : 0;

        private void Set(string name, object value)
        {
            parameters.TryGetValue(name, out var old);
            parameters[name] = value;
            if (Equals(old, value) || runtimeAnimatorController == null) return;
            foreach (var clip in runtimeAnimatorController.clips.Where(c => c.parameter == name && Equals(c.value, value)))
            {
                pending.AddRange(clip.events);
            }
        }

        internal void Step()
        {
            if (Time.timeScale == 0 && updateMode != AnimatorUpdateMode.UnscaledTime) return;
            var events = pending.ToList();
            pending.Clear();
            foreach (var e in events)
            {
                if (!gameObject.destroyed) EngineHost.SendMessage(gameObject, e, null);
            }
        }
    }
}
