/*
 * Unit that destroys every neighbouring space when it explodes; expiring explodes it first and
 * then empties its own space.
 */
using UnityEngine;

public class Flower : Unit
{
    public Flower(Space space) : base(space)
    {
        spriteName = "flower";
    }

    public void Explode()
    {
        foreach (Space neighbor in space.GetNeighbors())
        {
            neighbor.Destroy();
        }
    }

    public void Expire()
    {
        Explode();
        space.SetUnit(null);
    }
}
