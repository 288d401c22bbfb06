// Stand-in for the engine's built-in components: renderers and materials, textures, audio, cameras,
// the GUI layer and textures, particle emitters, and the plain physics of rigidbodies and box
// colliders (forces and torques each fixed step; trigger enter and exit, collision enter).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Material : Object
    {
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            textures[propertyName] = texture;
        }

        internal Texture GetTexture(string propertyName)
        {
            Texture texture;
            return textures.TryGetValue(propertyName, out texture) ? texture : null;
        }

        internal Material Copy()
        {
            Material copy = new Material { name = name };
            copy.textures = new Dictionary<string, Texture>(textures);
            return copy;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        Material instance;

        public Material sharedMaterial
        {
            get { return shared ?? (shared = new Material { name = go.name }); }
        }

        // The renderer's own copy of the shared material, made on first use.
        public Material material
        {
            get { return instance ?? (instance = sharedMaterial.Copy()); }
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        /// <summary>
        /// Unlike Unity, where a non-looping source stops playing once its clip ends, isPlaying
        /// here stays true until Stop; a null clip leaves it false.
        /// </summary>
        public void Play()
        {
            playing = clip != null;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;

        // The first enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.Components())
                {
                    Camera cam = c as Camera;
                    if (cam != null && cam.enabled && cam.go.activeSelf && cam.go.tag == "MainCamera")
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView;
            orthographic = other.orthographic;
            orthographicSize = other.orthographicSize;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float aspect = (float)Screen.width / Screen.height;
            float halfHeight = orthographic ? orthographicSize : local.z * Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float sx = (local.x / (halfHeight * aspect) + 1f) * 0.5f * Screen.width;
            float sy = (local.y / halfHeight + 1f) * 0.5f * Screen.height;
            return new Vector3(sx, sy, local.z);
        }
    }

    public class GUIElement : Behaviour
    {
    }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;

        // The inset placed at the object's position, which counts in fractions of the screen.
        internal Rect ScreenRect()
        {
            Vector3 p = transform.position;
            return new Rect(pixelInset.x + p.x * Screen.width, pixelInset.y + p.y * Screen.height, pixelInset.width, pixelInset.height);
        }
    }

    public class GUILayer : Behaviour
    {
        // The GUI element under a screen point, or null.
        public GUIElement HitTest(Vector3 screenPosition)
        {
            // Only GUITexture elements are tested, the first hit in registration order winning;
            // Unity's GUILayer also hit-tests GUIText.
            foreach (Component c in Engine.Components())
            {
                GUITexture gui = c as GUITexture;
                if (gui != null && gui.enabled && gui.go.activeSelf && gui.ScreenRect().Contains(screenPosition))
                {
                    return gui;
                }
            }
            return null;
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        internal Vector3 force;
        internal Vector3 torque;

        public void AddForce(Vector3 f)
        {
            force += f;
        }

        public void AddTorque(Vector3 t)
        {
            torque += t;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;

        // The box at the object's position, as large as its scale.
        internal bool Contains(Vector3 point)
        {
            // The box comes from position and lossyScale alone, ignoring rotation and any collider
            // size or center, and a MeshCollider gets the same box; Unity tests the collider's
            // real shape.
            Vector3 c = transform.position;
            Vector3 half = transform.lossyScale * 0.5f;
            return Mathf.Abs(point.x - c.x) <= Mathf.Abs(half.x) && Mathf.Abs(point.y - c.y) <= Mathf.Abs(half.y) && Mathf.Abs(point.z - c.z) <= Mathf.Abs(half.z);
        }
    }

    public class BoxCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    internal static class Physics
    {
        static List<KeyValuePair<Rigidbody, Collider>> touching = new List<KeyValuePair<Rigidbody, Collider>>();

        internal static void Step(float dt)
        {
            // No gravity is applied and only each body's position point is tested; Unity applies
            // gravity to non-kinematic rigidbodies by default and also sends stay events and
            // OnCollisionExit, which this stub never sends.
            List<Rigidbody> bodies = new List<Rigidbody>();
            List<Collider> colliders = new List<Collider>();
            foreach (Component c in Engine.Components())
            {
                if (!c.go.activeSelf)
                {
                    continue;
                }
                if (c is Rigidbody)
                {
                    bodies.Add((Rigidbody)c);
                }
                else if (c is Collider)
                {
                    colliders.Add((Collider)c);
                }
            }
            foreach (Rigidbody rb in bodies)
            {
                Move(rb, dt);
            }
            touching.RemoveAll(p => p.Key.destroyed || p.Value.destroyed);
            foreach (Rigidbody rb in bodies)
            {
                Vector3 point = rb.transform.position;
                foreach (Collider col in colliders)
                {
                    if (col.transform.root == rb.transform.root)
                    {
                        continue;
                    }
                    KeyValuePair<Rigidbody, Collider> pair = new KeyValuePair<Rigidbody, Collider>(rb, col);
                    bool inside = col.Contains(point);
                    bool was = touching.Contains(pair);
                    if (inside && !was)
                    {
                        touching.Add(pair);
                        Enter(rb, col);
                    }
                    else if (!inside && was)
                    {
                        touching.Remove(pair);
                        if (col.isTrigger)
                        {
                            Engine.Deliver(rb.go, "OnTriggerExit", col);
                            Engine.Deliver(col.go, "OnTriggerExit", rb.collider);
                        }
                    }
                }
            }
        }

        static void Move(Rigidbody rb, float dt)
        {
            if (!rb.isKinematic)
            {
                rb.velocity += rb.force * (dt / rb.mass);
                rb.velocity *= Mathf.Clamp01(1f - rb.drag * dt);
                rb.transform.position += rb.velocity * dt;
                // Torque is divided by mass, not by an inertia tensor as in Unity: a torque of 2
                // on mass 1 adds 2 rad/s for each second of steps.
                rb.angularVelocity += rb.torque * (dt / rb.mass);
                rb.angularVelocity *= Mathf.Clamp01(1f - rb.angularDrag * dt);
                float speed = rb.angularVelocity.magnitude;
                if (speed > 0f)
                {
                    rb.transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, rb.angularVelocity / speed) * rb.transform.rotation;
                }
            }
            rb.force = Vector3.zero;
            rb.torque = Vector3.zero;
        }

        static void Enter(Rigidbody rb, Collider col)
        {
            if (col.isTrigger)
            {
                Engine.Deliver(rb.go, "OnTriggerEnter", col);
                Engine.Deliver(col.go, "OnTriggerEnter", rb.collider);
            }
            else
            {
                Engine.Deliver(rb.go, "OnCollisionEnter", new Collision { gameObject = col.go });
                Engine.Deliver(col.go, "OnCollisionEnter", new Collision { gameObject = rb.go });
            }
        }
    }
}
