/*
 * Starts a game with Play.StartGame and checks the NPC against the player: its guarding spot and
 * facing, a shot blocked in the air and chased after it lands, a missed shot chased too, the NPC's
 * pickup and basket from one of its targetLocs, and a ball taken on defense that counts as checked
 * only at the marker.
 */
using System;
using UnityEngine;
using Xunit;

public class OpponentTests
{
	/// <summary>
	/// Looked up on each use, since every Load builds a new ball.
	/// </summary>
	static Rigidbody ballBody { get { return Play.ball.GetComponent<Rigidbody>(); } }

	static void AssertGuarding()
	{
		Vector3 player = Play.body.position;
		// The guard spot lies desDistFromPlayer of the way from the player to the hoop: a player
		// at (0, 0, 0) and a hoop at (-32.2, 0, 0) with 0.15 give (-4.83, 0, 0).
		Vector3 spot = player - (player - Play.npc.flatHoopPos) * Play.npc.desDistFromPlayer;
		Vector3 at = Play.npc.transform.position;
		Assert.InRange(Vector3.Distance(new Vector3(spot.x, at.y, spot.z), at), 0, 0.01f);
		Vector3 torso = Play.player.torso.position;
		// The expected yaw is the bearing from the NPC to the player's torso, turned by 180
		// degrees.
		float facing = (float)(Math.Atan2(torso.x - at.x, torso.z - at.z) * 180 / Math.PI) + 180;
		// The difference is folded into -180 to 180, so yaws of 1 and 359 differ by 2, not 358.
		Assert.InRange(((Play.npc.transform.eulerAngles.y - facing) % 360 + 540) % 360 - 180, -1, 1);
	}

	[Fact]
	public void DefenderStandsBetweenThePlayerAndTheHoopFacingThePlayer()
	{
		Play.StartGame();
		Play.Run(30);
		AssertGuarding();
		Assert.True(Play.npc.transform.position.x < Play.body.position.x);
		Play.Run(40, KeyCode.LeftArrow, KeyCode.DownArrow);
		Play.Run(5);
		AssertGuarding();
	}

	[Fact]
	public void ShotInTheGameIsBlockedInTheAirAndChasedOnLanding()
	{
		Play.StartGame();
		Play.Run(30);
		Play.Shoot(40);
		Play.Until(() => !ballBody.isKinematic);
		Assert.Contains(Play.npc.allCols, col => Vector3.Distance(col.transform.position, Play.ball.transform.position) < col.radius + 1.5f);
		Assert.True(ballBody.velocity.x > 0);
		Play.Run(20);
		Assert.True(Play.npc.transform.position.y > 2);
		Assert.True(Play.npc.leftArm.localPosition.y > 4 && Play.npc.rightArm.localPosition.y > 4);
		Play.Until(() => Play.npc.myMoveState == NPCBehavior.MoveState.chasingBall);
		Assert.Equal(0, Play.npc.transform.position.y);
	}

	[Fact]
	public void MissedShotInTheGameIsChasedToo()
	{
		Play.StartGame();
		// With every NPC collider off, nothing can block the shot.
		foreach(Collider col in Play.npc.allCols)
		{
			col.enabled = false;
		}
		Play.Shoot(100);
		Play.Until(() => Play.npc.myMoveState == NPCBehavior.MoveState.chasingBall);
		Play.Until(() => Play.ball.attachedTrans == Play.npc.leftArm);
	}

	[Fact]
	public void NPCPicksUpTheLooseBallAndScoresFromATarget()
	{
		Play.StartGame();
		Play.Shoot(40);
		Play.Until(() => Play.ball.attachedTrans == Play.npc.leftArm);
		Assert.Equal(PlayerControls.OffDef.defense, Play.player.myOffDef);
		Play.Until(() => Play.ball.attachedTrans == null);
		Assert.Contains(Play.npc.targetLocs, spot => Vector3.Distance(spot, Play.npc.transform.position) < 0.5f);
		Play.Until(() => Play.ball.score == 1);
		Assert.True(Play.player.oneOnOne.enabled);
		Assert.Equal("1 - 0", Play.player.oneOnOne.text);
		// The score text, on at the scoring frame, is still on 115 frames later and off by 125, so
		// it shows for about two seconds.
		Play.Run(115);
		Assert.True(Play.player.oneOnOne.enabled);
		Play.Run(10);
		Assert.False(Play.player.oneOnOne.enabled);
		Play.Until(() => Vector3.Distance(Play.npc.CenterSpot, Play.npc.transform.position) < 0.2f);
		Assert.Equal(PlayerControls.OffDef.defense, Play.player.myOffDef);
		Assert.All(Play.npc.allCols, col => Assert.True(col.enabled));
	}

	[Fact]
	public void BallPickedUpOnDefenseIsCheckedBackOnlyAtTheMarker()
	{
		Play.StartGame();
		Play.Shoot(40);
		Play.Until(() => Play.ball.score == 1);
		Play.Until(() => Play.ball.attachedTrans == null && !ballBody.isKinematic);
		Play.PickUp();
		Assert.True(Play.markerOn);
		Assert.Equal(FlashColor.instance.otherSpot, FlashColor.instance.transform.position);
		// Pressing Space away from the marker keeps the ball in hand and the marker lit; only at
		// the marker does the marker go out and the NPC get the ball.
		Play.WalkTo(() => new Vector3(-10, 0, 0), 1);
		Play.Run(1, KeyCode.Space);
		Play.Run(60);
		Assert.True(Play.player.hasBall);
		Assert.True(Play.markerOn);
		Play.WalkTo(() => FlashColor.instance.transform.position, 1);
		Play.Run(1, KeyCode.Space);
		Assert.False(Play.markerOn);
		Play.Until(() => Play.ball.attachedTrans == Play.npc.leftArm);
		Play.Until(() => Play.npc.myMoveState == NPCBehavior.MoveState.moving);
	}
}
