/*
 * Defines a player who shares the board with Zaphie spirits and with Zaphie_ units that turn back
 * into spirits when their count runs out. Four spirits are placed once the game controller is set,
 * and EndTurn moves every spirit with RandomMove. Skills and turn ends finish with
 * PostSkillSummon, which places zaphieSummonCount Zaphie_ units on random empty neighbours. Q
 * turns a nearby Ghost into a spirit, W swaps places with a spirit and clears enemies around both
 * cells, E pushes all spirits one step, and M can also swap with an adjacent spirit.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Linq;
using UnityEngine.UI;

public class Orin : Player
{
    /// <summary>
    /// Pending summons; PostSkillSummon places this many and then resets it to zero.
    /// </summary>
    public int zaphieSummonCount;
    /// <summary>
    /// Set true at the start of Q, W and EndTurn and set false again by PostSkillSummon when they
    /// finish.
    /// </summary>
    public bool delaySummon;
    /// <summary>
    /// Exposes the flag that E clears and EndTurn sets back to true.
    /// </summary>
    public bool GetZaphieMove()
    {
        return zaphieMove;
    }
    private bool zaphieMove = true;
    /// <summary>
    /// One generator is shared with every spirit made here, so placement and spirit movement draw
    /// from the same sequence.
    /// </summary>
    private System.Random rng = new System.Random();

    public Orin(Space space) : base(space)
    {
        spriteName = "orin2";
        passive = "Summon four spirits at the start of the game. Spirits act as bullets but do not attack you. They move randomly, clearing bullets if encountered. Upon expiration, spirits appear on an empty space besides Orin and will return after 2 turns.";
        skills.Add("Q", new SkillInfo("rekindle", "Clear a ghost within distance of 2, and " + "summon a spirit.",
            3, 0, true));
        skills.Add("W", new SkillInfo("cat_walk", "Switch location with a spirit, then clear adjacent " + 
            "bullets around both of you.",
            4, 0, true));
        skills.Add("E", new SkillInfo("hell_march", "All spirits move towards a direction.", 2, 0, true));
    }

    /// <summary>
    /// Picks evenly among the empty cells returned by GetNeighbors. If none is empty, no Zaphie_ is
    /// created and the summon is lost.
    /// </summary>
    public void Zaphie_Summon()
    {
        List<Space> neighbors = space.GetNeighbors();
        List<Space> emptyNeighbors = new List<Space>();
        foreach (var neighbor in neighbors)
        {
            if (neighbor.IsEmpty())
                emptyNeighbors.Add(neighbor);
        }
        if (emptyNeighbors.Count > 0)
        {
            new Zaphie_(emptyNeighbors[rng.Next(emptyNeighbors.Count)]);
        }
    }

    public override void SetGameControllerReference(GameController gameController)
    {
        base.SetGameControllerReference(gameController);
        // These are the four cells orthogonally around (3,3). The calls follow the base call
        // because they need gameController.
        new Zaphie(gameController.GetSpace(3, 4), this, this, rng);
        new Zaphie(gameController.GetSpace(4, 3), this, this, rng);
        new Zaphie(gameController.GetSpace(2, 3), this, this, rng);
        new Zaphie(gameController.GetSpace(3, 2), this, this, rng);
    }

    /// <summary>
    /// Scans all 49 cells in row order and returns every unit that is a Zaphie.
    /// </summary>
    public List<Zaphie> GetZaphies()
    {
        List<Unit> units = new List<Unit>();
        List<Zaphie> zaphies = new List<Zaphie>();
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                var un = gameController.GetSpace(i, j).GetUnit();
                if (un is Zaphie)
                {
                    units.Add(un);
                }
            }
        }
        foreach (var unit in units)
        {
            zaphies.Add((Zaphie)unit);
        }
        return zaphies;
    }

    public List<Zaphie_> GetZaphies_()
    {
        List<Unit> units = new List<Unit>();
        List<Zaphie_> zaphies_ = new List<Zaphie_>();
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                var un = gameController.GetSpace(i, j).GetUnit();
                if (un is Zaphie_)
                {
                    units.Add(un);
                }
            }
        }
        foreach (var unit in units)
        {
            zaphies_.Add((Zaphie_)unit);
        }
        return zaphies_;
    }

    /// <summary>
    /// Both lists are taken before anything moves, so a Zaphie_ created by PostSkillSummon here is
    /// not counted down until the next turn end. A Zaphie_ already on the board whose count drops
    /// to 0 or below is replaced by a Zaphie on the same cell.
    /// </summary>
    public override void EndTurn()
    {
        delaySummon = true;
        var zaphies = GetZaphies();
        var zaphies_ = GetZaphies_();
        foreach (var zaphie in zaphies)
        {
            zaphie.RandomMove();
        }
        PostSkillSummon();
        foreach (var zaphie_ in zaphies_)
        {
            zaphie_.count--;
            if (zaphie_.count <= 0)
            {
                // The cell is emptied first so the new Zaphie can be built on the same space.
                zaphie_.GetSpace().SetUnit(null);
                new Zaphie(zaphie_.GetSpace(), this, this, rng);
            }
        }
        zaphieMove = true;
        base.EndTurn();
    }

    /// <summary>
    /// Needs a Ghost on the target within Distance 2; either failure returns before any cooldown.
    /// The Ghost's space is destroyed and a spirit is created in its place, then pending summons
    /// run.
    /// </summary>
    public override bool Q(int row = -1, int column = -1)
    {
        if (!(gameController.GetSpace(row, column).GetUnit() is Ghost))
            return false;
        if (gameController.Distance(new Vector2(row, column), space.GetPosition()) > 2)
            return false;
        AddCooldown("Q");
        delaySummon = true;
        gameController.GetSpace(row, column).Destroy();
        new Zaphie(gameController.GetSpace(row, column), this, this, rng);
        PostSkillSummon();
        return true;
    }

    private void PostSkillSummon()
    {
        for (int i = 0; i < zaphieSummonCount; ++i)
        {
            Zaphie_Summon();
        }
        zaphieSummonCount = 0;
        delaySummon = false;
    }

    /// <summary>
    /// The preview requires a Ghost within ContinuousDistance 2. It returns null for an empty cell
    /// or any other unit, so nothing is shown.
    /// </summary>
    public override List<Vector2> PreUseQ(int row = -1, int column = -1)
    {
        if (gameController.GetSpace(row, column).GetUnit() == null)
            return null;
        if (gameController.ContinuousDistance(space.GetPosition(), new Vector2(row, column)) <= 2
            && gameController.GetSpace(row, column).GetUnit() is Ghost)
        {
            List<Vector2> vectors = new List<Vector2>();
            vectors.Add(gameController.GetSpace(row, column).GetPosition());
            return vectors;
        }
        else
            return null;
    }

    /// <summary>
    /// Both spaces are emptied before either Move. Orin then moves to the spirit's cell, the spirit
    /// moves to Orin's old cell, and Orin is set on targetSpace again. After the move, space refers
    /// to the spirit's old cell and thisSpace to Orin's former cell, so the two loops below clear
    /// around both ends of the swap.
    /// </summary>
    public override bool W(int row = -1, int column = -1)
    {
        if (!(gameController.GetSpace(row, column).GetUnit() is Zaphie))
            return false;
        AddCooldown("W");
        delaySummon = true;
        Space thisSpace = space, targetSpace = gameController.GetSpace(row, column);
        Unit unit = targetSpace.GetUnit();
        targetSpace.SetUnit(null);
        thisSpace.SetUnit(null);
        Move(targetSpace);
        unit.Move(thisSpace);
        targetSpace.SetUnit(this);
        // Only neighbours that hold an Enemy are destroyed.
        foreach (var neighbor in space.GetSquareNeighbors())
        {
            if (neighbor.GetUnit() is Enemy)
                neighbor.Destroy();
        }
        foreach (var neighbor in thisSpace.GetSquareNeighbors())
        {
            if (neighbor.GetUnit() is Enemy)
                neighbor.Destroy();
        }
        PostSkillSummon();
        return true;
    }

    public override List<Vector2> PreUseW(int row = -1, int column = -1)
    {
        if (gameController.GetSpace(row, column).GetUnit() == null)
            return null;
        if (gameController.GetSpace(row, column).GetUnit() is Zaphie)
        {
            List<Vector2> vectors = new List<Vector2>();
            vectors.Add(gameController.GetSpace(row, column).GetPosition());
            return vectors;
        }
        else
            return null;
    }

    /// <summary>
    /// The sweep order follows the push: for "left" columns run 1 to 6, for "right" 5 down to 0,
    /// and rows likewise. The leading spirit moves first, so the one behind can take its old cell.
    /// Example: spirits at (0,2) and (0,3) pushed left end at (0,1) and (0,2). Spirits already on
    /// the edge are not visited, and one blocked by any other unit stays.
    /// </summary>
    public override bool E(int row = -1, int column = -1)
    {
        var direction = PositionToDirection(new Vector2(row, column));
        if (direction == null)
            return false;
        AddCooldown("E");
        // Cleared so GetZaphieMove reports false until EndTurn sets it back.
        zaphieMove = false;
        List<Unit> remove = new List<Unit>();
        int add = 0;
        switch (direction)
        {
            case "left":
                for (int i = 0; i < 7; ++i)
                {
                    for (int j = 1; j < 7; ++j)
                    {
                        var unit = gameController.GetSpace(i, j).GetUnit();
                        if (unit is Zaphie)
                        {
                            // A spirit meeting a Ghost leaves the board: the Ghost is saved for
                            // removal, the spirit's cell is emptied, and add counts one summon.
                            var dest = gameController.GetSpace(i, j - 1).GetUnit();
                            if (dest == null)
                                unit.Move(gameController.GetSpace(i, j - 1));
                            else if (dest is Ghost)
                            {
                                remove.Add(dest);
                                add += 1;
                                gameController.GetSpace(i, j).SetUnit(null);
                            }
                            else if (dest is Danmaku)
                            {
                                // A Danmaku ahead is destroyed first, then the spirit steps into
                                // the freed cell.
                                gameController.GetSpace(i, j - 1).Destroy();
                                unit.Move(gameController.GetSpace(i, j - 1));
                            }
                        }
                    }
                }
                break;
            case "right":
                for (int i = 0; i < 7; ++i)
                {
                    for (int j = 5; j >= 0; j--)
                    {
                        var unit = gameController.GetSpace(i, j).GetUnit();
                        if (unit is Zaphie)
                        {
                            var dest = gameController.GetSpace(i, j + 1).GetUnit();
                            if (dest == null)
                                unit.Move(gameController.GetSpace(i, j + 1));
                            else if (dest is Ghost)
                            {
                                remove.Add(dest);
                                add += 1;
                                gameController.GetSpace(i, j).SetUnit(null);
                            }
                            else if (dest is Danmaku)
                            {
                                gameController.GetSpace(i, j + 1).Destroy();
                                unit.Move(gameController.GetSpace(i, j + 1));
                            }
                        }
                    }
                }
                break;
            case "up":
                for (int j = 0; j < 7; ++j)
                {
                    for (int i = 1; i < 7; ++i)
                    {
                        var unit = gameController.GetSpace(i, j).GetUnit();
                        if (unit is Zaphie)
                        {
                            var dest = gameController.GetSpace(i - 1, j).GetUnit();
                            if (dest == null)
                                unit.Move(gameController.GetSpace(i - 1, j));
                            else if (dest is Ghost)
                            {
                                remove.Add(dest);
                                add += 1;
                                gameController.GetSpace(i, j).SetUnit(null);
                            }
                            else if (dest is Danmaku)
                            {
                                gameController.GetSpace(i - 1, j).Destroy();
                                unit.Move(gameController.GetSpace(i - 1, j));
                            }
                        }
                    }
                }
                break;
            case "down":
                for (int j = 0; j < 7; ++j)
                {
                    for (int i = 5; i >= 0; i--)
                    {
                        var unit = gameController.GetSpace(i, j).GetUnit();
                        if (unit is Zaphie)
                        {
                            var dest = gameController.GetSpace(i + 1, j).GetUnit();
                            if (dest == null)
                                unit.Move(gameController.GetSpace(i + 1, j));
                            else if (dest is Ghost)
                            {
                                remove.Add(dest);
                                add += 1;
                                gameController.GetSpace(i, j).SetUnit(null);
                            }
                            else if (dest is Danmaku)
                            {
                                gameController.GetSpace(i + 1, j).Destroy();
                                unit.Move(gameController.GetSpace(i + 1, j));
                            }
                        }
                    }
                }
                break;
        }
        // The saved Ghosts are destroyed after the sweep. Then one Zaphie_ is summoned per spirit
        // lost, unless Orin has no empty neighbour.
        foreach(var unit in remove)
        {
            unit.GetSpace().Destroy();
        }
        while (add > 0)
        {
            Zaphie_Summon();
            add -= 1;
        }
        return true;
    }

    /// <summary>
    /// Lists the cell each spirit would enter, for the spirits whose CanMove allows it. Returns
    /// null if the chosen cell gives no direction or no spirit can move.
    /// </summary>
    public override List<Vector2> PreUseE(int row = -1, int column = -1)
    {
        var direction = PositionToDirection(new Vector2(row, column));
        if (direction == null)
            return null;
        List<Vector2> vectors = new List<Vector2>();
        foreach (var zaphie in GetZaphies())
        {
            if (zaphie.CanMove(direction))
                vectors.Add(zaphie.GetSpace().Next(direction).GetPosition());
        }
        if (vectors.Count == 0)
            return null;
        return vectors;
    }

    /// <summary>
    /// Allows only a step of Distance 1 onto an empty cell or a spirit's cell.
    /// </summary>
    public override List<Vector2> PreUseM(int row = -1, int column = -1)
    {
        if (!(gameController.Distance(space.GetPosition(), new Vector2(row, column)) == 1 &&
            (gameController.GetSpace(row, column).GetUnit() == null ||
            gameController.GetSpace(row, column).GetUnit() is Zaphie)))
            return null;
        List<Vector2> vectors = new List<Vector2>();
        vectors.Add(new Vector2(row, column));  
        return vectors;
    }

    /// <summary>
    /// Same check as PreUseM. momentum is set from the chosen cell before moving.
    /// </summary>
    public override bool M(int row = -1, int column = -1)
    {
        if (!(gameController.Distance(space.GetPosition(), new Vector2(row, column)) == 1 &&
            (gameController.GetSpace(row, column).GetUnit() == null ||
            gameController.GetSpace(row, column).GetUnit() is Zaphie)))
            return false;
        AddCooldown("M");
        var direction = PositionToDirection(new Vector2(row, column));
        momentum = direction;
        if (gameController.GetSpace(row, column).GetUnit() == null)
        {
            Move(gameController.GetSpace(row, column));
        }
        else
        {
            var unit = gameController.GetSpace(row, column).GetUnit();
            // The spirit is lifted off with Move(null), Orin steps in, and the spirit lands on
            // Orin's old cell, saved in tmp.
            unit.Move(null);
            Space tmp = space;
            Move(gameController.GetSpace(row, column));
            unit.Move(tmp);
        }
        return true;
    }
}
