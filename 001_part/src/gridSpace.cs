/*
 * Holds one grid cell's top-left corner and a center derived from it by adding the sheared
 * half-cell offset.
 */
using UnityEngine;

public class gridSpace {
    private Vector2 mTopLeftPos = new Vector2();
    private Vector2 mCenterPos = new Vector2();
    private Vector2 mHalfWidthOffset, mHalfHeightOffset;

    public gridSpace() { }

    public gridSpace(Vector2 p, float h, float w) {
        mTopLeftPos = p;
        mHalfWidthOffset = new Vector2(w / 2, 0);
        mHalfHeightOffset = new Vector2(0, -h / 2);//screen space so the bottom is -H
        UpdateCenterPos();
    }

    public Vector2 GetTopLeftPosition() { return mTopLeftPos; }

    public Vector2 GetCenterPosition() { return mCenterPos; }

    /// <summary>
    /// Recomputing here keeps the center consistent whenever the corner moves.
    /// </summary>
    public void SetPosition(Vector2 p) { mTopLeftPos = p; UpdateCenterPos(); }

    private void UpdateCenterPos() {
        Vector2 adjustment = mHalfWidthOffset + mHalfHeightOffset;
        // With the grid's cell size, the half-cell offset (7,-5) shears to (4.5,-5.72).
        adjustment = Grid.ShearCoordinate(adjustment);
        mCenterPos = mTopLeftPos + adjustment;
    }
}
