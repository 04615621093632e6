// Stand-in for UnityEngine.GameObject: components, layer, active state in the hierarchy, and the life-cycle
// messages that activation, deactivation and destruction send to its MonoBehaviours.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        readonly List<Component> m_Components = new List<Component>();
        bool m_ActiveSelf = true;

        public GameObject(string name) : this(name, false, true)
        {
        }

        /// <summary>
        /// A RectTransform among the types makes a UI object; the other types are added as components.
        /// </summary>
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0, true)
        {
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform))
                {
                    var component = CreateComponent(type);
                    if (component is MonoBehaviour behaviour)
                    {
                        behaviour.WakeAndEnable();
                    }
                }
            }
        }

        internal GameObject(string name, bool isRect, bool isRoot)
        {
            this.name = name;
            CreateComponent(isRect ? typeof(RectTransform) : typeof(Transform));
            if (isRoot)
            {
                transform.AttachTo(null);
            }
        }

        public Transform transform => (Transform)m_Components[0];
        public GameObject gameObject => this;
        public int layer { get; set; }
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveSelf && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal List<Component> Components => m_Components;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (activeInHierarchy != was)
            {
                if (value)
                {
                    Activate();
                }
                else
                {
                    Deactivate();
                }
            }
        }

        internal void SetActiveSilently(bool value)
        {
            m_ActiveSelf = value;
        }

        /// <summary>
        /// Awake (once) and OnEnable for each script, object by object down the hierarchy.
        /// </summary>
        internal void Activate()
        {
            foreach (Component component in m_Components.ToArray())
            {
                if (component is MonoBehaviour behaviour && activeInHierarchy)
                {
                    behaviour.WakeAndEnable();
                }
            }
            foreach (Transform child in transform.Children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    child.gameObject.Activate();
                }
            }
        }

        /// <summary>
        /// OnDisable for each enabled script; the coroutines of every script in the hierarchy stop.
        /// </summary>
        internal void Deactivate()
        {
            foreach (Component component in m_Components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    behaviour.StopAllCoroutines();
                    behaviour.Disable();
                }
            }
            foreach (Transform child in transform.Children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Deactivate();
                }
            }
        }

        internal void DestroyHierarchy()
        {
            if (m_Destroyed)
            {
                return;
            }
            if (activeInHierarchy)
            {
                Deactivate();
            }
            transform.AttachTo(null, false);
            PlayerLoop.Roots.Remove(transform);
            MarkDestroyed();
        }

        void MarkDestroyed()
        {
            foreach (Transform child in transform.Children.ToArray())
            {
                child.gameObject.MarkDestroyed();
            }
            foreach (Component component in m_Components)
            {
                if (component is MonoBehaviour behaviour && behaviour.m_Awoken)
                {
                    behaviour.Send("OnDestroy");
                }
            }
            foreach (Component component in m_Components)
            {
                component.m_Destroyed = true;
                PlayerLoop.Components.Remove(component);
            }
            m_Destroyed = true;
        }

        internal void RemoveComponent(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                behaviour.StopAllCoroutines();
                behaviour.Disable();
                if (behaviour.m_Awoken)
                {
                    behaviour.Send("OnDestroy");
                }
            }
            component.m_Destroyed = true;
            m_Components.Remove(component);
            PlayerLoop.Components.Remove(component);
        }

        internal Component CreateComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            PlayerLoop.Components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)CreateComponent(typeof(T));
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                behaviour.WakeAndEnable();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component component in m_Components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default;
        }

        /// <summary>
        /// This object and its descendants, depth first; inactive ones only when asked for.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            found.AddRange(GetComponents<T>());
            foreach (Transform child in transform.Children)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }
    }
}
