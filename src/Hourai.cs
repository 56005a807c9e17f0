/*
 * An enemy that, when destroyed, also destroys every enemy on its surrounding squares.
 */
using System.Numerics;

public class Hourai : Enemy {
	public Hourai(Space space, Player player) : base(space, player) {
		spriteName = "hourai";
	}

	override
	public void Destroy() {
		base.Destroy();
		// Neighboring Hourai repeat this in turn, so destruction can chain.
		foreach (Space neighbor in space.GetSquareNeighbors()) {
			if (neighbor.GetUnit() is Enemy) {
				((Enemy) neighbor.GetUnit()).Destroy();
			}
		}
	}
}
