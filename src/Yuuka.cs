/*
 * Player character whose state is an umbrella direction, an energy counter and at most one tracked
 * flower. PreEndTurn clears the first space along the umbrella's line and counts each successful
 * clear as energy. W spends that energy on beam width, and Q turns the umbrella. E places a flower
 * on an interior cell, expiring the previous flower first. Each PreUse method repeats its skill's
 * checks, returning null for a refused target and otherwise the cells to preview.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Numerics;
using TMPro;
using Vector2 = System.Numerics.Vector2;

public class Yuuka : Player
{
    /// <summary>
    /// Energy, raised by one for each successful clear in PreEndTurn; W uses floor(umbrellaClear /
    /// 2) as the beam half-width and then keeps only the odd remainder.
    /// </summary>
    int umbrellaClear = 0;
    /// <summary>
    /// Space holding the current flower, or null before the first E; E casts this space's unit to
    /// Flower to expire it before placing a new one.
    /// </summary>
    Space flower = null;
    /// <summary>
    /// SpecialRender, PreEndTurn and WTargets all read this value, and SpecialRender looks it up in
    /// umbrellaSprites, so every value it takes needs a sprite key.
    /// </summary>
    string umbrellaDirection = "up";
    public Dictionary<string, Sprite> umbrellaSprites = new Dictionary<string, Sprite>();
    public Yuuka(Space space) : base(space)
    {
        spriteName = "yuuka2";

        passive = "Yuuka carries an umbrella pointing to a direction. At the end of each turn, clear the adjacent bullet in that direction and gain 1 energy." ;

        skills.Add("Q", new SkillInfo("old_umbrella", "Change direction of the umbrella.", 1, 0, true));
        skills.Add("W", new SkillInfo("magic_cannon", "Fire a laser toward the umbrella's direction. Consume energy to gain width.", 5, 0, false));
        skills.Add("E", new SkillInfo("blossoming_of_gensokyo", "Summon a flower and clear its adjacent bullets, or transform a bullet into a flower and return 2 cd. Flower explodes upon expiration. Cannot cast on borders.", 4, 0, true));

        umbrellaSprites.Add("up", Resources.Load<Sprite>("old_umbrella_up"));
        umbrellaSprites.Add("down", Resources.Load<Sprite>("old_umbrella_down"));
        umbrellaSprites.Add("left", Resources.Load<Sprite>("old_umbrella_left"));
        umbrellaSprites.Add("right", Resources.Load<Sprite>("old_umbrella_right"));
    }

    public override void SpecialRender()
    {
        // Shows the umbrella's current direction on the skill button at index 1; the dictionary
        // indexer throws if umbrellaDirection has no key.
        gameController.skillButtons[1].transform.Find("Image").gameObject.GetComponent<Image>().sprite = umbrellaSprites[umbrellaDirection];
    }

    public override void PreEndTurn()
    {
        List<Space> temp = gameController.GetLine(space, umbrellaDirection);
        // An empty line leaves nothing to clear, and the guard keeps temp[0] from throwing.
        if (temp.Count >= 1)
        {
            // Only a Destroy that reports true counts as a clear and gains energy.
            if (temp[0].Destroy())
            {
                umbrellaClear++;
            }
        }
    }

    public override bool Q(int row = -1, int column = -1)
    {
        // The target must be one step away; PositionToDirection then turns it into the new
        // umbrella direction.
        if (gameController.Distance(space.GetPosition(), new Vector2(row, column)) == 1)
        {
            string tempDirection = PositionToDirection(new Vector2(row, column));
            // Choosing the current direction fails without using cooldown.
            if (tempDirection != umbrellaDirection)
            {
                AddCooldown("Q");
                umbrellaDirection = tempDirection;
                return true;
            }
            else { return false; }
        }
        else { return false; }
    }

    public override List<Vector2> PreUseQ(int row = -1, int column = -1)
    {
        // Uses the same checks as Q, so the preview is the single clicked cell, or null wherever Q
        // would return false.
        if (gameController.Distance(space.GetPosition(), new Vector2(row, column)) == 1)
        {
            if (PositionToDirection(new Vector2(row, column)) != umbrellaDirection)
            {
                List<Vector2> tempList = new List<Vector2>();
                tempList.Add(new Vector2(row, column));
                return tempList;
            }
            else { return null; }
        }
        else { return null; }
    }

    public override bool W(int row = -1, int column = -1)
    {
        // W ignores row and column, and the beam always follows umbrellaDirection.
        AddCooldown("W");
        foreach (Space target in WTargets(umbrellaDirection)) { target.Destroy(); }
        // Spends the even part of the energy. Example: 5 energy gave a half-width of 2, and 1 is
        // left.
        umbrellaClear %= 2;
        return true;
    }

    public override List<Vector2> PreUseW(int row = -1, int column = -1)
    {
        List<Vector2> templist = new List<Vector2> { };
        foreach (Space target in WTargets(umbrellaDirection)) { templist.Add(target.GetPosition()); }
        return templist;
    }

    public override void ShowSpecialSkillInfo(string key, Text specialText)
    {
        if (key == "Q")
        {
            specialText.text = gameController.grandController.Translate("Umbrella Direction") + ": " + gameController.grandController.Translate(umbrellaDirection);
        }
        else if (key == "W")
        {
            specialText.text = gameController.grandController.Translate("Energy") + ": " + umbrellaClear.ToString();
        }
    }
    List<Space> WTargets(string direction)
    {
        // The expression reduces to (umbrellaClear - umbrellaClear % 2) / 2, which is
        // floor(umbrellaClear / 2). So 0 or 1 energy gives a beam one cell wide, and 4 energy
        // covers y-2..y+2.
        int i = (1 + umbrellaClear - umbrellaClear % 2 - 1) / 2;
        List<Space> tempList = new List<Space> { };
        // X is the row and Y is the column, matching the Vector2(row, column) the skills build;
        // loops below keep both within 0..6.
        int x = (int)space.GetPosition().X, y = (int)space.GetPosition().Y;
        if (direction == "up")
        {
            // Up covers every row above Yuyka's position from row 0 to x-1, with the band of
            // columns clamped to 0..6.
            for (int j = 0; j < x; j++)
            {
                for (int k = Mathf.Max(y - i, 0); k <= Mathf.Min(y + i, 6); k++)
                {
                    tempList.Add(gameController.GetSpace(j, k));
                }
            }
        }
        else if (direction == "down")
        {
            // Down covers the rows below her, through row 6.
            for (int j = x + 1; j < 7; j++)
            {
                for (int k = Mathf.Max(y - i, 0); k <= Mathf.Min(y + i, 6); k++)
                {
                    tempList.Add(gameController.GetSpace(j, k));
                }
            }
        }
        else if (direction == "left")
        {
            // Left and right swap roles: the rows form the clamped band, and the columns run from
            // the board edge up to, but not including, her own column.
            for (int j = Mathf.Max(x - i, 0); j <= Mathf.Min(x + i, 6); j++)
            {
                for (int k = 0; k < y; k++)
                {
                    tempList.Add(gameController.GetSpace(j, k));
                }
            }
        }
        else if (direction == "right")
        {
            for (int j = Mathf.Max(x - i, 0); j <= Mathf.Min(x + i, 6); j++)
            {
                for (int k = y + 1; k < 7; k++)
                {
                    tempList.Add(gameController.GetSpace(j, k));
                }
            }
        }
        // Any other direction string yields an empty list.
        return tempList;
    }

    public override bool E(int row = -1, int column = -1)
    {
        // Border cells (row or column 0 or 6) are refused before any cooldown is used.
        if (row == 0||row == 6||column == 0||column == 6){ return false; }
        Unit target = gameController.GetSpace(row, column).GetUnit();
        if (target == null)
        {
            AddCooldown("E");
            // Only one flower is tracked, so the previous one expires before the new one is
            // placed.
            if (flower != null) { ((Flower)flower.GetUnit()).Expire(); }
            flower = gameController.GetSpace(row, column);
            flower.SetUnit(new Flower(gameController.GetSpace(row, column)));
            ((Flower)flower.GetUnit()).Explode();
            return true;
        }
        else if (target is Enemy)
        {
            AddCooldown("E");
            // Turning a bullet into a flower leaves the cooldown two lower than a normal cast, and
            // no explosion happens.
            ReduceCooldown("E",2);
            if (flower != null) { ((Flower)flower.GetUnit()).Expire(); }
            flower = gameController.GetSpace(row, column);
            flower.SetUnit(new Flower(gameController.GetSpace(row, column)));
            return true;
        }
        else { return false; }
    }

    public override List<Vector2> PreUseE(int row = -1, int column = -1)
    {
        if (row == 0||row == 6||column == 0||column == 6){ return null; }
        List<Vector2> templist = new List<Vector2> {new Vector2(row, column)};
        Unit target = gameController.GetSpace(row, column).GetUnit();
        if (target == null)
        {
            // For an empty target, the preview adds the cell's neighbors for the immediate Explode
            // in E.
            foreach (Space s in gameController.GetSpace(row, column).GetNeighbors()) { templist.Add(s.GetPosition()); }
            return templist;
        }
        if (target is Enemy)
        {
            return templist;
        }
        // Any other unit gets no preview, matching E's refusal.
        return null;
    }
}
