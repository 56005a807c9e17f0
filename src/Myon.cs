/*
 * A unit drawn with the myon sprite; CanMove is true when its space has a neighbour that way.
 */
using System.Numerics;

public class Myon : Unit
{
    public Myon(Space space) : base(space)
    {
        spriteName = "myon";
    }

    public bool CanMove(string direction)
    {
        if(space.Next(direction) == null)
        {
            return false;
        }
        return true;
    }
}
