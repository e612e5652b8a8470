// Stand-in for the Unity engine: the components that src/ uses (camera, renderer, animator,
// physics bodies and colliders, UI text), holding their state; nothing is drawn or animated.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Color backgroundColor;

		// The camera on the object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach(GameObject go in Engine.objects)
				{
					if(go.tag == "MainCamera" && go.activeInHierarchy)
					{
						return go.GetComponent<Camera>();
					}
				}
				return null;
			}
		}
	}

	public class SpriteRenderer : Component
	{
		public bool enabled = true;
		public Color color;
	}

	public class Animator : Behaviour
	{
		internal string trigger;

		public void SetTrigger(string name)
		{
			trigger = name;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;

		// A push of 0.02 s on a mass of 1.
		public void AddForce(Vector3 force)
		{
			velocity = velocity + force * 0.02f;
		}

		public void AddForce(float x, float y, float z)
		{
			AddForce(new Vector3(x, y, z));
		}
	}

	// Every collider is a sphere round its object's position.
	public class Collider : Component
	{
		public bool enabled = true;
		public float radius = 0.5f;
	}

	public class Collision
	{
		public GameObject gameObject;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
}
