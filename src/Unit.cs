using System;
using System.Numerics;

public class Unit {

    // Every Unit should be on a Space
    protected Space space;
    protected String spriteName;

    /// <summary>
    /// The constructor takes the space and places itself there, replacing any unit already on it.
    /// </summary>
    public Unit(Space space) {
        this.space = space;
        space.SetUnit(this);
    }

    public Space GetSpace() {
        return space;
    }

    public String GetSpriteName() {
        return spriteName;
    }

    // Move the object into the Space <param name="destination">, and clear itself from the original Space.
    // If moved, returns true; otherwise returns false.
    public virtual bool Move(Space destination) {
        // A null destination takes the unit off the board, leaving space null.
        if (destination == null) {
            space.SetUnit(null);
            space = null;
            return true;
        }
        // An unit off the board may be put back only onto an empty space.
        if (space == null) {
            if (destination.GetUnit() == null) {
                space = destination;
                destination.SetUnit(this);
                return true;
            }
            return false;
        }
        if (destination.GetUnit() == null) {
            space.SetUnit(null);
            destination.SetUnit(this);
            space = destination;
            return true;
        }
        return false;
    }

    public string PositionToDirection(Vector2 pos) {
        return space.PositionToDirection(pos);
    }

}
