/*
 * Reimu's three skills share one status flag. Q, W and E each explode their cleared targets while
 * the flag is held, then drop it. E, grazes and hits grant the flag again through
 * GainFantasyHeaven. An explosion clears enemies on the orthogonal neighbours of a cleared space.
 * Granting the flag while it is already held clears and explodes the nearest enemy instead.
 */
using System.Collections.Generic;
using System.Numerics;

public class Reimu : Player {
	private bool fantasyHeaven;
    
	public Reimu(Space space) : base(space) {
        spriteName = "reimu2";
        passive = "Hit or Graze grants fantasy heaven status, causing your next skill to explode the targets. The status doesn't stack, but explode a nearest bullet instead.";

		skills.Add("Q", new SkillInfo("demon_sealing_needle", "Clear the first 2 bullets in the direction.", 2, 0, true));
		skills.Add("W", new SkillInfo("fantasy_seal", "Clear the nearest bullet, three times.", 4, 0, false));
		skills.Add("E", new SkillInfo("fantasy_heaven", "Clear a 3*3 square around you. Gain fantasy heaven status.", 7, 0, false));
	}

	public override bool Q(int row = -1, int column = -1) {
		string direction = PositionToDirection(new Vector2(row, column));
		if (direction != null) {
            AddCooldown("Q");
			// Two passes along the line. Each pass stops at the first space whose Destroy reports
			// an enemy, so at most two clears happen.
			for (int i = 0; i < 2; i++) {
				foreach (Space s in gameController.GetLine(space, direction)) {
					if (s.Destroy()) {
						if (fantasyHeaven) {
							Explode(s);
						}
						break;
					}
				}
			}
			// Dropped even when nothing in the line was hit.
			fantasyHeaven = false;
			return true;
		}
		return false;
	}

	public override List<Vector2> PreUseQ(int row = -1, int column = -1) {
		string direction = PositionToDirection(new Vector2(row, column));
		if (direction == null) {
			return null;
		}
		else {
			List<Vector2> result = new List<Vector2>();
			foreach (Space s in gameController.GetLine(space, direction)) {
				result.Add(s.GetPosition());
			}
			return result;
		}
	}

	public override bool W(int row = -1, int column = -1) {
		AddCooldown("W");
        for (int i = 0; i < 3; i++) {
			var target = space.FindNearestEnemy();
			if (target != null) {
				target.Destroy();
				if (fantasyHeaven) {
					Explode(target.GetSpace());
				}
			}
		}
		// Dropped only after all three clears, so every one of them explodes while the status is
		// held.
		fantasyHeaven = false;
		return true;
	}

	public override List<Vector2> PreUseW(int row = -1, int column = -1) {
		List<Vector2> result = new List<Vector2>();
		result.Add(space.GetPosition());
		return result;
	}

	public override bool E(int row = -1, int column = -1) {
		AddCooldown("E");
        List<Space> squareNeighbors = space.GetSquareNeighbors();
		List<Space> exploded = new List<Space>();
		foreach (Space s in squareNeighbors) {
			if (s.Destroy()) {
				exploded.Add(s);
			}
		}
		// Only spaces that actually held an enemy explode.
		if (fantasyHeaven) {
			foreach (Space s in exploded) {
				Explode(s);
			}
			fantasyHeaven = false;
		}
		// Runs after the flag is dropped, so E always ends with the status held, whether or not it
		// was held before.
		GainFantasyHeaven();
		return true;
	}

	private void GainFantasyHeaven() {
		if (!fantasyHeaven) {
			fantasyHeaven = true;
		}
		else {
			// Status already held: it does not stack, and the nearest enemy is cleared and
			// exploded instead.
			var target = space.FindNearestEnemy();
			if (target != null) {
				var position = target.GetSpace();
				position.Destroy();
				Explode(position);
			}
		}
	}

	public override List<Vector2> PreUseE(int row = -1, int column = -1) {
		List<Vector2> result = new List<Vector2>();
		foreach (Space s in space.GetSquareNeighbors()) {
			result.Add(s.GetPosition());
		}
		return result;
	}

	/// <summary>
	/// At most four neighbours, fewer at the board's edges.
	/// </summary>
	private void Explode(Space target) {
		foreach (Space s in target.GetNeighbors()) {
			s.Destroy();
		}
	}

	public override void SpecialRender() {
		if (fantasyHeaven) {
			// Drawn after the normal sprite so the held status shows on Reimu's cell.
			space.SetImage(gameController.sprites["orb"]);
		}
	}

	public override void Graze(Enemy enemy) {
		base.Graze(enemy);
		GainFantasyHeaven();
	}

	public override void LoseHealth() {
		base.LoseHealth();
		GainFantasyHeaven();
	}
}
