using UnityEngine;

/// <summary>
/// On each grid cell: hands a click on the cell to the GameController with the cell's space.
/// </summary>
public class GridButton : MonoBehaviour
{
    private GameController gameController;
    private Space space;

    public void setGameControllerReference(GameController gameController)
    {
        this.gameController = gameController;
    }

    public void setSpaceReference(Space space)
    {
        this.space = space;
    }

    public void OnClick()
    {
        gameController.ClickEvent(space);
    }
}
