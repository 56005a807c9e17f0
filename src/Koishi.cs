/*
 * Defines a player whose three skills each fire on their own while their cooldown is zero, and can
 * also be cast on demand for a cooldown. A move that changes direction triggers the Q effect:
 * clear the first occupied space ahead, then take one more step. At each turn end PreEndTurn fires
 * the E burst if it was armed last turn, arms E for the next turn if a skill was cast this turn,
 * and then runs the W pull. The flags useSkill and useE carry this state between casts and turn
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine.UI;

public class Koishi : Player
{
    private String directionQ;
    /// <summary>
    /// Offsets are in (row, column) order: X is the row and Y the column, so "up" lowers the row.
    /// For example, from (3,3) "left" adds (0,-1) and gives (3,2).
    /// </summary>
    private Dictionary<String, Vector2> vec;
    /// <summary>
    /// Set only by the active Q and W casts, not by E or the passive Q; PreEndTurn reads it to arm
    /// E and then clears it.
    /// </summary>
    private bool useSkill; // 当轮有没有使用过主动技能

    /// <summary>
    /// Set in one PreEndTurn and used in the next; SpecialRender also reads it to show the red
    /// sprite.
    /// </summary>
    private bool useE; // 下轮是否放E

    public Koishi(Space space) : base(space) 
    {
        directionQ = "up";
        vec = new Dictionary<string, Vector2>() { { "left", new Vector2(0, -1) },
            { "right", new Vector2(0, 1) }, { "up", new Vector2(-1, 0) }, { "down", new Vector2(1, 0) } };
        spriteName = "koishi2";
        passive = "Each skill has a passive effect as long as its cooldown is 0. Active use of skills disregards conditions.";
        skills.Add("Q", new SkillInfo("labyrinth_of_unconsciousness", "After you change your moving direction, " + 
            "clear the first bullet in that direction and move again.", 5, 0, false));
        skills.Add("W", new SkillInfo("rose_garden", "At the end of each turn, bullets in each of four directions move towards you. Clear the bullets that became adjacent.", 5, 0, false));
        skills.Add("E", new SkillInfo("release_of_the_id", "If you used skill last turn, clear a 3*3 square around you first at the end of this turn.", 7, 0, false));
    }

    public override void ShowSpecialSkillInfo(String key, Text specialText)
    {
        if (key == "Q")
        {   
            specialText.text = gameController.grandController.Translate("Direction") + ": " + gameController.grandController.Translate(directionQ);
        }
    }

    /// <summary>
    /// The passive Q runs only after the base move succeeds and momentum differs from directionQ.
    /// Example: after moving up, a move left changes directionQ to "left" and, with Q off cooldown,
    /// clears and steps left again; a second move left does not trigger it. This path adds no
    /// cooldown and does not set useSkill.
    /// </summary>
    public override bool M(int row = -1, int column = -1)
    {
        bool result = base.M(row, column);
        if (result)
        {
            bool getResult = false;
            if (directionQ != momentum)
                getResult = true;
            directionQ = momentum;
            if (getResult && skills["Q"].cooldown <= 0) // 确保Q无冷却，可以被动触发
                RealQ();
            return true;
        }
        return false;
    }

    // 被动和主动都要用的起手式
    private bool RealQ(int row = -1, int column = -1)
    {
        // PreUseQ serves as the guard: it returns null when the cell one step ahead is off the
        // board, and then nothing is cleared and no move is tried.
        if (PreUseQ(-1, -1) == null)
            return false;
        // Only the first non-empty space on the line is destroyed; empty spaces before it are
        // skipped.
        foreach (Space targetSpace in gameController.GetLine(space, directionQ))
        {
            if (!targetSpace.IsEmpty())
            {
                targetSpace.Destroy();
                break;
            }
        }
        Move(gameController.GetSpace((int)(vec[directionQ] + space.GetPosition()).X, (int)(vec[directionQ] + space.GetPosition()).Y));
        return true;
    }

    /// <summary>
    /// Reuses the passive effect and, only when it succeeds, starts the cooldown and marks a skill
    /// as used so E can arm at this turn's end.
    /// </summary>
    public override bool Q(int row = -1, int column = -1)
    {
        if (RealQ())
        {
            AddCooldown("Q");
            useSkill = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// The preview lists the cell one step ahead first, then the first occupied cell on the line if
    /// there is one. It returns null under the same off-board condition that RealQ checks.
    /// </summary>
    public override List<Vector2> PreUseQ(int row = -1, int column = -1)
    {
        if (gameController.GetSpace((int)(vec[directionQ] + space.GetPosition()).X, (int)(vec[directionQ] + space.GetPosition()).Y) != null)
        {
            List<Vector2> vectors = new List<Vector2>();
            vectors.Add(space.GetPosition() + vec[directionQ]);
            foreach (Space targetSpace in gameController.GetLine(space, directionQ))
            {
                if (!targetSpace.IsEmpty()) 
                {
                    vectors.Add(targetSpace.GetPosition());
                    break;            
                }
            }
            return vectors;
        }
        return null;
    }

    /// <summary>
    /// Pulls units on each of the four lines one cell toward Koishi, starting at distance 2 and
    /// walking outward until GetSpace returns null at the edge. Walking outward lets a unit at
    /// distance 3 take the cell just left by the one at distance 2. The distance-1 cell is recorded
    /// only when a unit sits at distance 2 and that cell is empty, so only units pulled into
    /// adjacency are cleared. A unit that was already adjacent stays.
    /// </summary>
    private bool RealW(int row = -1, int column = -1)
    {
        int i = 2;
        List<Space> positions = new List<Space>();
        while (gameController.GetSpace((int)(i * vec["up"] + space.GetPosition()).X, 
                    (int)(i * vec["up"] + space.GetPosition()).Y) != null)
        {
            if (gameController.GetSpace((int)(i * vec["up"] + space.GetPosition()).X,
                    (int)(i * vec["up"] + space.GetPosition()).Y).GetUnit() != null)
            {
                // This is checked before the Move below, because after the move the cell holds the
                // pulled unit.
                if (i == 2 && gameController.GetSpace((int)((i - 1) * vec["up"] + space.GetPosition()).X,
                         (int)((i - 1) * vec["up"] + space.GetPosition()).Y).IsEmpty())
                    positions.Add(gameController.GetSpace((int)((i - 1) * vec["up"] + space.GetPosition()).X,
                         (int)((i - 1) * vec["up"] + space.GetPosition()).Y));
                gameController.GetSpace((int)(i * vec["up"] + space.GetPosition()).X,
                    (int)(i * vec["up"] + space.GetPosition()).Y).GetUnit().Move(gameController.GetSpace((int)((i - 1) * vec["up"] + space.GetPosition()).X,
                         (int)((i - 1) * vec["up"] + space.GetPosition()).Y));
            }
            i += 1;
        }
        i = 2;
        while (gameController.GetSpace((int)(i * vec["down"] + space.GetPosition()).X,
                    (int)(i * vec["down"] + space.GetPosition()).Y) != null)
        {
            if (gameController.GetSpace((int)(i * vec["down"] + space.GetPosition()).X,
                    (int)(i * vec["down"] + space.GetPosition()).Y).GetUnit() != null)
            {
                if (i == 2 && gameController.GetSpace((int)((i - 1) * vec["down"] + space.GetPosition()).X,
                         (int)((i - 1) * vec["down"] + space.GetPosition()).Y).IsEmpty())
                    positions.Add(gameController.GetSpace((int)((i - 1) * vec["down"] + space.GetPosition()).X,
                         (int)((i - 1) * vec["down"] + space.GetPosition()).Y));
                gameController.GetSpace((int)(i * vec["down"] + space.GetPosition()).X,
                    (int)(i * vec["down"] + space.GetPosition()).Y).GetUnit().Move(gameController.GetSpace((int)((i - 1) * vec["down"] + space.GetPosition()).X,
                         (int)((i - 1) * vec["down"] + space.GetPosition()).Y));
            }
            i += 1;
        }
        i = 2;
        while (gameController.GetSpace((int)(i * vec["left"] + space.GetPosition()).X,
                    (int)(i * vec["left"] + space.GetPosition()).Y) != null)
        {
            if (gameController.GetSpace((int)(i * vec["left"] + space.GetPosition()).X,
                    (int)(i * vec["left"] + space.GetPosition()).Y).GetUnit() != null)
            {
                if (i == 2 && gameController.GetSpace((int)((i - 1) * vec["left"] + space.GetPosition()).X,
                         (int)((i - 1) * vec["left"] + space.GetPosition()).Y).IsEmpty())
                    positions.Add(gameController.GetSpace((int)((i - 1) * vec["left"] + space.GetPosition()).X,
                         (int)((i - 1) * vec["left"] + space.GetPosition()).Y));
                gameController.GetSpace((int)(i * vec["left"] + space.GetPosition()).X,
                    (int)(i * vec["left"] + space.GetPosition()).Y).GetUnit().Move(gameController.GetSpace((int)((i - 1) * vec["left"] + space.GetPosition()).X,
                         (int)((i - 1) * vec["left"] + space.GetPosition()).Y));
            }
            i += 1;
        }
        i = 2;
        while (gameController.GetSpace((int)(i * vec["right"] + space.GetPosition()).X,
                    (int)(i * vec["right"] + space.GetPosition()).Y) != null)
        {
            if (gameController.GetSpace((int)(i * vec["right"] + space.GetPosition()).X,
                    (int)(i * vec["right"] + space.GetPosition()).Y).GetUnit() != null)
            {
                if (i == 2 && gameController.GetSpace((int)((i - 1) * vec["right"] + space.GetPosition()).X,
                         (int)((i - 1) * vec["right"] + space.GetPosition()).Y).IsEmpty())
                    positions.Add(gameController.GetSpace((int)((i - 1) * vec["right"] + space.GetPosition()).X,
                         (int)((i - 1) * vec["right"] + space.GetPosition()).Y));
                gameController.GetSpace((int)(i * vec["right"] + space.GetPosition()).X,
                    (int)(i * vec["right"] + space.GetPosition()).Y).GetUnit().Move(gameController.GetSpace((int)((i - 1) * vec["right"] + space.GetPosition()).X,
                         (int)((i - 1) * vec["right"] + space.GetPosition()).Y));
            }
            i += 1;
        }
        // Clearing waits until all four lines have moved, so the recorded cells now hold the
        // pulled units.
        foreach (Space position in positions)
        {
            position.Destroy();
        }
        return true;
    }

    public override bool W(int row = -1, int column = -1)
    {
        if (RealW())
        {
            AddCooldown("W");
            useSkill = true;
            return true;
        }
        else
            return false;
    }

    public override List<Vector2> PreUseW(int row = -1, int column = -1)
    {
        List<Vector2> vectors = new List<Vector2>();
        foreach (var lineSpace in gameController.GetLine(space, "up"))
        {
            vectors.Add(lineSpace.GetPosition());
        }
        foreach (var lineSpace in gameController.GetLine(space, "down"))
        {
            vectors.Add(lineSpace.GetPosition());
        }
        foreach (var lineSpace in gameController.GetLine(space, "left"))
        {
            vectors.Add(lineSpace.GetPosition());
        }
        foreach (var lineSpace in gameController.GetLine(space, "right"))
        {
            vectors.Add(lineSpace.GetPosition());
        }
        return vectors;
    }

    /// <summary>
    /// Order matters: an E armed last turn fires first, then the flag is rebuilt from this turn's
    /// casts, then W pulls. For example, casting W in turn 1 arms E at the end of turn 1. If E's
    /// cooldown is still zero, the burst fires at the end of turn 2, before that turn's pull.
    /// </summary>
    public override void PreEndTurn()
    {

        if (skills["E"].cooldown <= 0 && useE)
            RealE(); 
        useE = false;                         
        if (skills["E"].cooldown <= 0 && useSkill) 
        {
            useE = true;
        }
        useSkill = false;
        if (skills["W"].cooldown <= 0) // W
            RealW();

    }

    /// <summary>
    /// Scans the whole 7 by 7 board and destroys only the spaces that hold an Enemy at
    /// ContinuousDistance 1. Other units there are kept.
    /// </summary>
    private bool RealE()
    {
        for (int i = 0; i < 7; ++i)
        {
            for (int j = 0; j < 7; ++j)
            {
                if (gameController.ContinuousDistance(space.GetPosition(), new Vector2(i, j)) == 1 
                    && gameController.GetSpace(i, j).GetUnit() is Enemy)
                {
                    gameController.GetSpace(i, j).Destroy();
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Active E fires at once and starts the cooldown but does not set useSkill, so casting E alone
    /// does not arm the next turn's E.
    /// </summary>
    public override bool E(int row = -1, int column = -1)
    {
        if (RealE())
        {
            AddCooldown("E");
            return true;
        }
        else return false; 
    }

    /// <summary>
    /// Unlike RealE, the preview includes every cell at distance 1, whether or not it holds an
    /// enemy.
    /// </summary>
    public override List<Vector2> PreUseE(int row = -1, int column = -1)
    {
        List<Vector2> vectors = new List<Vector2>();
        for (int i = 0; i < 7; ++i)
        {
            for (int j = 0; j < 7; ++j)
            {
                if (gameController.ContinuousDistance(space.GetPosition(), new Vector2(i, j)) == 1)
                {
                    vectors.Add(gameController.GetSpace(i, j).GetPosition());
                }
            }
        }
        return vectors;
    }

    public override void SpecialRender()
    {
        if (useE)
        {
            space.SetImage(gameController.sprites["red_koishi"]);
        }
    }
}
