/*
 * Base class for playable characters. Skills sit in a dictionary keyed by single letters, and
 * UseSkill and PreUseSkill find the method named after the key through reflection. A subclass
 * therefore adds a skill by adding a SkillInfo entry and overriding the matching Q, W or E method
 * and its PreUse preview. Using a skill sets its cooldown to the maximum and marks the turn as
 * moved; EndTurn lowers every cooldown by one and clears that mark. When health runs out, Die
 * calls the controller's GameOver and leaves the unit on the board.
 */
using System;
using System.Collections.Generic;
using System.Numerics;

public class Player : Ally {
    public int bullets;
    public string passive;
	public bool moved;
	public bool dontSummon;

	public virtual void IncreaseBullets() {
		bullets++;
	}

	public override void LoseHealth() {
        base.LoseHealth();
        // Raised on every hit; this class only sets it and never resets it.
        dontSummon = true;
        if(gameController.grandController.GetSoundEffectSetting() == 1) {
            gameController.sound_effects[2].Play();
        }
    }

	/// <summary>
	/// Keys double as method names: "Q" is run by Q and previewed by PreUseQ.
	/// </summary>
	public Dictionary<string, SkillInfo> skills = new Dictionary<string, SkillInfo>();

	public Player(Space space) : base(space) {
        maxHealth = 3;
		health = maxHealth;
        // Move has maxCooldown 0, so AddCooldown("M") leaves it at 0 and moving never has to wait.
        skills.Add("M", new SkillInfo("move", "", 0, 0, true));
	}

	public override void Die() {
		gameController.GameOver();
	}

	public virtual void EndTurn() {
		moved = false;
		// ReduceCooldown changes fields of the SkillInfo objects, not the dictionary's entries, so
		// this enumeration stays valid.
		foreach (KeyValuePair<string, SkillInfo> s in skills) {
			var key = s.Key;
			ReduceCooldown(key, 1);
		}
	}

	// The following are self-explanatory.
	public virtual bool UseSkill(string key, int row = -1, int column = -1) {
		// The key is used as a method name. If there is no public method of that name, GetMethod
		// returns null and the Invoke call throws.
		var methodInfo = GetType().GetMethod(key);
		bool success = (bool)methodInfo.Invoke(this, new object[] { row, column });
		if (success) {
			// Only a successful skill counts as the turn's action; an invalid target leaves moved
			// false.
			moved = true;
		}
		return success;
	}

	/// <summary>
	/// cooldown counts down toward 0 at each EndTurn; maxCooldown is the value AddCooldown resets
	/// it to.
	/// </summary>
	public class SkillInfo {
		public string name;
		public string description;
		public int maxCooldown;
		public int cooldown;
		// For UI to determine whether space is needed to choose.
		public bool hasParameter;

		public SkillInfo(string name, string description, int maxCooldown, int cooldown, bool hasParameter) {
			this.name = name;
			this.description = description;
			this.maxCooldown = maxCooldown;
			this.cooldown = cooldown;
			this.hasParameter = hasParameter;
		}
	}

	public void AddCooldown(string key) {
		// The key must already be in skills, or the indexer throws KeyNotFoundException. This
		// includes a subclass calling the base Q, W or E without adding that skill.
		SkillInfo s = skills[key];
		s.cooldown = s.maxCooldown;
	}

	public void ReduceCooldown(string key, int value = 1) {
		SkillInfo s = skills[key];
		// Clamped at zero: a cooldown of 1 reduced by 3 gives 0, not -2.
		s.cooldown = Math.Max(s.cooldown - value, 0);
	}

	// `row` and `column` denote where the mouse is at. See UseSkill in GameController.
	public virtual bool M(int row = -1, int column = -1) {
		// Accepts only an empty destination at Distance 1 from the current space. The direction is
		// stored as momentum before the move.
		if (gameController.Distance(space.GetPosition(), new Vector2(row, column)) == 1 &&
			gameController.GetSpace(row, column).GetUnit() == null) {
            AddCooldown("M");
			string direction = PositionToDirection(new Vector2(row, column));
			momentum = direction;
			Move(gameController.GetSpace(row, column));
			return true;
		}
		return false;
	}

	public virtual bool Q(int row = -1, int column = -1) {
		AddCooldown("Q");
		return true;
	}

	public virtual bool W(int row = -1, int column = -1) {
		AddCooldown("W");
		return true;
	}

	public virtual bool E(int row = -1, int column = -1) {
		AddCooldown("E");
		return true;
	}

	public virtual void SpecialRender() { }

	// For UI to render result of the skill.
	public List<Vector2> PreUseSkill(string key, int row = -1, int column = -1) {
		// Same reflection lookup as UseSkill with a "PreUse" prefix, so key "W" runs PreUseW. A
		// null result means there is nothing to preview.
		var methodInfo = GetType().GetMethod("PreUse" + key);
		return (List<Vector2>)methodInfo.Invoke(this, new object[] { row, column });
	}
	/// <summary>
	/// Repeats M's validity check so the preview and the move agree.
	/// </summary>
	public virtual List<Vector2> PreUseM(int row = -1, int column = -1) {
		if (gameController.Distance(space.GetPosition(), new Vector2(row, column)) == 1 &&
			gameController.GetSpace(row, column).GetUnit() == null) {
			List<Vector2> result = new List<Vector2>();
			result.Add(new Vector2(row, column));
			return result;
		}
		// Null rather than an empty list tells the caller the target is invalid.
		return null;
	}

	public virtual List<Vector2> PreUseQ(int row = -1, int column = -1) {
		return null;
	}

	public virtual List<Vector2> PreUseW(int row = -1, int column = -1) {
		return null;
	}

	public virtual List<Vector2> PreUseE(int row = -1, int column = -1) {
		return null;
	}

	// For UI to render skill status.
	public virtual void ShowSpecialSkillInfo(string key, UnityEngine.UI.Text specialText) { }

	public virtual void ShowSpecialSkillImage(string key, UnityEngine.UI.Image[] images) { }

	// Things to do before end turn.
	public virtual void PreEndTurn() { }

	// For button actions.
	public virtual void ButtonPress(string key) { }

	// Whether the skill is clickable.
	public virtual bool CanUse(string key) { return true; }
}
