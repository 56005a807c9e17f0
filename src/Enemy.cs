/*
 * Base enemy unit that holds its Player. Attacking or being destroyed first vacates its space, and
 * destruction also calls IncreaseBullets on the player.
 */
using UnityEngine;

public class Enemy : Unit
{
    private Player player;
    public Enemy(Space space, Player player) : base(space)
    {
        this.player = player;
    }

    public virtual void Attack(Ally target)
    {
        space.SetUnit(null);
        target.HitBy(this);
    }

    public virtual void Destroy()
    {
        space.SetUnit(null);
        player.IncreaseBullets();
    }
}
