using UnityEngine;

public class gridSpace {
    private Vector2 mTopLeftPos = new Vector2();
    private Vector2 mCenterPos = new Vector2();
    private Vector2 gridSpaceWidth, gridSpaceHeight;

    public gridSpace() { }

    /// <summary>
    /// Stores half the cell size as offsets so the centre lies half a cell right and half a cell
    /// down from the top-left corner.
    /// </summary>
    public gridSpace(Vector2 p, float h, float w) {
        mTopLeftPos = p;
        gridSpaceWidth = new Vector2(w / 2, 0);
        gridSpaceHeight = new Vector2(0, -h / 2);//screen space so the bottom is -H
        UpdateCenterPos();
    }

    public Vector2 GetTopLeftPosition() { return mTopLeftPos; }

    public Vector2 GetCenterPosition() { return mCenterPos; }

    public void SetPosition(Vector2 p) { mTopLeftPos = p; UpdateCenterPos(); }

    /// <summary>
    /// Only the half-cell offset is sheared, so the caller must pass an already sheared top-left
    /// position.
    /// </summary>
    private void UpdateCenterPos() {
        Vector2 adjustment = new Vector2();
        adjustment = gridSpaceWidth + gridSpaceHeight;
        adjustment = Grid.ShearCoordinate(adjustment);
        mCenterPos = mTopLeftPos + adjustment;
    }
}
