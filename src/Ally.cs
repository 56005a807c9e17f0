/// <summary>
/// A unit on the player's side. Enemies next to it attack at the end of turn; an attack from the
/// direction it moved this turn is grazed, any other is a hit that costs one life.
/// </summary>
public class Ally : Unit
{
    protected GameController gameController;
    protected int maxHealth;
    protected int health;
    protected bool hit;
    // Direction moved this turn, null once the turn has ended.
    protected string momentum;

    public Ally(Space space) : base(space)
    {
    }

    public virtual void SetGameControllerReference(GameController gameController)
    {
        this.gameController = gameController;
    }

    public int GetHealth()
    {
        return health;
    }

    public virtual void HitBy(Enemy enemy)
    {
        if (PositionToDirection(enemy.GetSpace().GetPosition()) == momentum)
        {
            Graze(enemy);
        }
        else
        {
            hit = true;
        }
    }

    // A graze counts as 2 clears for the player.
    public virtual void Graze(Enemy enemy)
    {
        gameController.player.IncreaseBullets();
        gameController.player.IncreaseBullets();
    }

    /// <summary>
    /// However many attacks hit this turn, at most one life is lost.
    /// </summary>
    public virtual void HitCheck()
    {
        if (hit)
        {
            LoseHealth();
            hit = false;
            if (health <= 0)
            {
                Die();
            }
        }
    }

    public virtual void LoseHealth()
    {
        health--;
    }

    public void RestoreHealth()
    {
        if (health < maxHealth)
        {
            health++;
        }
    }

    public virtual void Die()
    {
        Move(null);
    }

    public void ResetMomentum()
    {
        momentum = null;
    }
}
