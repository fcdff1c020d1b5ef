// Stand-in for the engine's player loop (UnityEngine): the example and the tests call RunFrame
// where the engine would run a frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<(GameObject obj, float due)> destroys = new List<(GameObject, float)>();

        // Clears the old scene's objects before a scene is built again.
        public static void LoadScene()
        {
            foreach (GameObject go in objects.ToArray())
                Remove(go);
            invokes.Clear();
            destroys.Clear();
        }

        // Start once, then Update, on every enabled behaviour of an active object; then the due
        // Invoke calls and Destroys.
        public static void RunFrame()
        {
            List<MonoBehaviour> live = objects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(behaviour => behaviour.enabled).ToList();
            foreach (MonoBehaviour behaviour in live.Where(behaviour => !behaviour.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in live)
                behaviour.Call("Update");

            Time.time += Time.deltaTime;
            foreach (var invoke in invokes.Where(invoke => invoke.due <= Time.time).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.target != null)
                    invoke.target.Call(invoke.method);
            }
            foreach (var destroy in destroys.Where(destroy => destroy.due <= Time.time).ToList())
            {
                destroys.Remove(destroy);
                Remove(destroy.obj);
            }
        }

        static void Remove(GameObject go)
        {
            go.transform.parentTransform?.children.Remove(go.transform);
            foreach (Transform child in go.transform.children.ToArray())
                Remove(child.gameObject);
            go.destroyed = true;
            go.components.ForEach(component => component.destroyed = true);
            objects.Remove(go);
        }
    }

    public static class Time
    {
        public const float deltaTime = 0.02f;
        public static float time { get; internal set; }
    }
}
