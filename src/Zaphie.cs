/*
 * An enemy that never attacks and takes one random step when Orin allows it. Its destruction is
 * reported to Orin, which either tallies it or summons at once.
 */
using System;
using System.Collections.Generic;
using System.Numerics;

public class Zaphie : Enemy {
	System.Random rng;
	Orin orin;
	/// <summary>
	/// Set on the first Destroy, after which RandomMove and Destroy do nothing, so each Zaphie is
	/// reported to Orin once.
	/// </summary>
	bool dead;
	public Zaphie(Space space, Player player, Orin orin, System.Random rng) : base(space, player) {
		spriteName = "zaphie";
		this.orin = orin;
		this.rng = rng;
	}

	override
	public void Attack(Ally target) {}

	public void RandomMove() {
		if (dead) {
			return;
		}
		if (!orin.GetZaphieMove()) {
			return;
		}
		List<Space> neighbors = space.GetNeighbors();
		List<Space> possibleNeighbors = new List<Space>();
		foreach (Space neighbor in neighbors) {
			// Players and both Zaphie kinds are never candidates; any other square, empty or
			// occupied, may be picked.
			if (neighbor.GetUnit() is Player || neighbor.GetUnit() is Zaphie || neighbor.GetUnit() is Zaphie_) {
				continue;
			}
			possibleNeighbors.Add(neighbor);
		}
		if (possibleNeighbors.Count > 0) {
			Space selectedNeighbor = possibleNeighbors[rng.Next(possibleNeighbors.Count)];
			// A Ghost and this Zaphie destroy each other; any other occupant leaves the Zaphie
			// where it is.
			if (selectedNeighbor.GetUnit() is Ghost) {
				Destroy();
				selectedNeighbor.Destroy();
			} else if (selectedNeighbor.GetUnit() is Danmaku) {
				// The Danmaku is cleared before Move.
				selectedNeighbor.Destroy();
				Move(selectedNeighbor);
			} else if (selectedNeighbor.GetUnit() == null) {
				Move(selectedNeighbor);
			}
		}
	}

	override
	public void Destroy() {
		if (dead) {
			return;
		}
		dead = true;
		space.SetUnit(null);
		// While Orin delays summoning, destroyed Zaphies are counted instead of each summoning at
		// once.
		if (orin.delaySummon) {
			orin.zaphieSummonCount++;
		} else {
			orin.Zaphie_Summon();
		}
	}

	public bool CanMove(string direction) {
		Space next = space.Next(direction);
		if (next == null) {
			return false;
		}
		if (next.GetUnit() == null) {
			return true;
		}
		if (next.GetUnit() is Orin) {
			return false;
		}
		if (next.GetUnit() is Zaphie_) {
			return false;
		}
		// A line of Zaphies can move only if the front one can; for example, two in a row before
		// an empty square gives true.
		if (next.GetUnit() is Zaphie) {
			return ((Zaphie) next.GetUnit()).CanMove(direction);
		}
		return true;
	}
}
