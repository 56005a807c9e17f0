/*
 * Player character that ignores Ghost hits and spawns ghosts with Q. Q walks each of the eight
 * lines out from Yuyuko and drops a ghost on the last empty cell before the first occupied one,
 * destroying that space at once. W clears the surrounding square and sets hit on herself. E eats
 * an adjacent enemy: she moves onto its cell, momentum is set to that direction, and her health is
 * restored. Each PreUse method returns the cells to highlight.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Numerics;
using Vector2 = System.Numerics.Vector2;

public class Yuyuko : Player
{
    public Yuyuko(Space space) : base(space)
    {
        spriteName = "yuyuko2";

        passive = "Immune to ghost attacks.";
        skills.Add("Q", new SkillInfo("endless_nap", "Shoot a ghost and explode it in each of eight directions.", 9, 0, false));
        skills.Add("W", new SkillInfo("border_of_cherry_blossom", "Clear a 3*3 square around you. Lose 1 life. Bullets do not spawn this turn.", 3, 0, false));
        skills.Add("E", new SkillInfo("gluttony", "Move to an adjacent bullet, clear it, and restore 1 life.", 5, 0, true));
    }

    public override void HitBy(Enemy enemy)
    {
        // The graze test comes first, so any enemy arriving from the momentum direction, ghost or
        // not, is grazed rather than ignored or counted as a hit.
        if (PositionToDirection(enemy.GetSpace().GetPosition()) == momentum)
        {
            Graze(enemy);
        }
        else if (enemy is Ghost) { return;}
        else { hit = true; }
    }

    public override bool Q(int row = -1, int column = -1)
    {
        AddCooldown("Q");
        foreach (string direction in new string[] {"up","up right","right","down right","down","down left","left","up left" })
        {
            List<Space> lines = gameController.GetLine(space,direction);
            // The walk stops at the first occupied cell. An empty cell followed by an occupied
            // one, or by the line's end, receives the ghost. Example: empty, empty, bullet puts
            // the ghost at index 1; a bullet at index 0 skips that direction.
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i].GetUnit() != null) { break; }
                else if (lines[i].GetUnit() == null)
                {
                    if (i + 1 == lines.Count || lines[i + 1].GetUnit()!=null)
                    {
                        // The ghost is placed and its space destroyed right away; Ghost receives
                        // this player and a new Random.
                        lines[i].SetUnit(new Ghost(lines[i],this,new System.Random()));
                        lines[i].Destroy();
                        break;
                    }
                }
            }
        }
        return true;
    }

    public override List<Vector2> PreUseQ(int row = -1, int column = -1)
    {
        // The preview lists whole lines in all eight directions, not just the cells Q would pick.
        List<Vector2> list = new List<Vector2> { };
        foreach (string direction in new string[] { "up", "up right", "right", "down right", "down", "down left", "left", "up left" })
        {
            foreach (Space s in gameController.GetLine(space, direction))
            {
                list.Add(s.GetPosition());
            }
        }
        return list;
    }

    public override bool W(int row = -1, int column = -1)
    {
        AddCooldown("W");
        foreach (Space s in space.GetSquareNeighbors()) { s.Destroy(); }
        // Sets the same hit flag a non-graze hit sets in HitBy; this is the life cost of the
        // skill.
        hit = true;
        return true;
    }
    public override List<Vector2> PreUseW(int row = -1, int column = -1)
    {
        List<Vector2> list = new List<Vector2> { };
        foreach (Space s in space.GetSquareNeighbors()) { list.Add(s.GetPosition()); }
        return list;
    }
    public override bool E(int row = -1, int column = -1)
    {
        // The target must hold an Enemy that gameController.Distance puts one step away.
        if (gameController.GetSpace(row, column).GetUnit() != null &&
            gameController.GetSpace(row, column).GetUnit() is Enemy &&
            gameController.Distance(space.GetPosition(), new Vector2(row, column)) == 1)
        {
            AddCooldown("E");
            // The enemy is destroyed before Move, so Yuyuko enters an emptied space. Momentum
            // takes the direction moved, which HitBy then uses for grazing.
            gameController.GetSpace(row, column).Destroy();
            string direction = PositionToDirection(new Vector2(row, column));
            momentum = direction;
            Move(gameController.GetSpace(row, column));
            RestoreHealth();
            return true;
        }
        return false;
    }
    public override List<Vector2> PreUseE(int row = -1, int column = -1)
    {
        // Uses the same checks as E, returning the single target cell or null.
        if (gameController.GetSpace(row, column).GetUnit() != null &&
            gameController.GetSpace(row, column).GetUnit() is Enemy &&
            gameController.Distance(space.GetPosition(), new Vector2(row, column)) == 1)
        {
            List<Vector2> list = new List<Vector2> { };
            list.Add(new Vector2(row, column));
            return list;
        }
        return null;
    }
}
