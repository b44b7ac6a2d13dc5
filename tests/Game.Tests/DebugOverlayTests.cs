/*
 * Checks the debug overlay through StandIn's GUI transcript, the text lines of the controls drawn
 * in a frame. Boot keeps crash uploads on the local machine, resets the engine and player prefs,
 * then creates DebugGUI. Frame steps one frame and returns that frame's lines; QueueClick presses
 * a control by its caption in the next frame. The tests cover the menu and its saved toggles, the
 * overlay contents, a crash upload to a local server and the log file under the save path.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 11: the debug overlay, its elements, crash upload and the file log.</summary>
    public class DebugOverlayTests
    {
        static string[] Frame()
        {
            // ToArray copies the lines, so the result stays as it was after later frames.
            StandIn.Step();
            return StandIn.GuiTranscript.ToArray();
        }

        static void Boot()
        {
            // No crash report leaves this machine.
            Environment.SetEnvironmentVariable("CRASH_UPLOAD_URL", Environment.GetEnvironmentVariable("CRASH_UPLOAD_URL") ?? "http://127.0.0.1:9/crashlog.php");
            StandIn.Reset();
            // Cleared before DebugGUI.Create, so toggles saved by an earlier test can't show up
            // here.
            StandIn.ClearPlayerPrefs();
            DebugGUI.Create();
        }

        [Fact]
        public void MenuButtonOpensTheListAndTogglesAreKeptAcrossARestart()
        {
            Boot();
            Assert.DoesNotContain("Box: TextureGUI", Frame());
            // The queued click acts in the next frame, which is why the list is read from that
            // frame's lines.
            StandIn.QueueClick("'TT");
            string[] menu = Frame();
            Assert.Contains("Box: TextureGUI", menu);
            // TextureGUI (order 25) is listed first and starts with Update off.
            Assert.Equal("Toggle: [ ] Update", menu.First(l => l.EndsWith("Update")));

            StandIn.QueueClick("Update");
            Assert.Equal("Toggle: [x] Update", Frame().First(l => l.EndsWith("Update")));

            // Reset without clearing prefs, then reloading them, stands for a restart that keeps
            // what was saved. The toggle must come back ticked.
            StandIn.Reset();
            StandIn.ReloadPlayerPrefs();
            DebugGUI.Create();
            Frame();
            StandIn.QueueClick("'TT");
            Assert.Equal("Toggle: [x] Update", Frame().First(l => l.EndsWith("Update")));
        }

        [Fact]
        public void OverlaysShowFpsLogTexturesAndTheCrashMark()
        {
            Boot();
            GameObject quad = new GameObject("Quad", typeof(MeshRenderer));
            Material shared = quad.renderer.sharedMaterial = new Material { mainTexture = new Texture2D(64, 32, TextureFormat.RGBA32, false) };
            Frame();
            StandIn.QueueClick("'TT");
            StandIn.QueueClick("Update");
            // Shown in the menu: TextureGUI, MemoryGUI, CrashUploaderGUI and LoggerGUI, in their order.
            for (int i = 0; i < 4; i++)
                StandIn.QueueClick("Show in menu");
            Debug.Log("first line");
            string[] frame = Frame();
            // The assertions read only the last of these 41 frames.
            for (int i = 0; i < 40; i++)
                frame = Frame();

            Assert.Contains("Box: 60.00 FPS", frame);
            Assert.Contains(frame, l => l.StartsWith("TextArea: ") && l.Contains("Log: first line"));
            // 8192 is the RGBA32 texture's size in bytes: 64 x 32 pixels x 4 bytes.
            Assert.Contains(frame, l => l.StartsWith("Box: ") && l.Contains("8192"));
            Assert.Contains(frame, l => l.StartsWith("Box: Total: "));
            Assert.DoesNotContain("Button: Reset", frame);
            Assert.Same(shared, quad.renderer.sharedMaterial);     // read, not copied

            StandIn.QueueClick("Clear");
            Frame();
            // The transcript checked is that of the second frame after Clear.
            Assert.DoesNotContain(Frame(), l => l.Contains("first line"));

            Debug.LogError("broken");
            // A logged error adds the Reset button, which was absent before.
            Assert.Contains("Button: Reset", Frame());
        }

        [Fact]
        public void AnErrorUploadsTheLogTheSceneAndAScreenshot()
        {
            using (CrashLogServer server = new CrashLogServer(18762))
            {
                // Set before Boot, so Boot keeps this URL instead of its fallback. The finally
                // block removes it, so later Boots fall back again.
                Environment.SetEnvironmentVariable("CRASH_UPLOAD_URL", server.Url);
                try
                {
                    Boot();
                    new GameObject("Witness");
                    Frame();
                    Debug.LogError("it broke");
                    Frame();
                    Frame();
                }
                finally
                {
                    Environment.SetEnvironmentVariable("CRASH_UPLOAD_URL", null);
                }
                // Single throws unless exactly one report arrived.
                var report = server.Reports.Single();
                Assert.Contains("Error: it broke", Encoding.UTF8.GetString(report["log"]));
                Assert.Contains(";Witness;", Encoding.UTF8.GetString(report["gameobjects"]));
                // These four bytes begin every PNG file's signature.
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, report["screenshot"].Take(4));
            }
        }

        [Fact]
        public void EveryLogLineGoesToTheLogFileUnderTheSavePath()
        {
            StandIn.Reset();
            // No Boot here: only OnScreenLog is created, and one frame runs before the warning is
            // logged.
            new GameObject("OnScreenLog", typeof(OnScreenLog));
            StandIn.Step();
            Debug.LogWarning("low on stones");
            string text = File.ReadAllText(SaveGames.GameSavePath + "/output_log.txt");
            // The file holds a system-info line as well as the logged line.
            Assert.Contains("processorCount: " + SystemInfo.processorCount, text);
            Assert.Contains("Warning: low on stones", text);
        }
    }
}
