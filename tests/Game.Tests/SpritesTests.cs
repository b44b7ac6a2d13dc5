using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SpritesTests
	{
		static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
		{
			Assert.True((expected - actual).magnitude <= tolerance, "expected " + expected + ", got " + actual);
		}

		static SpriteManager Manager(string name)
		{
			return GameObject.Find(name).GetComponent<SpriteManager>();
		}

		/// <summary>
		/// Concatenates frame indices until GetNextFrame returns false, so "012" stays unambiguous
		/// only while indices are single digits.
		/// </summary>
		static string Run(UVAnimation anim)
		{
			string shown = "";
			Spriteoid frame;
			while (anim.GetNextFrame(out frame))
				shown += frame.index;
			return shown;
		}

		[Fact]
		public void SpriteDataIsScaledForItsManagerAndFramesStepEachWay()
		{
			StandIn.Reset();
			var settings = new Dictionary<string, string> {
				{ "NAME", "Scaled" }, { "MATERIAL", "Materials/G3Scaled" }, { "RENDER_QUEUE", "-1" }, { "NO_BATCHING", "0" },
				{ "USE_DRAWLAYER_AS_ZORDER", "0" }, { "AFFECTED_BY_ECLIPSE", "0" }, { "WINDOWED_FILTERING", "POINT" }, { "FULLSCREEN_FILTERING", "BILINEAR" } };
			var frames = new List<Spriteoid>();
			for (int i = 0; i < 3; i++)
				frames.Add(new Spriteoid(new Dictionary<string, ValueNode> {
					{ "INDEX", new IntNode(i) }, { "X", new IntNode(32 + 20 * i) }, { "Y", new IntNode(16) }, { "W", new IntNode(20) }, { "H", new IntNode(10) },
					{ "OFFSETX", new IntNode(2) }, { "OFFSETY", new IntNode(3) }, { "DURATION", new IntNode(50) },
					{ "LOGICALW", new IntNode(40) }, { "LOGICALH", new IntNode(20) } }));
			var anim = new AnimationInfo(new Dictionary<string, string> { { "NAME", "walk" } }, frames);
			var managerInfo = new SpriteManagerInfo(settings);
			managerInfo.Add(new SpriteInfo(new Dictionary<string, string> { { "NAME", "walker" } }, new[] { anim }, managerInfo));
			// Scale is set before ManagerInstance is read. The checks below expect logical size
			// and offset doubled (40x20 to 80x40, 2,3 to 4,6) but atlas UVs unscaled.
			managerInfo.Scale = 2;
			Texture2D atlas = new Texture2D(256, 128);
			// The UVs below are divided by this 256x128 atlas: corner 32/256 and 1 - 16/128, with
			// Y flipped from the top.
			AssetLoader.Load<Material>("Materials/G3Scaled").mainTexture = atlas;

			SpriteManager manager = managerInfo.ManagerInstance;

			Near(new Vector2(80, 40), frames[0].logicalSize);
			Near(new Vector2(4, 6), frames[0].offset);
			Near(new Vector2(32f / 256, 1f - 16f / 128), frames[0].corner);
			Near(new Vector2(20f / 256, 10f / 128), frames[0].size);
			// Point matches WINDOWED_FILTERING, not FULLSCREEN_FILTERING.
			Assert.Equal(FilterMode.Point, atlas.filterMode);

			var uv = new UVAnimation(null, anim);
			Assert.Equal("012", Run(uv));
			uv.Reset();
			uv.PlayInReverse();
			Assert.Equal("210", Run(uv));
			uv.Reset();
			uv.loopReverse = true;
			// With loopReverse the run turns at the last frame, so frame 2 appears three times
			// before counting back to 0.
			Assert.Equal("0122210", Run(uv));
		}

		[Fact]
		public void SpritesMoveHideChangeLayerAnimateAndFollowTheirClient()
		{
			StandIn.Reset();
			Sprite button = SpriteSet.InstanciateSprite("button_normal");
			button.SetPosition(new Vector2(100, 40));
			button.SetZ(-5);
			SpriteManager gui = Manager("GUISprites");
			// Screen Y is negated. A 128x48 quad placed at 100,40 spans to 228,-88, and its centre
			// is 100+64, 40+24.
			Near(new Vector3(100, -40, -5), gui.vertices[0]);
			Near(new Vector3(228, -88, -5), gui.vertices[2]);
			Near(new Vector2(164, 64), button.GetCenterPosition());

			SpriteSet.InstanciateSprite("filter_pause");
			// Index 0 at position 0 means the button's quad is still drawn first.
			Assert.Equal(0, gui.triangles[0]);
			button.SetDrawLayer(Z_LAYER.CURSOR);
			// After moving to the cursor layer, the button's vertex 0 sits at triangle slot 6, so
			// its quad is drawn second.
			Assert.Equal(0, gui.triangles[6]);

			button.hidden = true;
			// A hidden sprite has its vertices collapsed to zero.
			Near(Vector3.zero, gui.vertices[0]);
			button.hidden = false;

			SpriteUpdater updater = new GameObject("SpriteUpdater").AddComponent<SpriteUpdater>();
			updater.AddSprite(button);
			button.client.transform.position = new Vector3(10, -20, -5);
			// The updater copies the client's transform into the vertices only on a step.
			StandIn.Step();
			Near(new Vector3(10, -20, -5), gui.vertices[0]);

			Sprite glow = SpriteSet.InstanciateAnimatedSprite("construction_complete");
			int ends = 0;
			glow.SetAnimCompleteDelegate(() => ends++);
			StandIn.Step(100);
			Assert.True(ends >= 2, "looped " + ends);
			// Passing false as the second argument makes the delegate fire exactly once over the
			// same 100 steps.
			glow.PlayAnim("_default", false);
			ends = 0;
			StandIn.Step(100);
			Assert.Equal(1, ends);
		}

		[Fact]
		public void BuildingAnimationLoopsOrPlaysIntroLoopOutroAtRandomDelays()
		{
			StandIn.Reset();
			Sprite hut = SpriteSet.InstanciateSprite("building_hut");
			hut.SetPosition(new Vector2(200, 300));
			hut.SetZ(-100);
			SpriteManager game = Manager("GameSprites");
			BuildingAnimation anim = new GameObject("HutAnim").AddComponent<BuildingAnimation>();

			anim.SetAnimationInfo(new BuildingInfo { AnimLoop = true, AnimFront = true }, hut);
			StandIn.Step();
			// Twelve indices mean two quads, the hut plus the animation sprite. AnimFront puts the
			// second quad at -101, one unit in front of the hut.
			Assert.Equal(12, game.triangles.Length);
			Assert.Equal(-101f, game.vertices[4].z);

			anim.ResetAnimation();
			anim.SetAnimationInfo(new BuildingInfo { AnimRandom = true, AnimRandomMinDelay = 0.2f, AnimRandomMaxDelay = 0.2f, AnimRandomLoopRepetition = 2 }, hut);
			// Six indices mean only the hut remains after the reset.
			Assert.Equal(6, game.triangles.Length);
			string counts = "";
			// Records only changes between "no animation quad" and "animation quad", so the trace
			// reads as runs.
			for (int i = 0; i < 200; i++)
			{
				StandIn.Step();
				char c = game.triangles.Length == 12 ? 'A' : '-';
				if (counts.Length == 0 || counts[counts.Length - 1] != c)
					counts += c;
			}
			Assert.StartsWith("-A-A", counts);

			anim.ResetAnimation();
			anim.SetAnimationInfo(new BuildingInfo { AnimLoop = true }, hut);
			anim.SetAnimationInfo(new BuildingInfo(), hut);       // no animation now: the loop's sprite goes for good
			Sprite well = SpriteSet.InstanciateSprite("building_hut");   // takes the freed sprite's place
			well.SetPosition(new Vector2(0, 0));
			StandIn.Step();
			Assert.Equal(0f, game.vertices[4].x);                  // the well stays where it was put
		}

		[Fact]
		public void EyesFollowTheCursorAndTheMetaGoalIconFliesItsPath()
		{
			StandIn.Reset();
			Camera cam = new GameObject("Camera").AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 384;
			cam.transform.position = new Vector3(512, -384, -10);
			var eyes = new EyeMovingCharacter();
			eyes.Init("eye_right", "eye_left", "eye_background", new Vector2(100, 100), new Vector2(80, 100), new Vector2(70, 90), -10);
			StandIn.MousePosition = new Vector3(1000, 668, 0);
			eyes.Update();
			SpriteManager game = Manager("GameSprites");
			Near(new Vector3(99, -96, -9), game.vertices[0]);

			new GameObject("FairyDust", typeof(ParticleEmitter));
			MetaGoalAnimation goal = new GameObject("MetaGoal").AddComponent<MetaGoalAnimation>();
			StandIn.Step();
			goal.StartAnimation();
			StandIn.Step(500);
			Near(new Vector3(-17, -1, -750), game.vertices[12], 3f);

			Material mat = new Material();
			Texture2D tex = new Texture2D(2, 2);
			tex.SetPixels(new[] { Color.gray, Color.gray, Color.gray, Color.gray });
			mat.mainTexture = tex;
			// A uniform 2x2 texture becomes a diagonal white/black checker.
			TextureModifier.ApplyCheckerPattern(mat, TextureModifier.Pattern.Checker, false);
			Color[] pixels = ((Texture2D)mat.mainTexture).GetPixels();
			Assert.Equal(new[] { Color.white, Color.black, Color.black, Color.white }, pixels);
		}

		[Fact]
		public void UnityTweenPlaysItsKeysWithEasingAndDelays()
		{
			StandIn.Reset();
			GameObject go = new GameObject("Tweened", typeof(MeshRenderer));
			UnityTween tween = go.AddComponent<UnityTween>();
			tween.positions = new[] { new TweenPositionObject { tweenValue = new Vector3(10, 0, 0), delay = 0.5f, totalTime = 1f, ease = Ease.Linear } };
			tween.scales = new[] { new TweenScaleObject { tweenValue = new Vector3(2, 2, 2), totalTime = 0.5f, ease = Ease.EaseOutBounce } };
			tween.rotations = new[] { new TweenRotationObject { tweenValue = new Vector3(0, 0, 90), totalTime = 1f, ease = Ease.EaseInCubic } };
			tween.alphas = new[] { new TweenAlphaObject { tweenValue = 0.25f, delay = 1.2f } };

			// The expected values fit about 1/60 s per step. After roughly 1 s the linear move is
			// halfway, 0.5 s of delay plus 0.5 of 1 s. The 0.5 s scale has finished, and the alpha
			// delay of 1.2 s has not yet been reached.
			StandIn.Step(61);
			Near(new Vector3(5, 0, 0), go.transform.localPosition, 0.2f);
			Near(new Vector3(2, 2, 2), go.transform.localScale);
			Assert.Equal(1f, go.renderer.material.color.a);

			StandIn.Step(60);
			Near(new Vector3(10, 0, 0), go.transform.localPosition);
			Assert.Equal(90f, go.transform.localRotation.eulerAngles.z, 2);
			Assert.Equal(0.25f, go.renderer.material.color.a);
		}

		class Finished : CinematicLoader.ICinematicOnAnimationFinished
		{
			public int Index = -1;
			public void OnAnimationFinished(int cinematicIndex) { Index = cinematicIndex; }
		}

		[Fact]
		public void CinematicKeysAreLoadedAndCutsceneEventsReachTheLoader()
		{
			StandIn.Reset();
			foreach (string name in new[] { "12_hapou_gene", "12_hapou_gene2", "12_hapou_gene3" })
				new GameObject(name, typeof(MeshRenderer));
			new GameObject("Elements").AddComponent<CinematicElementsLoader>();
			StandIn.Step(2);
			GameObject gene = GameObject.Find("12_hapou_gene");
			Near(new Vector3(1, 1, -1), gene.transform.localPosition);
			Assert.Equal(0.5f, gene.renderer.material.color.a);

			string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "Cinematics");
			Directory.CreateDirectory(dir);
			// AssetToLoad omits both the Resources folder and the file extension.
			File.WriteAllText(Path.Combine(dir, "G3Cutscene.prefab"), "MeshRenderer\n");
			CinematicParamsObject param = CinematicParamsObject.GetOrCreate();
			param.AssetToLoad = "Cinematics/G3Cutscene";
			param.cinematicIndex = 4;
			var finished = new Finished();
			param.onAnimationFinished = finished;
			new GameObject("Cinematic").AddComponent<CinematicLoader>();
			StandIn.Step();

			var receiver = (CutsceneEventReceiver)UnityEngine.Object.FindObjectsOfType(typeof(CutsceneEventReceiver))[0];
			// The name is padded with spaces, and the object is still found and hidden.
			receiver.HideObject(" 12_hapou_gene2 ");
			Assert.False(GameObject.Find("12_hapou_gene2").renderer.enabled);
			receiver.FadeOut(0.5f);
			receiver.CutsceneEvent("Hello");
			StandIn.Step();
			Assert.Contains("DrawTexture: [fade]", StandIn.GuiTranscript);
			Assert.Contains("Label: Hello", StandIn.GuiTranscript);
			receiver.CinematicEndEvent();
			// The index stored in the params reaches the callback unchanged.
			Assert.Equal(4, finished.Index);
		}

		[Fact]
		public void FairyDustFollowsTheSplineAndStartAndEndCallbacksFire()
		{
			StandIn.Reset();
			var trail = new TrailEffect();
			bool ended = false;
			trail.endTrailDelegate = t => ended = true;
			trail.Init(1f, -5f, new Vector2(0, 0), new Vector2(300, 100), TrailEffect.Type.Default);
			var spline = (SplineController)UnityEngine.Object.FindObjectsOfType(typeof(SplineController))[0];
			ParticleEmitter dust = spline.GetComponent<ParticleEmitter>();
			// Forced off so that the check after 30 steps shows the trail switched it on.
			dust.emit = false;
			GameObject path = spline.SplineRoot;

			StandIn.Step(30);
			Assert.True(dust.emit);
			Assert.InRange(spline.transform.position.x, 50f, 250f);
			Assert.False(ended);

			StandIn.Step(40);
			Assert.True(ended);
			Assert.False(dust.emit);
			// The end point has Y negated, and Z is the -5 given to Init.
			Near(new Vector3(300, -110, -5), spline.transform.position);
			Assert.True(path == null);                 // the spline's nodes go with its end
		}

		[Fact]
		public void CrossFadeGoesFromOneCameraToTheOtherAndRotatorsTurn()
		{
			StandIn.Reset();
			Camera cam1 = new GameObject("Cam1").AddComponent<Camera>();
			Camera cam2 = new GameObject("Cam2").AddComponent<Camera>();
			AudioListener listener = cam2.gameObject.AddComponent<AudioListener>();
			CrossFadePro fade = new GameObject("Fade").AddComponent<CrossFadePro>();
			fade.camera1 = cam1;
			fade.camera2 = cam2;
			fade.fadeTime = 0.5f;
			ObjectRotator rotator = new GameObject("Rotator").AddComponent<ObjectRotator>();
			rotator.zAxis = 90;
			LoadingRotator spinner = new GameObject("Spinner").AddComponent<LoadingRotator>();
			StandIn.Step();

			fade.DoCrossFade();
			// The listener stays off for the whole fade and is back on once cam2 takes over.
			Assert.False(listener.enabled);
			StandIn.Step(15);
			var quad = (MeshRenderer)UnityEngine.Object.FindObjectsOfType(typeof(MeshRenderer))[0];
			// Partway through the 0.5 s fade, the overlay quad is semi-transparent.
			Assert.InRange(quad.material.color.a, 0.2f, 0.8f);

			StandIn.Step(44);
			Assert.False(cam1.gameObject.active);
			Assert.True(cam2.gameObject.active);
			Assert.True(listener.enabled);
			Assert.Equal(90f, rotator.transform.localRotation.eulerAngles.z, 0);
			int turned = (int)Math.Round(spinner.transform.localRotation.eulerAngles.z);
			// The spinner turns only in whole 45-degree steps.
			Assert.True(turned % 45 == 0 && turned > 0, "spinner at " + turned);
		}
	}
}
