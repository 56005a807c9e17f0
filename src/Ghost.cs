/*
 * Enemy that wanders at random and, when destroyed, destroys every adjacent enemy as well.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Ghost: Enemy
{
    System.Random rng;
    public Ghost(Space space, Player player, System.Random rng): base(space, player)
    {
        spriteName = "ghost";
        this.rng = rng;
    }

    /// <summary>
    /// Chooses evenly between staying put and each empty neighbour; with two empty neighbours, each
    /// choice has a one in three chance.
    /// </summary>
    public void RandomMove()
    {
        List<Space> neighbors = space.GetNeighbors();
        List<Space> choices = new List<Space>();
        choices.Add(space);
        foreach (Space neighbor in neighbors)
        {
            if (neighbor.IsEmpty())
            {
                choices.Add(neighbor);
            }
        }
        Space target = choices[rng.Next(choices.Count)];
        Move(target);
    }

    /// <summary>
    /// After its own removal, destroys each adjacent Enemy. An adjacent Ghost runs this same
    /// override, so the effect can spread.
    /// </summary>
    public override void Destroy()
    {

        base.Destroy();
        List<Space> neighbors = space.GetNeighbors();

        foreach(Space neighbor in neighbors)
        {
            Unit neighborUnit = neighbor.GetUnit();
            if(neighborUnit is Enemy)
            {
                ((Enemy)neighborUnit).Destroy();
            }
        }

    }
}
