/*
 * Cirno is a playable character whose three skills clear spaces on the 7 by 7 board. Each skill
 * has a PreUse method that lists the spaces to highlight and a use method that acts. Q destroys
 * QCount random distinct spaces and then grows QCount, so its reach carries over between uses. W
 * rolls the player along a line in the aimed direction, and E clears the first hit along three
 * neighbouring directions. W and E return false before AddCooldown when the aim gives no
 * direction, so a bad aim costs no cooldown.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Vector2 = System.Numerics.Vector2;

public class Cirno : Player
{
    /// <summary>
    /// Number of spaces Q destroys per use. It starts at 1, rises by one after each use and stops
    /// at 49, the whole 7 by 7 board, so rnd.Next always has a space left to pick.
    /// </summary>
    private int QCount = 1;

    public Cirno(Space space) : base(space)
    {

        spriteName = "cirno2";
        passive = null;

        skills.Add("Q", new SkillInfo("perfect_ice", "Clear bullets randomly. Permanently increase the number of targets by 1.", 2, 0, false));

        skills.Add("W", new SkillInfo("midsummer_snowman", "Roll a snowball toward the direction, until it lands in an empty space and explodes.", 4, 0, true));

        skills.Add("E", new SkillInfo("freezing_laser", "Clear the first bullet in the direction and two adjacent diagonal directions, respectively.", 3, 0, true));

    }

    public override void ShowSpecialSkillInfo(string key, Text specialText)
    {
        if(key == "Q")
        {
            specialText.text = gameController.grandController.Translate("Number of targets")+": "+QCount.ToString();
        }
    }

    public override bool Q(int row = -1, int column = -1)
    {
        AddCooldown("Q");
        System.Random rnd = new System.Random();
        List<Vector2> all = new List<Vector2>();
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                all.Add(new Vector2(i,j));
            }
        }
        // Picks without replacement: each chosen coordinate is removed from the list, so with
        // QCount 3 the three Destroy calls hit three different spaces.
        for (int i = 0; i < QCount; i++)
        {
            int index = rnd.Next(all.Count);
            gameController.GetSpace((int)all[index].X, (int)all[index].Y).Destroy();
            all.RemoveAt(index);
        }
        if(QCount < 49) { QCount += 1; }
        return true;
    }

    public override List<Vector2> PreUseQ(int row = -1, int column = -1)
    {
        List<Vector2> options = new List<Vector2>();
        options.Add(space.GetPosition());
        return options;
    }

    public override bool W(int row = -1, int column = -1)
    {
        string direction = PositionToDirection(new Vector2(row, column));
        if(direction == null) { return false; }
        AddCooldown("W");
        List<Space> spaces = gameController.GetLine(space, direction);
        // Index of the first space on the line with no unit; -1 means every space on the line is
        // occupied.
        int target = -1;
        for (int i = 0; i < spaces.Count; i++)
        {
            if(spaces[i].GetUnit() == null)
            {
                target = i;
                break;
            }
        }
        if(target == -1)
        {
            foreach (Space item in spaces)
            {
                item.Destroy();
            }
            Move(spaces[spaces.Count - 1]);
        }
        else
        {
            // Example: units on the first two spaces and an empty third give target 2, so spaces 0
            // and 1 are destroyed, the player moves to space 2 and Explode clears its neighbours.
            for (int i = 0; i < target; i++)
            {
                spaces[i].Destroy();
            }
            Move(spaces[target]);
            Explode();
        }
        return true;
    }

    private void Explode()
    {
        foreach (Space item in space.GetNeighbors())
        {
            item.Destroy();
        }
    }

    public override List<Vector2> PreUseW(int row = -1, int column = -1)
    {
        string direction = PositionToDirection(new Vector2(row, column));
        if (direction == null) { return null; }
        List<Vector2> options = new List<Vector2>();
        foreach (Space space in gameController.GetLine(space, direction))
        {
            options.Add(space.GetPosition());
        }
        return options;
    }

    public override bool E(int row = -1, int column = -1)
    {
        string direction = PositionToDirection(new Vector2(row, column));
        if (direction == null) { return false; }
        AddCooldown("E");
        // "up left" appears first and last. IndexOf returns the first match, 0, and the loop wraps
        // with (i + 8) % 8, so aiming "up left" covers left, up left and up.
        string[] orders = new string[] { "up left", "up", "up right", "right", "down right", "down", "down left", "left" , "up left" };
        int index = Array.IndexOf(orders, direction);

        for (int i = index - 1; i <= index + 1; i++)
        {
            foreach (Space space in gameController.GetLine(space, orders[(i + 8) % 8]))
            {
                // Destroy reporting true ends the walk in this direction, so only the first space
                // where it succeeds is cleared.
                bool success = space.Destroy();
                if (success)
                {
                    break;
                }
            }
        }
        return true;
    }

    public override List<Vector2> PreUseE(int row = -1, int column = -1)
    {
        string direction = PositionToDirection(new Vector2(row, column));
        if (direction == null) { return null; }
        List<Vector2> options = new List<Vector2>();

        string[] orders = new string[] { "up left", "up", "up right", "right", "down right", "down", "down left", "left", "up left" };
        int index = Array.IndexOf(orders, direction);

        for (int i = index - 1; i <= index + 1; i++)
        {
            // Highlights all three lines in full, though E stops at the first success on each.
            foreach (Space space in gameController.GetLine(space, orders[(i + 8) % 8]))
            {
                options.Add(space.GetPosition());
            }
        }
        return options;
    }
}
