/*
 * Remilia's passive, MiserableFate, runs at each end of turn before cooldowns tick and the turn
 * counter advances. On even turns it clears up to two random Danmaku; on odd turns it clears one
 * random Ghost. It fires once when health is 1, or twice at any health while the counter set by W
 * is positive. Q and E act on cells the controller's ContinuousDistance puts at 1 from a centre.
 * Each PreUse method repeats the same selection so the preview matches the effect.
 */
using System.Collections.Generic;
using System.Numerics;

public class Remilia : Player {

	private int turn;
	private int Wturn;

	public override void EndTurn() {
		// Runs before Wturn drops and turn grows, so W's value of 3 covers the turn W is used plus
		// the next two: 3 to 2, 2 to 1, 1 to 0.
		MiserableFate();
		if (Wturn > 0) {
			Wturn--;
		}
		base.EndTurn();
		// turn starts at 1, so the first end of turn takes the odd, Ghost branch.
		turn++;
	}

	public Remilia(Space space) : base(space) {
        spriteName = "remilia2";
        passive = "At the end of each turn, if your health is 1, randomly clear a ghost for odd turns, or randomly clear two bullets for even turns.";

		skills.Add("Q", new SkillInfo("spear_the_gungnir", "Clear the first bullet in the direction, then clear a 3*3 square around it.", 5, 0, true));
		skills.Add("W", new SkillInfo("obscuring_red_mist", "Lose 1 life. Passive effect has no limitation and triggers twice for the next 3 turns.", 3, 0, false));
		skills.Add("E", new SkillInfo("scarlet_nightless_castle", "Clear a 3*3 square around you. For each bonus clear, cd+1. For every 5 bonus clear, restore 1 health.", 2, 0, false));

		turn = 1;
		Wturn = 0;
	}

	private void SingleMiserableFate() {
		if (turn % 2 == 0) {
			List<Space> list = new List<Space>();
			// Rescans the whole 7 by 7 board on each call, so the second call of a pair sees the
			// board as the first call left it.
			for (int i = 0; i < 7; i++) {
				for (int j = 0; j < 7; j++) {
					if (gameController.GetSpace(i, j).GetUnit() is Danmaku) {
						list.Add(gameController.GetSpace(i, j));
					}
				}
			}
			if (list.Count > 0) {
				if (list.Count == 1) {
					list[0].Destroy();
				}
				else {
					// Range with int bounds excludes the maximum, giving indices 0 to Count-1. b
					// is redrawn until it differs from a, which ends because Count is at least 2
					// here.
					int a = UnityEngine.Random.Range(0, list.Count);
					int b = UnityEngine.Random.Range(0, list.Count);
					while (b == a) {
						b = UnityEngine.Random.Range(0, list.Count);
					}
					list[a].Destroy();
					list[b].Destroy();
				}
            }
        }
		else {
			List<Space> list = new List<Space>();
			for (int i = 0; i < 7; i++) {
				for (int j = 0; j < 7; j++) {
					if (gameController.GetSpace(i, j).GetUnit() is Ghost) {
						list.Add(gameController.GetSpace(i, j));
					}
				}
			}
			if (list.Count > 0) {
				list[UnityEngine.Random.Range(0, list.Count)].Destroy();
			}
		}
	}

	private void MiserableFate() {
		if (Wturn > 0) {
			SingleMiserableFate();
			SingleMiserableFate();
		}
		else {
			if (health == 1) {
				SingleMiserableFate();
			}
		}
	}

	public override bool Q(int row = -1, int column = -1) {
		List<Space> list = gameController.GetLine(space, PositionToDirection(new Vector2(row, column)));
		// 999 marks "no target yet". The strict < keeps the first of equally near enemies in
		// GetLine's order.
		int d = 999;
		Space mySpace = null;
		foreach (Space s in list) {
			if (s.GetUnit() is Enemy && gameController.ContinuousDistance(space.GetPosition(), s.GetPosition()) < d) {
				d = gameController.ContinuousDistance(space.GetPosition(), s.GetPosition());
				mySpace = s;
			}
		}
		if (mySpace != null) {
            // The cooldown starts only when a target exists. Otherwise false is returned and
            // UseSkill leaves moved unset.
            AddCooldown("Q");
			List<Space> splash = new List<Space>();
			splash.Add(mySpace);
			// The splash is the target plus every board cell at ContinuousDistance 1 from it.
			for (int i = 0; i < 7; i++) {
				for (int j = 0; j < 7; j++) {
					if (gameController.ContinuousDistance(mySpace.GetPosition(), new Vector2(i, j)) == 1) {
						splash.Add(gameController.GetSpace(i, j));
					}
				}
			}
			foreach (Space s in splash) {
				s.Destroy();
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Must stay in step with Q, since it repeats the same target and splash selection for display.
	/// </summary>
	public override List<Vector2> PreUseQ(int row = -1, int column = -1) {
		List<Space> list = gameController.GetLine(space, PositionToDirection(new Vector2(row, column)));
		int d = 999;
		Space mySpace = null;
		foreach (Space s in list) {
			if (s.GetUnit() is Enemy && gameController.ContinuousDistance(space.GetPosition(), s.GetPosition()) < d) {
				d = gameController.ContinuousDistance(space.GetPosition(), s.GetPosition());
				mySpace = s;
			}
		}
		if (mySpace != null) {
			List<Vector2> splash = new List<Vector2>();
			splash.Add(mySpace.GetPosition());
			for (int i = 0; i < 7; i++) {
				for (int j = 0; j < 7; j++) {
					if (gameController.ContinuousDistance(mySpace.GetPosition(), new Vector2(i, j)) == 1) {
						splash.Add(gameController.GetSpace(i, j).GetPosition());
					}
				}
			}
			return splash;
		}
		return null;
	}

	public override bool W(int row = -1, int column = -1) {
		AddCooldown("W");
		hit = true;
		Wturn = 3;
		return true;
	}

	public override List<Vector2> PreUseW(int row = -1, int column = -1) {
		List<Vector2> result = new List<Vector2>();
		result.Add(space.GetPosition());
		return result;
	}

	public override void ShowSpecialSkillInfo(string key, UnityEngine.UI.Text specialText) {
		if (key == "W") {
			if (Wturn > 0) {
				// Shown only while W's effect lasts; otherwise the text is blanked.
				specialText.text = gameController.grandController.Translate("Turns left") + ": " + Wturn.ToString();
			}
			else {
				specialText.text = "";
			}
		}
	}

	public override bool E(int row = -1, int column = -1) {
		AddCooldown("E");
        // Clears are measured as the growth of bullets during the loop, not counted directly.
        int originalBullets = bullets;
		for (int i = 0; i < 7; i++) {
			for (int j = 0; j < 7; j++) {
				if (gameController.ContinuousDistance(space.GetPosition(), new Vector2(i, j)) == 1 &&
					gameController.GetSpace(i, j).GetUnit() is Enemy) {
					gameController.GetSpace(i, j).Destroy();
				}
			}
		}
		int difference = bullets - originalBullets;
		// Floor of difference/5. With 7 clears, (7-2)/5 restores 1 health, and the cooldown set to
		// 2 above ends at 9 after seven increments.
		int d = (difference - difference % 5) / 5;
		for (int i = 0; i < d; i++) {
			RestoreHealth();
		}
		for (int i = 0; i < difference; i++) {
			// Can rise above maxCooldown; EndTurn then lowers it one per turn as usual.
			skills["E"].cooldown++;
		}
		return true;
	}

	public override List<Vector2> PreUseE(int row = -1, int column = -1) {
		List<Vector2> result = new List<Vector2>();
		for (int i = 0; i < 7; i++) {
			for (int j = 0; j < 7; j++) {
				if (gameController.ContinuousDistance(space.GetPosition(), new Vector2(i, j)) == 1) {
					result.Add(gameController.GetSpace(i, j).GetPosition());
				}
			}
		}
		return result;
	}

}
