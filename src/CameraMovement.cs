/*
 * Keeps the camera at its starting X offset from targ. It eases 10% of the gap per frame whenever
 * it is off by more than 0.5, and it never goes past x 66. It also fades the background to
 * darkColor, or back to the colour captured in Start, over two seconds.
 */
using UnityEngine;
using System.Collections;

public class CameraMovement : MonoBehaviour {

	Vector3 camTarget;
	float baseXDistance;

	public Transform targ;

	public Color darkColor;

	Color startCol;

	float distChangeThreshold = 0.5f;
	float endX = 66;

	public void Darken()
	{
		StartCoroutine(GetDarker());
	}

	public void Lighten()
	{
		StartCoroutine(GetLighter());
	}

	IEnumerator GetLighter()
	{
		Camera cam = GetComponent<Camera>();
		Color start = cam.backgroundColor;
		float t = 0;
		while(t < 1)
		{
			cam.backgroundColor = Color.Lerp(start, startCol, t);
			yield return null;
			t+= Time.deltaTime / 2;
		}
	}

	IEnumerator GetDarker()
	{
		Camera cam = GetComponent<Camera>();
		Color start = cam.backgroundColor;
		float t = 0;
		while(t < 1)
		{
			cam.backgroundColor = Color.Lerp(start, darkColor, t);
			yield return null;
			t+= Time.deltaTime / 2;
		}
	}

	void Start () 
	{
		startCol = GetComponent<Camera>().backgroundColor;
		// The offset fixed here is what DesX keeps. For example, with an offset of 5 and the
		// target at x 10, DesX is 15.
		baseXDistance = Mathf.Abs(transform.position.x - targ.position.x);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// A camera at 13 is 2 off, so it moves to 13.2. Within 0.5 of DesX it stops, and can rest
		// up to 0.5 away.
		if(Mathf.Abs(DesX() - transform.position.x) > distChangeThreshold)
		{
			SetX(Mathf.Lerp(transform.position.x, DesX(), 0.1f));
		}

		if(transform.position.x > endX)
		{
			transform.position = new Vector3(endX, transform.position.y, transform.position.z);
		}
	}

	float CurDist()
	{
		return Mathf.Abs(transform.position.x - targ.position.x);
	}

	float DesX()
	{
		return targ.position.x + baseXDistance;
	}

	void SetX(float x)
	{
		transform.position = new Vector3(x, transform.position.y, transform.position.z); 
	}

	bool ChangeDist()
	{
		// This is true only when the camera is farther than its base offset plus the threshold,
		// not when it is closer.
		if(CurDist() - baseXDistance > distChangeThreshold)
		{
			return true;
		}
		return false;
	}
}
