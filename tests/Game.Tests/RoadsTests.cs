using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 3: roads, grid, buildings and clicks on the world.</summary>
    public class RoadsTests
    {
        static RouteEngine.Location Node(string id, int x, int y)
        {
            return RouteEngine.AddLocation(id, Grid.ToScreenSpace(new Vector2(x, y)));
        }

        static void Road(RouteEngine.Location a, RouteEngine.Location b, int weight)
        {
            RouteEngine.AddConnection(a, b, weight);
        }

        static Building PlaceBuilding(BuildingInfo info)
        {
            Building b = new GameObject("Building").AddComponent<Building>();
            b.mBuildingInfo = info;
            StandIn.Step();
            return b;
        }

        static void NewLevel()
        {
            StandIn.Reset();
            RouteEngine.OnLevelWasLoaded(0);
            BuildingManager.OnLevelWasLoaded(0);
            RayCasterManager.OnLevelWasLoaded(0);
        }

        [Fact]
        public void ShortestRouteAndUnreachablePlace()
        {
            NewLevel();
            var a = Node("a", 0, 0); var b = Node("b", 5, 0); var c = Node("c", 5, 5); var d = Node("d", 0, 5);
            var lone = Node("lone", 9, 9);
            Road(a, b, 5); Road(b, c, 5); Road(a, d, 20); Road(d, c, 20);

            Assert.Equal(new[] { a, b, c }, RouteEngine.CalculatePath(a, c));
            Assert.Equal(10, RouteEngine.Distance(a, c));
            Assert.Null(RouteEngine.CalculatePath(a, lone));
            Assert.Equal(int.MaxValue, RouteEngine.Distance(a, lone));
        }

        [Fact]
        public void ObstaclesBlockRoadsAndCrossingsUntilRemoved()
        {
            NewLevel();
            var a = Node("a", 0, 0); var b = Node("b", 10, 0); var c = Node("c", 20, 0);
            Road(a, b, 10); Road(b, c, 10);

            var rock = RouteEngine.AddObstacle(5, 0, "rock");
            Assert.Equal(int.MaxValue, RouteEngine.Distance(a, b));
            RouteEngine.Remove(rock);
            Assert.Equal(10, RouteEngine.Distance(a, b));

            var gate = RouteEngine.AddObstacle(10, 0, "gate");
            Assert.Null(RouteEngine.CalculatePath(a, c));
            RouteEngine.Remove(gate);
            Assert.Equal(20, RouteEngine.Distance(a, c));
        }

        [Fact]
        public void ObstacleOnRoadStoredFromHigherEndKeepsItsWeight()
        {
            NewLevel();
            var low = Node("low", 0, 0); var high = Node("high", 8, 0);
            Road(high, low, 80);

            RouteEngine.Remove(RouteEngine.AddObstacle(2, 0, "rock"));

            var fromHigh = RouteEngine.Connections.Single(con => con.A == high);
            Assert.Equal(60, fromHigh.Weight);
            Assert.Equal(80, RouteEngine.Distance(low, high));
        }

        [Fact]
        public void BuildingJoinsTheRoad()
        {
            NewLevel();
            var a = Node("a", 0, 30); var b = Node("b", 20, 30);
            Road(a, b, 20);
            Building house = PlaceBuilding(new BuildingInfo { buildingType = "House" });
            Building meteor = PlaceBuilding(new BuildingInfo { buildingTypeID = BuildingTypeID.Parameteor_State1 });
            Assert.Same(meteor, BuildingManager.Instance().GetBuildingByID(meteor.GetUniqueID()));
            Func<Building, int, int, RouteEngine.Location> join = (bld, x, y) => RouteEngine.FindAndAddIntersection(
                new RouteEngine.Location("House_" + bld.GetUniqueID(), Grid.ToScreenSpace(new Vector2(x, y))), RouteEngine.Direction.Bottom, bld);

            Assert.Same(b, join(house, 20, 20));      // meets a node
            Assert.Same(a, join(house, 5, 12));       // too far for a house: closest node
            var split = join(meteor, 5, 12);          // a meteor looks 24 cells down and splits the road
            Assert.Equal(meteor.GetUniqueID().ToString(), split.Identifier);
            Assert.Equal(5, RouteEngine.Distance(a, split));
            Assert.Equal(15, RouteEngine.Distance(split, b));

            var lone = Node("lone", 4, 31);           // no road reaches it
            Assert.Same(b, RouteEngine.FindClosestNodeOnRoad(new RouteEngine.Location("p", Grid.ToScreenSpace(new Vector2(14, 30)))));
            Assert.Same(lone, RouteEngine.FindClosestNode(Grid.ToScreenSpace(new Vector2(3, 31)), RouteEngine.Direction.Any));
            Assert.Same(split, RouteEngine.FindClosestAvailableNode(lone.Position, a, 50));

            Road(Node("top", 3, 40), Node("bottom", 3, 50), 10);   // a road on the other side of a house facing right
            var side = RouteEngine.FindAndAddIntersection(new RouteEngine.Location("House_" + house.GetUniqueID(), Grid.ToScreenSpace(new Vector2(5, 45))), RouteEngine.Direction.Right, house);
            Assert.Equal(new[] { 3, 45 }, new[] { side.GridPosX, side.GridPosY });
        }

        [Fact]
        public void GridRoundTripAndDebugLines()
        {
            StandIn.Reset();
            Vector2 screen = Grid.ToScreenSpace(new Vector2(37, 12));
            Assert.True(Grid.FromScreenSpace(screen) == new Vector2(37, 12));
            Assert.True(Grid.Instance().GetScreenCenterPosition(37, 12) == screen);

            Grid.Instance().ToggleGrid();
            var lines = UnityEngine.Object.FindObjectsOfType(typeof(LineRenderer));
            Assert.Equal(202, lines.Length);
            Grid.Instance().ToggleGrid();
            StandIn.Step();
            Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(LineRenderer)));
        }

        /// <summary>The game scene of a level whose scenario locks the input until the rent is clicked; with
        /// the kept ServiceManager (and a RayCasterUpdater: the raycast is ticked twice a frame), the game
        /// camera and the bottom menu.</summary>
        static BottomMenuGUI LoadLockedLevel()
        {
            NewLevel();
            string dir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "Scenarios");
            System.IO.Directory.CreateDirectory(dir);
            System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "Level903.txt"), "lock\nwait RentClicked\nunlock\n");
            UnityEngine.Object.DontDestroyOnLoad(new GameObject("ServiceManager", typeof(ServiceManager)));
            LoadLevelHelper.LoadLevel(903);
            new GameObject("Camera", typeof(AutoAdjustingCamera));
            new GameObject("RayCasterUpdater", typeof(RayCasterUpdater));
            return new GameObject("BottomMenuGUI", typeof(BottomMenuGUI)).GetComponent<BottomMenuGUI>();
        }

        static GameObject Clickable(string name, Vector3 pos, Vector3 size, Type receiver)
        {
            var go = new GameObject(name, typeof(BoxCollider), typeof(Raycaster), receiver);
            go.transform.position = pos;
            go.GetComponent<BoxCollider>().size = size;
            return go;
        }

        static void Click(float x, float y)
        {
            StandIn.MousePosition = new Vector3(x, y, 0);
            StandIn.PressMouse(0);
            StandIn.Step();
            StandIn.ReleaseMouse(0);
            StandIn.Step();
        }

        [Fact]
        public void ClickOnEmptyGroundUnselectsBuildingsUnlessTheScenarioLocks()
        {
            BottomMenuGUI menu = LoadLockedLevel();
            Clickable("Ground", new Vector3(512, -384, 0), new Vector3(1024, 768, 1), typeof(UnselectBuilding));
            Building other = PlaceBuilding(new BuildingInfo());
            other.mSelected = true;
            Building house = Clickable("House", new Vector3(100, -100, 0), new Vector3(64, 64, 1), typeof(Building)).GetComponent<Building>();
            StandIn.Step();

            Click(100, 668);                           // the house and the ground: the house is selected
            Assert.False(other.mSelected);
            Click(500, 400);
            Assert.True(house.mSelected);
            Assert.Equal(house.GetUniqueID(), menu.GetCurrentBuildingID());

            ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.RentClicked());
            StandIn.Step();
            Click(500, 400);
            Assert.False(house.mSelected);
            Assert.Equal(-1, menu.GetCurrentBuildingID());
        }

        [Fact]
        public void ClickOnRentIconDispatchesAPriest()
        {
            BottomMenuGUI menu = LoadLockedLevel();
            Building temple = new GameObject("Temple").AddComponent<Building>();
            Clickable("RentIcon", new Vector3(100, -100, 0), new Vector3(32, 32, 1), typeof(BuildingIconClicked)).transform.parent = temple.transform;
            temple.mBuildingInfo = new SmokerBuildingInfo();
            StandIn.Step();
            Building.BankingFunctionnality bank;
            Assert.True(Building.BaseFunctionnality.GetThisFunctionnality(temple.BuildingFunctionnality, out bank));
            int food = ResourceManager.Instance().Food;
            ContinueScript.ActionTrigerred = false;

            Click(100, 668);                           // no rent yet: nothing happens
            Assert.False(ContinueScript.ActionTrigerred);
            Assert.True(menu.IsMenuControlled());
            bank.AddGoldToSmoker(30);
            Click(100, 668);

            Assert.True(ContinueScript.ActionTrigerred);
            Assert.Equal(0, bank.mGold);
            Assert.Equal(food + 30, ResourceManager.Instance().Food);
            Assert.False(menu.IsMenuControlled());     // the scenario got RentClicked and unlocked
        }

        [Fact]
        public void BuildingDataClassesAreBuildingInfos()
        {
            StandIn.Reset();
            var fields = new Dictionary<string, string> { { "buildingTypeID", "Parameteor_State2" }, { "AnimLoop", "true" },
                { "MaximumGoldKept", "300" }, { "TimeToStealInSeconds", "12" }, { "animName", "fly" } };
            Func<Type, object> load = type =>
            {
                object record = Activator.CreateInstance(type);
                foreach (var f in type.GetFields().Where(f => fields.ContainsKey(f.Name)))
                    f.SetValue(record, TypeConverter.ConvertType(fields[f.Name], f.FieldType));
                return record;
            };

            foreach (Type t in new[] { typeof(EmbellishInfo), typeof(MarketBuildingInfo), typeof(PortBuildingInfo),
                typeof(QuarryBuildingInfo), typeof(SmokerBuildingInfo), typeof(ThiefBuildingInfo) })
            {
                var info = (BuildingInfo)load(t);
                Assert.Equal(BuildingTypeID.Parameteor_State2, info.buildingTypeID);
                Assert.True(info.AnimLoop);
            }
            Assert.Equal(300, ((SmokerBuildingInfo)load(typeof(SmokerBuildingInfo))).MaximumGoldKept);
            Assert.Equal(12f, ((ThiefBuildingInfo)load(typeof(ThiefBuildingInfo))).TimeToStealInSeconds);
            Assert.Equal(12, ((ThiefInfo)load(typeof(ThiefInfo))).TimeToStealInSeconds);
            Assert.Equal("fly", ((DecorAnimInfo)load(typeof(DecorAnimInfo))).animName);
        }
    }
}
