// A stand-in for the Unity engine, not Unity: the host's side, which builds scenes and runs frames at 60 a second.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        public static Dictionary<int, Action> scenes = new();
        public static List<GameObject> objects = new();
        public static HashSet<KeyCode> keys = new();
        public static bool quit;
        internal static int frame;
        internal static int sceneToLoad = -1;
        static List<(MonoBehaviour owner, IEnumerator body, float resumeAt)> routines = new();
        static HashSet<(Collider, Collider)> contacts = new();

        public static void Load(int index)
        {
            objects.Clear();
            routines.Clear();
            contacts.Clear();
            sceneToLoad = -1;
            scenes[index]();
        }

        public static void Step()
        {
            frame++;
            foreach (GameObject obj in objects.ToArray())
            {
                if (obj.activeSelf && !obj.started)
                {
                    obj.started = true;
                    Send(obj, "Start", null);
                }
            }
            Physics();
            foreach (GameObject obj in objects.ToArray())
            {
                if (obj.activeSelf)
                {
                    Send(obj, "Update", null);
                }
            }
            foreach (var routine in routines.ToArray())
            {
                if (routine.owner.gameObject.destroyed)
                {
                    routines.Remove(routine);
                }
                else if (Time.time >= routine.resumeAt)
                {
                    routines.Remove(routine);
                    Run(routine.owner, routine.body);
                }
            }
            objects.RemoveAll(obj => obj.destroyed);
            if (sceneToLoad >= 0)
            {
                Load(sceneToLoad);
            }
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            if (body.MoveNext())
            {
                WaitForSeconds wait = body.Current as WaitForSeconds;
                routines.Add((owner, body, Time.time + (wait == null ? 0 : wait.seconds)));
            }
        }

        static void Send(GameObject obj, string message, object argument)
        {
            foreach (Component script in obj.components.ToArray())
            {
                MethodInfo method = script is MonoBehaviour ? script.GetType().GetMethod(message, Flags) : null;
                try
                {
                    method?.Invoke(script, argument == null ? null : new[] { argument });
                }
                catch (TargetInvocationException e)
                {
                    Console.Error.WriteLine(script.GetType().Name + "." + message + ": " + e.InnerException.Message);
                }
            }
        }

        static void Physics()
        {
            List<Collider> colliders = new();
            foreach (GameObject obj in objects)
            {
                Collider collider = obj.GetComponent<Collider>();
                if (obj.activeSelf && collider != null)
                {
                    colliders.Add(collider);
                }
            }
            List<(Collider, Vector3)> moves = new();
            foreach (Collider collider in colliders)
            {
                Rigidbody body = collider.GetComponent<Rigidbody>();
                if (body != null && body.move != null)
                {
                    collider.transform.position += body.move.Value;
                    moves.Add((collider, body.move.Value));
                    body.move = null;
                }
            }
            HashSet<(Collider, Collider)> touching = new();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if (!Overlap(a, b))
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    if (contacts.Contains((a, b)))
                    {
                        continue;
                    }
                    // Fires trigger events for any overlapping pair that has a trigger, and
                    // collision events for any solid pair, with or without a Rigidbody; Unity
                    // needs a Rigidbody on at least one side for either.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Send(a.gameObject, "OnTriggerEnter", b);
                        Send(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                }
            }
            contacts = touching;
            foreach ((Collider own, Vector3 move) in moves)
            {
                foreach (Collider other in colliders)
                {
                    if (other != own && !own.isTrigger && !other.isTrigger && other.GetComponent<Rigidbody>() != null && Overlap(own, other))
                    {
                        other.transform.position += move;
                    }
                }
            }
        }

        /// <summary>
        /// Compares axis-aligned boxes centered on the positions and ignores rotation, whereas
        /// Unity's BoxCollider turns with its transform and has its own center.
        /// </summary>
        static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            return Math.Abs(d.x) * 2 < a.size.x + b.size.x && Math.Abs(d.y) * 2 < a.size.y + b.size.y && Math.Abs(d.z) * 2 < a.size.z + b.size.z;
        }
    }
}
