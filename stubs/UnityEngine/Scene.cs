// Stand-in for the Unity engine: objects, components, the scene and the loop that plays its frames.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
    /// <summary>
    /// The stub does not overload == as Unity does, so a reference to a destroyed object still
    /// compares unequal to null.
    /// </summary>
    public class Object
    {
        public string name { get; set; }

        // A prefab is a GameObject kept inactive; its copy is active
        public static GameObject Instantiate(GameObject _original, Vector3 _position, Quaternion _rotation)
        {
            GameObject copy = Copy(_original, null);
            copy.name = _original.name + "(Clone)";
            copy.transform.position = _position;
            copy.transform.rotation = _rotation;
            // The copy is always activated here; Unity keeps the original's active state, so an
            // inactive original gives an inactive copy there.
            copy.SetActive(true);
            return copy;
        }

        static GameObject Copy(GameObject _original, Transform _parent)
        {
            GameObject copy = new GameObject(_original.name) { active = false, tag = _original.tag, layer = _original.layer };
            copy.transform.SetParent(_parent);
            copy.transform.localPosition = _original.transform.localPosition;
            copy.transform.localRotation = _original.transform.localRotation;
            // Field values are copied as they are; references into the prefab are not remapped
            foreach (Component component in _original.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour script)
                {
                    script.awoken = script.started = false;
                }
                copy.components.Add(clone);
            }
            foreach (Transform child in _original.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }
            copy.active = _parent != null && _original.active;
            return copy;
        }

        // Taken out at the end of the frame, or after _seconds
        public static void Destroy(GameObject _object, float _seconds = 0)
        {
            // When the delay is up, Engine only detaches the object and its children. No OnDestroy
            // is called, whereas Unity sends OnDestroy to the scripts of a destroyed object.
            Engine.destroying.Add((_object, Engine.time + _seconds));
        }

        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() => Engine.Components<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string _name)
        {
            name = _name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public bool activeSelf => active;

        // In the scene while it and its parents are active
        internal bool inScene => active && (transform.parent == null || transform.parent.gameObject.inScene);

        /// <summary>
        /// The stub only calls Awake here. Unity also sends OnEnable and OnDisable on activation
        /// changes, and the stub sends neither for this or for Behaviour.enabled.
        /// </summary>
        public void SetActive(bool _value)
        {
            active = _value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string _name) => Engine.Scene().FirstOrDefault(g => g.name == _name);

        /// <summary>
        /// Any tag is accepted, and one that matches nothing gives null. Unity throws for a tag
        /// that has not been defined.
        /// </summary>
        public static GameObject FindWithTag(string _tag) => Engine.Scene().FirstOrDefault(g => g.tag == _tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool _includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(gameObject, _includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject _object, bool _includeInactive, List<T> _found)
        {
            if (!_includeInactive && !_object.active)
            {
                return;
            }
            _found.AddRange(_object.components.OfType<T>());
            foreach (Transform child in _object.transform.children)
            {
                Collect(child.gameObject, _includeInactive, _found);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T component = t.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator _routine) => Engine.StartCoroutine(this, _routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float _seconds)
        {
            seconds = _seconds;
        }
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        // Keeps the world position; children follow their parent
        public void SetParent(Transform _parent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            parent = _parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            position = worldPosition;
            rotation = worldRotation;
        }

        public void LookAt(Transform _target)
        {
            if (_target != null)
            {
                rotation = Quaternion.LookRotation(_target.position - position);
            }
        }

        public Vector3 InverseTransformDirection(Vector3 _direction) => Quaternion.Inverse(rotation) * _direction;
    }

    /// <summary>
    /// The engine's loop. Frame plays one frame; Clear empties the scene, for tests.
    /// </summary>
    public static class Engine
    {
        public const float deltaTime = 0.02f;
        internal static float time;
        internal static readonly List<(GameObject target, float due)> destroying = new List<(GameObject, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// One Frame calls only Start, a single FixedUpdate, Update and OnTriggerEnter. LateUpdate,
        /// OnTriggerStay, OnTriggerExit and collision messages are never sent, all of which Unity
        /// has.
        /// </summary>
        public static void Frame()
        {
            time += deltaTime;
            CrossPlatformInputManager.NextFrame();
            List<MonoBehaviour> scripts = Components<MonoBehaviour>().ToList();
            foreach (MonoBehaviour script in scripts.Where(s => s.enabled && !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            Each(scripts, "FixedUpdate");
            foreach (Rigidbody body in Components<Rigidbody>().Where(b => !b.isKinematic))
            {
                body.transform.position += body.velocity * deltaTime;
            }
            Triggers();
            Each(scripts, "Update");
            foreach (NavMeshAgent agent in Components<NavMeshAgent>().Where(a => a.enabled))
            {
                agent.Move(deltaTime);
            }
            foreach (Routine routine in routines.ToList())
            {
                if (!routine.owner.gameObject.inScene || ((routine.wait -= deltaTime) <= 0 && !Advance(routine)))
                {
                    routines.Remove(routine);
                }
            }
            foreach (var entry in destroying.Where(d => d.due <= time).ToList())
            {
                destroying.Remove(entry);
                Remove(entry.target);
            }
        }

        public static void Clear()
        {
            GameObject.all.Clear();
            destroying.Clear();
            routines.Clear();
            touching.Clear();
            CrossPlatformInputManager.Clear();
        }

        internal static IEnumerable<GameObject> Scene() => GameObject.all.Where(g => g.inScene).ToList();

        internal static IEnumerable<T> Components<T>() => Scene().SelectMany(g => g.components.OfType<T>());

        // Awake for the scripts of an object and its children that have entered the scene
        internal static void Wake(GameObject _object)
        {
            if (!_object.inScene)
            {
                return;
            }
            foreach (MonoBehaviour script in _object.components.OfType<MonoBehaviour>().Where(s => !s.awoken).ToList())
            {
                script.awoken = true;
                Call(script, "Awake");
            }
            foreach (Transform child in _object.transform.children.ToList())
            {
                Wake(child.gameObject);
            }
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wait;
        }

        internal static void StartCoroutine(MonoBehaviour _owner, IEnumerator _steps)
        {
            Routine routine = new Routine { owner = _owner, steps = _steps };
            if (Advance(routine))
            {
                routines.Add(routine);
            }
        }

        // Runs to the next yield; false once the routine has ended
        static bool Advance(Routine _routine)
        {
            try
            {
                if (_routine.steps.MoveNext())
                {
                    _routine.wait = _routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0;
                    return true;
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
            return false;
        }

        static void Each(List<MonoBehaviour> _scripts, string _method)
        {
            foreach (MonoBehaviour script in _scripts.Where(s => s.started && s.enabled && s.gameObject.inScene))
            {
                Call(script, _method);
            }
        }

        // OnTriggerEnter to both objects when a trigger starts to overlap another collider
        static void Triggers()
        {
            List<Collider> colliders = Components<Collider>().Where(c => c.enabled).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // No Rigidbody is needed for a trigger event here, whereas Unity sends trigger
                    // messages only when one of the two objects has one.
                    if ((a.isTrigger || b.isTrigger) && a.Touches(b.transform.position, b.radius))
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            Send(a, b);
                            Send(b, a);
                        }
                    }
                }
            }
            touching = now;
        }

        static void Send(Collider _to, Collider _other)
        {
            foreach (MonoBehaviour script in _to.gameObject.components.OfType<MonoBehaviour>().Where(s => s.enabled).ToList())
            {
                Call(script, "OnTriggerEnter", _other);
            }
        }

        static void Remove(GameObject _object)
        {
            foreach (Transform child in _object.transform.children.ToList())
            {
                Remove(child.gameObject);
            }
            _object.transform.parent?.children.Remove(_object.transform);
            _object.active = false;
            GameObject.all.Remove(_object);
        }

        // Called by name, as Unity does; an exception is logged and the frame goes on
        static void Call(MonoBehaviour _script, string _method, params object[] _arguments)
        {
            MethodInfo method = _script.GetType().GetMethod(_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(_script, _arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }
}
