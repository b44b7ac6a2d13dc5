using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 7: the level designer, driven by clicks and typed text.</summary>
    public class LevelDesignerTests
    {
        static LevelDesigner OpenDesigner(int level)
        {
            LoadLevelHelper.ParamObject.mLevelToLoad = level;
            LevelDesigner ld = new GameObject("LevelDesigner").AddComponent<LevelDesigner>();
            StandIn.Step();
            return ld;
        }

        static void Click(params string[] captions)
        {
            // All captions go into the same frame. Two equal captions click two controls with that
            // caption, in the order they are drawn.
            foreach (string c in captions) StandIn.QueueClick(c);
            StandIn.Step();
        }

        static bool Drawn(string line) { return StandIn.GuiTranscript.Contains(line); }

        static string Svn(string dir, string args)
        {
            // "create ..." arguments run svnadmin, all others svn. The result is standard output
            // followed by standard error, and the exit code is not checked, so callers search the
            // combined text.
            var info = new ProcessStartInfo(args.StartsWith("create") ? "svnadmin" : "svn", args)
            { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process p = Process.Start(info))
            {
                string text = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                return text;
            }
        }

        static string TempDir()
        {
            // A new GUID-named folder for each call, so tests and runs never share files.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "leveldesigner-" + Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>A repository holding level 3's files, a working copy of it (SVNUtils') and a second one.</summary>
        static string MakeRepository(out string otherCopy)
        {
            string root = TempDir();
            Svn(root, "create repo");
            string url = new Uri(Path.Combine(root, "repo")).AbsoluteUri;
            Svn(root, "checkout " + url + " wc");
            string wc = Path.Combine(root, "wc");
            foreach (string f in new[] { "Level3.txt", "Level3_RoadMask.png", "Level3_WaterMask.png" })
                File.WriteAllText(Path.Combine(wc, f), "v1");
            Svn(wc, "add Level3.txt Level3_RoadMask.png Level3_WaterMask.png");
            Svn(wc, "commit -m init");
            // A second checkout lets the test lock a file as another user.
            Svn(root, "checkout " + url + " other");
            otherCopy = Path.Combine(root, "other");
            // SVNUtils.WorkingCopy is static and stays set for the tests that run after this one.
            SVNUtils.WorkingCopy = wc;
            return wc;
        }

        [Fact]
        public void SvnPanel_LockStealCommitRevertAndReadOnly()
        {
            StandIn.Reset();
            string other;
            string wc = MakeRepository(out other);
            // The lock is taken as bob in the other copy, so the designer's own lock attempt must
            // fail.
            Svn(other, "lock --no-auth-cache --username bob Level3.txt");
            LevelDesigner ld = OpenDesigner(3);

            Click("Lock & Edit");
            // The failed lock leaves mLocked false, names the holder in a box and keeps the
            // editing panels hidden.
            Assert.False(ld.mLocked);
            Assert.Contains(StandIn.GuiTranscript, l => l.StartsWith("Box: ") && l.Contains("bob"));
            Assert.False(Drawn("Button: Waypoints & Roads"));

            Click("Steal Lock");
            Assert.True(ld.mLocked);
            File.WriteAllText(Path.Combine(wc, "Level3.txt"), "v2");
            // The comment field is filled before the commit button is clicked in the next frame.
            StandIn.QueueText("SVN Commit Comment :", "moved the well");
            Click("Unlock & Commit");
            Assert.False(ld.mLocked);
            // Revision 2, because the initial commit was revision 1.
            Assert.Contains(StandIn.GuiTranscript, l => l.StartsWith("Box: ") && l.Contains("Committed revision 2"));
            Assert.Contains("moved the well", Svn(wc, "log -r HEAD"));

            Click("Lock & Edit");
            File.WriteAllText(Path.Combine(wc, "Level3.txt"), "v3");
            Click("Unlock & Revert");
            // The first click only asks for confirmation; the second one reverts.
            Assert.Contains(StandIn.GuiTranscript, l => l.StartsWith("Box: Are you sure"));
            Click("Unlock & Revert");
            // The revert brings back the last committed text "v2", drops the lock and returns to
            // the Menu level.
            Assert.Equal("v2", File.ReadAllText(Path.Combine(wc, "Level3.txt")));
            Assert.DoesNotContain("Lock Token", Svn(wc, "info Level3.txt"));
            Assert.Equal("Menu", Application.loadedLevelName);

            ld = OpenDesigner(3);
            Click("Read-Only");
            // One more frame after the click, so the panels drawn in read-only mode show up in the
            // transcript.
            StandIn.Step();
            Assert.True(ld.readOnly);
            Assert.True(Drawn("Button: Waypoints & Roads"));
            Assert.False(Drawn("Button: Unlock & Commit"));
            // Deletes the whole temporary folder, repository and both working copies.
            Directory.Delete(Path.GetDirectoryName(wc), true);
        }

        [Fact]
        public void WaypointsAndRoads_EditedGraphIsWhatRouteEngineRoutesOn()
        {
            StandIn.Reset();
            RouteEngine.OnLevelWasLoaded(0);
            // Locations are placed by grid cell, converted to screen space: a at (0,0), b at
            // (5,0), c at (5,5).
            var a = RouteEngine.AddLocation("a", Grid.ToScreenSpace(new Vector2(0, 0)));
            var b = RouteEngine.AddLocation("b", Grid.ToScreenSpace(new Vector2(5, 0)));
            RouteEngine.AddLocation("c", Grid.ToScreenSpace(new Vector2(5, 5)));
            RouteEngine.AddConnection(a, b, 5);
            LevelDesigner ld = OpenDesigner(1);
            Click("Read-Only");
            Click("Waypoints & Roads");

            // Shown on the grid: a marker per waypoint, a line per road.
            Assert.Equal(new Vector3(a.Position.x, -a.Position.y, 0), GameObject.Find("Waypoint - a").transform.position);
            Assert.Equal(new Vector3(b.Position.x, -b.Position.y, 0), GameObject.Find("Connection").GetComponent<LineRenderer>().GetPosition(1));

            Click("New");
            StandIn.QueueText("Identifier: ", "d");
            StandIn.QueueText("X: ", "9");
            StandIn.QueueText("Y: ", "1");
            StandIn.Step();
            // Typed X 9 becomes 10 after the right-arrow key goes up. The two frames that follow
            // let the marker move.
            StandIn.KeyUp(KeyCode.RightArrow);
            StandIn.Step();
            StandIn.Step();
            // Index 3 because a, b and c come first and the new waypoint is added after them.
            var d = (WPAndRoadState.EditLocation)ld.mWaypointsList[3];
            Assert.Equal(new[] { 10, 1 }, new[] { d.GridPosX, d.GridPosY });
            Vector2 cell = Grid.Instance().GetScreenCenterPosition(10, 1);
            Assert.Equal(new Vector3(cell.x, -cell.y, 0), GameObject.Find("Waypoint - New").transform.position);
            Click("MoveUp");
            // MoveUp swaps the new waypoint with the one above it, so it lands between b and c.
            Assert.Equal("a b d c", string.Join(" ", ld.mWaypointsList.ToArray()));

            // Connect: the road a-b gets c as its first end (the waypoint labels on the map take the first "c").
            Click("a b");
            Click("c", "c");
            // Switching to the SVN panel is the step after which the test expects RouteEngine to
            // hold the edited graph.
            Click("SVN");
            var c = RouteEngine.FindLocation("c");
            // With the road now joining c and b, the path from c to b is just those two. a has no
            // road left, so a to c gives null.
            Assert.Equal(new[] { c, RouteEngine.FindLocation("b") }, RouteEngine.CalculatePath(c, RouteEngine.FindLocation("b")));
            Assert.Null(RouteEngine.CalculatePath(RouteEngine.FindLocation("a"), c));
            // The very object edited in the designer is what RouteEngine finds under "d".
            Assert.Same(d, RouteEngine.FindLocation("d"));

            // Disconnect, then delete a waypoint.
            Click("Waypoints & Roads");
            Click("c b");
            Click("Delete");
            Assert.Equal(0, ld.mConnectionsList.Count);
            // The caption of waypoint c at grid cell (5, 5) selects it for deletion.
            Click("c: 5x  5y");
            Click("Delete");
            Click("SVN");
            Assert.Null(RouteEngine.FindLocation("c"));
            // a, b and d remain, with no roads.
            Assert.Equal(3, RouteEngine.Locations.Count());
            Assert.Empty(RouteEngine.Connections);
        }

        static Material Background()
        {
            return GameObject.Find("BackgroundLevel").renderer.material;
        }

        [Fact]
        public void BackgroundsAndTiles_FromListFromFileAndMaskReload()
        {
            StandIn.Reset();
            new GameObject("BackgroundLevel", typeof(MeshRenderer));
            string dir = TempDir();
            string image = Path.Combine(dir, "road.png");
            // A 64x32 image to load by path, and a 16x8 road mask named for level 1 in the working
            // copy the designer reads.
            File.WriteAllBytes(image, new Texture2D(64, 32).EncodeToPNG());
            File.WriteAllBytes(Path.Combine(dir, "Level1_RoadMask.png"), new Texture2D(16, 8).EncodeToPNG());
            SVNUtils.WorkingCopy = dir;
            LevelDesigner ld = OpenDesigner(1);
            Click("Read-Only");
            Click("Backgrounds & Tiles");

            Click("Road02");
            Click("Water01");
            // The list choice takes effect on the next frame.
            StandIn.Step();
            Assert.Equal("Road02", Background().GetTexture("_TileTex").name);
            Assert.Equal("Water01", ld.mTextures["Water"]);

            StandIn.QueueText("FullPath: ", image);
            // A typed path replaces the list texture; two frames let it load.
            StandIn.Step(2);
            Texture fromFile = Background().GetTexture("_TileTex");
            Assert.Equal(64, fromFile.width);
            Click("Reload");
            StandIn.Step();
            // Reload reads the file again into a new texture object of the same size.
            Assert.NotSame(fromFile, Background().GetTexture("_TileTex"));
            Assert.Equal(64, Background().GetTexture("_TileTex").width);

            StandIn.QueueText("FullPath: ", "");
            // Clearing the path brings back the texture chosen from the list.
            StandIn.Step(2);
            Assert.Equal("Road02", Background().GetTexture("_TileTex").name);

            Click("Reload Road/Water Mask");
            // The mask is read from SVNUtils.WorkingCopy: 16 wide, the mask written above.
            Assert.Equal(16, Background().GetTexture("_RoadMask").width);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Mend_ListTextureIsNotReappliedEveryFrame()
        {
            StandIn.Reset();
            new GameObject("BackgroundLevel", typeof(MeshRenderer));
            Texture own = new Texture2D(8, 8);
            Background().SetTexture("_TileTex", own);
            LevelDesigner ld = OpenDesigner(1);
            // A name the list doesn't hold, with a texture set before the designer opened.
            ld.mTextures["Road"] = "HandMadeRoad";
            Click("Read-Only");
            Click("Backgrounds & Tiles");
            StandIn.Step(3);
            // After three frames of the panel neither the name nor the texture may be replaced.
            Assert.Equal("HandMadeRoad", ld.mTextures["Road"]);
            Assert.Same(own, Background().GetTexture("_TileTex"));
        }

        [Fact]
        public void StartingResources_TypedValuesBecomeTheLevels()
        {
            StandIn.Reset();
            LevelDesigner ld = OpenDesigner(1);
            Click("Read-Only");
            Click("Starting Resources");
            string[] keys = { "Gold", "Stones", "Joy", "Builders", "Priests", "LevelTimeInSecond", "TimerSoundThreshold", "FoodEgg", "RockEgg", "FastUnknownEgg", "SlowUnknownEgg" };
            // Each field gets 100 plus its index, so Gold gets 100 and SlowUnknownEgg gets 110,
            // matched against the fields in the same order.
            for (int i = 0; i < keys.Length; i++) StandIn.QueueText(keys[i] + ": ", (100 + i).ToString());
            StandIn.Step(2);
            Assert.Equal(Enumerable.Range(100, 11).ToArray(), new[] { ld.mGold, ld.mStones, ld.mJoy, ld.mBuilders, ld.mPriests, ld.mTime,
                ld.mTimerSoundThreshold, ld.mFoodEgg, ld.mRockEgg, ld.mFastUnkownEgg, ld.mSlowUnknownEgg });
        }

        [Fact]
        public void Decor_DraggedWithTheMouseAndMovesUndone()
        {
            StandIn.Reset();
            Camera cam = new GameObject("Camera").AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 384;
            // Size 384 around y -384 shows world y from 0 down to -768. On a 768-pixel-high
            // screen, screen y 568 maps to world y -768 + 568 = -200, the decor's height.
            cam.transform.position = new Vector3(512, -384, -1000);
            Sprite sprite = SpriteSet.InstanciateSprite("building_hut");
            // Sprite coordinates use y down, so the sprite's (300, 200) is the decor's world (300,
            // -200).
            sprite.SetCenterPosition(300, 200);
            GameObject decor = new GameObject("Decor", typeof(BoxCollider));
            decor.transform.position = new Vector3(300, -200, 0);
            decor.AddComponent<DecorHandler>().SetSprite(sprite);
            OpenDesigner(1);
            Assert.False(decor.active);

            // The first click selects the decor, the next press drags it.
            StandIn.MousePosition = new Vector3(300, 768 - 200, 0);
            // A full click first selects the decor; the next press, move and release drags it.
            StandIn.PressMouse(0); StandIn.Step(); StandIn.ReleaseMouse(0); StandIn.Step();
            StandIn.PressMouse(0); StandIn.Step();
            StandIn.MousePosition = new Vector3(400, 768 - 250, 0);
            StandIn.Step();
            StandIn.ReleaseMouse(0); StandIn.Step();
            // The drag ends at screen (400, 518), world (400, -250). The sprite follows at (400,
            // 250) in its y-down coordinates.
            Assert.Equal(new Vector3(400, -250, 0), decor.transform.position);
            Assert.Equal(new Vector2(400, 250), sprite.GetCenterPosition());

            Click("Undo Move");
            StandIn.Step();
            // Undo restores both the transform and the sprite.
            Assert.Equal(new Vector3(300, -200, 0), decor.transform.position);
            Assert.Equal(new Vector2(300, 200), sprite.GetCenterPosition());
        }

        [Fact]
        public void Mend_TypedDotIsDroppedFromIntegerFields()
        {
            StandIn.Reset();
            RouteEngine.OnLevelWasLoaded(0);
            LevelDesigner ld = OpenDesigner(1);
            Click("Read-Only");
            Click("Starting Resources");
            StandIn.QueueText("Gold: ", "7.5");
            StandIn.Step(2);
            // The dot is dropped and the digits kept, so "7.5" gives 75. An empty field gives 0.
            Assert.Equal(75, ld.mGold);
            StandIn.QueueText("Gold: ", "");
            StandIn.Step(2);
            Assert.Equal(0, ld.mGold);

            Click("Waypoints & Roads");
            Click("New");
            StandIn.QueueText("X: ", "1.2");
            StandIn.Step();
            // Grid fields follow the same rule: "1.2" gives 12 and an empty field 0.
            Assert.Equal(12, ((WPAndRoadState.EditLocation)ld.mWaypointsList[0]).GridPosX);
            StandIn.QueueText("X: ", "");
            StandIn.Step();
            Assert.Equal(0, ((WPAndRoadState.EditLocation)ld.mWaypointsList[0]).GridPosX);
        }
    }
}
