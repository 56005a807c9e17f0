/*
 * Unit that only sets the decoy sprite name; Flandre places and removes these.
 */
using UnityEngine;

public class Decoy : Unit
{
    public Decoy(Space space) : base(space)
    {
        spriteName = "decoy";
    }
}
