// Stand-in for Unity's object model (UnityEngine): game objects and their components, transforms,
// bodies, cameras and sound. Not Unity: only the members the game, the plug-ins and the host call;
// Host runs their messages and Physics moves the bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null);

        /// <summary>A copy of the object's name, tag, active flag and transform, without components.</summary>
        public static Object Instantiate(GameObject original)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.parent = original.transform.parent;
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        readonly List<Component> components = new List<Component>();

        /// <summary>Makes an active object in the loaded level.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public GameObject gameObject => this;
        public Rigidbody rigidbody => GetComponent<Rigidbody>();

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Host.behaviours.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Host.objects.Find(o => o.activeSelf && o.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Rigidbody rigidbody => gameObject.rigidbody;
        public AudioSource audio => GetComponent<AudioSource>();

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
    }

    /// <summary>Position and rotation; a parent carries its children's positions, not their rotations.</summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;

        public Vector3 localPosition
        {
            get => parent == null ? position : position - parent.position;
            set => position = parent == null ? value : parent.position + value;
        }

        public Quaternion localRotation { get => rotation; set => rotation = value; }

        public Vector3 up
        {
            get => rotation * Vector3.up;
            set => rotation = Quaternion.FromToRotation(Vector3.up, value);
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
    }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
        public float mass = 1, drag;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        /// <summary>Force changes the velocity by F/m over one frame, Impulse by F/m at once.</summary>
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) =>
            velocity += new Vector3(x, y, z) / mass * (mode == ForceMode.Impulse ? 1 : Time.deltaTime);
    }

    public class Collision
    {
        public GameObject gameObject;
        public Rigidbody rigidbody;
    }

    public class Camera : Component
    {
        public float fieldOfView = 60;

        /// <summary>The ray from the camera through a screen pixel (origin bottom-left).</summary>
        public Ray ScreenPointToRay(Vector3 point)
        {
            float perPixel = MathF.Tan(fieldOfView * MathF.PI / 360) * 2 / Screen.height;
            var direction = new Vector3((point.x - Screen.width / 2f) * perPixel, (point.y - Screen.height / 2f) * perPixel, 1);
            return new Ray(transform.position, transform.rotation * direction);
        }

        public Vector3 ScreenToViewportPoint(Vector3 point) => new Vector3(point.x / Screen.width, point.y / Screen.height, point.z);
    }

    public class AudioClip : Object
    {
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    /// <summary>Plays nothing: each sound is written to the log by its clip's name.</summary>
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            if (!AudioListener.pause)
            {
                Debug.Log("sound " + clip.name);
            }
        }

        public void Stop()
        {
        }
    }

    public class GUISkin : Object
    {
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public class HideInInspector : Attribute
    {
    }
}
