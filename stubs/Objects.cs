// Stand-in for the Unity engine: objects, components, transforms and scripts, only the members
// that src/ (and the host that builds its levels) uses. Children follow their parent's position,
// not its rotation or scale.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public static Object FindObjectOfType(Type type)
		{
			foreach(GameObject go in Engine.objects)
			{
				foreach(Component c in go.components)
				{
					if(go.activeInHierarchy && type.IsInstanceOfType(c))
					{
						return c;
					}
				}
			}
			return null;
		}

		// An object of a level that was unloaded counts as null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if(aNull || bNull)
			{
				return aNull && bNull;
			}
			return (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public override bool Equals(object o)
		{
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class GameObject : Object
	{
		public string name;
		/// <summary>
		/// A new object's tag is null in this stub, unlike Unity, where it is "Untagged".
		/// </summary>
		public string tag;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public void SetActive(bool value)
		{
			active = value;
		}

		internal bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T GetComponent<T>() where T : Component
		{
			foreach(Component c in components)
			{
				if(c is T)
				{
					return (T)c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach(GameObject go in Engine.objects)
			{
				for(Transform t = go.transform; t != null && go.activeInHierarchy; t = t.parent)
				{
					if(t == transform)
					{
						T c = go.GetComponent<T>();
						if(c != null)
						{
							found.Add(c);
						}
						break;
					}
				}
			}
			return found.ToArray();
		}

		public static GameObject Find(string name)
		{
			foreach(GameObject go in Engine.objects)
			{
				if(go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public string name { get { return gameObject.name; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return gameObject.GetComponentsInChildren<T>();
		}

		public T GetComponentInParent<T>() where T : Component
		{
			for(Transform t = transform; t != null; t = t.parent)
			{
				T c = t.GetComponent<T>();
				if(c != null)
				{
					return c;
				}
			}
			return null;
		}
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		Vector3 localAngles;

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 localEulerAngles
		{
			get { return localAngles; }
			// Angles are kept as set, only wrapped into 0 to 360; Unity stores a rotation and may
			// hand back other angles for the same turn, as for pitches past 90.
			set { localAngles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}

		public Vector3 eulerAngles
		{
			// World angles here add parent and own angles axis by axis, while Unity composes the
			// rotations; the two agree only for turns about a single axis.
			get { return parent == null ? localAngles : Sum(parent.eulerAngles, localAngles); }
			set { localEulerAngles = parent == null ? value : value - parent.eulerAngles; }
		}

		// Turns the forward axis (+z) toward the point: yaw about y, then pitch, no roll.
		public void LookAt(Vector3 target)
		{
			Vector3 d = target - position;
			float toDeg = 180 / MathF.PI;
			eulerAngles = new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * toDeg, MathF.Atan2(d.x, d.z) * toDeg, 0);
		}

		static Vector3 Sum(Vector3 a, Vector3 b)
		{
			return new Vector3(Wrap(a.x + b.x), Wrap(a.y + b.y), Wrap(a.z + b.z));
		}

		static float Wrap(float angle)
		{
			return ((angle % 360) + 360) % 360;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		// Runs the routine at once up to its first yield; the frame loop resumes it after that.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(routine);
			c.Step();
			Engine.coroutines.Add(c);
			return c;
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invoked { owner = this, method = methodName, time = Time.time + time });
		}

		// Awake, Start, Update, OnCollisionEnter and invoked methods are called by name, private ones included.
		internal void Call(string method, params object[] args)
		{
			Type[] types = Array.ConvertAll(args, a => a.GetType());
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);
			if(m != null)
			{
				m.Invoke(this, args);
			}
		}
	}

	public class Coroutine
	{
		internal bool done;
		internal int startFrame;
		IEnumerator routine;
		Coroutine inner;
		float until;

		internal Coroutine(IEnumerator routine)
		{
			this.routine = routine;
			startFrame = Engine.frame;
		}

		internal bool ready { get { return (inner == null || inner.done) && Time.time >= until; } }

		internal void Step()
		{
			if(!routine.MoveNext())
			{
				done = true;
				return;
			}
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			until = wait != null ? Time.time + wait.seconds : 0;
			inner = routine.Current as Coroutine;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
