// Stand-in for the Unity engine (not Unity): the host's side that Unity itself would do. It runs
// frames (Awake, Start, Update, coroutines, time), holds the folders and the registered prefabs,
// and prints what is on screen. These members are the stand-in's own, not Unity's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<Transform> roots = new List<Transform>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		public static string resourcesPath = string.Empty;

		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		private static readonly HashSet<Component> started = new HashSet<Component>();
		private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		private static int frame;

		// Drops the whole scene and every pending frame job, as loading a fresh scene would.
		public static void Reset()
		{
			foreach (Transform root in roots.ToArray())
				Object.Destroy(root.gameObject);
			roots.Clear();
			prefabs.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			started.Clear();
			Application.ClearLogListeners();
			Time.timeScale = 1f;
		}

		// The prefab that Resources.Load gives for this path; it stays out of the scene.
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			prefab.transform.SetParent(null);
			roots.Remove(prefab.transform);
			prefabs[path] = prefab;
		}

		public static void RunFrame(float dt = 1f / 60f)
		{
			frame++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += dt;

			List<Component> behaviours = new List<Component>();
			foreach (Transform root in roots.ToArray())
				CollectActive(root, behaviours);
			foreach (Component c in behaviours)
			{
				if (c.destroyed)
					continue;
				if (started.Add(c))
					SendMessage(c, "Start");
				SendMessage(c, "Update");
			}

			foreach (Coroutine routine in coroutines.ToArray())
			{
				if (routine.owner.destroyed)
					coroutines.Remove(routine);
				else if (routine.IsReady(frame))
					Step(routine);
			}

			foreach (KeyValuePair<Object, float> kvp in destroyQueue.ToArray())
			{
				if (kvp.Value <= Time.time)
				{
					destroyQueue.Remove(kvp);
					Object.Destroy(kvp.Key);
				}
			}
		}

		// Runs frames until no coroutine, delayed destroy or Start is pending, for a minute at most;
		// frames are a millisecond apart so that transfers can finish.
		public static int RunUntilIdle(double maxSeconds = 60)
		{
			Stopwatch watch = Stopwatch.StartNew();
			int count = 0;
			while (true)
			{
				RunFrame();
				count++;
				if (coroutines.Count == 0 && destroyQueue.Count == 0 && !WaitingForStart())
					break;
				if (watch.Elapsed.TotalSeconds > maxSeconds)
					break;
				Thread.Sleep(1);
			}
			return count;
		}

		// The components of the objects with this name, then those of this type; active ones first.
		public static List<Component> FindComponents(string nameOrType)
		{
			List<Component> all = new List<Component>();
			foreach (Transform root in roots)
				CollectAll(root, all);
			List<Component> found = all.FindAll(c => c.gameObject.name == nameOrType);
			found.AddRange(all.FindAll(c => c.GetType().Name == nameOrType));
			return found.OrderByDescending(c => c.gameObject.activeInHierarchy).ToList();
		}

		private static void CollectAll(Transform t, List<Component> into)
		{
			into.AddRange(t.gameObject.components);
			foreach (Transform child in t.children)
				CollectAll(child, into);
		}

		public static string Describe()
		{
			StringBuilder sb = new StringBuilder();
			foreach (Transform root in roots)
				Describe(root, 0, sb);
			return sb.ToString();
		}

		// An active object is shown with its text or sprite, when it or one under it has any.
		private static void Describe(Transform t, int depth, StringBuilder sb)
		{
			GameObject go = t.gameObject;
			RectTransform rect = t as RectTransform;
			if (!go.activeSelf || (rect != null && rect.anchoredPosition.x >= 10000))
				return;
			StringBuilder line = new StringBuilder();
			UI.Text text = go.GetComponent<UI.Text>();
			if (text != null)
				line.Append(": ").Append(text.text.TrimEnd('\n').Replace("\n", "\n" + new string(' ', depth * 2 + 4)));
			UI.Image image = go.GetComponent<UI.Image>();
			if (image != null)
				line.Append(" [").Append(image.sprite != null ? image.sprite.name : "image").Append(']');
			StringBuilder below = new StringBuilder();
			foreach (Transform child in t.children)
				Describe(child, depth + 1, below);
			if (line.Length > 0 || below.Length > 0)
				sb.Append(' ', depth * 2).Append(go.name).Append(line).AppendLine().Append(below);
		}

		private static bool WaitingForStart()
		{
			List<Component> behaviours = new List<Component>();
			foreach (Transform root in roots.ToArray())
				CollectActive(root, behaviours);
			return behaviours.Exists(c => !started.Contains(c));
		}

		private static void CollectActive(Transform t, List<Component> into)
		{
			if (!t.gameObject.activeSelf)
				return;
			foreach (Component c in t.gameObject.components)
				if (c is MonoBehaviour)
					into.Add(c);
			foreach (Transform child in t.children.ToArray())
				CollectActive(child, into);
		}

		internal static void SendMessage(Component target, string message)
		{
			string key = target.GetType().FullName + "." + message;
			MethodInfo method;
			if (!messages.TryGetValue(key, out method))
			{
				method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				messages[key] = method;
			}
			if (method == null)
				return;
			try
			{
				method.Invoke(target, null);
			}
			catch (TargetInvocationException ex)
			{
				Debug.LogException(ex.InnerException);
			}
		}

		internal static void DestroyLater(Object obj, float t)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(owner, routine);
			Step(coroutine);
			if (!coroutine.done)
				coroutines.Add(coroutine);
			return coroutine;
		}

		private static void Step(Coroutine routine)
		{
			try
			{
				while (routine.stack.Count > 0)
				{
					IEnumerator top = routine.stack.Peek();
					if (!top.MoveNext())
					{
						routine.stack.Pop();
						continue;
					}
					if (top.Current is IEnumerator)
					{
						routine.stack.Push((IEnumerator) top.Current);
						continue;
					}
					routine.Wait(top.Current, frame);
					return;
				}
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
				routine.stack.Clear();
			}
			routine.done = true;
			coroutines.Remove(routine);
		}
	}
}
