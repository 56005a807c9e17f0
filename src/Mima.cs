/*
 * Mima's skills clear bullets on a 7×7 board with coordinates 0 to 6, and summon a Ghost on every
 * empty cell a skill reaches. The PreUse methods gather targets for Q, W and E one click at a
 * time. Each first clears the other skills' selections, then returns the cells to highlight. The
 * matching cast method reads that selection, destroys occupied cells, summons ghosts on empty ones
 * and then empties all four selection lists. CanUse decides from the selection sizes whether a
 * cast is allowed, and ButtonPress throws every selection away.
 */
using System.Collections.Generic;
using System.Numerics;

public class Mima : Player
{
    /// <summary>
    /// Up to two places chosen for Q; each is a centre whose diagonal neighbours get cleared.
    /// </summary>
    private List<Space> targetQ;
    /// <summary>
    /// Direction strings kept alongside targetW: the PositionToDirection result of each W target,
    /// with at most one target per direction.
    /// </summary>
    private List<string> targetW_;
    private List<Space> targetW;
    /// <summary>
    /// Corners chosen for E, at most three, taken only from mapFourCorner.
    /// </summary>
    private List<Space> targetE;
    /// <summary>
    /// The four board corners; E clicks anywhere else are ignored.
    /// </summary>
    private List<Vector2> mapFourCorner;

    public Mima(Space space) : base(space)
    {
        targetQ = new List<Space>();
        targetW = new List<Space>();
        targetW_ = new List<string>();
        targetE = new List<Space>();
        mapFourCorner = new List<Vector2>();
        mapFourCorner.Add(new Vector2(0, 0));
        mapFourCorner.Add(new Vector2(0, 6));
        mapFourCorner.Add(new Vector2(6, 0));
        mapFourCorner.Add(new Vector2(6, 6));
        spriteName = "mima2";
        passive = "After you hit an empty place with a skill, summon a ghost there.";
        skills.Add("Q", new SkillInfo("boisterous_dance", "Select no more than 2 places. Clear the bullets at the four corners of each one of them.", 4, 0, true));
        skills.Add("W", new SkillInfo("last_judgement", "Select no more than 2 places on the same row/column. Clear all the bullets between mima and each one of them.", 3, 0, true));
        skills.Add("E", new SkillInfo("celestial_revelation", "Select three corners. Clear all bullets in the inner triangle.", 3, 0, true));
    }

    /// <summary>
    /// Overrides the confirm and quick-confirm settings with 1 and 0 for this character, whose
    /// skills gather targets over several PreUse calls before casting.
    /// </summary>
    public override void SetGameControllerReference(GameController gameController)
    {
        base.SetGameControllerReference(gameController);
        this.gameController.SetConfirmSetting(1);
        this.gameController.SetQuickConfirmSetting(0);
    }

    /// <summary>
    /// Converts spaces to coordinates so selections can be searched with Contains on Vector2, which
    /// compares by value.
    /// </summary>
    public List<Vector2> SpaceToPosition(List<Space> targets)
    {
        List<Vector2> results = new List<Vector2>();
        foreach (Space space in targets)
        {
            results.Add(space.GetPosition());
        }
        return results;
    }

    /// <summary>
    /// Returns the diagonal neighbours that exist, skipping any that fall off the 0–6 board. For
    /// (0,3) only (1,2) and (1,4) come back; for the corner (0,0) only (1,1).
    /// </summary>
    private List<Space> GetFourCorner(Space space)
    {
        List<Space> results = new List<Space>();
        Vector2 pos = space.GetPosition();
        if (pos.X > 0) //not left
        {
            if (pos.Y > 0) //not up
            {
                results.Add(gameController.GetSpace((int)pos.X - 1, (int)pos.Y - 1));
            }
            if (pos.Y < 6) //not down
            {
                results.Add(gameController.GetSpace((int)pos.X - 1, (int)pos.Y + 1));
            }
        }
        if (pos.X < 6) //not right
        {
            if (pos.Y > 0) //not up
            {
                results.Add(gameController.GetSpace((int)pos.X + 1, (int)pos.Y - 1));
            }
            if (pos.Y < 6) //not down
            {
                results.Add(gameController.GetSpace((int)pos.X + 1, (int)pos.Y + 1));
            }
        }
        return results;
    }

    /// <summary>
    /// The cooldown is added first. For each chosen place, its diagonal neighbours are split: empty
    /// cells get a Ghost (the passive) and occupied ones are destroyed.
    /// </summary>
    public override bool Q(int row = -1, int column = -1){
        AddCooldown("Q");
        List<Space> targets = new List<Space>();
        List<Space> destroys = new List<Space>();
        List<Space> ghosts = new List<Space>();
        foreach (Space space in targetQ)
        {
            targets = new List<Space>();
            ghosts = new List<Space>();
            foreach(Space s in GetFourCorner(space))
            {
                if (!targets.Contains(s))
                {
                    targets.Add(s);
                }
            }
            foreach (Space target in targets)
            {
                if (target.IsEmpty())
                {
                    ghosts.Add(target);
                }
                else
                {
                    destroys.Add(target);
                }
            }
            foreach (Space target in destroys)
            {
                target.Destroy();
            }
            foreach (Space target in ghosts)
            {
                new Ghost(target, this, new System.Random());
            }
        }
        // Every selection is reset after a cast, so the next PreUse starts from nothing.
        targetQ.Clear();
        targetW.Clear();
        targetW_.Clear();
        targetE.Clear();
        return true;
    }

    public override List<Vector2> PreUseQ(int row = -1, int column = -1)
    {
        targetW.Clear();
        targetW_.Clear();
        targetE.Clear();
        List<Vector2> positions = new List<Vector2>();
        // Clicking a place that is already chosen deselects it. Otherwise the place is added only
        // while fewer than two are chosen, so a third click is ignored.
        if (SpaceToPosition(targetQ).Contains(new Vector2(row, column)))
        {
            targetQ.Remove(gameController.GetSpace(row, column));
        }else if (targetQ.Count <= 1)
        {
            targetQ.Add(gameController.GetSpace(row, column));
        }
        // The preview is the diagonal neighbours of every chosen place; a neighbour shared by two
        // places is listed twice.
        foreach(Space space in targetQ)
        {
            foreach (Space target in GetFourCorner(space))
            {
                positions.Add(target.GetPosition());
            }
        }
        if (positions.Count == 0)
        {
            return new List<Vector2>();
        }
        else
        {
            return positions;
        }
    }

    /// <summary>
    /// Clears along the straight path from Mima to each chosen place, one unit step at a time, the
    /// place itself included. From (3,3) to (3,5) the step is (0,1), and the cells hit are (3,4)
    /// then (3,5).
    /// </summary>
    public override bool W(int row = -1, int column = -1){
        AddCooldown("W");
        List<Space> targets = new List<Space>();
        List<Space> destroys = new List<Space>();
        List<Space> ghosts = new List<Space>();
        foreach (Space space in targetW)
        {
            targets = new List<Space>();
            ghosts = new List<Space>();
            Vector2 direction = Vector2.Normalize(space.GetPosition() - this.space.GetPosition());
            Vector2 temp = this.space.GetPosition();
            // The walk ends only when temp lands exactly on the target, which needs whole-cell
            // steps along a row or column.
            while (temp != space.GetPosition())
            {
                temp += direction;
                targets.Add(gameController.GetSpace((int)temp.X, (int)temp.Y));
            }
            foreach (Space target in targets)
            {
                if (target.IsEmpty())
                {
                    ghosts.Add(target);
                }
                else
                {
                    destroys.Add(target);
                }
            }
            foreach (Space target in destroys)
            {
                target.Destroy();
            }
            foreach (Space target in ghosts)
            {
                new Ghost(target, this, new System.Random());
            }
        }
        targetQ.Clear();
        targetW.Clear();
        targetW_.Clear();
        targetE.Clear();
        return true;
    }

    /// <summary>
    /// Clicking a chosen place removes it together with its direction. A new place counts only when
    /// PositionToDirection gives it a direction. If that direction is already used, the new place
    /// replaces the old target; otherwise it is added while fewer than two are held. With two held,
    /// only a click in one of their directions has any effect, as a replacement.
    /// </summary>
    public override List<Vector2> PreUseW(int row = -1, int column = -1)
    {
        targetQ.Clear();
        targetE.Clear();
        List<Vector2> positions = new List<Vector2>();
        if (SpaceToPosition(targetW).Contains(new Vector2(row, column)))
        {
            targetW.Remove(gameController.GetSpace(row, column));
            targetW_.Remove(PositionToDirection(new Vector2(row, column)));
        }else if (targetW.Count <= 1 && PositionToDirection(new Vector2(row, column)) != null)
        {
            if (targetW_.Contains(PositionToDirection(new Vector2(row, column))))
            {
                // With one target held and its direction already listed, that target is
                // targetW[0], so index 1 is reached only when two are held.
                if (PositionToDirection(targetW[0].GetPosition()) == PositionToDirection(new Vector2(row, column)))
                {
                    targetW[0] = gameController.GetSpace(row, column);
                }
                else
                {
                    targetW[1] = gameController.GetSpace(row, column);
                }
            }
            else
            {
                targetW_.Add(PositionToDirection(new Vector2(row, column)));
                targetW.Add(gameController.GetSpace(row, column));
            }
        }else if (targetW.Count >= 2 && targetW_.Contains(PositionToDirection(new Vector2(row, column))))
        {
            if (PositionToDirection(targetW[0].GetPosition()) == PositionToDirection(new Vector2(row, column)))
            {
                targetW[0] = gameController.GetSpace(row, column);
            }
            else
            {
                targetW[1] = gameController.GetSpace(row, column);
            }
        }
        // The preview walks the same path W clears, so it lists exactly the cells W would hit.
        foreach(Space space in targetW)
        {
            Vector2 direction = Vector2.Normalize(space.GetPosition() - this.space.GetPosition());
            Vector2 temp = this.space.GetPosition();
            while (temp != space.GetPosition())
            {
                temp += direction;
                positions.Add(temp);
            }
        }
        if (positions.Count == 0)
        {
            return new List<Vector2>();
        }
        else
        {
            return positions;
        }
    }

    /// <summary>
    /// With three corners chosen, exactly one of the four is missing, and the first missing one in
    /// the order checked picks the loop. Each loop yields the cells strictly inside the triangle
    /// formed by the other three corners.
    /// </summary>
    public override bool E(int row = -1, int column = -1){
        AddCooldown("E");
        List<Space> targets = new List<Space>();
        List<Space> destroys = new List<Space>();
        List<Space> ghosts = new List<Space>();
        if (!SpaceToPosition(targetE).Contains(new Vector2(0, 0)))
        {
            // With (0,0) missing, i runs 2..5 and j runs 1..i-1, giving (2,5), (3,5), (3,4) and so
            // on. These are the cells with x+y above 6 and x, y below 6: 1+2+3+4 = 10 in all.
            for (int i = 2; i < 6; i += 1)
            {
                for (int j = 1; j < i; j += 1)
                {
                    targets.Add(gameController.GetSpace(i, 6 - j));               
                }
            }
        }else if (!SpaceToPosition(targetE).Contains(new Vector2(6, 0)))
        {
            for (int i = 2; i < 6; i += 1)
            {
                for (int j = 1; j < i; j += 1)
                {
                    targets.Add(gameController.GetSpace(6 - i, 6 - j));
                }
            }
        }else if (!SpaceToPosition(targetE).Contains(new Vector2(6, 6)))
        {
            for (int i = 2; i < 6; i += 1)
            {
                for (int j = 1; j < i; j += 1)
                {
                    targets.Add(gameController.GetSpace(6 - i, j));
                }
            }
        }else if (!SpaceToPosition(targetE).Contains(new Vector2(0, 6)))
        {
            for (int i = 2; i < 6; i += 1)
            {
                for (int j = 1; j < i; j += 1)
                {
                    targets.Add(gameController.GetSpace(i, j));
                }
            }
        }
        foreach (Space target in targets)
        {
            if (target.IsEmpty())
            {
                ghosts.Add(target);
            }
            else
            {
                destroys.Add(target);
            }
        }
        foreach (Space target in destroys)
        {
            target.Destroy();
        }
        foreach (Space target in ghosts)
        {
            new Ghost(target, this, new System.Random());
        }
        targetQ.Clear();
        targetW.Clear();
        targetW_.Clear();
        targetE.Clear();
        return true;
    }

    /// <summary>
    /// Toggles a corner. A chosen corner is removed; another corner is added while fewer than three
    /// are held; any click off a corner is ignored. The preview is just the chosen corners.
    /// </summary>
    public override List<Vector2> PreUseE(int row = -1, int column = -1)
    {
        targetW.Clear();
        targetW_.Clear();
        targetQ.Clear();
        List<Vector2> positions = new List<Vector2>();
        if (SpaceToPosition(targetE).Contains(new Vector2(row, column)))
        {
            targetE.Remove(gameController.GetSpace(row, column));
        }
        else if ((targetE.Count <= 2 && mapFourCorner.Contains(new Vector2(row, column))))
        {
            targetE.Add(gameController.GetSpace(row, column));
        }
        foreach (Space space in targetE)
        {
            positions.Add(space.GetPosition());
        }
        if (positions.Count == 0)
        {
            return new List<Vector2>();
        }
        else
        {
            return positions;
        }
    }

    /// <summary>
    /// Any button press drops every pending selection, whatever the key.
    /// </summary>
    public override void ButtonPress(string key)
    {
        targetE.Clear();
        targetW.Clear();
        targetW_.Clear();
        targetQ.Clear();
    }

    /// <summary>
    /// Q and W need at least one chosen place, E needs exactly three corners, and M is always
    /// allowed; any other key gives false.
    /// </summary>
    public override bool CanUse(string key)
    {
        if (key == "Q" && targetQ.Count > 0)
        {
            return true;
        }else if (key == "W" && targetW.Count > 0)
        {
            return true;
        }else if (key == "E" && targetE.Count == 3)
        {
            return true;
        }else if (key == "M")
        {
            return true;
        }
        return false;
    }
}
