/*
 * Tests for a Unity basketball scene, driven through the static Play helper. Each test begins with
 * Play.Court(), then steps frames with Play.Run (optionally holding a key) or Play.Until, and
 * checks body position, limb angles, ball attachment and NPC state. The cases cover walking,
 * bending to pick up, dribbling, shot power, the warm-up intro sequence and starting the game from
 * the marker.
 */
using System;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	/// <summary>
	/// Gives the heading in degrees about the y axis, measured from +z toward +x. For example, a
	/// target directly along +x of the origin gives Atan2(1, 0) = 90.
	/// </summary>
	static float Yaw(Vector3 from, Vector3 to)
	{
		return (float)(Math.Atan2(to.x - from.x, to.z - from.z) * 180 / Math.PI);
	}

	static void AssertAngle(float expected, float actual)
	{
		// Wraps the difference into [-180, 180) so angles either side of 0/360 compare correctly.
		// The +540 keeps C#'s sign-preserving % non-negative. For example, actual 0.5 and expected
		// 359.8 give 0.7 and pass, while 359 against 1 gives -2 and fails the one-degree
		// tolerance.
		Assert.InRange(((actual - expected) % 360 + 540) % 360 - 180, -1, 1);
	}

	[Fact]
	public void ArrowsWalkTheBodyWithStridingLegsFacingTheBall()
	{
		Play.Court();
		Vector3 start = Play.body.position;
		Play.Run(6, KeyCode.RightArrow);
		Assert.NotEqual(0, Play.player.leftLeg.localEulerAngles.x);
		Play.Run(24, KeyCode.RightArrow);
		// After 30 frames of the right arrow in total, the body is expected 5 units toward -x.
		Assert.Equal(start.x - 5, Play.body.position.x, 0.2);
		Play.Run(30, KeyCode.DownArrow);
		Assert.Equal(start.z + 5, Play.body.position.z, 0.2);
		Transform rotObj = GameObject.Find("RotObj").transform;
		// RotObj is expected to face the ball with a fixed 90-degree offset, within one degree.
		AssertAngle(Yaw(rotObj.position, Play.ball.transform.position) + 90, rotObj.localEulerAngles.y);
		// The position is recorded after one keyless frame, and 30 more keyless frames must leave
		// it exactly unchanged.
		Play.Run(1);
		Vector3 stood = Play.body.position;
		Play.Run(30);
		Assert.Equal(stood, Play.body.position);
	}

	[Fact]
	public void SpaceBendsAndPicksUpOnlyABallInReach()
	{
		Play.Court();
		float torsoAngle = Play.player.torso.localEulerAngles.x;
		// Space pressed far from the ball must still bend the torso, but no pickup may follow.
		Play.Run(1, KeyCode.Space);
		Play.Run(20);
		Assert.NotEqual(torsoAngle, Play.player.torso.localEulerAngles.x);
		Play.Run(80);
		Assert.False(Play.player.hasBall);
		Assert.Null(Play.ball.attachedTrans);

		Play.WalkTo(() => Play.ball.transform.position, 0.5f);
		Play.Run(1, KeyCode.Space);
		Vector3 bent = Play.body.position;
		// While bent over the ball, the arrow key must not move the body. Once the pickup
		// completes, the same key walks again.
		Play.Run(60, KeyCode.LeftArrow);
		Assert.Equal(bent, Play.body.position);
		Assert.True(Play.player.hasBall);
		Assert.Equal(Play.player.leftArm, Play.ball.attachedTrans);
		Play.Run(30, KeyCode.LeftArrow);
		Assert.NotEqual(bent, Play.body.position);
	}

	[Fact]
	public void HeldBallIsDribbledToTheFloorAndBackUntilAShot()
	{
		Play.Court();
		Play.PickUp();
		int bounces = 0;
		bool up = true;
		for(int i = 0; i < 240; i++)
		{
			Play.Run(1);
			// A bounce is counted only when the ball drops below 0.2 after having risen above 2.4,
			// so one floor contact spanning several frames counts once.
			if(up && Play.ball.transform.position.y < 0.2f)
			{
				bounces++;
				up = false;
				Assert.True(Play.player.leftArm.localPosition.y < -0.5f);
			}
			up = up || Play.ball.transform.position.y > 2.4f;
		}
		Assert.True(bounces >= 3);
		Play.Shoot(40);
		Play.Run(60);
		Assert.Null(Play.ball.attachedTrans);
		Assert.InRange(Play.ball.transform.position.y, 1, 20);
	}

	[Fact]
	public void ShotHeldForHalfPowerScoresATapMissesAndAKeyHeldToTheEndStillShoots()
	{
		Play.Court();
		Vector3 hoop = Play.ball.hoopPos;
		Play.PickUp();
		Play.Shoot(40);
		Vector3 made = Play.FlightEnd();
		Assert.InRange(Math.Abs(made.x - hoop.x), 0, 1);
		Assert.InRange(Math.Abs(made.z - hoop.z), 0, 1);

		// Waits for the NPC to take the made shot before resetting.
		Play.Until(() => Play.ball.attachedTrans == Play.npc.leftArm);
		Play.Court();
		Play.PickUp();
		Play.Shoot(3);
		Play.Run(8);
		// Eight frames after a three-frame press, the ball is still held.
		Assert.NotNull(Play.ball.attachedTrans);
		Vector3 missed = Play.FlightEnd();
		Assert.InRange(Math.Abs(missed.x - hoop.x), 3.5f, 100);
		Assert.InRange(Math.Abs(missed.z - hoop.z), 3.5f, 100);

		Play.Court();
		Play.PickUp();
		Play.Shoot(120);
		Assert.Null(Play.ball.attachedTrans);
		Assert.False(Play.player.hasBall);
	}

	[Theory]
	[InlineData(0.4f)]
	[InlineData(0.6f)]
	public void PowerOnTheEdgesOfTheScoringRangeMisses(float power)
	{
		Play.Court();
		Vector3 hoop = Play.ball.hoopPos;
		Play.PickUp();
		// Calls ShootPlayer directly with powers just outside the scoring band. Both are expected
		// to land at least 3.5 off the hoop on each axis.
		Play.ball.ShootPlayer(power);
		Vector3 missed = Play.FlightEnd();
		Assert.InRange(Math.Abs(missed.x - hoop.x), 3.5f, 100);
		Assert.InRange(Math.Abs(missed.z - hoop.z), 3.5f, 100);
	}

	[Fact]
	public void MadeWarmUpShotGoesToTheNPCAndPlaysTheIntro()
	{
		Play.Court();
		CameraMovement cam = Camera.main.GetComponent<CameraMovement>();
		Play.PickUp();
		Play.Shoot(40);
		Play.Until(() => Play.ball.attachedTrans == Play.npc.leftArm);
		Assert.Equal(0, Play.ball.score);
		Assert.Equal(1, Play.npc.freeShots);
		Assert.Equal(NPCBehavior.MoveState.onSideline, Play.npc.myMoveState);

		float shown = Time.time;
		for(int i = 0; i < Play.player.texts.Length; i++)
		{
			Play.Until(() => Play.player.texts[i].enabled);
			// Text i should appear 0.25 * i seconds after the first pass began, within 0.05.
			Assert.Equal(0.25f * i, Time.time - shown, 0.05);
		}
		Play.Until(() => Play.player.oneOnOne.enabled);
		Assert.False(Play.player.texts[0].enabled);
		Assert.False(Play.markerOn);
		Play.Until(() => Play.markerOn);
		Assert.True(Play.Near(cam.darkColor, Camera.main.backgroundColor));
		Assert.InRange(Vector3.Distance(Play.npc.startSpot, Play.npc.transform.position), 0, 0.2f);
		Color flash = FlashColor.instance.GetComponent<SpriteRenderer>().color;
		Play.Run(10);
		Assert.NotEqual(flash, FlashColor.instance.GetComponent<SpriteRenderer>().color);
	}

	[Fact]
	public void WarmUpMissesBounceLooseUntilTheFifthGoesToTheNPC()
	{
		Play.Court();
		for(int miss = 1; miss < 5; miss++)
		{
			Play.PickUp();
			Play.Shoot(3);
			// Each missed warm-up shot must end with the ball loose and physics-driven, with
			// freeShots equal to the miss count.
			Play.Until(() => Play.ball.attachedTrans == null && !Play.ball.GetComponent<Rigidbody>().isKinematic);
			Assert.Equal(miss, Play.npc.freeShots);
		}
		Play.PickUp();
		Play.Shoot(3);
		Play.Until(() => Play.ball.attachedTrans == Play.npc.leftArm);
		Assert.Equal(5, Play.npc.freeShots);
	}

	[Fact]
	public void WalkingToTheMarkerStartsTheGameOnlyOnceTheNPCHasArrived()
	{
		Play.Court();
		// A one-frame T press reaches the marker state without a warm-up shot.
		Play.Run(1, KeyCode.T);
		Play.Until(() => Play.markerOn);
		Play.WalkTo(() => FlashColor.instance.transform.position, 1);
		// Standing on the marker before the NPC arrives must not start the game.
		Play.Run(30);
		Assert.False(Play.ball.gameStarted);
		Assert.False(Play.player.hasBall);

		Play.StartGame();
		Assert.True(Play.ball.gameStarted);
		Assert.True(Play.player.hasBall);
		Assert.Equal(PlayerControls.OffDef.offense, Play.player.myOffDef);
		Assert.Equal(NPCBehavior.MoveState.defense, Play.npc.myMoveState);
		Assert.False(Play.markerOn);
		Assert.False(Play.player.oneOnOne.enabled);
	}
}
