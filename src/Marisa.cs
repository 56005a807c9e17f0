/*
 * Defines a player whose E is also cast for free: every tenth cleared bullet queues one free cast
 * in ECount. The queue is emptied after a graze or after a successful skill. Q clears a three-wide
 * strip out to the board edge, W clears a ring of equal distance, and E cuts all cooldowns by 2
 * and clears the nearest enemy.
 */
using System;
using System.Collections.Generic;
using System.Numerics;

public class Marisa : Player
{
    private int ECount;

    public Marisa(Space space) : base(space)
    {
        spriteName = "marisa2";
        passive = "Automatically cast solar disk for every 10 bullets cleared.";
        skills.Add("Q", new SkillInfo("master_spark", "Fire a laser of width 3 in the direction.", 11, 0, true));
        skills.Add("W", new SkillInfo("asteroid_belt", "Clear all bullets with the same distance from you.", 8, 0, true));
        skills.Add("E", new SkillInfo("solar_disk", "Reduce cooldown of all skills by 2. Clear the nearest bullet.", 
            5, 0, false));
    }

    /// <summary>
    /// Checked after the base increment, so reaching 10, 20, 30 bullets queues one cast each; going
    /// from 9 to 10 makes ECount 1.
    /// </summary>
    public override void IncreaseBullets()
    {
        base.IncreaseBullets();
        if (bullets % 10 == 0)
            ECount++;
    }

    public override void Graze(Enemy enemy)
    {
        base.Graze(enemy);
        // Runs every queued cast, and each one cuts cooldowns again, so two pending casts reduce
        // each cooldown by 4.
        while (ECount > 0)
        {
            FreeE();
            ECount--;
        }
    }

    public override bool UseSkill(string key, int row = -1, int column = -1)
    {
        bool res = base.UseSkill(key, row, column);
        // Queued casts run only when the base call reports success; a refused skill leaves them
        // pending.
        if (res)
        {
            while (ECount > 0)
            {
                FreeE();
                ECount--;
            }
        }
        return res;
    }

    public override bool Q(int row = -1, int column = -1)
    {
        // The chosen cell only picks a direction. If PositionToDirection gives null, Q fails
        // before any cooldown is added.
        var direction = PositionToDirection(new Vector2(row, column));
        if (direction == null) return false;
        AddCooldown("Q");
        foreach (var target in SparkTargets(direction))
        {
            target.Destroy();
        }
        return true;
    }

    public override List<Vector2> PreUseQ(int row = -1, int column = -1)
    {
        var direction = PositionToDirection(new Vector2(row, column));
        if (direction == null) return null;
        List<Vector2> vectors = new List<Vector2>();
        foreach (var target in SparkTargets(direction))
            vectors.Add(target.GetPosition());
        return vectors;
    }

    /// <summary>
    /// W has no failing case: it always adds its cooldown and destroys every space in the ring,
    /// whatever each holds.
    /// </summary>
    public override bool W(int row = -1, int column = -1)
    {
        AddCooldown("W");
        foreach (var target in RingTargets(row, column))
            target.Destroy();
        return true;
    }

    public override List<Vector2> PreUseW(int row = -1, int column = -1)
    {
        List<Vector2> vectors = new List<Vector2>();
        foreach (var target in RingTargets(row, column))
            vectors.Add(target.GetPosition());
        return vectors;
    }

    public override bool E(int row = -1, int column = -1)
    {
        AddCooldown("E");
        FreeE();
        return true;
    }

    /// <summary>
    /// Adds no cooldown of its own. E adds E's cooldown before calling this, so that cooldown is at
    /// once cut by 2.
    /// </summary>
    private void FreeE()
    {
        ReduceCooldown("Q", 2);
        ReduceCooldown("W", 2);
        ReduceCooldown("E", 2);
        var target = space.FindNearestEnemy();
        if (target != null) target.Destroy();
    }

    public override List<Vector2> PreUseE(int row = -1, int column = -1)
    {
        List<Vector2> vectors = new List<Vector2>();
        Enemy enemy = space.FindNearestEnemy();
        if (enemy != null)
        {
            vectors.Add(enemy.GetSpace().GetPosition());
        }
        else vectors = null;
        return vectors;
    }

    /// <summary>
    /// The strip runs from the board edge up to, but not including, Marisa's row or column. It is
    /// three cells wide and clamped to indices 0 to 6. Example: at (4,0) going up, rows 0 to 3 and
    /// columns 0 to 1 give 8 spaces.
    /// </summary>
    private List<Space> SparkTargets(String direction)
    {
        List<Space> res = new List<Space>();
        int x = (int)space.GetPosition().X, y = (int)space.GetPosition().Y;
        if (direction == "up")
        {
           for (int i = 0; i < x; ++i)
            {
                for (int j = Math.Max(y - 1, 0); j <= Math.Min(y + 1, 6); ++j)
                {
                    res.Add(gameController.GetSpace(i, j));
                }
            }
        } 
        else if (direction == "down")
        {
            for (int i = x + 1; i < 7; ++i)
            {
                for (int j = Math.Max(y - 1, 0); j <= Math.Min(y + 1, 6); ++j)
                {
                    res.Add(gameController.GetSpace(i, j));
                }
            }
        }
        else if (direction == "left")
        {
            for (int i = Math.Max(x - 1, 0); i <= Math.Min(x + 1, 6); ++i)
            {
                for (int j = 0; j < y; ++j)
                {
                    res.Add(gameController.GetSpace(i, j));
                }
            }
        }
        else if (direction == "right")
        {
            for (int i = Math.Max(x - 1, 0); i <= Math.Min(x + 1, 6); ++i)
            {
                for (int j = y + 1; j < 7; ++j)
                {
                    res.Add(gameController.GetSpace(i, j));
                }
            }
        }
        return res;
    }

    /// <summary>
    /// The radius is the ContinuousDistance from Marisa to the chosen cell. Every board cell at
    /// that same distance is returned, including empty ones.
    /// </summary>
    private List<Space> RingTargets(int row = -1, int column = -1)
    {
        List<Space> res = new List<Space>();
        int distance = gameController.ContinuousDistance(space.GetPosition(), new Vector2(row, column));
        for (int i = 0; i < 7; ++i)
        {
            for (int j = 0; j < 7; ++j)
            {
                if (gameController.ContinuousDistance(space.GetPosition(), new Vector2(i, j)) == distance)
                {
                    res.Add(gameController.GetSpace(i, j));
                }
            }
        }
        return res;
    }
}
