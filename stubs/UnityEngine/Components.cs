// Stand-in for Unity's built-in components (UnityEngine): 2D physics, camera, animation, audio and canvas, kept plain.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        Vector2 force;

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += f / mass;
            else force += f;
        }

        /// <summary>
        /// Only forces and velocity move the body: no gravity, drag or collisions, whereas Unity's
        /// Rigidbody2D falls under gravity by default.
        /// </summary>
        internal void Step(float dt)
        {
            // Exact motion under the step's constant force: v·dt + a·dt²/2.
            Vector2 a = force / mass;
            force = Vector2.zero;
            transform.position += (Vector3)((velocity + a * (dt / 2)) * dt);
            velocity += a * dt;
        }
    }

    public class Collider2D : Behaviour
    {
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t is not null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
                return null;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public static class Physics2D
    {
        internal static void Step(float dt)
        {
            foreach (var rb in Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()))
                rb.Step(dt);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            return transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
        }
    }

    public class Canvas : Behaviour { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        public int plays { get; private set; }

        /// <summary>
        /// isPlaying stays true for good here, while Unity's AudioSource clears it once the clip
        /// has finished.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            plays++;
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly HashSet<string> triggers = new HashSet<string>();
        /// <summary>The state named in the last Play.</summary>
        public string playing { get; private set; }

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        /// <summary>
        /// A trigger is only recorded and never consumed; Unity's Animator resets it when a
        /// transition uses it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
        public void Play(string stateName) => playing = stateName;
    }

    public class Animation : Behaviour
    {
        /// <summary>Seconds the clip plays.</summary>
        public float length = 1;
        float startedAt = float.NegativeInfinity;
        public bool isPlaying => Time.time - startedAt < length;
        public bool Play()
        {
            startedAt = Time.time;
            return true;
        }
    }
}
