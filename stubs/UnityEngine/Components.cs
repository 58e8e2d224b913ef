// Stand-in for Unity's built-in components: Component, Transform, RectTransform, Camera, colliders, renderers, Animator, AudioSource.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return ReferenceEquals(_gameObject, null) ? null : _gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return _gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return _gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return _gameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return _gameObject.GetComponentsInChildren(type, includeInactive);
        }
    }

    // World position = parent's world position + local position (rotation and scale are not applied to positions).
    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get
            {
                if (ReferenceEquals(_parent, null))
                    return localPosition;
                Vector3 p = _parent.position, l = localPosition;
                return new Vector3(p.x + l.x, p.y + l.y, p.z + l.z);
            }
            set
            {
                if (ReferenceEquals(_parent, null))
                {
                    localPosition = value;
                    return;
                }
                Vector3 p = _parent.position;
                localPosition = new Vector3(value.x - p.x, value.y - p.y, value.z - p.z);
            }
        }

        /// <summary>
        /// World rotation is simply the local one here; Unity combines it with the rotations of all
        /// the parents.
        /// </summary>
        public Quaternion rotation
        {
            get { return localRotation; }
            set { localRotation = value; }
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Engine.SetParent(this, parent, worldPositionStays);
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= _children.Count)
                throw new UnityException("Transform child out of bounds");
            return _children[index];
        }
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform()
        {
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    // Orthographic: 100 screen pixels per world unit, screen centre = camera position.
    public sealed class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;

        /// <summary>
        /// Falls back to the first live camera when no enabled, active camera is tagged MainCamera,
        /// where Unity returns null.
        /// </summary>
        public static Camera main
        {
            get { return Engine.MainCamera(); }
        }

        /// <summary>
        /// The camera's orthographicSize is not used and the z of the result is always 0; Unity
        /// scales by orthographicSize and the screen height, and takes the given z as the distance
        /// from the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) / 100f, c.y + (position.y - Screen.height / 2f) / 100f, 0f);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) * 100f + Screen.width / 2f, (position.y - c.y) * 100f + Screen.height / 2f, 0f);
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; } = Vector2.zero;

        public virtual Bounds bounds
        {
            get { return new Bounds(Center(), Vector3.zero); }
        }

        internal Vector3 Center()
        {
            Vector3 p = transform.position;
            Vector2 o = offset;
            return new Vector3(p.x + o.x, p.y + o.y, p.z);
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        /// <summary>
        /// Size is not multiplied by the transform's scale here, whereas Unity's bounds follow the
        /// scale.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector2 s = size;
                return new Bounds(Center(), new Vector3(s.x, s.y, 0f));
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    // Plain holder: Play records the state name in lastPlayed.
    public sealed class Animator : Behaviour
    {
        public string lastPlayed;

        public void Play(string stateName)
        {
            lastPlayed = stateName;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            lastPlayed = stateName;
        }

        public void Rebind()
        {
        }
    }

    // Plain holder: Play sets isPlaying, Stop clears it.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that does not loop; in Unity it turns
        /// false when playback ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
