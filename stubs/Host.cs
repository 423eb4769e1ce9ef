// Stand-in for the Unity player that runs the game: its frame loop, the messages it sends to
// scripts, 2D physics contacts and the input devices. Only the example and the tests call the
// public part (the host's part); the scripts reach the rest through the other stand-ins.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;
        // Timers fire on the frame that reaches them, whatever rounding the sum of frames has.
        private const double Tolerance = 1e-6;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(Object target, double time)> destroys = new List<(Object, double)>();
        private static readonly List<Contact> contacts = new List<Contact>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static int frame;

        private sealed class Contact
        {
            public Collider2D a;
            public Collider2D b;
            public bool entered;
            public bool ended;
        }

        // The build list: scene names in build order, each with the code that builds its objects.
        public static void SetScenes(params (string name, Action build)[] scenes)
        {
            SceneManager.buildList = scenes;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
            {
                Step();
            }
        }

        // One frame: waking, physics while time runs, Update, timers, then destroys and a scene load.
        public static void Step()
        {
            frame++;
            Input.NextFrame();
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.now += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours(objects).Where(b => !b.awake))
            {
                behaviour.awake = true;
                Send(behaviour, "Awake");
                if (behaviour.enabled)
                {
                    Send(behaviour, "OnEnable");
                }
            }
            foreach (MonoBehaviour behaviour in Running().Where(b => b.awake && !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            if (Time.timeScale > 0f)
            {
                foreach (MonoBehaviour behaviour in Running().Where(b => b.started))
                {
                    Send(behaviour, "FixedUpdate");
                }
                MoveBodies();
                SendContacts();
            }
            foreach (MonoBehaviour behaviour in Running().Where(b => b.started))
            {
                Send(behaviour, "Update");
            }
            RunTimers();
            foreach ((Object target, double time) in destroys.Where(d => Time.now >= d.time - Tolerance).ToList())
            {
                destroys.Remove((target, time));
                DestroyNow(target);
            }
            SceneManager.LoadPending();
        }

        // A contact begins at the next physics step: Enter, then Stay each step until Untouch.
        public static void Touch(Collider2D a, Collider2D b)
        {
            contacts.Add(new Contact { a = a, b = b });
        }

        // The contact ends at the next physics step with Exit.
        public static void Untouch(Collider2D a, Collider2D b)
        {
            foreach (Contact contact in contacts.Where(c => c.a == a && c.b == b || c.a == b && c.b == a))
            {
                contact.ended = true;
            }
        }

        public static void PressButton(string buttonName)
        {
            Input.pressed.Add(buttonName);
        }

        public static void PressKey(KeyCode key)
        {
            Input.pressed.Add("key " + key);
        }

        public static void PressMouseButton(int button)
        {
            Input.pressed.Add("mouse " + button);
        }

        public static void SetAxis(string axisName, float value)
        {
            Input.axes[axisName] = value;
        }

        public static void SetMousePosition(Vector3 position)
        {
            Input.mousePosition = position;
        }

        // Finds a message on the script's own class first, then up its base classes, private ones
        // included; it takes its one argument or none.
        internal static void Send(MonoBehaviour target, string message, object argument = null)
        {
            if (!messages.TryGetValue((target.GetType(), message), out MethodInfo method))
            {
                for (Type type = target.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                }
                messages[(target.GetType(), message)] = method;
            }
            object[] arguments = method?.GetParameters().Length == 1 ? new[] { argument } : null;
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void QueueDestroy(Object target, float delay)
        {
            destroys.Add((target, Time.now + delay));
        }

        internal static void DestroyNow(Object target)
        {
            if (target.destroyed)
            {
                return;
            }
            if (target is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component component in gameObject.components.ToList())
                {
                    DestroyNow(component);
                }
                gameObject.transform.parent = null;
                objects.Remove(gameObject);
            }
            else if (target is Component component)
            {
                if (component is MonoBehaviour behaviour && behaviour.awake)
                {
                    if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    {
                        Send(behaviour, "OnDisable");
                    }
                    Send(behaviour, "OnDestroy");
                    Drop(behaviour);
                }
                component.gameObject.components.Remove(component);
            }
            target.destroyed = true;
        }

        internal static void Deactivate(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in Behaviours(new[] { gameObject }, true).Where(b => b.awake))
            {
                if (behaviour.enabled)
                {
                    Send(behaviour, "OnDisable");
                }
                Drop(behaviour);
            }
        }

        internal static void Activate(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in Behaviours(new[] { gameObject }, true).Where(b => b.awake && b.enabled))
            {
                Send(behaviour, "OnEnable");
            }
        }

        // The colliders that this one touches now, counting only contacts whose colliders are
        // both enabled on active objects.
        internal static IEnumerable<Collider2D> Touching(Collider2D collider)
        {
            return contacts.Where(c => c.entered && Live(c))
                .Where(c => c.a == collider || c.b == collider)
                .Select(c => c.a == collider ? c.b : c.a);
        }

        private static bool Live(Contact contact)
        {
            return contact.a && contact.b && contact.a.enabled && contact.b.enabled
                && contact.a.gameObject.activeInHierarchy && contact.b.gameObject.activeInHierarchy;
        }

        // The scripts on active objects, with a subtree's children when asked.
        private static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> roots, bool withChildren = false)
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject root in roots.Where(o => o.activeInHierarchy))
            {
                found.AddRange(root.components.OfType<MonoBehaviour>());
                if (withChildren)
                {
                    found.AddRange(Behaviours(root.transform.children.Select(t => t.gameObject), true));
                }
            }
            return found;
        }

        // The enabled scripts on active objects, each checked again as its turn comes, since an
        // earlier one may have turned it off.
        private static IEnumerable<MonoBehaviour> Running()
        {
            return Behaviours(objects).Where(b => b && b.enabled && b.gameObject.activeInHierarchy);
        }

        private static void MoveBodies()
        {
            foreach (Rigidbody2D body in objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b).ToList())
            {
                body.velocity += new Vector2(0f, -9.81f) * (body.gravityScale * Time.deltaTime);
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
        }

        // Trigger messages when either collider is a trigger, else collision messages, to both.
        private static void SendContacts()
        {
            contacts.RemoveAll(c => !c.a || !c.b);
            foreach (Contact contact in contacts.ToList())
            {
                string phase = contact.ended ? "Exit" : contact.entered ? "Stay" : "Enter";
                contact.entered = true;
                if (Live(contact))
                {
                    Deliver(contact.a, contact.b, phase);
                    Deliver(contact.b, contact.a, phase);
                }
                if (contact.ended)
                {
                    contacts.Remove(contact);
                }
            }
        }

        private static void Deliver(Collider2D self, Collider2D other, string phase)
        {
            bool trigger = self.isTrigger || other.isTrigger;
            foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (trigger)
                {
                    Send(behaviour, "OnTrigger" + phase + "2D", other);
                }
                else
                {
                    Send(behaviour, "OnCollision" + phase + "2D", new Collision2D(other.gameObject));
                }
            }
        }

        // Invokes run in the order they fall due; coroutines go on once their wait is over.
        private static void RunTimers()
        {
            foreach (var call in invokes.Where(i => Time.now >= i.time - Tolerance).OrderBy(i => i.time).ToList())
            {
                if (invokes.Remove(call))
                {
                    Send(call.target, call.method);
                }
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutines.Contains(coroutine) && frame >= coroutine.resumeFrame && Time.now >= coroutine.resumeTime - Tolerance)
                {
                    Advance(coroutine);
                }
            }
        }

        // Runs the routine to its next yield: null waits a frame, WaitForSeconds its scaled time.
        private static void Advance(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.resumeFrame = frame + 1;
            coroutine.resumeTime = coroutine.routine.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
        }

        // A script that goes loses its pending Invokes and coroutines.
        private static void Drop(MonoBehaviour behaviour)
        {
            invokes.RemoveAll(call => ReferenceEquals(call.target, behaviour));
            coroutines.RemoveAll(c => ReferenceEquals(c.owner, behaviour));
        }
    }
}
