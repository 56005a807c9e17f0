/*
 * Enemy subclass that only sets the danmaku sprite name.
 */
using UnityEngine;

public class Danmaku : Enemy
{
    public Danmaku(Space space, Player player) : base(space, player)
    {
        spriteName = "danmaku";
    }
}
