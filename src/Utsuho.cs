/*
 * Implements a player whose Q, W and E skills each keep a small state machine across turns, and
 * whose passive upgrades a skill after five uses. UseSkill counts Q, W and E uses. At a count of
 * five, the descriptions and button sprites switch to their upgraded forms, and the next
 * successful use resets them. Q stores a direction that EndTurn fires along, W marks a cell and
 * later clears its 3*3 block, and E grows a sun ring by ring while PreEndTurn counts down its
 * stage and EExpiration explodes it. The stage fields, positions and the skills table's
 * hasParameter flags must change together.
 */
using System.Numerics;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vector2 = System.Numerics.Vector2;

public class Utsuho : Player
{
    /// <summary>
    /// Counts successful Q, W and E uses from 0 to 5; exactly 5 is the upgraded state that
    /// isUpgraded reports.
    /// </summary>
    private int passiveCount;
    /// <summary>
    /// Direction of a pending laser, null when none is pending. EndTurn fires along it from the
    /// player's space at that moment and then clears it.
    /// </summary>
    private string QDirection;
    /// <summary>
    /// Cell marked by the first normal W use; null when no W is pending.
    /// </summary>
    private Space WPosition;
    /// <summary>
    /// W countdown: 0 idle, 1 just marked, 2 after one EndTurn. An EndTurn at 2 calls WExpiration.
    /// </summary>
    private int WStage;
    /// <summary>
    /// Centre of the sun, null when there is none; E and PreUseE test it to choose placement over
    /// expansion.
    /// </summary>
    private Space EPosition;
    /// <summary>
    /// Radius of the outermost filled ring: -1 means no sun and 0 means the centre cell alone.
    /// </summary>
    private int ERadius = -1;
    /// <summary>
    /// Sun countdown read by PreEndTurn. It is 1 after any placement or expansion, and 2 after one
    /// PreEndTurn or when a ring touches a Player; a PreEndTurn at 2 explodes the sun.
    /// </summary>
    private int EStage;
    /// <summary>
    /// When set, PreEndTurn grows the sun every turn, and ResetSkillInfo turns E into a
    /// parameterless explosion.
    /// </summary>
    private bool autoE;
    /// <summary>
    /// Makes the next E call explode the sun at once instead of placing or expanding it.
    /// </summary>
    private bool explodeMode;
    /// <summary>
    /// Sprites keyed by skill letter that SpecialRender puts on the Q, W and E buttons;
    /// upgradedSprites holds the upgraded counterparts.
    /// </summary>
    public Dictionary<string, Sprite> originalSprites = new Dictionary<string, Sprite>();
    public Dictionary<string, Sprite> upgradedSprites = new Dictionary<string, Sprite>();

    public Utsuho(Space space) : base(space)
    {
        spriteName = "utsuho2";
        passive = "After using skills 5 times, your next skill is upgraded.";
        skills.Add("Q", new SkillInfo("hell_geyser", "Fires a laser towards a direction at the start of next turn.", 1, 0, true));
        skills.Add("W", new SkillInfo("conflagration_fall", "Clear the bullet at a location. Reactivate to clear a 3*3 square around it.", 1, 0, true));
        skills.Add("E", new SkillInfo("subterranean_sun", "Summon a sun at a location. Keep reactivating to expand it. The sun explodes upon expiration.", 2, 0, true));
        originalSprites.Add("Q", Resources.Load<Sprite>("hell_geyser"));
        originalSprites.Add("W", Resources.Load<Sprite>("conflagration_fall"));
        originalSprites.Add("E", Resources.Load<Sprite>("subterranean_sun"));
        upgradedSprites.Add("Q", Resources.Load<Sprite>("hell_geyser_"));
        upgradedSprites.Add("W", Resources.Load<Sprite>("conflagration_fall_"));
        upgradedSprites.Add("E", Resources.Load<Sprite>("subterranean_sun_"));
    }

    /// <summary>
    /// The counter moves only after base.UseSkill returns true, so failed uses and other keys leave
    /// it alone. Example: uses one to four raise it to 4, and the fifth raises it to 5 and switches
    /// to the upgraded texts. The sixth finds it at 5, sets it back to 0 and restores the normal
    /// texts.
    /// </summary>
    public override bool UseSkill(string key, int row = -1, int column = -1)
    {
        if (base.UseSkill(key, row, column))
        {
            if (key == "Q" || key == "W" || key == "E")
            {
                if (passiveCount < 5)
                {
                    passiveCount++;
                    if (passiveCount == 5)
                        ChangeSkillInfo();
                }
                else
                {
                    passiveCount = 0;
                    ResetSkillInfo();
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Switches to the upgraded texts while keeping W's target parameter. Setting WStage to 1
    /// starts the EndTurn countdown that ends in WExpiration. The E text stays unchanged while
    /// autoE is set.
    /// </summary>
    private void ChangeSkillInfo()
    {
        skills["Q"].description = "Fires a laser towards a direction. Repeat at the start of next turn.";
        skills["W"].description = "Clear a 3*3 square.";
        skills["W"].hasParameter = true;
        WStage = 1;
        if (!autoE)
            skills["E"].description = "Summon a 3*3 sun, or expand it twice.";
    }

    /// <summary>
    /// Restores the normal texts. With autoE set, E instead becomes a parameterless explosion:
    /// explodeMode is turned on, and the next E call consumes it through EExpiration.
    /// </summary>
    private void ResetSkillInfo()
    {
        skills["Q"].description = "Fires a laser towards a direction at the start of next turn.";
        skills["W"].description = "Clear the bullet at a location. Reactivate to clear a 3*3 square around it.";
        skills["W"].hasParameter = true;
        if (autoE)
        {
            explodeMode = true;
            skills["E"].description = "Explode the sun.";
            skills["E"].hasParameter = false;
        }
        else
            skills["E"].description = "Summon a sun at a location. Keep reactivating to expand it. The sun explodes upon expiration.";
    }

    /// <summary>
    /// True only at exactly 5. The next Q, W or E use resets the counter, so the upgrade lasts for
    /// one skill.
    /// </summary>
    private bool isUpgraded() => passiveCount == 5;

    /// <summary>
    /// Shows progress toward the upgrade for Q, W and E, for example 3/5, with the label passed
    /// through the controller's Translate.
    /// </summary>
    public override void ShowSpecialSkillInfo(string key, Text specialText)
    {
        if (key == "Q" || key == "W" || key == "E")
            specialText.text = gameController.grandController.Translate("Skill used") + ": " + passiveCount.ToString() + "/5";
    }

    /// <summary>
    /// Button slots 1, 2 and 3 are used for Q, W and E. The child named Image in each slot gets the
    /// upgraded or normal sprite, so this must run after the counter changes for the buttons to
    /// match.
    /// </summary>
    public override void SpecialRender()
    {
        if (isUpgraded())
        {
            gameController.skillButtons[1].transform.Find("Image").gameObject.GetComponent<Image>().sprite = upgradedSprites["Q"];
            gameController.skillButtons[2].transform.Find("Image").gameObject.GetComponent<Image>().sprite = upgradedSprites["W"];
            gameController.skillButtons[3].transform.Find("Image").gameObject.GetComponent<Image>().sprite = upgradedSprites["E"];
        }
        else
        {
            gameController.skillButtons[1].transform.Find("Image").gameObject.GetComponent<Image>().sprite = originalSprites["Q"];
            gameController.skillButtons[2].transform.Find("Image").gameObject.GetComponent<Image>().sprite = originalSprites["W"];
            gameController.skillButtons[3].transform.Find("Image").gameObject.GetComponent<Image>().sprite = originalSprites["E"];
        }
    }

    /// <summary>
    /// A target that PositionToDirection can't turn into a direction fails before the cooldown is
    /// added. Normally the shot is only stored for EndTurn. When upgraded, the line is cleared at
    /// once and the direction is still stored, so it fires a second time at the end of the turn.
    /// </summary>
    public override bool Q(int row = -1, int column = -1)
    {
        string direction = PositionToDirection(new Vector2(row, column));
        if (direction == null)
            return false;
        AddCooldown("Q");
        if (isUpgraded())
        {
            foreach(Space s in gameController.GetLine(space, direction))
            {
                s.Destroy();
            }
            QDirection = direction;
        }
        else
            QDirection = direction;
        return true;
    }

    /// <summary>
    /// Previews the line Q would clear from the current space; returns null when no direction
    /// matches.
    /// </summary>
    public override List<Vector2> PreUseQ(int row = -1, int column = -1)
    {
        string direction = PositionToDirection(new Vector2(row, column));
        if (direction == null)
            return null;
        List<Vector2> targets = new List<Vector2>();
        foreach(Space s in gameController.GetLine(space, direction))
        {
            targets.Add(s.GetPosition());
        }
        return targets;
    }

    /// <summary>
    /// Advances the sun countdown. Example: a sun placed this turn is at stage 1, and this call
    /// makes it 2. Unless E sets it back to 1 next turn, the following PreEndTurn explodes it. A
    /// ring that touched a Player sets stage 2 directly, so the explosion comes one call sooner.
    /// </summary>
    public override void PreEndTurn()
    {
        if (EStage == 1)
            EStage = 2;
        else if (EStage == 2)
            EExpiration();
        // With autoE, the stage goes back to 1 and the sun grows one ring per turn, so it expires
        // through this countdown only if the new ring touches a Player.
        if (autoE)
        {
            EStage = 1;
            EExpansion();
        }
    }

    /// <summary>
    /// The W countdown works like the sun's: a mark left unused through two EndTurn calls expires
    /// and puts W on cooldown.
    /// </summary>
    public override void EndTurn()
    {
        if (WStage == 1)
            WStage = 2;
        else if (WStage == 2)
            WExpiration();
        base.EndTurn();
        // The stored laser fires after base.EndTurn, from whatever space the player occupies then,
        // and is cleared so that it fires once.
        if (QDirection != null)
        {
            foreach (Space s in gameController.GetLine(space, QDirection))
            {
                s.Destroy();
            }
            QDirection = null;
        }
    }

    /// <summary>
    /// When upgraded, any pending mark is expired first, which also adds the cooldown, and then the
    /// chosen cell and its square neighbours are cleared in one use. Otherwise the first use clears
    /// one cell, remembers it and adds no cooldown. It also turns off hasParameter, so the second
    /// use needs no target and ignores row and column.
    /// </summary>
    public override bool W(int row = -1, int column = -1)
    {
        if (isUpgraded())
        {
            WExpiration();
            Space selected = gameController.GetSpace(row, column);
            selected.Destroy();
            foreach (Space s in selected.GetSquareNeighbors())
            {
                s.Destroy();
            }
            return true;
        }
        if (WPosition == null)
        {
            WPosition = gameController.GetSpace(row, column);
            WPosition.Destroy();
            WStage = 1;
            skills["W"].hasParameter = false;
            return true;
        }
        // Second use: clears the marked cell and its square neighbours, then WExpiration adds the
        // cooldown and forgets the mark.
        WPosition.Destroy();
        foreach(Space s in WPosition.GetSquareNeighbors())
        {
            s.Destroy();
        }
        WExpiration();
        return true;
    }

    /// <summary>
    /// The only path that puts W on cooldown. It also restores hasParameter, so the next W asks for
    /// a target again.
    /// </summary>
    private void WExpiration()
    {
        WStage = 0;
        AddCooldown("W");
        skills["W"].hasParameter = true;
        WPosition = null;
    }

    /// <summary>
    /// Mirrors W's three cases: the chosen cell with its square neighbours when upgraded, the
    /// single chosen cell when nothing is marked, and the marked cell's block otherwise.
    /// </summary>
    public override List<Vector2> PreUseW(int row = -1, int column = -1)
    {
        if (isUpgraded())
        {
            List<Vector2> targets = new List<Vector2>
            {
                new Vector2(row, column)
            };
            foreach(Space s in gameController.GetSpace(row, column).GetSquareNeighbors())
            {
                targets.Add(s.GetPosition());
            }
            return targets;
        }
        if (WPosition == null)
        {
            List<Vector2> targets = new List<Vector2>();
            targets.Add(new Vector2(row, column));
            return targets;
        }
        List<Vector2> targets2 = new List<Vector2>();
        targets2.Add(WPosition.GetPosition());
        foreach (Space s in WPosition.GetSquareNeighbors())
        {
            targets2.Add(s.GetPosition());
        }
        return targets2;
    }

    /// <summary>
    /// explodeMode is checked before everything else, including the upgraded state.
    /// </summary>
    public override bool E(int row = -1, int column = -1)
    {
        if (explodeMode)
        {
            EExpiration();
            Debug.Log("sun exploded");
            return true;
        }
        // When upgraded, a new sun is placed and immediately grown to radius 1, or an existing sun
        // grows by two rings in one use.
        if (isUpgraded())
        {
            if (EPosition == null)
            {
                // A Player on the chosen cell rejects placement before any state changes.
                if (gameController.GetSpace(row, column).GetUnit() is Player)
                {
                    return false;
                }
                EPosition = gameController.GetSpace(row, column);
                EPosition.Destroy();
                EPosition.SetUnit(new SunFragment(EPosition));
                // The radius passes through 0 for the centre and is raised to 1 for the first
                // ring, the same step an expansion makes.
                ERadius = 0;
                EStage = 1;
                skills["E"].hasParameter = false;
                ERadius = ERadius + 1;
                foreach(Space s in SunRing(EPosition, ERadius))
                {
                    // Ring cells holding a Player are not overwritten; they set hit and stage 2,
                    // so the sun explodes at the next PreEndTurn. Every other ring cell is cleared
                    // and filled with a SunFragment.
                    if (s.GetUnit() is Player)
                    {
                        hit = true;
                        EStage = 2;
                    }
                    else
                    {
                        s.Destroy();
                        s.SetUnit(new SunFragment(s));
                    }
                }
                return true;
            }
            // Each growth step resets the countdown to 1 before the new rings can set it to 2.
            EStage = 1;
            ERadius++;
            foreach (Space s in SunRing(EPosition, ERadius))
            {
                if (s.GetUnit() is Player)
                {
                    hit = true;
                    EStage = 2;
                }
                else
                {
                    s.Destroy();
                    s.SetUnit(new SunFragment(s));
                }
            }
            ERadius++;
            foreach (Space s in SunRing(EPosition, ERadius))
            {
                if (s.GetUnit() is Player)
                {
                    hit = true;
                    EStage = 2;
                }
                else
                {
                    s.Destroy();
                    s.SetUnit(new SunFragment(s));
                }
            }
            return true;
        }
        // Normal placement makes only the centre cell a sun, at radius 0. hasParameter is turned
        // off so that later uses expand without a target.
        if (EPosition == null)
        {
            if (gameController.GetSpace(row, column).GetUnit() is Player)
            {
                return false;
            }
            EPosition = gameController.GetSpace(row, column);
            EPosition.Destroy();
            EPosition.SetUnit(new SunFragment(EPosition));
            ERadius = 0;
            EStage = 1;
            skills["E"].hasParameter = false;
            return true;
        }
        // Normal reactivation grows one ring. No cooldown is added here; only EExpiration adds it.
        EStage = 1;
        ERadius++;
        foreach(Space s in SunRing(EPosition, ERadius))
        {
            if (s.GetUnit() is Player)
            {
                hit = true;
                EStage = 2;
            }
            else
            {
                s.Destroy();
                s.SetUnit(new SunFragment(s));
            }
        }
        return true;
    }

    /// <summary>
    /// One ring of growth, with the same Player rule as in E, called by PreEndTurn when autoE is
    /// set. EPosition must already be set, because SunRing reads its position.
    /// </summary>
    private void EExpansion()
    {
        ERadius++;
        foreach (Space s in SunRing(EPosition, ERadius))
        {
            if (s.GetUnit() is Player)
            {
                hit = true;
                EStage = 2;
            }
            else
            {
                s.Destroy();
                s.SetUnit(new SunFragment(s));
            }
        }
    }

    /// <summary>
    /// Mirrors E's placement and expansion cases, returning null to mark placement on a Player's
    /// cell as invalid. Expansion previews the next one or two rings beyond ERadius.
    /// </summary>
    public override List<Vector2> PreUseE(int row = -1, int column = -1)
    {
        if (isUpgraded())
        {
            if (EPosition == null)
            {
                if (gameController.GetSpace(row, column).GetUnit() is Player)
                {
                    return null;
                }
                List<Vector2> targets = new List<Vector2>();
                targets.Add(new Vector2(row, column));
                foreach(Space s in gameController.GetSpace(row, column).GetSquareNeighbors())
                {
                    targets.Add(s.GetPosition());
                }
                return targets;
            }
            else
            {
                List<Vector2> targets = new List<Vector2>();
                foreach(Space s in SunRing(EPosition, ERadius + 1))
                {
                    targets.Add(s.GetPosition());
                }
                foreach (Space s in SunRing(EPosition, ERadius + 2))
                {
                    targets.Add(s.GetPosition());
                }
                return targets;
            }
        }
        if (EPosition == null)
        {
            if (gameController.GetSpace(row, column).GetUnit() is Player)
            {
                return null;
            }
            List<Vector2> targets = new List<Vector2>();
            targets.Add(new Vector2(row, column));
            return targets;
        }
        else
        {
            List<Vector2> targets = new List<Vector2>();
            foreach (Space s in SunRing(EPosition, ERadius + 1))
            {
                targets.Add(s.GetPosition());
            }
            return targets;
        }
    }

    /// <summary>
    /// Scans the whole 7*7 board and keeps the cells whose controller-measured ContinuousDistance
    /// from origin equals newRadius exactly. Each ring therefore holds only the cells at that one
    /// distance, and different radii never share a cell.
    /// </summary>
    private List<Space> SunRing(Space origin, int newRadius)
    {
        List<Space> ring = new List<Space>();
        for (int r = 0; r < 7; r++)
        {
            for (int c = 0; c < 7; c++)
            {
                if (gameController.ContinuousDistance(origin.GetPosition(), new Vector2(r, c)) == newRadius)
                {
                    ring.Add(gameController.GetSpace(r, c));
                }
            }
        }
        return ring;
    }

    /// <summary>
    /// The explosion clears the ring just beyond the current radius, so it must run before ERadius
    /// and EPosition are reset, and EPosition must be non-null here. Example: a sun of radius 2
    /// clears the cells at distance 3.
    /// </summary>
    private void EExpiration()
    {
        foreach (Space s in SunRing(EPosition, ERadius + 1))
        {
            s.Destroy();
        }
        EStage = 0;
        ERadius = -1;
        EPosition = null;
        AddCooldown("E");
        skills["E"].hasParameter = true;
        skills["E"].description = "Summon a sun at a location. Keep reactivating to expand it. The sun explodes upon expiration.";
        autoE = false;
        explodeMode = false;
        // Fragments are removed by emptying their cells rather than through Destroy, scanning all
        // 49 cells.
        for (int r = 0; r < 7; r++)
        {
            for (int c = 0; c < 7; c++)
            {
                if (gameController.GetSpace(r, c).GetUnit() is SunFragment)
                    gameController.GetSpace(r, c).SetUnit(null);
            }
        }
    }
}
