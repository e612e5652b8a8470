// Test helpers: drive the host's levels frame by frame, as the host program does with typed keys.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	public static PlayerControls player { get { return PlayerControls.instance; } }
	public static NPCBehavior npc { get { return NPCBehavior.instance; } }
	public static BallBehavior ball { get { return BallBehavior.instance; } }
	public static Transform body { get { return PlayerControls.instance.transform.parent; } }
	public static bool markerOn { get { return FlashColor.instance.GetComponent<SpriteRenderer>().enabled; } }

	public static Color sky;

	// Loads the cover, then the court with one key.
	public static void Court()
	{
		Program.Start();
		Run(1, KeyCode.Space);
		Run(1);
		sky = Camera.main.backgroundColor;
	}

	public static void Run(int frames, params KeyCode[] keys)
	{
		for(int i = 0; i < frames; i++)
		{
			Engine.Frame(keys);
		}
	}

	// Runs frames with no key held until done holds; fails after a minute of game time.
	public static void Until(Func<bool> done)
	{
		for(int i = 0; !done(); i++)
		{
			Assert.True(i < 3600, "timed out");
			Engine.Frame(new KeyCode[0]);
		}
	}

	// Holds the arrow keys that take the player body within near of the spot.
	public static void WalkTo(Func<Vector3> spot, float near)
	{
		for(int i = 0; i < 1200; i++)
		{
			float dx = spot().x - body.position.x;
			float dz = spot().z - body.position.z;
			if(Math.Abs(dx) < near && Math.Abs(dz) < near)
			{
				return;
			}
			List<KeyCode> keys = new List<KeyCode>();
			keys.Add(dx < 0 ? KeyCode.RightArrow : KeyCode.LeftArrow);
			keys.Add(dz < 0 ? KeyCode.UpArrow : KeyCode.DownArrow);
			Engine.Frame(keys);
		}
	}

	public static void PickUp()
	{
		for(int i = 0; i < 10 && !player.hasBall; i++)
		{
			WalkTo(() => ball.transform.position, 0.5f);
			Run(1, KeyCode.Space);
			Run(80);
		}
		Assert.True(player.hasBall);
	}

	public static bool Near(Color a, Color b)
	{
		return Math.Abs(a.r - b.r) + Math.Abs(a.g - b.g) + Math.Abs(a.b - b.b) < 0.02f;
	}

	public static void Shoot(int framesHeld)
	{
		Run(framesHeld, KeyCode.Space);
		Run(1);
	}

	// Where the ball's flight ends: the first frame that it no longer moves along x and z.
	public static Vector3 FlightEnd()
	{
		Until(() => ball.attachedTrans == null);
		Vector3 last;
		do
		{
			last = ball.transform.position;
			Run(1);
		}
		while(last.x != ball.transform.position.x || last.z != ball.transform.position.z);
		return last;
	}

	// A made warm-up shot, the intro, then the first check at the marker.
	public static void StartGame()
	{
		Court();
		PickUp();
		Shoot(40);
		Until(() => markerOn && npc.reachedDest);
		WalkTo(() => FlashColor.instance.transform.position, 1);
		Until(() => ball.attachedTrans == player.leftArm);
	}

	// On defense: picks up the loose ball and checks it at the marker.
	public static void CheckBack()
	{
		Until(() => ball.attachedTrans == null && !ball.GetComponent<Rigidbody>().isKinematic);
		PickUp();
		WalkTo(() => FlashColor.instance.transform.position, 1);
		Run(1, KeyCode.Space);
	}

	// A shot in the game that the NPC blocks, then its chase and basket, then six more baskets.
	public static void PlayToEnd()
	{
		StartGame();
		Shoot(40);
		Until(() => ball.score == 1);
		while(ball.score < 7)
		{
			int score = ball.score;
			CheckBack();
			Until(() => ball.score == score + 1);
		}
	}
}
