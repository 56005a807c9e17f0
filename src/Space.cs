/*
 * A cell of the 7 by 7 board that ties a grid button's images to the unit standing on it. Each
 * cell holds the whole board array, so it answers neighbour, line-step and nearest-unit queries
 * itself. Positions are (row, column) stored in Vector2 X and Y, and distances are Manhattan.
 * Destroy clears only Enemy units, so players and allies are untouched. Render sets the unit's
 * sprite and then reapplies the highlight colour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Numerics;
using Vector2 = System.Numerics.Vector2;

public class Space {

    private int row, column;
    // Image on the button
    private GameObject button;
    private Image buttonImage;
    private Unit unit;
    private Space[,] board;
    private bool forbidden;
    public bool isHighLighted;

    public Space(int row, int column, GameObject button, Space[,] board) {
        this.row = row;
        this.column = column;
        this.button = button;
        // The unit sprite goes on the child named "Image", while highlight colours go on the
        // button's own Image, so the two never overwrite each other.
        buttonImage = button.transform.Find("Image").gameObject.GetComponent<Image>();
        // Registers this cell with the GridButton found on the button or a parent.
        button.GetComponentInParent<GridButton>().setSpaceReference(this);
        unit = null;
        this.board = board;
    }

    // The following are self-explanatory.
    public Vector2 GetPosition() {
        return new Vector2(row, column);
    }

    public Unit GetUnit() {
        return unit;
    }

    public void SetUnit(Unit unit) {
        this.unit = unit;
    }

    public void Render(Dictionary<string, Sprite> sprites) {
        if (unit != null) {
            buttonImage.sprite = sprites[unit.GetSpriteName()];
        }
        else {
            buttonImage.sprite = sprites["transparent"];
        }
        // Color render on top of normal rendering.
        if (isHighLighted) {
            HighLight();
        }
        else {
            UnHighLight();
        }
    }

    public void SetImage(Sprite sprite) {
        buttonImage.sprite = sprite;
    }

    public void HighLight() {
        Image tmp = button.GetComponent<Image>();
        tmp.color = Color.red;
    }

    public void UnHighLight() {
        Image tmp = button.GetComponent<Image>();
        // Fixed base colour that undoes HighLight's red.
        tmp.color = new Color32(215, 255, 242, 255);
    }

    public List<Space> GetNeighbors() {
        List<Space> result = new List<Space>();
        // Order is up, left, right, down. A corner cell gets two neighbours and an edge cell
        // three; the bounds 0 and 6 hard-code the board size.
        if (row > 0) {
            result.Add(board[row - 1, column]);
        }
        if (column > 0) {
            result.Add(board[row, column - 1]);
        }
        if (column < 6) {
            result.Add(board[row, column + 1]);
        }
        if (row < 6) {
            result.Add(board[row + 1, column]);
        }
        return result;
    }

    public List<Space> GetSquareNeighbors() {
        List<Space> result = new List<Space>();
        // A clamped 3 by 3 block minus the centre: 8 cells inside the board, 3 at a corner such as
        // (0,0).
        for (int i = Math.Max(row - 1, 0); i <= Math.Min(row + 1, 6); i++) {
            for (int j = Math.Max(column - 1, 0); j <= Math.Min(column + 1, 6); j++) {
                if (i != row || j != column) {
                    result.Add(board[i, j]);
                }
            }
        }
        return result;
    }

    // Clear the target of the space.
    public bool Destroy() {
        // A null unit fails the is test, so only cells holding an enemy return true.
        if (unit != null && unit is Enemy) {
            ((Enemy)unit).Destroy();
            return true;
        }
        return false;
    }

    public int DistanceTo(Vector2 pos) {
        // From (3,3) to (5,2) this gives 2 + 1 = 3; rounding only turns the float sum back into an
        // int.
        return (int)Math.Round(Math.Abs(row - pos.X) + Math.Abs(column - pos.Y));
    }

    // Nearest is the one clered by skill W of Reimu or E of Eirin.
    public Enemy FindNearestEnemy() {
        Enemy enemy = null;
        // 100 exceeds the largest board distance, 12. The row-by-row scan with strict < keeps the
        // lowest row, then the lowest column, among equally near enemies. Null comes back when no
        // enemy exists.
        int distance = 100;
        for (int i = 0; i < 7; i++) {
            for (int j = 0; j < 7; j++) {
                if (board[i, j].GetUnit() is Enemy) {
                    int d = DistanceTo(new Vector2(i, j));
                    if (d < distance) {
                        enemy = (Enemy)board[i, j].GetUnit();
                        distance = d;
                    }
                }
            }
        }
        return enemy;
    }

    public Ghost FindNearestGhost() {
        Ghost ghost = null;
        // Same scan and tie rule as FindNearestEnemy, restricted to Ghost units.
        int distance = 100;
        for (int i = 0; i < 7; i++) {
            for (int j = 0; j < 7; j++) {
                if (board[i, j].GetUnit() is Ghost) {
                    int d = DistanceTo(new Vector2(i, j));
                    if (d < distance) {
                        ghost = (Ghost)board[i, j].GetUnit();
                        distance = d;
                    }
                }
            }
        }
        return ghost;
    }

    public void SetForbidden(bool b) {
        forbidden = b;
    }

    public bool IsEmpty() {
        // A cell is free only when it is neither forbidden nor occupied.
        return !forbidden && unit == null;
    }

    // Direction is given in the way such that the <param name="pos"> would be on the direction if there is no walls.
    public string PositionToDirection(Vector2 pos) {
        Vector2 myPosition = GetPosition();
        // From (3,3): (3,5) is right, (1,3) is up and (5,3) is down. The same cell, or a diagonal
        // such as (4,4), gives null.
        if (pos.X == myPosition.X) {
            if (pos.Y > myPosition.Y) {
                return "right";
            }
            else if (pos.Y < myPosition.Y) {
                return "left";
            }
        }
        else if (pos.Y == myPosition.Y) {
            if (pos.X > myPosition.X) {
                return "down";
            }
            else if (pos.X < myPosition.X) {
                return "up";
            }
        }
        return null;
    }

    // Space to the <param name="direction">. Null value is for walls.
    public Space Next(string direction) {
        // Null at a wall and for any string other than the four directions.
        if (direction == "up") {
            if (row == 0) {
                return null;
            }
            return board[row - 1, column];
        }
        else if (direction == "down") {
            if (row == 6) {
                return null;
            }
            return board[row + 1, column];
        }
        else if (direction == "left") {
            if (column == 0) {
                return null;
            }
            return board[row, column - 1];
        }
        else if (direction == "right") {
            if (column == 6) {
                return null;
            }
            return board[row, column + 1];
        }
        return null;
    }

}
