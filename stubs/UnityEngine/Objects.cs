// Stand-in for Unity's objects and components. What a player would see changing (an object or a
// sprite renderer turned on or off, a sprite shown, particles, an object moved) is printed as one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf => active;

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Engine.Print(name + (value ? " on" : " off"));
            }
        }

        internal Component[] Components() => components.ToArray();

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the component, after the ones its RequireComponent attributes ask for.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(require.type.IsInstanceOfType))
                {
                    AddComponent(require.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        Vector3 pos;

        public Vector3 position
        {
            get => pos;
            set
            {
                if (pos != value)
                {
                    pos = value;
                    Engine.Print(name + " at " + value);
                }
            }
        }

        public Vector3 localEulerAngles { get; set; }

        /// <summary>
        /// Fixed to (0, 0, 1) whatever localEulerAngles holds, unlike Unity's forward, which turns
        /// with the object's rotation.
        /// </summary>
        public Vector3 forward => new Vector3(0, 0, 1);
    }

    public class Behaviour : Component
    {
        public virtual bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => new Coroutine(routine);
    }

    public class Collider : Behaviour
    {
    }

    public class Collider2D : Behaviour
    {
        public Bounds bounds { get; set; }
    }

    public struct Bounds
    {
        public Vector3 min;
        public Vector3 max;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        Sprite shown;
        bool on = true;

        public override bool enabled
        {
            get => on;
            set
            {
                if (on != value)
                {
                    on = value;
                    Engine.Print(name + (value ? " on" : " off"));
                }
            }
        }

        public Sprite sprite
        {
            get => shown;
            set
            {
                shown = value;
                Engine.Print(name + " shows " + value?.name);
            }
        }
    }

    /// <summary>Screen and world are one plane, offset by the camera's position.</summary>
    public class Camera : Behaviour
    {
        public Vector3 ScreenToWorldPoint(Vector3 point) => point + transform.position;

        public Vector3 WorldToScreenPoint(Vector3 point) => point - transform.position;
    }

    public class ParticleSystem : Component
    {
        public void Emit(int count) => Engine.Print(name + " emits " + count);

        public void Play() => Engine.Print(name + " plays");

        public void Stop() => Engine.Print(name + " stops");
    }
}
