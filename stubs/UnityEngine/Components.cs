// Stand-in for Unity's built-in components and assets (UnityEngine: Renderer, MeshRenderer,
// SpriteRenderer, Material, Texture, Sprite, Rigidbody, Collider, BoxCollider, Collision,
// PhysicMaterial, Physics, Camera, Canvas, Animator, AudioSource, AudioClip, AudioListener).
// Every mesh is a unit cube: bounds are centred on transform.position with size transform.localScale.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class PhysicMaterial : Object
    {
        public float bounciness = 0.6f;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;
        public Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }
    }

    public class BoxCollider : Collider { }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity = Vector3.zero;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public float fieldOfView = 60f;

        float focal { get { return Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f); } }

        /// <summary>
        /// Projects onto the whole screen and ignores rect, unlike Unity, which maps into the
        /// camera's viewport rectangle.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = Math.Abs(local.z) < 1E-05f ? 1E-05f : local.z;
            return new Vector3(Screen.width / 2f + local.x / z * focal, Screen.height / 2f + local.y / z * focal, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((position.x - Screen.width / 2f) * position.z / focal, (position.y - Screen.height / 2f) * position.z / focal, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Canvas : Behaviour { }

    public class Animator : Behaviour
    {
        public string lastTrigger;
        /// <summary>
        /// Only records the last name, where Unity sets the trigger parameter of the state machine.
        /// </summary>
        public void SetTrigger(string name) { lastTrigger = name; }
        public static int StringToHash(string name) { return name.GetHashCode(); }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        public readonly List<AudioClip> played = new List<AudioClip>();
        /// <summary>
        /// Only records the clip; nothing is played, unlike Unity's AudioSource.
        /// </summary>
        public void Play() { played.Add(clip); }
        public void PlayOneShot(AudioClip oneShot) { played.Add(oneShot); }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause;
        public static float volume = 1f;
    }

    [AttributeUsage(AttributeTargets.All)]
    public class HideInInspector : Attribute { }
}
