/*
 * Checks the doll's angle helpers and its DisActiveDoll message through the shared Game driver.
 * The static helpers are called directly. calAngle and the message need a loaded level, so those
 * steps come after Game.Load and find the doll in the scene.
 */
using UnityEngine;
using Xunit;

public class HelperTests {
	[Fact]
	public void Angle_helpers_measure_unsigned_signed_and_three_point_angles() {
		// Unsigned angle: x to z is a right angle whichever way it turns.
		Assert.Equal(90, Zoombie.Angle(new Vector3(1, 0, 0), new Vector3(0, 0, 1)), 3);
		Assert.Equal(-90, Zoombie.SignedAngle(new Vector3(1, 0, 0), new Vector3(0, 0, 1)), 3);
		Assert.Equal(90, Zoombie.SignedAngle(new Vector3(0, 0, 1), new Vector3(1, 0, 0)), 3);
		Game.Load();
		var zoombie = Game.Doll().GetComponent<Zoombie>();
		// The vertex is the middle point (1,1). Swapping the outer points turns 90 into 270, so
		// calAngle is expected to give a directed angle in 0..360 rather than the smaller one.
		Assert.Equal(90, zoombie.calAngle(new Vector2(2, 1), new Vector2(1, 1), new Vector2(1, 2)), 3);
		Assert.Equal(270, zoombie.calAngle(new Vector2(1, 2), new Vector2(1, 1), new Vector2(2, 1)), 3);
	}

	[Fact]
	public void DisActiveDoll_deactivates_the_doll() {
		Game.Load();
		GameObject doll = Game.Doll();
		// The message goes to the symbol object, yet it is the doll that must end up inactive.
		GameObject.Find("SpinningSymbol").SendMessage("DisActiveDoll");
		Assert.False(doll.activeInHierarchy);
	}
}
