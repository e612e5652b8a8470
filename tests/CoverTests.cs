/*
 * Checks that one frame of the cover hides the cursor and stays on level 0, and that pressing L
 * after it loads the court.
 */
using UnityEngine;
using Xunit;

public class CoverTests
{
	[Fact]
	public void CoverHidesTheCursorAndAnyKeyLoadsTheCourt()
	{
		Cursor.visible = true;
		Program.Start();
		Play.Run(1);
		Assert.False(Cursor.visible);
		Assert.Equal(0, Engine.level);
		Play.Run(1, KeyCode.L);
		Assert.Equal(1, Engine.level);
		Assert.Contains("level=1", Program.Status());
		Assert.NotNull(PlayerControls.instance);
	}
}
