/*
 * Makes a sprite pulse between Color0 and Color1 about once a second. It also lets other code hide
 * or show the sprite and move it to otherSpot through a lazily found singleton.
 */
using UnityEngine;
using System.Collections;

public class FlashColor : MonoBehaviour {

	private static FlashColor _instance;
	public Color Color0;
	public Color Color1;
	SpriteRenderer myRend;
	public Vector3 otherSpot;

	public static bool isActive { get { return _instance != null; } }

	public static FlashColor instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(FlashColor)) as FlashColor;
			}

			return _instance;
		}
	}


	void Start () 
	{
		myRend = GetComponent<SpriteRenderer>();
		// The coroutine keeps running while the renderer is off, so the colour is already current
		// when TurnOn shows the sprite.
		StartCoroutine(Flash());
		Turnoff();
	}

	public void Turnoff()
	{
		myRend.enabled = false;
	}

	public void MoveToOtherSpot()
	{
		transform.position = otherSpot;
	}

	public void TurnOn()
	{
		myRend.enabled = true;
	}

	IEnumerator Flash()
	{
		while(true)
		{
			// |sin(3t)| repeats every π/3 seconds, about 1.05.
			myRend.color = Color.Lerp(Color0, Color1, Mathf.Abs(Mathf.Sin(Time.time * 3)));
			yield return null;
		}
	}
	

}
