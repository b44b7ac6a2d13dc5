using System.Collections.Generic;
using CrossMarket;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Records the mouse messages a cross-market view broadcasts to its root.</summary>
    public class MouseMessageLog : MonoBehaviour
    {
        /// <summary>
        /// Filled in arrival order, so a test can compare it with the expected message sequence as
        /// a whole.
        /// </summary>
        public List<string> Got = new List<string>();
        /// <summary>
        /// Private methods are still reached by name through Unity messages, so these names and the
        /// Ray parameter must match what the view sends.
        /// </summary>
        void Down(Ray ray) { Got.Add("Down"); }
        void Drag(Ray ray) { Got.Add("Drag"); }
        void Release(Ray ray) { Got.Add("Release"); }
    }

    public class CrossMarketTests
    {
        /// <summary>
        /// Gives a material whose mainTexture is a blank RGB24 texture of the given pixel size.
        /// </summary>
        static Material Art(int width, int height)
        {
            return new Material { mainTexture = new Texture2D(width, height, TextureFormat.RGB24, false) };
        }

        /// <summary>The server's client config lists these banners, 400x100, their images from the server.</summary>
        static void ServeBanners(params string[] ids)
        {
            // Each entry is a dictionary with id, image URL, width and height. For "b1" the image
            // is LocalMetrics.Server.Url + "b1.png" at 400x100, the size the scale check in the
            // third test starts from.
            List<object> banners = new List<object>();
            foreach (string id in ids)
                banners.Add(new Dictionary<string, object> { { "id", id }, { "image", LocalMetrics.Server.Url + id + ".png" }, { "width", 400 }, { "height", 100 } });
            LocalMetrics.Server.ClientConfig["banners"] = banners;
        }

        /// <summary>The strip as a level holds it, with its art.</summary>
        static GameObject Strip()
        {
            // Every art slot the tests touch is filled; the names are the component's own field
            // names.
            GameObject go = new GameObject("FenteRaChannel");
            FenteRaChannelContainer strip = go.AddComponent<FenteRaChannelContainer>();
            strip.left = Art(20, 40); strip.leftSide = Art(4, 1); strip.topLeftCorner = Art(4, 4);
            strip.logo = Art(60, 20); strip.foldButton = Art(20, 20);
            strip.selectedTV = Art(20, 20); strip.unselectedTV = Art(20, 20); strip.newTV = Art(20, 20);
            return go;
        }

        /// <summary>
        /// Works only once CrossMarketView is active, since Find skips inactive objects and the
        /// GetComponent call would then hit null. Press and release each get their own frame, so
        /// the down edge and the up edge are seen separately.
        /// </summary>
        static void Click(Vector3 world)
        {
            Camera view = GameObject.Find("CrossMarketView").GetComponent<Camera>();
            StandIn.MousePosition = view.WorldToScreenPoint(world);
            StandIn.PressMouse(0);
            StandIn.Step();
            StandIn.ReleaseMouse(0);
            StandIn.Step();
        }

        /// <summary>The strip times itself on the unscaled clock, which advances with the frames.</summary>
        static void Wait(float seconds)
        {
            // Truncating the division and adding one frame makes sure at least the asked time
            // passes. With a frame time of 0.02 s, Wait(0.35f) would step (int)17.5 + 1 = 18
            // frames.
            StandIn.Step((int)(seconds / StandIn.FrameTime) + 1);
        }

        /// <summary>
        /// Throws when no active object has the name, instead of returning false, so only names
        /// that exist are checked.
        /// </summary>
        static bool Shown(string name) { return GameObject.Find(name).renderer.enabled; }

        static List<string> Views()
        {
            // The banner field of every banner_view event LocalMetrics recorded, in the order the
            // list holds them.
            return LocalMetrics.Sent("banner_view").ConvertAll(q => q["banner"]);
        }

        [Fact]
        public void Strip_WaitsBuildsDocksFoldsMovesCyclesBouncesAndRecordsViews()
        {
            // StandIn and LocalMetrics are static, so without these calls objects and events from
            // an earlier test would still be there.
            StandIn.Reset();
            LocalMetrics.Clear();
            ServeBanners("b1", "b2");
            GameObject go = Strip();
            // Three frames pass with no client config delivered, so the strip has nothing to show
            // yet.
            StandIn.Step(3);
            Assert.False(Shown("FoldOut"));                       // waits for banners
            Assert.Null(GameObject.Find("CrossMarketView"));       // its view stays off (Find skips it)

            LocalMetrics.StartClient();                            // the config hands over two banners
            StandIn.Step(2);
            Assert.NotNull(GameObject.Find("CrossMarketView"));    // on once the banners loaded
            // The folded position is 100 units above the unfolded one (-334 here, -434 once
            // unfolded).
            Assert.Equal(-384f + 50, go.transform.position.y);      // folded, docked at the bottom
            Assert.True(Shown("FoldOut") && Shown("Logo") && Shown("topLeft") && Shown("bot") && Shown("RightButton"));
            Assert.False(Shown("LeftButton"));
            Assert.True(Shown("Banner b1"));
            Assert.False(Shown("Banner b2"));
            Assert.Empty(Views());                                 // nothing viewed while folded

            Transform icon = GameObject.Find("newTV").transform;   // b1's icon, not seen yet: bounces
            // The icon starts at 60, and the check after the wait expects the bounce to have
            // lifted it strictly above that.
            Assert.Equal(50f + 10f, icon.localPosition.y);
            Wait(0.35f);
            Assert.True(icon.localPosition.y > 60f);

            Click(go.transform.position + new Vector3(150, -100, 0));   // the fold area under the banner
            Wait(0.4f);
            Assert.Equal(-384f - 50, go.transform.position.y);      // unfolded
            // The first view is recorded only after unfolding, never during the folded state
            // checked above.
            Assert.Equal(new[] { "b1" }, Views());

            // The check only asks that b2 has come up and been viewed once, not how many cycles
            // ran.
            Wait(7.6f);                                    // cycles on its own
            Assert.True(Shown("Banner b2"));
            Assert.Equal(new[] { "b1", "b2" }, Views());

            Click(GameObject.Find("LeftButton").transform.position);
            Assert.True(Shown("Banner b1"));
            Transform right = GameObject.Find("RightButton").transform;
            Assert.True(right.localScale.x < 0 && right.collider.bounds.center.x < right.position.x);   // mirrored, hit area toward the banner
            Click(right.position);
            Assert.True(Shown("Banner b2"));
            // Every banner brought up by a button records a new view, even when it was seen
            // before, so the list grows to four.
            Assert.Equal(new[] { "b1", "b2", "b1", "b2" }, Views());

            // Folding again must bring the strip back to the docked, folded height.
            Click(GameObject.Find("FoldOut").transform.position);
            Wait(0.4f);
            Assert.Equal(-384f + 50, go.transform.position.y);
        }

        [Fact]
        public void ConfigFromTheBootScene_ReachesTheStripOfALevelLoadedLater()
        {
            StandIn.Reset();
            LocalMetrics.Clear();
            ServeBanners("b1", "b2");
            // These two components stand for the boot scene. The five frames let the config arrive
            // before any strip exists.
            new GameObject("PermanentObject", typeof(PermanentObject), typeof(MetricsManagerScript));
            StandIn.Step(5);
            // The hook builds the strip during LoadLevel and is cleared right after, so no later
            // load builds a second one.
            StandIn.BuildLevel = level => Strip();
            Application.LoadLevel("Menu");
            StandIn.BuildLevel = null;
            // StartClient is not called in this test: the strip made by the load must get the
            // banners through the objects created before it.
            StandIn.Step(2);
            Assert.NotNull(GameObject.Find("CrossMarketView"));    // on once both banners loaded
            Assert.True(Shown("Banner b1"));
            Assert.NotNull(GameObject.Find("Banner b2"));
        }

        [Fact]
        public void Views_SetUpCameraLayersAndMouse_ScreenScaleScalesBanners()
        {
            StandIn.Reset();
            LocalMetrics.Clear();
            ServeBanners("b1");
            StandIn.SetScreen(2048, 1536);
            Camera other = new GameObject("Main Camera").AddComponent<Camera>();
            GameObject root = new GameObject("Panel");
            root.AddComponent<CrossMarketContainer>();
            root.AddComponent<CrossMarketScreenScale>();
            MouseMessageLog messages = root.AddComponent<MouseMessageLog>();
            int clicks = 0;
            CrossMarketButton button = CrossMarketButton.Create(Art(40, 40), "Button", () => clicks++);
            button.transform.parent = root.transform;

            GameObject ortho = new GameObject("Ortho");
            ortho.AddComponent<CrossMarketOrthoView>().root = root;
            Assert.True(ortho.GetComponent<Camera>().orthographic);
            // The screen is 1536 pixels high and orthographicSize is half the view height, so 768
            // makes one world unit one pixel.
            Assert.Equal(768f, ortho.GetComponent<Camera>().orthographicSize);
            ortho.active = false;

            CrossMarketPerspectiveView view = new GameObject("Perspective").AddComponent<CrossMarketPerspectiveView>();
            view.root = root;
            Assert.False(view.camera.orthographic);
            // The perspective view renders only the cross-market layer.
            Assert.Equal(1 << CrossMarketRenderingHelper.Layer, view.camera.cullingMask);

            LocalMetrics.StartClient();
            // After the config arrives, the unrelated camera must render neither the cross-market
            // layer nor its disabled counterpart.
            Assert.Equal(0, other.cullingMask & (1 << CrossMarketRenderingHelper.Layer | 1 << CrossMarketRenderingHelper.LayerDisabled));
            Assert.Equal(CrossMarketRenderingHelper.LayerDisabled, button.gameObject.layer);
            Transform banner = GameObject.Find("Banner b1").transform;
            Assert.Equal(new Vector3(640, 160, 1), banner.localScale);   // 400x100 at 0.8 * 1536 / 768

            // Press at the centre of the 2048x1536 screen, move 6 pixels while held, then release,
            // each in its own frame. This should give exactly one Down, one Drag and one Release.
            StandIn.MousePosition = new Vector3(1024, 768, 0);
            StandIn.PressMouse(0);
            StandIn.Step();
            StandIn.MousePosition = new Vector3(1030, 768, 0);
            StandIn.Step();
            StandIn.ReleaseMouse(0);
            StandIn.Step();
            Assert.Equal(new[] { "Down", "Drag", "Release" }, messages.Got);
            // The 6-pixel drag still counts as a click on the button.
            Assert.Equal(1, clicks);
        }
    }
}
