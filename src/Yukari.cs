/*
 * Implements a player on a board whose left and right edges wrap: the local Distance,
 * ContinuousDistance and Next treat the seven columns as a cycle, while rows stop at 0 and 6.
 * Crossing the wrap while moving sets immune, which cancels hits until EndTurn. Q, W and E are
 * two-stage skills whose stage field, stored target and hasParameter flag change together. Q
 * collects up to three bullets and later fires them, W clears a cell and then its row and column,
 * and E clears a cell and then teleports there. HitCheck turns a hit into an automatic second E
 * when that stage is pending and off cooldown.
 */
using System;
using System.Numerics;
using System.Collections.Generic;
using UnityEngine.UI;

public class Yukari : Player
{
    /// <summary>
    /// 0 means ready to collect; 1 means bullets are held for firing.
    /// </summary>
    private int QStage;
    /// <summary>
    /// Three slots in QTargets order, each null, "danmaku" or "ghost"; set only while QStage is 1.
    /// </summary>
    private string[] QStorage;
    private int WStage;
    /// <summary>
    /// Cell chosen by the first W use; the second use clears its row and column.
    /// </summary>
    private Space WTarget;
    private int EStage;
    /// <summary>
    /// Cell chosen by the first E use; the second use clears the square around it and moves the
    /// player there.
    /// </summary>
    private Space ETarget;
    /// <summary>
    /// Set by a move that crosses the side wrap and cleared in EndTurn.
    /// </summary>
    private bool immune;
    /// <summary>
    /// Passed to each Ghost that Q creates.
    /// </summary>
    private Random rng;

    public Yukari(Space space) : base(space)
    {
        spriteName = "yukari2";
        passive = "Capable of crossing the left & right border. When doing so, gain immune this turn.";
        skills.Add("Q", new SkillInfo("rest_on_stones,_ride_the_wave", "Collect the bullets from a row of 3 in the direction. In the next use, fire the bullets into a direction.", 1, 0, true));
        skills.Add("W", new SkillInfo("intersection_of_finite_and_infinite", "Clear the bullet at a position in the 3*3 region. In the next use, clear the row and column of this position.", 2, 0, true));
        skills.Add("E", new SkillInfo("illusionary_rift", "Clear the bullet at a position. In the next use, teleport to the selected position and clear a 3*3 square around it. When hit, evade it and auto cast this skill.", 2, 0, true));
        rng = new Random();
    }

    /// <summary>
    /// Manhattan distance from the player, with the column step taken the short way round. Example:
    /// columns 0 and 6 give min(6, 1) = 1, so they count as adjacent.
    /// </summary>
    private int Distance(Space target)
    {
        int orow = (int)space.GetPosition().X;
        int trow = (int)target.GetPosition().X;
        int rowStep = Math.Abs(orow - trow);
        int ocolumn = (int)space.GetPosition().Y;
        int tcolumn = (int)target.GetPosition().Y;
        int columnStep1 = Math.Abs(ocolumn - tcolumn);
        int columnStep2 = Math.Min(columnStep1, 7 - columnStep1);
        return rowStep + columnStep2;
    }

    /// <summary>
    /// Euclidean distance with the same wrapped column step, rounded to an int. Example: a diagonal
    /// neighbour gives sqrt(2) ≈ 1.41, rounded to 1, so distance 1 covers a 3*3 square; a knight's
    /// step gives sqrt(5) ≈ 2.24, rounded to 2.
    /// </summary>
    private int ContinuousDistance(Space origin, Space target)
    {
        int orow = (int)origin.GetPosition().X;
        int trow = (int)target.GetPosition().X;
        int rowStep = Math.Abs(orow - trow);
        int ocolumn = (int)origin.GetPosition().Y;
        int tcolumn = (int)target.GetPosition().Y;
        int columnStep1 = Math.Abs(ocolumn - tcolumn);
        int columnStep2 = Math.Min(columnStep1, 7 - columnStep1);
        return (int)Math.Round(Math.Sqrt(Math.Pow(rowStep, 2) + Math.Pow(columnStep2, 2)));
    }

    // the next space pointed to by the unit in a direction
    private Space Next(Space s, string direction)
    {
        int row = (int)s.GetPosition().X;
        int column = (int)s.GetPosition().Y;
        // Up and down return null at rows 0 and 6, and left and right wrap to the opposite column;
        // an unknown direction also returns null.
        if (direction == "up")
        {
            if (row == 0)
                return null;
            else
                return gameController.GetSpace(row - 1, column);
        }
        else if (direction == "down")
        {
            if (row == 6)
                return null;
            else
                return gameController.GetSpace(row + 1, column);
        }
        else if (direction == "left")
        {
            if (column == 0)
                return gameController.GetSpace(row, 6);
            else
                return gameController.GetSpace(row, column - 1);
        }
        else if (direction == "right")
        {
            if (column == 6)
                return gameController.GetSpace(row, 0);
            else
                return gameController.GetSpace(row, column + 1);
        }
        return null;
    }

    // direction from the player to the space, null if not adjacent
    private string GetDirection(Space s)
    {
        foreach (string direction in new string[] { "up", "down", "left", "right" })
        {
            // Next is checked for null first, because up and down return null at the edges.
            if (Next(space, direction) != null)
            {
                if (Next(space, direction).GetPosition() == s.GetPosition())
                    return direction;
            }
        }
        return null;
    }

    /// <summary>
    /// Only an empty cell at wrapped distance 1 is accepted.
    /// </summary>
    public override bool M(int row = -1, int column = -1)
    {
        if (!(Distance(gameController.GetSpace(row, column)) == 1 && gameController.GetSpace(row, column).GetUnit() == null))
            return false;
        momentum = GetDirection(gameController.GetSpace(row, column));
        // A left move landing on column 6, or a right move landing on column 0, can only be a
        // wrap, and it grants immune.
        if ((momentum == "left" && column == 6) || (momentum == "right" && column == 0))
            immune = true;
        Move(gameController.GetSpace(row, column));
        return true;
    }

    public override List<Vector2> PreUseM(int row = -1, int column = -1)
    {
        if (!(Distance(gameController.GetSpace(row, column)) == 1 && gameController.GetSpace(row, column).GetUnit() == null))
            return null;
        List<Vector2> targets = new List<Vector2>();
        targets.Add(new Vector2(row, column));
        return targets;
    }

    /// <summary>
    /// Lets the base register the hit, then cancels it while immune.
    /// </summary>
    public override void HitBy(Enemy enemy)
    {
        base.HitBy(enemy);
        if (immune)
            hit = false;
    }

    /// <summary>
    /// immune is cleared only after base.EndTurn, so it still applies to any HitBy made during that
    /// call.
    /// </summary>
    public override void EndTurn()
    {
        base.EndTurn();
        immune = false;
    }

    /// <summary>
    /// While Q holds bullets, shows the three slots in QTargets order: a cross for an empty slot,
    /// otherwise the stored kind.
    /// </summary>
    public override void ShowSpecialSkillImage(string key, Image[] images)
    {
        if (key == "Q" && QStage == 1)
        {
            for (int i = 0; i < 3; i++)
            {
                if (QStorage[i] == null)
                    images[i].sprite = gameController.sprites["cross"];
                else if (QStorage[i] == "danmaku")
                    images[i].sprite = gameController.sprites["danmaku"];
                else if (QStorage[i] == "ghost")
                    images[i].sprite = gameController.sprites["ghost"];
            }
        }
    }

    /// <summary>
    /// Puts the adjacent target cell in slot 1 and its two side cells in slots 0 and 2. Slot 0 is
    /// always on the player's left-hand side when facing the direction, so stored bullets keep
    /// their relative slots when fired in another direction. Up and down always have both sides
    /// because columns wrap, but left and right can have a null side at the top or bottom row.
    /// Returns null when the cell isn't adjacent.
    /// </summary>
    private Space[] QTargets(int row, int column)
    {
        Space t = gameController.GetSpace(row, column);
        string direction = GetDirection(t);
        if (direction == null)
            return null;
        Space[] targets = new Space[3];
        targets[1] = t;
        if (direction == "up")
        {
            targets[0] = Next(t, "left");
            targets[2] = Next(t, "right");
        }
        else if (direction == "down")
        {
            targets[0] = Next(t, "right");
            targets[2] = Next(t, "left");
        }
        else if (direction == "left")
        {
            if (Next(t, "up") != null)
                targets[2] = Next(t, "up");
            else
                targets[2] = null;
            if (Next(t, "down") != null)
                targets[0] = Next(t, "down");
            else
                targets[0] = null;
        }
        else if (direction == "right")
        {
            if (Next(t, "up") != null)
                targets[0] = Next(t, "up");
            else
                targets[0] = null;
            if (Next(t, "down") != null)
                targets[2] = Next(t, "down");
            else
                targets[2] = null;
        }
        return targets;
    }

    /// <summary>
    /// The Distance check also guarantees that QTargets finds a direction, since both rely on the
    /// same wrapped adjacency.
    /// </summary>
    public override bool Q(int row = -1, int column = -1)
    {
        if (Distance(gameController.GetSpace(row, column)) != 1)
            return false;
        // Collect: Danmaku and Ghost units are taken off their cells with SetUnit(null) and
        // recorded by kind; anything else leaves its slot null.
        if (QStage == 0)
        {
            AddCooldown("Q");
            QStorage = new string[3];
            Space[] targets = QTargets(row, column);
            for (int i = 0; i < 3; i++)
            {
                if (targets[i] == null || targets[i].GetUnit() == null)
                {
                    QStorage[i] = null;
                }
                else if (targets[i].GetUnit() is Danmaku)
                {
                    targets[i].SetUnit(null);
                    QStorage[i] = "danmaku";
                }
                else if (targets[i].GetUnit() is Ghost)
                {
                    targets[i].SetUnit(null);
                    QStorage[i] = "ghost";
                }
            }
            QStage = 1;
        }
        else if (QStage == 1)
        {
            AddCooldown("Q");
            // Fire: every slot is classified before any Destroy runs. "destroy" means the stored
            // bullet hits what is there, and bullets rises by one for each such hit.
            Space[] targets = QTargets(row, column);
            string[] storage = new string[3];
            for (int i = 0; i < 3; i++)
            {
                // A slot whose cell lies past the board edge drops whatever was stored in it.
                if (targets[i] == null)
                {
                    storage[i] = null;
                }
                else if (targets[i].GetUnit() is Ghost)
                {
                    if (QStorage[i] != null)
                    {
                        storage[i] = "destroy";
                        bullets++;
                    }
                    else
                        storage[i] = "pass";
                }
                else if (targets[i].GetUnit() is Danmaku)
                {
                    // A stored ghost first turns the danmaku into a Ghost, so the later Destroy
                    // acts on a ghost.
                    if (QStorage[i] == "ghost")
                    {
                        targets[i].SetUnit(new Ghost(targets[i], this, rng));
                        storage[i] = "destroy";
                        bullets++;
                    }
                    else if (QStorage[i] == "danmaku")
                    {
                        storage[i] = "destroy";
                        bullets++;
                    }
                    else
                        storage[i] = "pass";
                }
                else
                {
                    // On an empty cell, the stored bullet is placed there instead of hitting
                    // anything. Example: stored [danmaku, null, ghost] fired at [Ghost, Danmaku,
                    // empty] destroys slot 0, leaves slot 1 alone and places a new Ghost in slot
                    // 2.
                    if (QStorage[i] == "ghost")
                    {
                        targets[i].SetUnit(new Ghost(targets[i], this, rng));
                    }
                    else if (QStorage[i] == "danmaku")
                    {
                        targets[i].SetUnit(new Danmaku(targets[i], this));
                    }
                    storage[i] = "pass";
                }
            }
            for (int i = 0; i < 3; i++)
            {
                if (storage[i] == "destroy")
                    targets[i].Destroy();
            }
            // Clearing QStorage with QStage at 0 makes ShowSpecialSkillImage stop drawing the
            // slots.
            QStage = 0;
            QStorage = null;
        }
        return true;
    }

    /// <summary>
    /// Previews only the slot cells that exist, skipping sides past the board edge.
    /// </summary>
    public override List<Vector2> PreUseQ(int row = -1, int column = -1)
    {
        if (Distance(gameController.GetSpace(row, column)) != 1)
            return null;
        List<Vector2> targets = new List<Vector2>();
        foreach(Space s in QTargets(row, column))
        {
            if (s != null)
                targets.Add(s.GetPosition());
        }
        return targets;
    }

    /// <summary>
    /// The first use reaches any cell within ContinuousDistance 1, including the player's own cell
    /// and diagonals. It clears the cell, remembers it and turns off hasParameter, so the second
    /// use ignores row and column. Both uses add the cooldown.
    /// </summary>
    public override bool W(int row = -1, int column = -1)
    {
        if (WStage == 0)
        {
            if (ContinuousDistance(space, gameController.GetSpace(row, column)) > 1)
                return false;
            AddCooldown("W");
            WTarget = gameController.GetSpace(row, column);
            WTarget.Destroy();
            WStage = 1;
            skills["W"].hasParameter = false;
        }
        else if (WStage == 1)
        {
            AddCooldown("W");
            foreach (Space s in WTargets())
            {
                s.Destroy();
            }
            WTarget = null;
            WStage = 0;
            skills["W"].hasParameter = true;
        }
        return true;
    }

    public override List<Vector2> PreUseW(int row = -1, int column = -1)
    {
        if (WStage == 0)
        {
            if (ContinuousDistance(space, gameController.GetSpace(row, column)) > 1)
                return null;
            List<Vector2> targets = new List<Vector2>();
            targets.Add(new Vector2(row, column));
            return targets;
        }
        else
        {
            List<Vector2> targets = new List<Vector2>();
            foreach (Space s in WTargets())
            {
                targets.Add(s.GetPosition());
            }
            return targets;
        }
    }

    /// <summary>
    /// Returns the full row of WTarget plus its column without the crossing cell, which the row
    /// already holds: 7 + 6 = 13 cells. WTarget must be set, so this is used only at WStage 1.
    /// </summary>
    private List<Space> WTargets()
    {
        List<Space> ls = new List<Space>();
        int row = (int)WTarget.GetPosition().X;
        int column = (int)WTarget.GetPosition().Y;
        for (int i = 0; i < 7; i++)
        {
            ls.Add(gameController.GetSpace(row, i));
        }
        for (int i = 0; i < 7; i++)
        {
            if (i != row)
                ls.Add(gameController.GetSpace(i, column));
        }
        return ls;
    }

    /// <summary>
    /// Returns every cell within ContinuousDistance 1 of origin: its 3*3 square, wrapping across
    /// the side edges and cut off at the top and bottom rows. Example: a centre in row 0 gives 6
    /// cells.
    /// </summary>
    private List<Space> ETargets(Space origin)
    {
        List<Space> ts = new List<Space>();
        for (int row = 0; row < 7; row++)
        {
            for (int column = 0; column < 7; column++)
            {
                if (ContinuousDistance(origin, gameController.GetSpace(row, column)) <= 1)
                    ts.Add(gameController.GetSpace(row, column));
            }
        }
        return ts;
    }

    /// <summary>
    /// The first use accepts any cell with no range check. The second use clears the square around
    /// the stored cell, including the cell itself, and then moves the player there.
    /// </summary>
    public override bool E(int row = -1, int column = -1)
    {
        if (EStage == 0)
        {
            AddCooldown("E");
            ETarget = gameController.GetSpace(row, column);
            ETarget.Destroy();
            EStage = 1;
            skills["E"].hasParameter = false;
        }
        else if (EStage == 1)
        {
            AddCooldown("E");
            foreach (Space s in ETargets(ETarget))
            {
                s.Destroy();
            }
            // The move comes after the clears, so the destination has already gone through
            // Destroy.
            Move(ETarget);
            ETarget = null;
            EStage = 0;
            skills["E"].hasParameter = true;
        }
        return true;
    }

    /// <summary>
    /// Previews the single chosen cell, then the square that the second use will clear.
    /// </summary>
    public override List<Vector2> PreUseE(int row = -1, int column = -1)
    {
        if (EStage == 0)
        {
            List<Vector2> targets = new List<Vector2>();
            targets.Add(new Vector2(row, column));
            return targets;
        }
        else
        {
            List<Vector2> targets = new List<Vector2>();
            foreach (Space s in ETargets(ETarget))
            {
                targets.Add(s.GetPosition());
            }
            return targets;
        }
    }

    /// <summary>
    /// A hit while E's second use is pending and off cooldown becomes that use. E() runs with
    /// default arguments, which stage 1 never reads, and the hit is dropped with no health lost.
    /// Otherwise health drops once if positive, and Die runs when health reaches 0 or below.
    /// </summary>
    public override void HitCheck()
    {
        if (hit)
        {
            if (EStage == 1 && skills["E"].cooldown == 0)
            {
                E();
                hit = false;
            }
            else
            {
                if (health > 0)
                    LoseHealth();
                hit = false;
                if (health <= 0)
                    Die();
            }
        }
    }
}
