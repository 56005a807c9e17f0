/*
 * Implements a player who moves together with a companion unit, myon, placed at row 3, column 4
 * when the controller reference is set. Each move shifts both one step in the same direction, and
 * myon clears the cell ahead of it; at the end of each turn myon clears its neighbours. Q swaps
 * the two, W clears a three-cell row and may remove the nearest enemy, and E has myon remove
 * ghosts, repeating while each removal raises the bullets counter by five or more. Skills read
 * myon, so SetGameControllerReference must run first.
 */
using System.Collections.Generic;
using System.Numerics;

public class Youmu : Player
{
    private Myon myon;

    public Youmu(Space space) : base(space)
    {
        spriteName = "youmu2";
        passive = "Myon follows Youmu's moves, clearing bullets if necessary. At the end of each turn, myon clears all adjacent bullets.";
        skills.Add("Q", new SkillInfo("three_kons,_seven_hakus", "Youmu and myon switch location.", 2, 0, false));
        skills.Add("W", new SkillInfo("dual_wield", "Youmu clears a row of 3 bullets in the direction. If at least 3 bullets are cleared, clear the nearest bullet.", 3, 0, true));
        skills.Add("E", new SkillInfo("bizarreness_of_six_realms", "Myon clears the nearest ghost. If at least 5 bullets are cleared, repeat this effect.", 3, 0, false));
    }

    /// <summary>
    /// The base call must come first, because the placement reads gameController.
    /// </summary>
    public override void SetGameControllerReference(GameController gameController)
    {
        base.SetGameControllerReference(gameController);
        myon = new Myon(gameController.GetSpace(3, 4));
        gameController.GetSpace(3, 4).SetUnit(myon);
    }

    /// <summary>
    /// Moving off the board or onto an Enemy is refused, and an empty cell is allowed. Myon's cell
    /// is allowed only if myon itself can move on in the same direction; any other unit blocks the
    /// move.
    /// </summary>
    public bool CanMove(string direction)
    {
        Space target = space.Next(direction);
        if (target == null)
            return false;
        if (target.GetUnit() == null)
            return true;
        if (target.GetUnit() is Enemy)
            return false;
        return target.GetUnit() is Myon myon && myon.CanMove(direction);
    }

    /// <summary>
    /// Only a target at distance 1 is accepted. When Youmu steps into myon's cell, myon moves first
    /// to free it; otherwise Youmu moves first and myon follows. In both cases the cell ahead of
    /// myon is cleared before myon enters it.
    /// </summary>
    public override bool M(int row = -1, int column = -1)
    {
        if (!(gameController.Distance(space.GetPosition(), new Vector2(row, column)) == 1))
            return false;
        string direction = PositionToDirection(new Vector2(row, column));
        if (!CanMove(direction))
            return false;
        AddCooldown("M");
        if (gameController.GetSpace(row, column).GetUnit() is Myon)
        {
            myon.GetSpace().Next(direction).Destroy();
            myon.Move(myon.GetSpace().Next(direction));
            Move(gameController.GetSpace(row, column));
            momentum = direction;
        }
        else
        {
            Move(gameController.GetSpace(row, column));
            momentum = direction;
            myon.GetSpace().Next(direction).Destroy();
            myon.Move(myon.GetSpace().Next(direction));
        }
        return true;
    }

    /// <summary>
    /// Previews Youmu's destination and the cell myon will enter.
    /// </summary>
    public override List<Vector2> PreUseM(int row = -1, int column = -1)
    {
        if (!(gameController.Distance(space.GetPosition(), new Vector2(row, column)) == 1))
            return null;
        string direction = PositionToDirection(new Vector2(row, column));
        if (!CanMove(direction))
            return null;
        List<Vector2> targets = new List<Vector2>();
        targets.Add(new Vector2(row, column));
        targets.Add(myon.GetSpace().Next(direction).GetPosition());
        return targets;
    }

    /// <summary>
    /// Runs the passive for each turn: clears every neighbour of myon's current cell.
    /// </summary>
    public override void PreEndTurn()
    {
        foreach (Space s in myon.GetSpace().GetNeighbors())
        {
            s.Destroy();
        }
    }

    /// <summary>
    /// Takes no target. Myon is first moved to null so that Youmu can take its cell, and then myon
    /// takes Youmu's old cell; momentum points toward myon's former position.
    /// </summary>
    public override bool Q(int row = -1, int column = -1)
    {
        AddCooldown("Q");
        Space swapper = space;
        Space swappee = myon.GetSpace();
        momentum = PositionToDirection(swappee.GetPosition());
        myon.Move(null);
        Move(swappee);
        myon.Move(swapper);
        return true;
    }

    public override List<Vector2> PreUseQ(int row = -1, int column = -1)
    {
        List<Vector2> targets = new List<Vector2>();
        targets.Add(space.GetPosition());
        targets.Add(myon.GetSpace().GetPosition());
        return targets;
    }

    /// <summary>
    /// Needs an adjacent target. The bullets counter is read before and after the clears, and a
    /// gain of three or more also destroys the enemy nearest to Youmu, if there is one.
    /// </summary>
    public override bool W(int row = -1, int column = -1)
    {
        if (!(gameController.Distance(space.GetPosition(), new Vector2(row, column)) == 1))
            return false;
        AddCooldown("W");
        int before = bullets;
        foreach (Space target in WTargets(row, column))
        {
            target.Destroy();
        }
        if (bullets - before >= 3)
        {
            Enemy nearest = space.FindNearestEnemy();
            if (nearest != null)
                nearest.Destroy();
        }
        return true;
    }

    public override List<Vector2> PreUseW(int row = -1, int column = -1)
    {
        if (!(gameController.Distance(space.GetPosition(), new Vector2(row, column)) == 1))
            return null;
        List<Vector2> targets = new List<Vector2>();
        foreach (Space s in WTargets(row, column))
        {
            targets.Add(s.GetPosition());
        }
        return targets;
    }

    /// <summary>
    /// Returns the adjacent cell plus its two neighbours across the line of movement, skipping any
    /// outside columns or rows 0 to 6. Example: from (3,3) aiming at (2,3), direction up, gives
    /// (2,3), (2,2) and (2,4); aiming at a cell in column 0 gives only two cells.
    /// </summary>
    private List<Space> WTargets(int row, int column)
    {
        string direction = PositionToDirection(new Vector2(row, column));
        List<Space> ls = new List<Space> { gameController.GetSpace(row, column) };
        if (direction == "up" || direction == "down")
        {
            if (column >= 1)
                ls.Add(gameController.GetSpace(row, column - 1));
            if (column <= 5)
                ls.Add(gameController.GetSpace(row, column + 1));
        }
        if (direction == "right" || direction == "left")
        {
            if (row >= 1)
                ls.Add(gameController.GetSpace(row - 1, column));
            if (row <= 5)
                ls.Add(gameController.GetSpace(row + 1, column));
        }
        return ls;
    }

    /// <summary>
    /// Each recursion adds the cooldown again and searches from myon's current cell for the next
    /// nearest ghost. It stops when no ghost is found or when one removal raises bullets by fewer
    /// than five. The cooldown is added even when no ghost exists.
    /// </summary>
    public override bool E(int row = -1, int column = -1)
    {
        Ghost ghost = myon.GetSpace().FindNearestGhost();
        if (ghost != null)
        {
            int before = bullets;
            ghost.Destroy();
            if (bullets - before >= 5)
                E();
        }
        AddCooldown("E");
        return true;
    }

    /// <summary>
    /// Previews only the first ghost; repeats are not shown.
    /// </summary>
    public override List<Vector2> PreUseE(int row = -1, int column = -1)
    {
        Ghost ghost = myon.GetSpace().FindNearestGhost();
        if (ghost != null)
            return new List<Vector2> { ghost.GetSpace().GetPosition() };
        return null;
    }
}
