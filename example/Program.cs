// The host program: plays the engine's part. It builds the cover (level 0) and the court
// (level 1) from the scripts of src/, feeds typed keys frame by frame and prints what the game shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Used as the background of both levels' cameras; Status prints Camera.main's current colour,
	/// so any change the court's scripts make shows against this value.
	/// </summary>
	static Color sky = new Color(0.45f, 0.7f, 1, 1);

	public static void Start()
	{
		// Register must come before Load, which calls the stored builder at once; Load(0) then
		// builds the cover and calls Awake, while Start and Update wait for the first Frame.
		Engine.Register(0, Cover);
		Engine.Register(1, Court);
		Engine.Load(0);
	}

	// Each line is "FRAMES [KEY ...]": the named keys are held for that many frames, the others are up.
	public static void Main()
	{
		Start();
		string line;
		// Reading stops at end of input or once a script calls Application.Quit, which sets
		// Engine.quit.
		while(!Engine.quit && (line = Console.ReadLine()) != null)
		{
			// Repeated spaces give no empty words, and a blank line runs no frames and prints
			// nothing.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0)
			{
				continue;
			}
			List<KeyCode> keys = new List<KeyCode>();
			for(int i = 1; i < words.Length; i++)
			{
				// Key names match KeyCode ignoring case, so "leftarrow" works; a name outside the
				// enum makes Enum.Parse throw and ends the run.
				keys.Add(Enum.Parse<KeyCode>(words[i], true));
			}
			// The keys stay held for every frame of the line, and Input compares each frame with
			// the one before, so in "3 Space" Space is newly pressed only in the first frame
			// unless the previous line held it; "0" prints the status without a frame.
			for(int frame = int.Parse(words[0]); frame > 0 && !Engine.quit; frame--)
			{
				Engine.Frame(keys);
			}
			Console.WriteLine(Status());
		}
	}

	static void Cover()
	{
		GameObject cam = Part("Main Camera", null, 0, 10, -30).gameObject;
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().backgroundColor = sky;
		cam.AddComponent<CoverBehav>();
	}

	/// <summary>
	/// Part takes coordinates local to its parent, so the hold spot under the left arm under the
	/// torso starts at world (0, 3+0+1, 0-1) = (0, 4, -1).
	/// </summary>
	static void Court()
	{
		// Status and the tests find this body as PlayerControls' transform parent, so the
		// PlayerControls object must stay its direct child.
		Transform body = Part("Player", null, 0, 0, 0);
		body.gameObject.AddComponent<Rigidbody>();
		Part("RotObj", body, 0, 0, 0);
		PlayerControls player = Part("PlayerControls", body, 0, 0, 0).gameObject.AddComponent<PlayerControls>();
		player.torso = Part("Torso", player.transform, 0, 3, 0);
		player.head = Part("Head", player.transform, 0, 5, 0);
		player.leftArm = Part("PlayerLeftArm", player.torso, 0, 0, -1);
		player.rightArm = Part("PlayerRightArm", player.torso, 0, 0, 1);
		player.leftLeg = Part("PlayerLeftLeg", player.transform, 0, 1, -0.5f);
		player.rightLeg = Part("PlayerRightLeg", player.transform, 0, 1, 0.5f);
		player.ballHoldSpot = Part("BallHoldSpot", player.leftArm, 0, 1, 0);
		player.xSpeed = 10;
		player.zSpeed = 10;
		player.ballDistToPickUp = 3.5f;
		player.dribbleTime = 0.5f;
		player.dribbleArmDist = 1;
		player.shootDistY = 2;
		player.shootDistX = 0.5f;
		player.shootRot = 120;
		// Each text sits on its own root object; Status lists the enabled ones in this order.
		player.texts = new Text[] { Words("Warm-up"), Words("is"), Words("over") };
		player.oneOnOne = Words("ONE ON ONE");

		BallBehavior ball = Part("Ball", null, -6, 0, 0).gameObject.AddComponent<BallBehavior>();
		ball.gameObject.AddComponent<Rigidbody>();
		ball.gameObject.AddComponent<Collider>();
		ball.floor = Part("Floor", null, 0, 0, 0);
		// The NPC's flatHoopPos below has the same x and z at y = 0.
		ball.hoopPos = new Vector3(-32.2f, 10, 0);

		Transform npcBody = Part("NPC", null, -10, 0, 20);
		npcBody.gameObject.AddComponent<Animator>();
		NPCBehavior npc = npcBody.gameObject.AddComponent<NPCBehavior>();
		// Guard tags the arms and torso "NPC" and gives them sphere colliders of radius 1 and 1.5;
		// the legs get neither.
		npc.leftArm = Guard(Part("NPCLeftArm", npcBody, 0, 3, -1), 1);
		npc.rightArm = Guard(Part("NPCRightArm", npcBody, 0, 3, 1), 1);
		npc.leftLeg = Part("NPCLeftLeg", npcBody, 0, 1, -0.5f);
		npc.rightLeg = Part("NPCRightLeg", npcBody, 0, 1, 0.5f);
		Guard(Part("NPCTorso", npcBody, 0, 3, 0), 1.5f);
		npc.dribbleAngle = new float[] { 30, -30 };
		npc.dribbleArmDist = 1;
		npc.dribbleTime = 0.5f;
		npc.desDistFromPlayer = 0.15f;
		npc.flatHoopPos = new Vector3(-32.2f, 0, 0);
		npc.startSpot = new Vector3(-14, 0, 0);
		npc.CenterSpot = new Vector3(-18, 0, 0);
		npc.endSpot = new Vector3(12, 0, 10);
		npc.targetLocs = new Vector3[] { new Vector3(-20, 0, 8), new Vector3(-16, 0, -6), new Vector3(-24, 0, 0) };
		npc.chaseSpeed = 0.3f;
		npc.pickUpDist = 2;

		FlashColor marker = Part("Marker", null, 0, 0, 10).gameObject.AddComponent<FlashColor>();
		marker.gameObject.AddComponent<SpriteRenderer>();
		marker.Color0 = new Color(1, 1, 0, 1);
		marker.Color1 = new Color(1, 0.3f, 0, 1);
		marker.otherSpot = new Vector3(15, 0, 10);

		GameObject cam = Part("Main Camera", null, 10, 10, -30).gameObject;
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().backgroundColor = sky;
		CameraMovement follow = cam.AddComponent<CameraMovement>();
		follow.targ = body;
		follow.darkColor = new Color(0.05f, 0.05f, 0.2f, 1);
	}

	static Transform Part(string name, Transform parent, float x, float y, float z)
	{
		Transform part = new GameObject(name).transform;
		part.parent = parent;
		part.localPosition = new Vector3(x, y, z);
		return part;
	}

	/// <summary>
	/// Returns its argument so the call can feed straight into a field, as for the NPC's arms.
	/// </summary>
	static Transform Guard(Transform part, float radius)
	{
		part.gameObject.tag = "NPC";
		part.gameObject.AddComponent<Collider>().radius = radius;
		return part;
	}

	static Text Words(string words)
	{
		Text text = new GameObject(words).AddComponent<Text>();
		text.text = words;
		return text;
	}

	public static string Status()
	{
		string status = "t=" + Number(Time.time) + " level=" + Engine.level + " cursor=" + Cursor.visible;
		// Off the court only time, level and cursor are printed, such as "t=1.00 level=0
		// cursor=True"; past this point the court's instance fields must be set.
		if(Engine.level != 1)
		{
			return status;
		}
		PlayerControls player = PlayerControls.instance;
		BallBehavior ball = BallBehavior.instance;
		Transform body = player.transform.parent;
		string shown = "";
		foreach(Text text in player.texts)
		{
			// With all three texts enabled this builds " Warm-up is over", and Trim below drops
			// the leading space.
			shown += text.enabled ? " " + text.text : "";
		}
		shown += player.oneOnOne.enabled ? " " + player.oneOnOne.text : "";
		Vector3 at = ball.transform.position;
		return status + " player=" + Flat(body.position) + " ball=(" + Number(at.x) + ", " + Number(at.y) + ", " + Number(at.z) + ")"
			+ " holder=" + (ball.attachedTrans != null ? ball.attachedTrans.name : "loose")
			+ " npc=" + NPCBehavior.instance.myMoveState + " npcAt=" + Flat(NPCBehavior.instance.transform.position)
			+ " score=" + ball.score + " side=" + player.myOffDef + " hasBall=" + player.hasBall + " text=\"" + shown.Trim() + "\""
			+ " marker=" + (FlashColor.instance.GetComponent<SpriteRenderer>().enabled ? "on" : "off")
			+ " markerAt=" + Flat(FlashColor.instance.transform.position) + " camX=" + Number(Camera.main.transform.position.x)
			+ " sky=(" + Number(Camera.main.backgroundColor.r) + ", " + Number(Camera.main.backgroundColor.g) + ", " + Number(Camera.main.backgroundColor.b) + ")";
	}

	static string Flat(Vector3 v)
	{
		// Drops y: (3, 0, -2) prints as "(3.00, -2.00)".
		return "(" + Number(v.x) + ", " + Number(v.z) + ")";
	}

	static string Number(float f)
	{
		// The invariant culture keeps "." as the decimal mark on any machine; 1/60 prints as
		// "0.02".
		return f.ToString("0.00", CultureInfo.InvariantCulture);
	}
}
