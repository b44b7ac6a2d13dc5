/*
 * Keeps one process-wide road graph in static lists: locations as nodes, weighted connections as
 * undirected edges, and obstacles that cut edges by splitting nodes. Every add or remove through
 * this class sets Dirty, and the queries (Distance, CalculatePath, FindClosestAvailableNode) first
 * call UpdateGraphCosts, which rebuilds all-pairs path costs and an intermediate-node table with
 * Floyd–Warshall and renumbers each location's sortId to its list index. Buildings join the graph
 * through FindAndAddIntersection, which walks the grid from a source location and splices a new
 * node into the road it meets. Obstacles are undone by adding zero-weight links between the
 * location pairs they recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Class holding the Road Graph in static members.
/// </summary>
public class RouteEngine
{
    /// <summary>
    /// Graph node identified by a string; its grid cell is always derived from Position, never set
    /// directly.
    /// </summary>
    public class Location
    {
        /// <summary>
        /// Assigning Position through its setter also fills GridCoord, GridPosX and GridPosY, so a
        /// new location is placed on the grid at construction.
        /// </summary>
        public Location(string identifier, Vector2 pos)
        {
            this.Identifier = identifier;
            this.Position = pos;
        }

        public string Identifier { get; protected set; }
        public int GridPosX { get; protected set; }
        public int GridPosY { get; protected set; }

        /// <summary>
        /// Only the identifier is written, so reading it back works only while a location with that
        /// identifier is in the static list.
        /// </summary>
        public string Serialize()
        {
            return this.Identifier;
        }

        /// <summary>
        /// Resolves by linear search of the current locations; on no match it logs the identifier,
        /// dumps every registered identifier as a warning, and returns null.
        /// </summary>
        public static object Deserialize(string s)
        {
            var loc = RouteEngine.FindLocation(s);
            if (loc == null)
            {
                Debug.LogError("COULD NOT FIND THIS LOC: " + s);
                DumpLocations();
            }
            return loc;
        }

        Vector2 _gridCoord;
        public Vector2 GridCoord
        {
            get { return this._gridCoord; }
            private set
            {
                this._gridCoord = value;
                // Rounds each component to the nearest cell by adding 0.5 and truncating, e.g. 3.4
                // gives 3 and 3.6 gives 4; this holds for non-negative coordinates, since the cast
                // truncates toward zero.
                GridPosX = (int)(_gridCoord.x + 0.5f);
                GridPosY = (int)(_gridCoord.y + 0.5f);
            }
        }

        Vector2 _position;
        public Vector2 Position
        {
            get { return this._position; }
            // Moving a location moves its grid cell too but leaves Dirty unchanged; cached path
            // costs come only from connection weights.
            set
            {
                this._position = value;
                this.GridCoord = Grid.FromScreenSpace(value);
            }
        }

        public override string ToString()
        {
            return Identifier;
        }

        /// <summary>
        /// Index into pathCost and nextPath, set to the location's list index by UpdateGraphCosts;
        /// it only matches the tables after the latest rebuild.
        /// </summary>
        internal int sortId;
    }

    /// <summary>
    /// Edge between two locations; the stored order of A and B does not limit travel, since
    /// UpdateGraphCosts writes the weight both ways.
    /// </summary>
    public class Connection
    {
        public Connection(Location a, Location b, int weight)
        {
            this.A = a;
            this.B = b;
            this.Weight = weight;
            this.Selected = false;
        }

        public Location A { get; protected set; }
        public Location B { get; protected set; }
        public int Weight { get; protected set; }
        public bool Selected { get; protected set; }
    }

    /// <summary>
    /// Cut in the road: each pair holds two locations whose link was removed, and Remove(Obstacle)
    /// reconnects each pair with weight 0.
    /// </summary>
    public class Obstacle
    {
        public List<Pair> Pairs = new List<Pair>();

        public Obstacle()
        { }

        public Obstacle(Location a, Location b)
        {
            Add(a,b);
        }

        /// <summary>
        /// Lists each pair's identifiers with grid coordinates, one pair per line, or "Empty" when
        /// there are none.
        /// </summary>
        public override string ToString()
        {
            string s = string.Empty;
            if (Pairs.Count == 0)
                return "Empty";

            foreach (var v in Pairs)
            {
                s += v.A.Identifier + v.A.GridCoord + " " + v.B.Identifier + v.B.GridCoord + '\n';
            }
            return s;
        }

        public void Add(Location a, Location b)
        {
            Pairs.Add(new Pair(a, b));
        }

        public class Pair
        {
            public Pair(Location a, Location b)
            {
                A = a;
                B = b;
            }
            public Location A { get; private set; }
            public Location B { get; private set; }
        }
    }

    /// <summary>
    /// All-pairs shortest path costs indexed by sortId, with int.MaxValue meaning unreachable;
    /// rebuilt by UpdateGraphCosts.
    /// </summary>
    static int[][] pathCost;
    /// <summary>
    /// For each pair, the index of an intermediate location the shortest path passes through, or
    /// int.MaxValue when the pair is joined directly or not at all; GetPath expands it recursively.
    /// </summary>
    static int[][] nextPath;

    static List<Location> locations = new List<Location>();
    static List<Connection> connections = new List<Connection>();
    static List<Obstacle> obstacles = new List<Obstacle>();

    /// <summary>
    /// Collects every identifier, one per line, into a single warning.
    /// </summary>
    public static void DumpLocations()
    {
        string s = string.Empty;
        foreach (var v in Locations)
        {
            s += v.Identifier + '\n';
        }
        UnityEngine.Debug.LogWarning(s);
    }

    public static void DumpConnections()
    {
        string s = string.Empty;
        foreach (var v in Connections)
        {
            s += v.A.Identifier + " " + v.A.GridCoord + "," + v.B.Identifier + " " + v.B.GridCoord + '\n';
        }
        UnityEngine.Debug.LogWarning(s);
    }

    /// <summary>
    /// Set by each add or remove in this class; UpdateGraphCosts rebuilds only while it is true and
    /// clears it afterwards.
    /// </summary>
    static bool Dirty { get; set; }

    /// <summary>
    /// Live lists exposed as sequences; adding or removing through this class while iterating one
    /// would break the enumerator, which is why the splitting methods gather matches into a
    /// separate list before changing connections.
    /// </summary>
    public static IEnumerable<Location> Locations { get { return locations; } }
    public static IEnumerable<Connection> Connections { get { return connections; } }
    public static IEnumerable<Obstacle> Obstacles { get { return obstacles; } }

    public static void OnLevelWasLoaded(int level)
    {
        // We could have dangling references, so better to just clear them all
        connections.Clear();
        locations.Clear();
        obstacles.Clear();
        // Forces the next query to rebuild, since the old cost arrays are still sized for the
        // previous level.
        Dirty = true;
    }

    public static Location AddLocation(string identifier, Vector2 pos)
    {
        return Add(new Location(identifier, pos));
    }

    /// <summary>
    /// Duplicates are not checked; two locations with one identifier leave FindLocation returning
    /// the earlier one.
    /// </summary>
    public static Location Add(Location loc)
    {
        locations.Add(loc);
        Dirty = true;
        return loc;
    }

    public static void Remove(Location loc)
    {
        locations.Remove(loc);
        Dirty = true;
    }

    public static bool Contains(Location loc)
    {
        return locations.Contains(loc);
    }

    /// <summary>
    /// Linear search by identifier; first match wins, null when none matches.
    /// </summary>
    public static Location FindLocation(string name)
    {
        foreach (var elem in Locations)
        {
            if (elem.Identifier == name)
                return elem;
        }
        return null;
    }

    /// <summary>
    /// Replaces the first location with that identifier by Loc, leaving the list order and Dirty
    /// unchanged; the ref parameter is only read.
    /// </summary>
    public static void ModifyLocation(string Identifier, ref Location Loc)
    {
        for (int i = 0; i < locations.Count; ++i)
        {
            if (locations[i].Identifier == Identifier)
            {
                locations[i] = Loc;
                break;
            }
        }
    }

    public static Location FindAndAddIntersection(Location source, Direction dir, Building b)
    {
        // Any has no single step vector, so it falls back to the nearest node regardless of roads.
        if (dir == Direction.Any)
            return FindClosestNode(source.Position, dir);

        // This is Korea. People are inconsiderate. 
        // Best way to track the closest one is by going in the same direction and testing if we need to turn CCW or CW. 
        // This also means we can re-use this for other direction searches.
        var unitVector = GetGridDirectionVector(dir);
        var startX = source.GridPosX;
        var startY = source.GridPosY;
        var dX = (int)unitVector.x;
        // Grid Y is stepped opposite to the vector's Y: Top, (0,1), gives dY = -1, so it steps to
        // smaller grid Y.
        var dY = (int)(-unitVector.y);
        var checkDistance = 14;//Maximum number of blocks to check. We might not go this far
        // These building types widen the scan from 14 to 24 cells.
        if (b.GetBuildingInfo().buildingTypeID == BuildingTypeID.Parameteor_State1 ||
            b.GetBuildingInfo().buildingTypeID == BuildingTypeID.Parameteor_State2 || 
            b.GetBuildingInfo().buildingTypeID == BuildingTypeID.Parameteor_State3 ||
            b.GetBuildingInfo().buildingTypeID == BuildingTypeID.Parameteor_State4 ||
            b.GetBuildingInfo().buildingTypeID == BuildingTypeID.Parameteor_State5)
        {
            checkDistance = 24;//We want to scan the whole road in a firestation vicinity.
        }


        
        // Each pass r tests the cell r steps along the direction and the cell mirrored along X
        // from the start; for Top or Bottom dX is 0, so both are the same cell, and r = 0 tests
        // the start cell itself.
        for (var r = 0; r < checkDistance; r++)
        {
            // CW
            var radX = startX + r * dX;
            var radY = startY + r * dY;
            //   CCW
            var radX2 = startX - r * dX;

            // An existing node on either tested cell is reused and nothing is added.
            foreach (var loc in Locations)
            {
                var x = loc.GridPosX;
                var y = loc.GridPosY;
                if ((radX == x && radY == y) || (radX2 == x && radY == y))
                    return loc;
            }

            // No locations found, now let's add ourselves to an intersection
            // First try to find an intersecting connection
            var intersections = new List<Connection>();
            foreach (var con in Connections)
            {
                var Ax = con.A.GridPosX;
                var Ay = con.A.GridPosY;
                var Bx = con.B.GridPosX;
                var By = con.B.GridPosY;
                // A vertical connection matches when both ends lie on either tested column and
                // radY falls between its ends in either order; a horizontal one matches when both
                // ends lie on row radY and radX, not the mirrored column, falls between them.
                if ((radX == Ax && radX == Bx) || (radX2 == Ax && radX2 == Bx))
                {
                    if ((Ay <= radY && radY <= By) || (By <= radY && radY <= Ay))
                        intersections.Add(con);
                }
                else if (radY == Ay && radY == By)
                {
                    if ((Ax <= radX && radX <= Bx) || (Bx <= radX && radX <= Ax))
                        intersections.Add(con);
                }
            }
            // Nothing at this distance; go one cell further.
            if (intersections.Count == 0)
                continue;

            // Several hits are logged but still handled: the new node is spliced into every
            // matched road.
            if (intersections.Count != 1)
            {
                var intstr = "Found " + intersections.Count + " connections for id " + b.GetUniqueID() + " " + source.GridCoord + ", expected 1\n";
                foreach (var v in intersections)
                {
                    intstr += v.A.Identifier + ":" + v.A.GridCoord + " -> " + v.B.Identifier + ":" + v.B.GridCoord + "\n";
                }
                Debug.LogError(intstr);
            }

            // A road found on the mirrored column gets the new node on that column.
            if (intersections[0].A.GridPosX == radX2 && intersections[0].B.GridPosX == radX2)
                radX = radX2;
            // The new node is named by the building's unique ID and placed at the chosen cell
            // converted back to screen space.
            var p = new Location(b.GetUniqueID().ToString(), Grid.ToScreenSpace(new Vector2(radX, radY)));
            Add(p);

            // This addition might be over an intersection
            foreach (var inter in intersections)
            {
                Vector2 dirVector = inter.B.GridCoord - inter.A.GridCoord;
                Vector2 posVector = p.GridCoord - inter.A.GridCoord;
                // Splits the weight in proportion to the distance from A: A(0,0), B(0,5), weight
                // 10 and the node at (0,2) give fraction 0.4, so A–p weighs 4 and p–B 6; the casts
                // truncate, so the halves can sum to less than the original.
                float fraction = posVector.magnitude / dirVector.magnitude;
                AddConnection(inter.A, p, (int)(inter.Weight * fraction));
                AddConnection(p, inter.B, (int)((1 - fraction) * inter.Weight));
                // Removing here works because the loop walks the separate intersections list, not
                // connections.
                connections.Remove(inter);
            }
            Dirty = true;
            return p;
        }

        // If we don't find anything, give up. Improve the map next time.
        var idParts = source.Identifier.Split('_');
        var buildingId = int.Parse(idParts[idParts.Length-1]);

        Debug.LogWarning("Failed to find matching intersection for " + source.Identifier + source.GridCoord 
            + ", reverting to closest one! Fix in map editor!"
            + "Build type was :" + BuildingManager.Instance().GetBuildingByID(buildingId).GetBuildingInfo().buildingType);
        // The building is looked up only for its type name in the warning; the result is the
        // nearest node by grid distance.
        return FindClosestNode(source.Position, Direction.Any);
    }

    public static Connection AddConnection(Location a, Location b, int weight)
    {
        return Add(new Connection(a, b, weight));
    }

    public static Connection Add(Connection conn)
    {
        connections.Add(conn);
        Dirty = true;
        return conn;
    }

    public static void Remove(Connection conn)
    {
        connections.Remove(conn);
        Dirty = true;
    }

    public static bool Contains(Connection conn)
    {
        return connections.Contains(conn);
    }

    /// <summary>
    /// Bit flags: Any combines all four (15) and Building is an alias of Bottom;
    /// GetGridDirectionVector maps only single flags, so Any or any combination gives a zero
    /// vector.
    /// </summary>
    [FlagsAttribute]
    public enum Direction
    {
        Left = 0x1,
        Right = 0x2,
        Top = 0x4,
        Bottom = 0x8,
        Any = Left | Right | Top | Bottom,
        Building = Bottom
    }
    /// <summary>
    /// Finds locations within squared screen distance 1 of cell (x, y); none means the cell is
    /// mid-road, one means an intersection, and with several the error is logged and the last one
    /// found is used.
    /// </summary>
    public static Obstacle AddObstacle(int x, int y, string name)
    {
        Location found = null;
        Vector2 pos = Grid.ToScreenSpace(new Vector2(x, y));
        foreach (Location loc in Locations)
        {
            if ((loc.Position - pos).SqrMagnitude() < 1)
            {
                if (found != null)
                {
                    Debug.LogError("Found many locations under obstacle!");
                }
                found = loc;
            }
        }

        if (found == null)
        {
            return AddObstacleOnRoad(x, y, name);
        }
        else
        {
            return AddObstacleOnIntersection(found, name);
        }
    }

    /// <summary>
    /// Adds an obstacle on a road spot
    /// </summary>
    static Obstacle AddObstacleOnRoad(int x, int y, string name)
    {
        // Makes two unconnected locations, A_ and a_, at the cell and splits the road under them
        // so each half ends on a different one, which cuts the route; the obstacle records the
        // pair so it can be rejoined.
        Dirty = true;
        Vector2 pos = Grid.Instance().GetScreenCenterPosition(x, y);
        Location New1 = new Location("A_" + name, pos);
        Location New2 = new Location("a_" + name, pos);
        Add(New1);
        Add(New2);
        Obstacle ob = new Obstacle(New1, New2);
        obstacles.Add(ob);
        // add an intersection to the existing road and split it into two. 
        var chosen = new List<Connection>();
        float fraction = 0.0f;
        // A connection is chosen when New1 is no farther from A than B is and points from A in
        // nearly the same direction (unit-vector dot at least 0.99, about 8 degrees); a point
        // exactly on A gives a zero vector, which Unity normalizes to zero, so that road is
        // skipped.
        foreach (var con in Connections)
        {
            var dirVector = con.B.GridCoord - con.A.GridCoord;
            var posVector = New1.GridCoord - con.A.GridCoord;
            if (posVector.SqrMagnitude() > dirVector.SqrMagnitude())
                continue;

            var normDot = Vector2.Dot(dirVector.normalized, posVector.normalized);
            if (normDot < 0.99f)
                continue;

            chosen.Add(con);
        }
        // Zero or several matches are logged; every match is still split.
        if (chosen.Count != 1)
        {
            var str = "Obstacle " + name + " blocked " + chosen.Count + " items, should be 1!\n";
            foreach (var v in chosen)
            {
                str += v.A.Identifier + ":" + v.A.GridCoord + " -> " + v.B.Identifier + ":" + v.B.GridCoord + "\n";
            }
            Debug.LogError(str);
        }
        foreach (var con in chosen)
        {
            var dirVector = con.B.GridCoord - con.A.GridCoord;
            var posVector = New1.GridCoord - con.A.GridCoord;
            fraction = posVector.magnitude / dirVector.magnitude;
            // New1 always joins the endpoint with the smaller x, or on a vertical road the smaller
            // y, and New2 the other, so the sides of the cut stay consistent whichever way the
            // connection was stored.
            if (con.A.GridCoord.x < con.B.GridCoord.x || (con.A.GridCoord.x == con.B.GridCoord.x && con.A.GridCoord.y < con.B.GridCoord.y))
            {
                AddConnection(con.A, New1, (int)(con.Weight * fraction));
                AddConnection(New2, con.B, (int)((1 - fraction) * con.Weight));
            }
            else
            {
                AddConnection(con.A, New2, (int)(con.Weight * fraction));
                AddConnection(New1, con.B, (int)(con.Weight * (1 - fraction)));
            }
            connections.Remove(con);
        }
        return ob;
    }

    /// <summary>
    /// Adds an obstacle on an existing intersection.
    /// </summary>
    static Obstacle AddObstacleOnIntersection(Location existingLoc, string name)
    {
        // Isolates an intersection: every connection touching existingLoc moves to a fresh clone,
        // one per neighbour, so no route can pass through the cell; each clone is paired with
        // existingLoc so Remove(Obstacle) can rejoin them.
        Dirty = true;

        var newObs = new Obstacle();
        obstacles.Add(newObs);

        // Groups the touching connections by their far end, so several connections to the same
        // neighbour share one clone.
        Dictionary<Location, List<Connection>> dict = new Dictionary<Location, List<Connection>>();
        // add a new intersection for each route
        foreach (Connection conn in Connections)
        {
            if ((conn.A != existingLoc) && (conn.B != existingLoc))
                continue;

            if (conn.A == existingLoc)
            {
                if (!dict.ContainsKey(conn.B))
                {
                    dict[conn.B] = new List<Connection>();
                }
                dict[conn.B].Add(conn);
            }
            else
            {
                if (!dict.ContainsKey(conn.A))
                {
                    dict[conn.A] = new List<Connection>();
                }
                dict[conn.A].Add(conn);
            }
        }

        // Fewer than two neighbours means the cell was not a real intersection; the obstacle is
        // still built.
        if (dict.Count < 2)
            Debug.LogWarning(name + " - Couldn't find intersection at " + existingLoc.GridCoord);

        foreach (var dir in dict.Keys)
        {
            // Clones share existingLoc's position, so after removal a path through them collapses
            // to one entry in CalculatePath's same-cell check.
            Location newLoc = new Location("R_" + existingLoc.Identifier + "-" + dir.Identifier, existingLoc.Position);
            Add(newLoc);
            newObs.Add(existingLoc, newLoc);

            foreach (var conn in dict[dir])
            {
                if (conn.A == existingLoc)
                {
                    // Weights are kept and only the endpoint changes; removal works because the
                    // loop walks dict, not connections.
                    AddConnection(newLoc, conn.B, conn.Weight);
                }
                else
                {
                    AddConnection(conn.A, newLoc, conn.Weight);
                }
                connections.Remove(conn);
            }
        }

        return newObs;
    }

    /// <summary>
    /// Rejoins each recorded pair with a zero-weight connection; the locations the obstacle added
    /// stay in the graph, so an intersection returns as a hub with clones around it.
    /// </summary>
    public static void Remove(Obstacle obst)
    {
        Dirty = true;
        // restore all the original connections
        foreach (var v in obst.Pairs)
        {
            AddConnection(v.A, v.B, 0);
        }
        obstacles.Remove(obst);
    }

    /// <summary>
    /// Returns the location with the smallest grid distance to position, skipping any on exactly
    /// the same grid coordinate; dir is not used, ties keep the earlier location, and an empty list
    /// gives null.
    /// </summary>
    public static Location FindClosestNode(Vector2 position, Direction dir)
    {
        Location closestLoc = null;
        float closestDistance = float.MaxValue;
        var gridCoords = Grid.FromScreenSpace(position);
        // Theoretically, taking direction into account would save us quite some time and work
        foreach (var elem in Locations)
        {
            // We shall not go back whence we come. (probably cheaper to check the only bit that matters)
            if (gridCoords == elem.GridCoord)
                continue;

            var offset = gridCoords - elem.GridCoord;
            var grid_dist = offset.magnitude;

            if (grid_dist < closestDistance)
            {
                closestDistance = grid_dist;
                closestLoc = elem;
            }
        }

        return closestLoc;
    }

    /// <summary>
    /// Maps a location onto the road under it with the same length and 0.99 dot test as
    /// AddObstacleOnRoad, then returns the nearer endpoint by screen distance.
    /// </summary>
    public static Location FindClosestNodeOnRoad(Location position)
    {
        // 1) Find the closest connection in gridspace
        // 2) Check which is closer on gridspace
        
        var dests = new List<Connection>();
        // Uses the rounded integer cell rather than GridCoord, so the test runs from the
        // location's integer cell.
        Vector2 positionGrid = new Vector2(position.GridPosX, position.GridPosY);

        foreach (var con in Connections)
        {
            var dirVector = con.B.GridCoord - con.A.GridCoord;
            var posVector = positionGrid - con.A.GridCoord;
            if (posVector.SqrMagnitude() > dirVector.SqrMagnitude())
                continue;

            var normDot = Vector2.Dot(dirVector.normalized, posVector.normalized);
            if (normDot < 0.99f)
                continue;

            dests.Add(con);
        }

        // Not on any road: fall back to the nearest node by grid distance.
        if (dests.Count == 0)
        {
            return FindClosestNode(position.Position, Direction.Any);
        }
        
        if (dests.Count != 1)
        {
            // This one happens when on the exact place there's an intersection, possible others not!!!
            // Just take the first one with the right position
            foreach (var dest in dests)
            {
                if (dest.A.GridPosX == position.GridPosX && dest.A.GridPosY == position.GridPosY)
                    return dest.A;
                if (dest.B.GridPosX == position.GridPosX && dest.B.GridPosY == position.GridPosY)
                    return dest.B;   
            }
            // No endpoint sits on the position, so the overlap is logged and the nearest endpoint
            // over all matches is used.
            var str = "Road blocked " + dests.Count + " items, should be 1! Happened at: " + position.GridCoord + "\n";
            foreach (var v in dests)
            {
                str += v.A.Identifier + ":" + v.A.GridCoord + " -> " + v.B.Identifier + ":" + v.B.GridCoord + "\n";
            }
            Debug.LogError(str);
        }
        Location closestItem = null;
        float closestDist = float.MaxValue;
        // Compares squared screen distances; on a tie A beats B and earlier connections beat later
        // ones.
        foreach (var conn in dests)
        {
            var distA = (conn.A.Position - position.Position).SqrMagnitude();
            var distB = (conn.B.Position - position.Position).SqrMagnitude();
            if (distA < closestDist)
            {
                closestItem = conn.A;
                closestDist = distA;
            }
            if (distB < closestDist)
            {
                closestItem = conn.B;
                closestDist = distB;
            }
        }

        return closestItem;
    }

    /// <summary>
    /// Among locations reachable from origin, keeps all tied at the smallest squared screen
    /// distance to position, then picks the lowest path cost; returns null when that distance
    /// exceeds radius squared, e.g. radius 2 allows up to 4.
    /// </summary>
    public static Location FindClosestAvailableNode(Vector2 position, Location origin, float radius)
    {
        // Needed before reading pathCost, since sortId and the table only match after a rebuild.
        UpdateGraphCosts();
        var dist = float.MaxValue;
        var candidates = new List<Location>();

        foreach (var elem in Locations)
        {
            // origin reaches itself at cost 0, so it is a candidate too.
            if (pathCost[origin.sortId][elem.sortId] == int.MaxValue)
                continue;

            var loc_dist = (position - elem.Position).SqrMagnitude();
            if (loc_dist > dist)
                continue;

            if (loc_dist < dist)
            {
                candidates.Clear();
            }
            dist = loc_dist;
            candidates.Add(elem);
        }
        // Found nothing, give up!
        if (dist > radius * radius)
            return null;

        var lowestCost = int.MaxValue;
        Location closestLoc = null;
        foreach (var elem in candidates)
        {
            var cost = pathCost[origin.sortId][elem.sortId];
            if (cost < lowestCost)
            {
                lowestCost = cost;
                closestLoc = elem;
            }
        }

        return closestLoc;
    }

    /// <summary>
    /// Floyd–Warshall over all locations: O(n³) time and two n×n arrays, rebuilt from scratch
    /// whenever Dirty is set.
    /// </summary>
    public static void UpdateGraphCosts()
    {
        if (!Dirty)
            return;
        int Inf = int.MaxValue;

        var count = locations.Count;
        pathCost = new int[count][];
        nextPath = new int[count][];
        // initialise the pathfinding arrays
        for (var i = 0; i < count; i++)
        {
            pathCost[i] = new int[count];
            nextPath[i] = new int[count];
            for (var j = 0; j < count; j++)
            {
                // Set to infinite, also order them better than before!
                pathCost[i][j] = Inf;
                nextPath[i][j] = Inf;
            }
            pathCost[i][i] = 0;
            nextPath[i][i] = i;
            // sortId is reassigned here, so indices kept from before a rebuild may now point at
            // other locations.
            locations[i].sortId = i;
        }
        // Go through all connections and set the datastructures
        foreach (var conn in Connections)
        {
            // If two connections join the same pair, the later one's weight overwrites the earlier
            // instead of the minimum being kept.
            pathCost[conn.A.sortId][conn.B.sortId] = conn.Weight;
            pathCost[conn.B.sortId][conn.A.sortId] = conn.Weight;
        }
        // Update the datastructure
        for (var k = 0; k < count; k++)
        {
            for (var i = 0; i < count; i++)
            {
                // Only j < i is relaxed and mirrored to [j][i]; the matrix stays symmetric because
                // every edge was written both ways, and the Inf checks keep int.MaxValue out of
                // the sum.
                for (var j = 0; j < i; j++)
                {
                    if (pathCost[i][k] != Inf && pathCost[k][j] != Inf && pathCost[i][k] + pathCost[k][j] < pathCost[i][j])
                    {
                        pathCost[i][j] = pathCost[j][i] = pathCost[i][k] + pathCost[k][j];
                        // Stores the intermediate k, not the next hop; a direct edge keeps Inf,
                        // meaning no intermediate.
                        nextPath[i][j] = nextPath[j][i] = k;
                    }
                }
            }
        }

        Dirty = false;
    }

    /// <summary>
    /// Returns origin, the intermediate locations and destination in order, or null when
    /// unreachable; the same object at both ends gives a one-element list.
    /// </summary>
    public static List<Location> CalculatePath(Location origin, Location destination)
    {
        if (origin == destination)
            return new List<Location> { origin };
        UpdateGraphCosts();

        if (Distance(origin, destination) == int.MaxValue)
        {
            // Dumps every connection as semicolon-separated rows to show where the graph is split.
            string s = "### No route found ###\nFrom: " + origin.GridCoord + " To: " + destination.GridCoord + "Identifier A;Coord A;Identifier B;Coord B;Weight\n";
            foreach (var v in Connections)
            {
                s += v.A.Identifier + ";" + v.A.GridCoord + ";" + v.B.Identifier + ";" + v.B.GridCoord + ";" + v.Weight + "\n";
            }
            Debug.Log(s);
            return null;
        }

        // If nextPath[o][d] is k and both o–k and k–d are direct edges, GetPath gives [k] and the
        // result is origin, k, destination.
        var path = GetPath(origin.sortId, destination.sortId);
        var ret = new List<Location>();
        ret.Add(origin);
        foreach (var index in path)
        {
            var location = locations[index];
            // Just remove duplicated entries...
            if (ret[ret.Count - 1].GridCoord != location.GridCoord)
                ret.Add(location);
        }
        // destination is appended without the same-cell check.
        ret.Add(destination);
        return ret;
    }

    /// <summary>
    /// The path from i to j is the path to k, then k, then the path from k; a direct edge yields an
    /// empty list, and null comes only for unreachable pairs, which CalculatePath rules out first.
    /// </summary>
    static List<int> GetPath(int i, int j)
    {
        if (pathCost[i][j] == int.MaxValue)
            return null;
        var k = nextPath[i][j];
        var list = new List<int>();
        if (k == int.MaxValue) return list;
        list.AddRange(GetPath(i, k));
        list.Add(k);
        list.AddRange(GetPath(k, j));
        return list;
    }

    /// <summary>
    /// Logs the message followed by each location's identifier and grid coordinate, one per line.
    /// </summary>
    static void DumpPath(string message, IEnumerable<Location> path)
    {
        var msg = message;
        foreach (var loc in path)
        {
            msg += "\n" + loc.Identifier + ": " + loc.GridCoord;
        }
        Debug.Log(msg);
    }

    /// <summary>
    /// Shortest path cost by sortId, int.MaxValue when unreachable; both locations must have been
    /// in the list at the latest rebuild.
    /// </summary>
    public static int Distance(Location origin, Location destination)
    {
        UpdateGraphCosts();

        return pathCost[origin.sortId][destination.sortId];
    }

    /// <summary>
    /// Maps a single direction flag to a unit vector; any other value, such as Any, stays zero.
    /// </summary>
    static Vector2 GetGridDirectionVector(Direction dir)
    {
        var move = Vector2.zero;
        switch (dir)
        {
            case Direction.Top:
                move = Vector2.up;
                break;
            case Direction.Bottom:
                move = -Vector2.up;
                break;
            case Direction.Left:
                move = -Vector2.right;
                break;
            case Direction.Right:
                move = Vector2.right;
                break;
        }
        return move;
    }
}
