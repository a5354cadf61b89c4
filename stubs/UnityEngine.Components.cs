// Stand-in for the Unity engine's built-in components and assets (Rigidbody, colliders, Light, Camera,
// MeshRenderer, Material, Animator, AudioSource, AudioClip, Texture2D, Sprite), plus UnityEngine.UI,
// UnityEngine.SceneManagement and UnityEngine.EventSystems as the game uses them. No renderer, no sound
// output (a started sound prints a line), no collision detection (the host reports contacts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Gives the built-in components a few fields and calls: Rigidbody integrates its own motion
    /// when the engine loop steps it, AudioSource prints the sounds it would play, and the UI,
    /// scene and event types hold plain values.
    /// </summary>
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    /// <summary>
    /// A plain integrator: each fixed step adds the step's forces, torques and gravity to the velocities,
    /// applies drag and the freeze flags, then moves and turns the object. Torque acts as angular
    /// acceleration per unit of mass.
    /// </summary>
    public class Rigidbody : Component
    {
        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        Vector3 force, torque;

        public void AddForce(Vector3 f) => force += f;
        public void AddRelativeForce(Vector3 f) => force += transform.rotation * f;
        public void AddTorque(float x, float y, float z) => torque += new Vector3(x, y, z);
        public void AddRelativeTorque(float x, float y, float z) => torque += transform.rotation * new Vector3(x, y, z);

        internal void Step(float dt)
        {
            if (!isKinematic)
            {
                // Gravity of 9.81 downwards is always added to a non-kinematic body; there is no
                // useGravity switch as in Unity.
                velocity += (force / mass + new Vector3(0, -9.81f, 0)) * dt;
                velocity *= Mathf.Clamp01(1 - drag * dt);
                angularVelocity += torque / mass * dt;
                angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
                velocity = Freeze(velocity, 2);
                angularVelocity = Freeze(angularVelocity, 16);
                transform.position += velocity * dt;
                if (angularVelocity.magnitude > 0)
                {
                    transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
                }
            }
            force = Vector3.zero;
            torque = Vector3.zero;
        }

        Vector3 Freeze(Vector3 v, int xFlag)
        {
            var c = (int)constraints;
            return new Vector3((c & xFlag) != 0 ? 0 : v.x, (c & xFlag * 2) != 0 ? 0 : v.y, (c & xFlag * 4) != 0 ? 0 : v.z);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public class Light : Behaviour { }
    public class Camera : Behaviour { }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
        public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color c) ? c : Color.white;
    }

    public class Animator : Behaviour
    {
        public string lastTrigger;
        public void SetTrigger(string triggerName) => lastTrigger = triggerName;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool mute;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Report(clip);
        }

        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot) => Report(oneShot);

        void Report(AudioClip sound)
        {
            if (!mute)
            {
                Console.WriteLine("Sound: " + gameObject.name + " plays " + (sound == null ? "nothing" : sound.name));
            }
        }
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Reads the size from a PNG header; no pixels are kept.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            // Only PNG data is accepted here, while Unity's LoadImage also takes JPG; the size is
            // read from the big-endian width and height fields of the header.
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
            {
                return false;
            }
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture == null ? "sprite" : texture.name };
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;
        public Sprite sprite;
        public Color color = Color.white;

        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01(value);
        }
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Scrollbar : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
