// Stand-in for the Unity engine: the frame loop, levels, input, time and the application, only
// the members that src/ uses and the few that the host program calls (Register, Load, Frame).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invoked
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float time;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invoked> invokes = new List<Invoked>();
		internal static int frame;
		internal static int pending = -1;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static Dictionary<int, Action> levels = new Dictionary<int, Action>();

		public static int level;
		public static bool quit;

		public static void Register(int number, Action build)
		{
			levels[number] = build;
		}

		// Clears the old level (its objects count as destroyed, their coroutines and Invokes stop),
		// builds the new one, then calls Awake on every script.
		public static void Load(int number)
		{
			foreach(GameObject go in objects)
			{
				go.destroyed = true;
				foreach(Component c in go.components)
				{
					c.destroyed = true;
				}
			}
			objects = new List<GameObject>();
			coroutines = new List<Coroutine>();
			invokes = new List<Invoked>();
			touching.Clear();
			level = number;
			levels[number]();
			foreach(MonoBehaviour script in Scripts())
			{
				script.Call("Awake");
			}
		}

		// One frame of 1/60 s with these keys held: physics, Start and Update, due Invokes,
		// coroutines, then a level that Application.LoadLevel asked for.
		public static void Frame(IEnumerable<KeyCode> keys)
		{
			frame++;
			Time.time += Time.deltaTime;
			Input.Next(keys);
			Physics();
			List<MonoBehaviour> scripts = Scripts();
			foreach(MonoBehaviour script in scripts)
			{
				if(!script.started)
				{
					script.started = true;
					script.Call("Start");
				}
			}
			foreach(MonoBehaviour script in scripts)
			{
				script.Call("Update");
			}
			foreach(Invoked due in invokes.ToArray())
			{
				if(Time.time >= due.time)
				{
					invokes.Remove(due);
					due.owner.Call(due.method);
				}
			}
			foreach(Coroutine c in coroutines.ToArray())
			{
				if(!c.done && c.startFrame < frame && c.ready)
				{
					c.Step();
				}
			}
			coroutines.RemoveAll(c => c.done);
			if(pending >= 0)
			{
				int next = pending;
				pending = -1;
				Load(next);
			}
		}

		static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach(GameObject go in objects)
			{
				foreach(Component c in go.components)
				{
					if(c is MonoBehaviour && ((MonoBehaviour)c).enabled && go.activeInHierarchy)
					{
						scripts.Add((MonoBehaviour)c);
					}
				}
			}
			return scripts;
		}

		// A moving Rigidbody falls under gravity to the ground at y = 0 and slows down along it;
		// every collider is a sphere, and the first frame two of them overlap both sides hear of it.
		static void Physics()
		{
			List<Collider> cols = new List<Collider>();
			foreach(GameObject go in objects)
			{
				Rigidbody rb = go.GetComponent<Rigidbody>();
				Collider col = go.GetComponent<Collider>();
				if(!go.activeInHierarchy)
				{
					continue;
				}
				if(rb != null && !rb.isKinematic)
				{
					rb.velocity = rb.velocity + new Vector3(0, -9.81f * Time.deltaTime, 0);
					Vector3 p = go.transform.position + rb.velocity * Time.deltaTime;
					if(p.y <= 0)
					{
						p = new Vector3(p.x, 0, p.z);
						rb.velocity = new Vector3(rb.velocity.x * 0.9f, 0, rb.velocity.z * 0.9f);
					}
					go.transform.position = p;
				}
				if(col != null && col.enabled)
				{
					cols.Add(col);
				}
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for(int i = 0; i < cols.Count; i++)
			{
				for(int j = i + 1; j < cols.Count; j++)
				{
					if(Vector3.Distance(cols[i].transform.position, cols[j].transform.position) < cols[i].radius + cols[j].radius)
					{
						now.Add((cols[i], cols[j]));
						if(!touching.Contains((cols[i], cols[j])))
						{
							Tell(cols[i].gameObject, cols[j].gameObject);
							Tell(cols[j].gameObject, cols[i].gameObject);
						}
					}
				}
			}
			touching = now;
		}

		static void Tell(GameObject go, GameObject other)
		{
			foreach(Component c in go.components.ToArray())
			{
				if(c is MonoBehaviour)
				{
					((MonoBehaviour)c).Call("OnCollisionEnter", new Collision { gameObject = other });
				}
			}
		}
	}

	public enum KeyCode { Space, RightShift, R, Escape, T, B, L, UpArrow, DownArrow, LeftArrow, RightArrow }

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> before = new HashSet<KeyCode>();

		internal static void Next(IEnumerable<KeyCode> keys)
		{
			before = held;
			held = new HashSet<KeyCode>(keys);
		}

		public static bool anyKey { get { return held.Count > 0; } }
		public static bool anyKeyDown { get { return !before.IsSupersetOf(held); } }

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return held.Contains(key) && !before.Contains(key);
		}

		// From the held arrow keys: -1, 0 or 1.
		public static float GetAxis(string axisName)
		{
			if(axisName == "Horizontal")
			{
				return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
			}
			return (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
		}
	}

	public static class Time
	{
		public static float deltaTime = 1f / 60;
		public static float time;
	}

	public static class Application
	{
		public static void LoadLevel(int index)
		{
			Engine.pending = index;
		}

		public static void Quit()
		{
			Engine.quit = true;
		}
	}

	public static class Cursor
	{
		public static bool visible = true;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
}
