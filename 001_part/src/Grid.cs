/*
 * Models a 100 by 100 grid of cells over a 1400 by 1000 area offset by position and sheared into a
 * slanted layout, and converts between cell coordinates and screen coordinates. One lazily created
 * instance builds the cells, laying them out on a plain rectangle first and then shearing them in
 * place. The static conversions use the same shear, cell size and position, so ToScreenSpace sends
 * integer cell coordinates to cell centers and FromScreenSpace reverses that. Debug line objects
 * live in a static list and are created or destroyed through ToggleGrid.
 */
using System.Collections.Generic;
using UnityEngine;

public class Grid {
    static float width = 1400f;
    static float height = 1000f;

    static Vector2 position = new Vector2(-146f, 192f);
    const int GRID_HEIGHT_DIVISION_FACTOR = 100;
    const int GRID_WIDTH_DIVISION_FACTOR = 100;

    bool DisplayGrid;

    /// <summary>
    /// Indexed row first, as mGrid[y][x]; valid indices run from 0 to GetMaxBoundX or GetMaxBoundY,
    /// and anything else throws IndexOutOfRangeException.
    /// </summary>
    private gridSpace[][] mGrid = new gridSpace[GRID_WIDTH_DIVISION_FACTOR][];
    private static Grid mInstance = null;
    public Grid() {
        BuildGrid();
        ShearGrid();
        if (DisplayGrid) {
            ShowDebugLines();
        }
    }
    public static int GetMaxBoundX() { return GRID_WIDTH_DIVISION_FACTOR - 1; }
    public static int GetMaxBoundY() { return GRID_HEIGHT_DIVISION_FACTOR - 1; }

    public static Grid Instance() {
        // The first call builds all 10000 cells; later calls return the same grid.
        if (mInstance == null) { mInstance = new Grid(); }
        return mInstance;
    }

    /// <summary>
    /// ShearCoordinate applies ShearX then ShearY, so x gains half of y, and y then gains -0.16
    /// times the already sheared x.
    /// </summary>
    private const float xShearFactor = 0.5f;
    private const float yShearFactor = -0.16f;
    private static Vector2 ShearX(Vector2 p) {
        return new Vector2() { x = p.x + p.y * xShearFactor, y = p.y};
    }

    private static Vector2 UnshearX(Vector2 p) {
        return new Vector2() { x = p.x - p.y * xShearFactor, y = p.y};
    }

    private static Vector2 ShearY(Vector2 p) {
        return new Vector2() { x = p.x, y = p.y + p.x * yShearFactor };
    }

    private static Vector2 UnshearY(Vector2 p) {
        return new Vector2() { x = p.x, y = p.y - p.x * yShearFactor };
    }

    public static Vector2 ShearCoordinate(Vector2 p) {
        p = ShearX(p);
        p = ShearY(p);
        return p;
    }


    /// <summary>
    /// Undoes the shear in reverse order, Y before X, because ShearY reads the sheared x. Example:
    /// (14,-10) shears to (9,-10) and then to (9,-11.44); unshearing gives (9,-10) and then
    /// (14,-10) again.
    /// </summary>
    public static Vector2 UnshearCoordinate(Vector2 p) {
        p = UnshearY(p);
        p = UnshearX(p);
        return p;
    }

    // takes a gui space vector and places it in grid space
    public static Vector2 ScaleFromScreenSpace(Vector2 vector) {
        vector.y *= -1; // this is necessary since the gui space is flipped
        Vector2 p = UnshearCoordinate(vector);
        // Dividing by the 14 by 10 cell size gives cell units, and the negative y factor makes
        // grid y grow downward. No position offset is applied, so this suits distances rather than
        // points.
        p.x *= GRID_WIDTH_DIVISION_FACTOR / width;
        p.y *= -GRID_HEIGHT_DIVISION_FACTOR / height;

        return p;
    }

    public static Vector2 FromScreenSpace(Vector2 coord) {
        coord.y *= -1; // this is necessary since the gui space is flipped

        // Sheared half-cell vector, (4.5,-5.72) with the current sizes; subtracting it makes cell
        // centers, not corners, land on whole numbers.
        Vector2 center = ShearCoordinate(new Vector2(width / GRID_WIDTH_DIVISION_FACTOR, -height / GRID_HEIGHT_DIVISION_FACTOR) * .5f);

        // Inverse of ToScreenSpace: screen (-45.5,-194.28) flips to (-45.5,194.28), minus center
        // gives (-50,200), unshears to (-146,192), and minus position gives cell (0,0). Results
        // are fractional in general.
        Vector2 p = UnshearCoordinate(coord - center) - position;
        p.x *= GRID_WIDTH_DIVISION_FACTOR / width;
        p.y *= -GRID_HEIGHT_DIVISION_FACTOR / height;

        return p;
    }
    // takes a grid space vector and places it in gui space
    public static Vector2 ScaleToScreenSpace(Vector2 vector) {
        // Scales cell units to pixels without adding position, mirroring ScaleFromScreenSpace for
        // distances.
        vector.x *= width / GRID_WIDTH_DIVISION_FACTOR;
        vector.y *= -height / GRID_HEIGHT_DIVISION_FACTOR;
        Vector2 o = ShearCoordinate(vector);
        o.y *= -1;
        return o;
    }

    public static Vector2 ToScreenSpace(Vector2 coord) {
        Vector2 center = ShearCoordinate(new Vector2(width / GRID_WIDTH_DIVISION_FACTOR, -height / GRID_HEIGHT_DIVISION_FACTOR) * .5f);

        coord.x *= width / GRID_WIDTH_DIVISION_FACTOR;
        coord.y *= -height / GRID_HEIGHT_DIVISION_FACTOR;
        // Cell (0,0) scales to (0,0); adding position (-146,192) and shearing gives (-50,200);
        // adding center (4.5,-5.72) gives (-45.5,194.28). The flip below returns (-45.5,-194.28),
        // the same as GetScreenCenterPosition(0,0).
        Vector2 o = ShearCoordinate(coord + position) + center;
        o.y *= -1;
        return o;
    }

    public gridSpace GetGridSpace(int x, int y) { return mGrid[y][x]; }
    public Vector2 GetGridSpaceTopLeftPosition(int x, int y) { return mGrid[y][x].GetTopLeftPosition(); }
    /// <summary>
    /// Stored cell positions keep downward y as negative values, and negating y turns them into the
    /// screen convention that ToScreenSpace also produces.
    /// </summary>
    public Vector2 GetScreenTopLeftPosition(int x, int y) { Vector2 v = mGrid[y][x].GetTopLeftPosition(); v.y = -v.y; return v; }
    public Vector2 GetScreenCenterPosition(int x, int y) { Vector2 v = mGrid[y][x].GetCenterPosition(); v.y = -v.y; return v; }

    private void BuildGrid() {
        float gridSpaceWidth = width / GRID_WIDTH_DIVISION_FACTOR;
        float gridSpaceHeight = height / GRID_HEIGHT_DIVISION_FACTOR;
        float xOff = 0f;
        float yOff = 0.0f;
        for (int i = 0; i < GRID_HEIGHT_DIVISION_FACTOR; ++i) {
            mGrid[i] = new gridSpace[GRID_WIDTH_DIVISION_FACTOR];
            for (int j = 0; j < GRID_WIDTH_DIVISION_FACTOR; ++j) {
                // Each row i sits 10 units lower and each column j 14 units to the right, starting
                // from position, before any shear is applied.
                mGrid[i][j] = new gridSpace(new Vector2(xOff, yOff) + position, gridSpaceHeight, gridSpaceWidth);
                xOff += gridSpaceWidth;
            }
            xOff = 0;
            yOff -= gridSpaceHeight;
        }
    }

    private void ShearGrid() {
        foreach (gridSpace[] array in mGrid)
            foreach (gridSpace grid in array) {
                // ShearX must come before ShearY to match ShearCoordinate, and each SetPosition
                // also recomputes the cell center.
                grid.SetPosition(ShearX(grid.GetTopLeftPosition()));
                grid.SetPosition(ShearY(grid.GetTopLeftPosition()));
            }
    }

    static List<GameObject> rendererList = new List<GameObject>();
    private void ShowDebugLines() {
        float gridSpaceWidth = width / GRID_WIDTH_DIVISION_FACTOR;
        float gridSpaceHeight = height / GRID_HEIGHT_DIVISION_FACTOR;

        Vector3 sw = new Vector3(gridSpaceWidth, 0, 0);
        Vector3 sh = new Vector3(0, -gridSpaceHeight, 0);

        // sw and sh are one cell's top and left edges after shearing, added below to reach the far
        // side of the last row or column. The Vector3 to Vector2 conversion drops z, which is zero
        // here.
        sw = ShearX(sw);
        sw = ShearY(sw);

        sh = ShearX(sh);
        sh = ShearY(sh);

        // This first renderer traces the right-hand boundary, and all later line objects become
        // its children.
        GameObject outerLineContainer = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("Debug/LineRenderer")) as GameObject;

        LineRenderer outerrenderer = outerLineContainer.GetComponent<LineRenderer>();
        outerrenderer.SetVertexCount(2);

        // top most horizontal line
        Vector3 top = new Vector3(GetGridSpaceTopLeftPosition(GRID_WIDTH_DIVISION_FACTOR - 1, 0).x,
                                                            GetGridSpaceTopLeftPosition(GRID_WIDTH_DIVISION_FACTOR - 1, 0).y,
                                                            -719f);
        outerrenderer.SetPosition(0, top + sw);

        // bottom most horizontal line
        Vector3 bottom = new Vector3(GetGridSpaceTopLeftPosition(GRID_WIDTH_DIVISION_FACTOR - 1, GRID_HEIGHT_DIVISION_FACTOR - 1).x,
                                                            GetGridSpaceTopLeftPosition(GRID_WIDTH_DIVISION_FACTOR - 1, GRID_HEIGHT_DIVISION_FACTOR - 1).y,
                                                             -719f);
        outerrenderer.SetPosition(1, bottom + sw + sh);

        // Every created line object is recorded so DestroyDebugLines can remove it.
        rendererList.Add(outerLineContainer);

        // One line per column, from the top of row 0 down to the bottom of the last row.
        for (int i = 0; i < GRID_WIDTH_DIVISION_FACTOR; i++) {
            GameObject innerLineContainer = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("Debug/LineRenderer")) as GameObject;
            innerLineContainer.transform.parent = outerLineContainer.transform;


            LineRenderer vLineRenderer = innerLineContainer.GetComponent<LineRenderer>();
            vLineRenderer.SetVertexCount(2);

            // left most vertical line
            Vector3 left = new Vector3(GetGridSpaceTopLeftPosition(i, 0).x,
                                        GetGridSpaceTopLeftPosition(i, 0).y,
                                         -719f);
            vLineRenderer.SetPosition(0, left);

            // right most vertical line
            Vector3 right = new Vector3(GetGridSpaceTopLeftPosition(i, GRID_HEIGHT_DIVISION_FACTOR - 1).x,
                                        GetGridSpaceTopLeftPosition(i, GRID_HEIGHT_DIVISION_FACTOR - 1).y,
                                         -719f);
            vLineRenderer.SetPosition(1, right + sh);
            rendererList.Add(innerLineContainer);
        }
        // One line per row, from the left of column 0 to the right edge of the last column.
        for (int i = 0; i < GRID_HEIGHT_DIVISION_FACTOR; i++) {
            GameObject innerLineContainer = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("Debug/LineRenderer")) as GameObject;
            innerLineContainer.transform.parent = outerLineContainer.transform;

            LineRenderer hLineRenderer = innerLineContainer.GetComponent<LineRenderer>();
            hLineRenderer.SetVertexCount(2);
            // top most horizontal line
            Vector3 rowTop = new Vector3(GetGridSpaceTopLeftPosition(0, i).x,
                                                    GetGridSpaceTopLeftPosition(0, i).y,
                                                    -719f);
            hLineRenderer.SetPosition(0, rowTop);

            // bottom most horizontal line
            Vector3 bot = new Vector3(GetGridSpaceTopLeftPosition(GRID_HEIGHT_DIVISION_FACTOR - 1, i).x,
                                      GetGridSpaceTopLeftPosition(GRID_HEIGHT_DIVISION_FACTOR - 1, i).y,
                                      -719f);
            hLineRenderer.SetPosition(1, bot + sw);
            rendererList.Add(innerLineContainer);
        }
        // draw last lines to make grid symmetric
        {
            // Closes the bottom edge, which no row's top line covers.
            GameObject innerLineContainer = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("Debug/LineRenderer")) as GameObject;
            innerLineContainer.transform.parent = outerLineContainer.transform;
            LineRenderer hLineRenderer = innerLineContainer.GetComponent<LineRenderer>();
            hLineRenderer.SetVertexCount(2);
            Vector3 lastTop = new Vector3(GetGridSpaceTopLeftPosition(0, GRID_WIDTH_DIVISION_FACTOR - 1).x,
                                        GetGridSpaceTopLeftPosition(0, GRID_WIDTH_DIVISION_FACTOR - 1).y,
                                         -719f);
            hLineRenderer.SetPosition(0, lastTop + sh);

            Vector3 lastBottom = new Vector3(GetGridSpaceTopLeftPosition(GRID_HEIGHT_DIVISION_FACTOR - 1, GRID_HEIGHT_DIVISION_FACTOR - 1).x,
                                      GetGridSpaceTopLeftPosition(GRID_HEIGHT_DIVISION_FACTOR - 1, GRID_HEIGHT_DIVISION_FACTOR - 1).y,
                                       -719f);
            hLineRenderer.SetPosition(1, lastBottom + sh + sw);
            rendererList.Add(innerLineContainer);
        }
    }

    public static void DestroyDebugLines() {
        // Clears the static list after scheduling each destroy, so a later ShowDebugLines starts
        // fresh.
        foreach (GameObject g in rendererList) {
            UnityEngine.Object.Destroy(g);
        }
        rendererList.Clear();
    }
    public void ToggleGrid() {
        DisplayGrid = !DisplayGrid;
        // Each switch on builds a new set of line objects, and switching off destroys every one
        // recorded.
        if (DisplayGrid) { ShowDebugLines(); } else { DestroyDebugLines(); }
    }
}
