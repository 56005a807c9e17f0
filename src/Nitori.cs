/*
 * Nitori launches bombs that slide to a stop, follow her steps and blow up what they graze. A move
 * sets her momentum, pushes any bombs in front of her and then drags every other bomb the same
 * way. WStatus and EStatus count turns down in EndTurn, and WDirection is the arm direction that
 * WClear and GetWTargets read. PreEndTurn runs the arm and then explodes the enemies that Nitori
 * and her bombs graze. Graze itself also clears every space next to the grazed enemy.
 */
using System.Collections.Generic;
using System.Numerics;
using UnityEngine.UI;

public class Nitori : Player
{
    /// <summary>
    /// Turns left for the W arm. It is set to 2 on cast and lowered in EndTurn, and WDirection is
    /// cleared once it reaches 0.
    /// </summary>
    public int WStatus;
    /// <summary>
    /// Direction of the active W arm, or null when the arm is off.
    /// </summary>
    public string WDirection;
    /// <summary>
    /// Turns left for E's graze mode; any non-zero value means active.
    /// </summary>
    public int EStatus;
    public Nitori(Space space) : base(space)
    {
        spriteName = "nitori2";
        passive = "Graze will explode the target, clearing adjacent bullets. Also applies to bombs.";
        skills.Add("Q", new SkillInfo("deep_water_bomb", "Launch a bomb toward the direction. Bomb has 1 life and will follow your move.", 2, 0, true));
        skills.Add("W", new SkillInfo("extended_mecha_arm", "You and all bombs automatically clear the adjacent bullets in the given direction until the end of next turn.", 3, 0, true));
        skills.Add("E", new SkillInfo("optical_camouflage", "You and all bombs automatically graze all the bullets. Last 2 turns.", 5, 0, false));
    }

    /// <summary>
    /// Passive: after the base graze, every neighbour of the grazed enemy's space is destroyed.
    /// </summary>
    public override void Graze(Enemy enemy)
    {
        base.Graze(enemy);
        foreach(Space space in enemy.GetSpace().GetNeighbors())
        {
            space.Destroy();
        }
    }

    /// <summary>
    /// The W arm clears first. Then graze targets are collected. While E is active, these are the
    /// enemies next to each bomb and to Nitori. Otherwise, for Nitori and each bomb, only an enemy
    /// directly ahead in its own momentum direction.
    /// </summary>
    public override void PreEndTurn()
    {
        WClear();
        List<Space> targets = new List<Space>(); //bomb explodes
        foreach (Space space in GetBombs())
        {
            if (EStatus != 0)
            {
                foreach (Space neighbor in space.GetNeighbors())
                {
                    if (neighbor.GetUnit() is Enemy) targets.Add(neighbor);
                }
            }
            else if (((Bomb)space.GetUnit()).GetMomentum() != null)
            {
                Space tar = space.Next(((Bomb)space.GetUnit()).GetMomentum());
                if (tar != null && tar.GetUnit() is Enemy)
                {
                    targets.Add(tar);
                }
            }
        }
        if (EStatus != 0) 
        {
            foreach (Space neighbor in space.GetNeighbors())
            {
                if (neighbor.GetUnit() is Enemy) targets.Add(neighbor);
            }
        }
        else if (momentum != null)
        {
            Space tar = space.Next(momentum);
            if (tar != null && tar.GetUnit() is Enemy)
            {
                targets.Add(tar);
            }
        }
        // Each entry adds 2 to bullets and destroys the target and its neighbours. An enemy next
        // to two sources appears twice and is counted twice.
        foreach (Space target in targets) //grazing 
        {
            bullets += 2;
            target.Destroy();
            foreach (Space neighbor in target.GetNeighbors())
            {
                neighbor.Destroy();
            }
        }
    }

    /// <summary>
    /// Trace for W cast in turn T: WStatus 2 becomes 1 here and the arm clears again. In turn T+1
    /// the arm still clears in UseSkill and PreEndTurn, then 1 becomes 0 and WDirection is dropped.
    /// E lasts the same two turns.
    /// </summary>
    public override void EndTurn()
    {
        base.EndTurn();
        if (WStatus > 0)
        {
            WStatus -= 1;
        }
        if (WStatus == 0)
        {
            WDirection = null;
        }
        else
        {
            WClear();
        }
        if (EStatus > 0)
        {
            EStatus -= 1;
        }
    }

    /// <summary>
    /// Outside E, an enemy is a hit unless PositionToDirection of its position equals Nitori's
    /// momentum, in which case it is grazed. While E is active, every contact is a graze.
    /// </summary>
    public override void HitBy(Enemy enemy)
    {
        if (EStatus == 0)
        {
            if (PositionToDirection(enemy.GetSpace().GetPosition()) != momentum)
            {
                hit = true;
            }
            else
            {
                Graze(enemy);
            }
        }
        else
        {
            Graze(enemy);
        }
    }

    /// <summary>
    /// Calls the public method named by key, such as Q or M, through reflection with row and
    /// column. A successful skill runs the W arm clear again and marks Nitori as moved.
    /// </summary>
    public override bool UseSkill(string key, int row = -1, int column = -1)
    {
        bool result = (bool)GetType().GetMethod(key).Invoke(this, new object[] { row, column });
        if (result) 
        {
            WClear();
            moved = true;
        }
        return result;
    }

    /// <summary>
    /// Scans all 49 cells of the 7×7 board and returns the spaces that hold a Bomb.
    /// </summary>
    private List<Space> GetBombs()
    {
        List<Space> results = new List<Space>(); 
        for (int i = 0; i < 7; i += 1)
        {
            for (int j = 0; j < 7; j += 1)
            {
                Space space = gameController.GetSpace(i, j); 
                if (space.GetUnit() is Bomb)
                {
                    results.Add(space); 
                }
            }
        }
        return results;
    }

    /// <summary>
    /// Null when no arm direction is set. Otherwise, for each bomb and for Nitori, takes the first
    /// space GetLine returns in WDirection; a source with an empty line adds nothing.
    /// </summary>
    private List<Space> GetWTargets()
    {
        if (WDirection == null)
        {
            return null;
        }
        List<Space> results = new List<Space>();
        List<Space> bombs = GetBombs();
        bombs.Add(space);
        foreach (Space bomb in bombs)
        {
            List<Space> line = gameController.GetLine(bomb, WDirection);
            if (line.Count >= 1)
            {
                results.Add(line[0]);
            }
        }
        return results;
    }

    private void WClear()
    {
        if (WDirection == null)
        {
            return;
        }
        foreach (Space target in GetWTargets())
        {
            target.Destroy();
        }
    }

    /// <summary>
    /// A click with no direction is rejected before the cooldown is spent. WStatus 2 is what makes
    /// the arm last into the next turn.
    /// </summary>
    public override bool W(int row = -1, int column = -1){
        string direction = PositionToDirection(new Vector2(row, column));
        if (direction == null)
        {
            return false;
        }
        AddCooldown("W");
        WStatus = 2;
        WDirection = direction;
        return true;
    }

    public override List<Vector2> PreUseW(int row = -1, int column = -1)
    {
        string direction = PositionToDirection(new Vector2(row, column));
        if (direction == null)
        {
            return null;
        }
        // GetWTargets reads WDirection, so the field is set just for this call and then set back
        // to null.
        WDirection = direction;
        List<Space> targets = GetWTargets();
        WDirection = null;
        List<Vector2> results = new List<Vector2>();
        foreach (Space target in targets)
        {
            results.Add(target.GetPosition());
        }
        return results;
    }

    /// <summary>
    /// EStatus 2 covers this turn's PreEndTurn and the next one, because EndTurn lowers it once per
    /// turn.
    /// </summary>
    public override bool E(int row = -1, int column = -1){
        AddCooldown("E");
        EStatus = 2;
        return true;
    }

    /// <summary>
    /// The E preview marks every bomb and Nitori herself, the sources that will graze.
    /// </summary>
    public override List<Vector2> PreUseE(int row = -1, int column = -1)
    {
        List<Space> targets = GetBombs();
        targets.Add(space);
        List<Vector2> results = new List<Vector2>();
        foreach (Space target in targets)
        {
            results.Add(target.GetPosition());
        }
        return results;
    }

    /// <summary>
    /// Fails without spending the cooldown when the click gives no direction or there is no spawn
    /// space. The bomb gets its controller reference before it is set on the space.
    /// </summary>
    public override bool Q(int row = -1, int column = -1){
        string direction = PositionToDirection(new Vector2(row, column));
        if (direction == null)
        {
            return false;
        }
        Space target = BombSpawnLocation(direction);
        if (target == null)
        {
            return false;
        }
        AddCooldown("Q");
        Bomb newBomb = new Bomb(target, direction, this); 
        newBomb.SetGameControllerReference(gameController);
        target.SetUnit(newBomb);
        return true;
    }

    public override List<Vector2> PreUseQ(int row = -1, int column = -1)
    {
        string direction = PositionToDirection(new Vector2(row, column));
        if (direction == null)
        {
            return null;
        }
        Space target = BombSpawnLocation(direction);
        if (target == null)
        {
            return null;
        }
        List<Vector2> results = new List<Vector2>();
        results.Add(target.GetPosition());
        return results;
    }

    /// <summary>
    /// Returns the last free space before the first occupied one along the line, or the line's end
    /// when all are free. For [empty, empty, enemy] it returns line[1]. The early null for an
    /// occupied line[0] also keeps line[i-1] from reading index -1.
    /// </summary>
    private Space BombSpawnLocation(string direction)
    {
        List<Space> line = gameController.GetLine(space, direction);
        if (line.Count == 0)
        {
            return null;
        }
        if (line[0].GetUnit() != null)
        {
            return null;
        }
        for (int i = 0; i < line.Count; i += 1)
        {
            if (line[i].GetUnit() != null)
            {
                return line[i-1];
            }
        }
        return line[line.Count-1];
    }
    //move may also move bombs

    public override bool M(int row = -1, int column = -1){
        // A move needs a target at Distance 1 and a true CanMove in that direction; otherwise
        // nothing changes and no cooldown is spent.
        if(gameController.Distance(space.GetPosition(), new Vector2(row, column)) != 1)
        {
            return false;
        }
        string direction = PositionToDirection(new Vector2(row, column));
        if (!CanMove(direction))
        {
            return false;
        }
        AddCooldown("M");
        // The step direction becomes the momentum that PreEndTurn and HitBy use for grazing.
        momentum = direction;
        OrderedMove(direction);
        // Nitori moves first, pushing the chain of bombs in front of her. This sweep then moves
        // every other bomb the same way, skipping any bomb whose _moved flag is set.
        for(int i = 0; i < 7; i += 1)
        {
            for(int j = 0; j < 7; j += 1)
            {
                if(gameController.GetSpace(i, j).GetUnit() is Bomb)
                {
                    Bomb bomb = (Bomb)gameController.GetSpace(i, j).GetUnit();
                    if (!bomb._moved)
                    {
                        bomb.OrderedMove(direction);
                    }
                }
            }
        }
        // The flags are reset after the sweep, so _moved only lasts for this one move.
        foreach(Space spaceT in GetBombs())
        {
            ((Bomb)spaceT.GetUnit())._moved = false;
        }
        return true;
    }

    /// <summary>
    /// Move preview: Nitori's target cell, then the next cell of every bomb that can move the same
    /// way; preview and results are the same list.
    /// </summary>
    public override List<Vector2> PreUseM(int row = -1, int column = -1)
    {
        if (gameController.Distance(space.GetPosition(), new Vector2(row, column)) != 1)
        {
            return null;
        }
        string direction = PositionToDirection(new Vector2(row, column));
        if (!CanMove(direction))
        {
            return null;
        }
        List<Vector2> results = new List<Vector2>() {new Vector2(row, column) }; //map to itself
        List<Vector2> preview = results;
        foreach (Space bombs in GetBombs())
        {
            if (((Bomb)bombs.GetUnit()).CanMove(direction))
            {
                preview.Add(bombs.Next(direction).GetPosition());
            }
        }
        return preview;
    }

    /// <summary>
    /// A move works into an empty space, or into a bomb that can itself move on in the same
    /// direction, so a row of bombs is checked to its end. An enemy, the board edge or any other
    /// unit blocks it.
    /// </summary>
    public bool CanMove(string direction)
    {
        Space target = space.Next(direction);
        if (target == null)
        {
            return false;
        }
        if (target.GetUnit() == null)
        {
            return true;
        }
        else if (target.GetUnit() is Enemy)
        {
            return false;
        }
        else if (target.GetUnit() is Bomb)
        {
            return ((Bomb)target.GetUnit()).CanMove(direction);
        }
        return false;
    }

    /// <summary>
    /// Performs what CanMove checks: the bomb ahead is moved first, and Nitori moves into its space
    /// only when that push returns true.
    /// </summary>
    public bool OrderedMove(string direction)
    {
        Space target = space.Next(direction);
        if (target == null)
        {
            return false;
        }
        if (target.GetUnit() == null)
        {
            Move(target);
            return true;
        }
        else if (target.GetUnit() is Enemy)
        {
            return false;
        }
        else if (target.GetUnit() is Bomb)
        {
            if(((Bomb)target.GetUnit()).OrderedMove(direction))
            {
                Move(target);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Writes text only when W has a direction or E is active; otherwise specialText is left as it
    /// was.
    /// </summary>
    public override void ShowSpecialSkillInfo(string key, Text specialText)
    {
        if(key == "W")
        {
            if (WDirection != null)
            {
                specialText.text = gameController.grandController.Translate("Current Direction") + ": " + gameController.grandController.Translate(WDirection.ToString());
            }
        }else if(key == "E")
        {
            if (EStatus != 0)
            {
                specialText.text = gameController.grandController.Translate("Status: Active");
            }
        }
    }
}
