/*
 * Hides the cursor and loads build scene 1 on any key press.
 */
using UnityEngine;

public class CoverBehav : MonoBehaviour {

	void Start () 
	{
		Cursor.visible = false;
	}
	
	void Update () 
	{
		if(Input.anyKeyDown)
		{
			Application.LoadLevel(1);
		}
	}
}
