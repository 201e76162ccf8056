// Stand-in for UnityEngine (not Unity's code): Component, Behaviour, MonoBehaviour, Transform, RectTransform,
// Camera and the plain holders (SpriteRenderer, Sprite, Font, Animator, ParticleSystem, AudioSource, AudioClip).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transformField;
        public string tag { get => go.tag; set => go.tag = value; }
        internal override string GetName() => go?.name ?? "";
        internal override void SetName(string value) { if (go != null) go.name = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public bool CompareTag(string tag) => go.CompareTag(tag);
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                World.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnableCalled;
        internal Action updateCall, lateUpdateCall;

        public Coroutine StartCoroutine(IEnumerator routine) => Scheduler.Start(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() => Scheduler.StopAll(this);
        public void Invoke(string methodName, float time) => Scheduler.Invoke(this, methodName, time);
        public void CancelInvoke(string methodName) => Scheduler.CancelInvoke(this, methodName);
    }

    // World position = parent's position + localPosition; rotation and scale are not composed.
    public class Transform : Component
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new();
        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => parentField == null ? localPosition : parentField.position + localPosition;
            set => localPosition = parentField == null ? value : value - parentField.position;
        }

        public Transform parent { get => parentField; set => SetParent(value); }
        public void SetParent(Transform parent)
        {
            if (ReferenceEquals(parent, parentField)) return;
            Vector3 world = position;
            bool wasActive = go.activeInHierarchy;
            if (parentField != null) World.RemoveRef(parentField.children, this);
            parentField = parent;
            parent?.children.Add(this);
            position = world;
            if (wasActive != go.activeInHierarchy && !go.isPrefab)
            {
                if (wasActive) World.DeactivateTree(go, true); else World.ActivateTree(go);
            }
        }

        public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);
        public void Translate(Vector3 translation) => position += translation;
        public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers);

        public void SetSiblingIndex(int index)
        {
            if (parentField == null) return;
            var siblings = parentField.children;
            World.RemoveRef(siblings, this);
            siblings.Insert(Math.Clamp(index, 0, siblings.Count), this);
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    // The anchored position is the local position (anchors and pivot are not modelled).
    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
    }

    public sealed class Camera : Behaviour
    {
        // The enabled Camera on the active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var go in World.objects)
                    if (go.tag == "MainCamera" && World.Live(go))
                        foreach (var c in go.components)
                            if (c is Camera cam && cam.enabled) return cam;
                return null;
            }
        }
        /// <summary>
        /// Unity maps screen pixels through the camera's projection; this stub only adds the
        /// camera's position, so no projection or screen size is applied.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position + transform.position;
    }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
        public int sortingOrder;
        public Color color = Color.white;
    }

    public sealed class Sprite : Object { }
    public sealed class Font : Object { }
    public sealed class AudioClip : Object { }

    public sealed class Animator : Behaviour
    {
        public float speed = 1f;
        /// <summary>
        /// Empty in this stub: no trigger is set and no state changes, unlike Unity's Animator.
        /// </summary>
        public void SetTrigger(string name) { }
    }

    public sealed class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        /// <summary>
        /// Empty in this stub; Unity advances the particles by t seconds.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart) { }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        [SerializeField] float volumeField = 1f;
        bool playing;
        public float volume { get => volumeField; set => volumeField = Mathf.Clamp01(value); }
        public bool isPlaying => playing;
        /// <summary>
        /// isPlaying here stays true until Stop, whereas Unity's turns false when a non-looping
        /// clip ends.
        /// </summary>
        public void Play() => playing = true;
        public void PlayDelayed(float delay) => playing = true;
        public void Stop() => playing = false;
        /// <summary>
        /// Empty in this stub; Unity plays the clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }
}
