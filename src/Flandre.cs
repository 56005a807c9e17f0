/*
 * Flandre is a playable character driven by three stage counters that advance at turn boundaries.
 * PassiveStage goes to 1 after a successful non-move skill, a graze or lost health. EndTurn then
 * steps it to 2 and to 0, and while it is not 0 the sprite changes and M clears bullets along the
 * path and moves any decoys with the player. E forbids a 3 by 3 area, which EndTurn lifts after
 * two turn ends using EStage and ECenter. W places up to three decoys, tracked by WStage and the
 * decoys list, and the second PreEndTurn call expires them.
 */
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using Vector2 = System.Numerics.Vector2;

public class Flandre : Player
{
    /// <summary>
    /// 0 means off, 1 means armed during the current turn and 2 means kept through the next turn;
    /// EndTurn steps it down.
    /// </summary>
    private int PassiveStage;
    private int EStage;
    /// <summary>
    /// Centre of the last E area, kept so ERecover can clear the forbidden flag on the same nine
    /// spaces.
    /// </summary>
    private Space ECenter;
    private int WStage;
    /// <summary>
    /// Null until W runs. W makes a fresh list and WExpiration sets it back to null, so it is only
    /// read while WStage is not 0.
    /// </summary>
    private List<Decoy> decoys;

    public Flandre(Space space) : base(space)
    {

        spriteName = "flandre2";

        passive = "Hit, graze, or using skill allows you and your decoys to pass through and explode bullets, until the end of next turn.";

        skills.Add("Q", new SkillInfo("laevatein", "Choose an adjacent location and clear a 3*3 square around it.", 5, 0, true));
        skills.Add("W", new SkillInfo("four_of_a_kind", "Summon up to 3 decoys within distance of 3 which last for 1 turn, clearing adjacent bullets upon creation and expiration.", 6, 0, false));
        skills.Add("E", new SkillInfo("and_then_there_will_be_none", "Clear a 3*3 square. Bullets will not summon in this area for 2 turns.", 7, 0, true));
    }

    public override bool UseSkill(string key, int row = -1, int column = -1)
    {
        bool rtn = base.UseSkill(key, row, column);
        // Only a successful skill arms the passive, and moves are left out so M alone does not
        // keep it alive.
        if (rtn && key != "M") { PassiveStage = 1; }
        return rtn;
        
    }

    public override void Graze(Enemy enemy)
    {
        base.Graze(enemy);
        PassiveStage = 1;
    }
    public override void LoseHealth()
    {
        base.LoseHealth();
        PassiveStage = 1;
    }

    public override void EndTurn()
    {
        base.EndTurn();
        // Example: a hit during turn T sets 1, the end of T makes it 2, and the end of T+1 returns
        // it to 0.
        if (PassiveStage == 1) { PassiveStage = 2; }
        else if(PassiveStage == 2) { PassiveStage = 0; }
        // E in turn T sets 1, the end of T makes it 2, and the end of T+1 calls ERecover.
        if(EStage == 1) { EStage = 2; }
        else if (EStage == 2) { ERecover(); }
    }

    private void ERecover()
    {
        ECenter.SetForbidden(false);
        foreach (Space space in ECenter.GetSquareNeighbors())
        {
            space.SetForbidden(false);
        }
        EStage = 0;
        ECenter = null;
    }

    /// <summary>
    /// Swaps the sprite while the passive is active.
    /// </summary>
    public override void SpecialRender()
    {
        if (PassiveStage != 0)
        {
            space.SetImage(gameController.sprites["brutal_flandre"]);
        }
    }

    public override bool Q(int row = -1, int column = -1)
    {
        // The target must be at distance 1; otherwise false is returned before the cooldown is
        // spent.
        if (gameController.Distance(space.GetPosition(), new Vector2(row, column)) != 1) { return false; }
        AddCooldown("Q");
        gameController.GetSpace(row, column).Destroy();
        foreach (Space square in gameController.GetSpace(row, column).GetSquareNeighbors())
        {
            square.Destroy();
        }
        return true;
    }

    public override List<Vector2> PreUseQ(int row = -1, int column = -1)
    {
        if (gameController.Distance(space.GetPosition(), new Vector2(row, column)) != 1) { return null; }
        List<Vector2> options = new List<Vector2> { new Vector2(row, column) };
        foreach (Space square in gameController.GetSpace(row, column).GetSquareNeighbors())
        {
            options.Add(square.GetPosition());
        }
        return options;
    }

    public override bool E(int row = -1, int column = -1)
    {
        EStage = 1;
        AddCooldown("E");
        // ECenter is stored before the area is changed so ERecover later undoes exactly these
        // spaces.
        ECenter = gameController.GetSpace(row, column);
        ECenter.Destroy();
        ECenter.SetForbidden(true);
        foreach (Space square in ECenter.GetSquareNeighbors())
        {
            square.Destroy();
            square.SetForbidden(true);
        }

        return true;
    }

    public override List<Vector2> PreUseE(int row = -1, int column = -1)
    {
        List<Vector2> options = new List<Vector2> { new Vector2(row, column) };
        foreach (Space square in gameController.GetSpace(row, column).GetSquareNeighbors())
        {
            options.Add(square.GetPosition());
        }
        return options;
    }

    public override bool M(int row = -1, int column = -1)
    {
        // With the passive off, movement is left entirely to the base class.
        if (PassiveStage == 0) { return base.M(row, column); }
        if (gameController.Distance(space.GetPosition(), new Vector2(row, column)) != 1) { return false; }
        AddCooldown("M");
        string type = PositionToDirection(new Vector2(row, column));
        // Index 0 is the player's step. Each later entry is one decoy's step, in decoy order, or
        // null when that decoy's line is empty.
        List<Space> destinations = MoveDestinations(type);
        foreach (Space destination in destinations)
        {
            // A destination whose Destroy reports true also explodes, clearing its neighbours.
            if(destination != null && destination.Destroy()) { Explode(destination);  }
        }
        if (WStage == 0) { Move(destinations[0]); }
        else
        {
            // Old decoys are lifted off the board and the list is emptied before the player moves.
            // A new Decoy is then placed at each non-null destination.
            foreach (Decoy decoy in decoys)
            {
                decoy.GetSpace().SetUnit(null);
            }
            decoys.Clear();
            Move(destinations[0]);
            for (int i = 1; i < destinations.Count; i++)
            {
                if (destinations[i] == null) { continue; }
                Decoy decoy = new Decoy(destinations[i]);
                destinations[i].SetUnit(decoy);
                decoys.Add(decoy);
            }
        }
        momentum = type;
        return true;
    }

    public override List<Vector2> PreUseM(int row = -1, int column = -1)
    {
        if (PassiveStage == 0) { return base.PreUseM(row, column); }
        if (gameController.Distance(space.GetPosition(), new Vector2(row, column)) != 1) { return null; }
        List<Vector2> options = new List<Vector2>();
        string direction = PositionToDirection(new Vector2(row, column));
        foreach (Space destination in MoveDestinations(direction))
        {
            if (destination != null)
            {
                options.Add(destination.GetPosition());
            }
        }
        return options;
    }

    private List<Space> MoveDestinations(string direction)
    {
        // The first space of the player's line in that direction.
        List<Space> destinations = new List<Space>{ gameController.GetLine(space, direction)[0] };
        if (WStage == 0) { return destinations; }
        foreach (Decoy decoy in decoys)
        {
            List<Space> path = gameController.GetLine(decoy.GetSpace(), direction);
            if (path.Count == 0) { destinations.Add(null); }
            else { destinations.Add(path[0]); }
        }
        return destinations;
    }

    private void Explode(Space target)
    {
        foreach (Space space in target.GetNeighbors())
        {
            space.Destroy();
        }
    }

    public override void PreEndTurn()
    {
        // Decoys from W last one turn: WStage is 1 after W, 2 after the first PreEndTurn, and the
        // second PreEndTurn expires them.
        if(WStage == 1) { WStage = 2; }
        else if(WStage == 2) { WExpiration(); }
    }

    private void WExpiration()
    {
        foreach (Decoy decoy in decoys)
        {
            // Each decoy clears its neighbours and then leaves its space.
            Explode(decoy.GetSpace());
            decoy.GetSpace().SetUnit(null);
        }
        WStage = 0;
        decoys = null;
    }

    public override bool W(int row = -1, int column = -1)
    {
        AddCooldown("W");
        WStage = 1;
        decoys = new List<Decoy>();
        List<Space> spaces = new List<Space>();
        // Candidates are the empty spaces of the 7 by 7 board within distance 3 of the player.
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                if (gameController.Distance(space.GetPosition(), new Vector2(i, j)) <= 3
                    && gameController.GetSpace(i, j).GetUnit() == null)
                {
                    spaces.Add(gameController.GetSpace(i, j));
                }
            }
        }
        // With 3 or fewer candidates, all of them become decoys. Otherwise three distinct ones are
        // drawn at random, each removed from the list after use, so 5 candidates leave 2 unused.
        if (spaces.Count <= 3)
        {
            for (int i = 0; i < spaces.Count;i++)
            {
                Space space = spaces[i];
                // The space is destroyed before the decoy is set on it, and Explode then clears
                // its neighbours as the decoy is created.
                space.Destroy();
                Decoy decoy = new Decoy(space);
                space.SetUnit(decoy);
                decoys.Add(decoy);
                Explode(space);
            }
        }
        else
        {
            System.Random rnd = new System.Random();
            for (int i = 0; i < 3; i++)
            {
                int index = rnd.Next(spaces.Count);
                Space space = spaces[index];
                space.Destroy();
                Decoy decoy = new Decoy(space);
                space.SetUnit(decoy);
                decoys.Add(decoy);
                Explode(space);
                spaces.RemoveAt(index);
            }
        }

        return true;
    }

    public override List<Vector2> PreUseW(int row = -1, int column = -1)
    {
        List<Vector2> options = new List<Vector2>();

        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                // Uses the same filter as W, so every candidate is shown even though W may pick
                // only three at random.
                if (gameController.Distance(space.GetPosition(), new Vector2(i, j)) <= 3 
                    && gameController.GetSpace(i,j).GetUnit() == null)
                {
                    options.Add(new Vector2(i, j));
                }
            }
        }
        return options;
    }
}
