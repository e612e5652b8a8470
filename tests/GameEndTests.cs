/*
 * Drives whole court sessions through the Play helpers and checks how play ends. Seven baskets
 * must show "Good Game" with the sky back near its starting colour, and checking the ball back
 * afterwards must freeze the player and lead through HandShake to the cover. R, Escape, idling, T,
 * L and B are tried on fresh courts, and the camera's trailing gap is measured along x.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GameEndTests
{
	[Fact]
	public void SeventhBasketEndsTheGameWithGoodGameUnderTheStartingSky()
	{
		Play.PlayToEnd();
		Assert.True(Play.ball.gameended);
		Play.Run(180);
		Assert.True(Play.player.oneOnOne.enabled);
		Assert.Equal("Good Game", Play.player.oneOnOne.text);
		Assert.True(Play.Near(Play.sky, Camera.main.backgroundColor));
	}

	// Waits for the NPC at its end spot, the ball dropped and both arms up in a third of a second,
	// then for the cover two seconds later.
	static void HandShake()
	{
		Play.Until(() => Vector3.Distance(Play.npc.endSpot, Play.npc.transform.position) < 0.2f);
		float arrived = Time.time;
		Play.Run(30);
		Assert.Equal(1.96f, Play.npc.leftArm.localPosition.y, 0.1);
		Assert.Equal(0.19f, Play.player.leftArm.localPosition.y, 0.02);
		Assert.Null(Play.ball.attachedTrans);
		Play.Until(() => Engine.level == 0);
		Assert.Equal(2.33f, Time.time - arrived, 0.1);
	}

	[Fact]
	public void CheckAfterTheEndLeadsToTheHandShakeAndBackToTheCover()
	{
		Play.PlayToEnd();
		Play.CheckBack();
		Vector3 frozen = Play.body.position;
		Play.Run(30, KeyCode.LeftArrow);
		Assert.Equal(frozen, Play.body.position);
		HandShake();
	}

	[Fact]
	public void RestartQuitAndIdleLeaveTheCourt()
	{
		Play.Court();
		Play.Run(1, KeyCode.R);
		Assert.Equal(0, Engine.level);

		Play.Court();
		Play.Run(1, KeyCode.Escape);
		Assert.True(Engine.quit);
		// Engine.quit is static and Load does not clear it, so it is reset here to leave no quit
		// flag for the rest of this test or later ones.
		Engine.quit = false;

		Play.Court();
		// 60 * 239 frames is 239 s of game time with no key held; the court is still loaded then
		// and gone 2 s later, so the idle limit falls between the two.
		Play.Run(60 * 239);
		Assert.Equal(1, Engine.level);
		Play.Run(60 * 2);
		Assert.Equal(0, Engine.level);
	}

	[Fact]
	public void KeysReplayTheIntroStartTheHandShakeAndLogTheNPC()
	{
		Play.Court();
		Play.Run(1, KeyCode.T);
		Play.Run(1);
		Assert.True(Play.player.texts[0].enabled);

		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		Play.Run(1, KeyCode.L);
		Console.SetOut(console);
		Assert.Equal("onSideline", log.ToString().Trim());

		Play.Run(1, KeyCode.B);
		HandShake();
	}

	[Fact]
	public void CameraFollowsThePlayerAlongXUpToItsEnd()
	{
		Play.Court();
		Transform cam = Camera.main.transform;
		float gap = cam.position.x - Play.body.position.x;
		Play.Run(60, KeyCode.RightArrow);
		Play.Run(60);
		float rest = Play.body.position.x + gap - cam.position.x;
		Assert.InRange(Math.Abs(rest), 0.4f, 0.5f);
		float x = cam.position.x;
		Play.Run(30);
		Assert.Equal(x, cam.position.x);
		Play.WalkTo(() => new Vector3(70, 0, 0), 1);
		Play.Run(60);
		Assert.Equal(66, cam.position.x);
	}
}
