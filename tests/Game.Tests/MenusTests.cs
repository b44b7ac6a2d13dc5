/*
 * Scene-level tests for menus, the level 1 scenario, level loading, pause, full screen, the
 * loading screen, audio and a few small screens. NewScene resets StandIn, clears the editor flags
 * and empties MessageLog. Each test then builds GameObjects with Make and advances frames with
 * StandIn.Step. Tap turns a top-left pixel point into a mouse press and a release one frame apart.
 * MessageLog records the button messages its GameObject receives into one shared static list, so
 * the order of selects, clicks and unselects across several objects can be checked as a single
 * string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MessageLog : MonoBehaviour
	{
		/// <summary>
		/// Static and shared by every instance, which is why NewScene clears it before each test.
		/// </summary>
		public static List<string> Lines = new List<string>();
		/// <summary>
		/// Unity's SendMessage finds these private methods by name. Each entry is prefixed with the
		/// receiving GameObject's name.
		/// </summary>
		void OnButtonSelected() { Lines.Add(name + " selected"); }
		void OnButtonUnselected() { Lines.Add(name + " unselected"); }
		void OnButtonClicked() { Lines.Add(name + " clicked"); }
		void OnButtonInfo() { Lines.Add(name + " info"); }
		void OnUnselect() { Lines.Add(name + " unselect"); }
	}

	/// <summary>Issue 8: menus, scenario, pause, loading and audio.</summary>
	public class MenusTests
	{
		static void NewScene()
		{
			StandIn.Reset();
			// Clearing it keeps a level builder assigned by an earlier test from being used again.
			StandIn.BuildLevel = null;
			// Turns off all three flags so no test inherits an editor or SVN setting from an
			// earlier one.
			ConfigSwitcher.IsLevelEditor = ConfigSwitcher.IsUnityEditor = ConfigSwitcher.IsLoadFromSVN = false;
			MessageLog.Lines.Clear();
		}

		static GameObject Make(string name, params Type[] components) { return new GameObject(name, components); }
		static T Make<T>(string name, params Type[] components) where T : Component { return Make(name, components).GetComponent<T>(); }

		/// <summary>A press and a release at a screen point (pixels, y down), a frame each.</summary>
		static void Tap(float x, float y)
		{
			// Unity screen y grows upward, so the y-down pixel value is flipped. On a
			// 768-pixel-high screen, Tap(200, 200) presses at (200, 568).
			StandIn.MousePosition = new Vector3(x, Screen.height - y, 0);
			StandIn.PressMouse(0);
			// Press and release land on separate frames, so the code sees a full click rather than
			// both edges in one update.
			StandIn.Step();
			StandIn.ReleaseMouse(0);
			StandIn.Step();
		}

		[Fact]
		public void RadioGroupSelectsOneAndAClickElsewhereUnselects()
		{
			NewScene();
			Make("Camera", typeof(Camera), typeof(AutoAdjustingCamera));
			Make("RayCaster", typeof(RayCasterUpdater));
			// The group box covers the whole screen area just behind the buttons, so a tap that
			// misses both buttons hits the group and its unselector.
			var group = Make("Group", typeof(BoxCollider), typeof(Raycaster), typeof(RadioButtonGroup), typeof(RadioButtonGroupUnselector), typeof(MessageLog));
			// Centred at (512, -384) with a 1024x768 box, the group spans world x 0 to 1024 and y
			// 0 to -768, which matches screen pixels with y negated.
			group.transform.position = new Vector3(512, -384, 1);
			group.GetComponent<BoxCollider>().size = new Vector3(1024, 768, 1);
			var a = Make<Transform>("A", typeof(Raycaster), typeof(RadioButtonGeneric), typeof(MessageLog));
			a.parent = group.transform;
			// A sits at world (200, -200) with a 40x40 scale, so Tap(200, 200) hits it.
			a.position = new Vector3(200, -200, 0);
			a.localScale = new Vector3(40, 40, 1);
			var b = Make<RadioButton>("B", typeof(Raycaster), typeof(RadioButton), typeof(MessageLog));
			b.transform.parent = group.transform;
			// Init gives B its normal and pressed sprite names and places it at (600, 176); the
			// later Tap(664, 200) is meant to land on it.
			b.Init("button_normal", "button_down", new Vector2(600, 176));
			StandIn.Step();

			Tap(200, 200);
			// Waiting 40 frames after the release checks that no info message follows once the
			// button is no longer held.
			StandIn.Step(40);                    // released: no hold info follows
			Tap(664, 200);
			// Tapping A selects it and unselects its sibling B before A's click. Tapping B then
			// unselects A before B's click.
			Assert.Equal("A selected,B unselected,A clicked,A unselected,B clicked", string.Join(",", MessageLog.Lines));

			MessageLog.Lines.Clear();
			Tap(800, 600);
			// Distinct drops repeated lines; only which objects are told to unselect is checked,
			// not how many times.
			Assert.Equal("A unselected,B unselected,Group unselect", string.Join(",", MessageLog.Lines.Distinct()));

			b.SetVisible(false);
			// Picking A makes the group reset its siblings, and B's hidden sprite must survive
			// that reset.
			Tap(200, 200);                       // a hidden button stays hidden when a sibling is picked
			Assert.True(b.NormalButtonSprite.hidden);
		}

		[Fact]
		public void Level1ScenarioLocksTheMenuAndPinsATooltipOnceTheTempleRentIsCollected()
		{
			NewScene();
			StandIn.SetScreen(960, 640);   // 3:2, where the iPhone offsets apply
			Make("PermanentObject", typeof(PermanentObject), typeof(ServiceManager));
			Building temple = null;
			// BuildLevel runs when LoadLevel builds the scene, so these objects are created as
			// part of level 1 rather than before it.
			StandIn.BuildLevel = scene =>
			{
				Make("Camera", typeof(Camera), typeof(AutoAdjustingCamera));
				var ground = Make("Ground", typeof(BoxCollider), typeof(Raycaster), typeof(UnselectBuilding));
				ground.transform.position = new Vector3(480, -320, 1);
				ground.GetComponent<BoxCollider>().size = new Vector3(960, 640, 1);
				temple = Make<Building>("Temple", typeof(BoxCollider), typeof(Raycaster), typeof(Building));
				temple.transform.position = new Vector3(300, -300, 0);
				temple.GetComponent<BoxCollider>().size = new Vector3(100, 100, 1);
				// This building info is what the menu buttons receive when the temple is selected,
				// as the Assert.Same below checks.
				temple.mBuildingInfo = new SmokerBuildingInfo();
				var icon = Make("RentIcon", typeof(BoxCollider), typeof(Raycaster), typeof(BuildingIconClicked));
				icon.transform.parent = temple.transform;
				icon.transform.position = new Vector3(300, -220, 0);
				icon.GetComponent<BoxCollider>().size = new Vector3(32, 32, 1);
				var menu = Make("BottomMenuGUI", typeof(BottomMenuGUI));
				Make("TutorialAnimation", typeof(TutorialAnimation));
				// Two items: the level 1 scenario leaves item 1 usable and locks item 2.
				foreach (int uid in new[] { 1, 2 })
				{
					var button = Make<Button>("Item" + uid, typeof(Button));
					button.transform.parent = menu.transform;
					button.UID = uid;
					// x is 50 per uid at y 500. Adding the 20-pixel iPhone offset puts item 1 at
					// (50, 520) once the menu opens.
					button.ScreenPosition = new Vector2(uid * 50, 500);
					button.mHasTextPopup = true;
					button.mTooltipTitleID = "tip.title" + uid;
					button.gameObject.AddComponent<PlatformPosition>().iPhoneOffset = new Vector3(0, 20, 0);
					button.gameObject.AddComponent<InGameButtonBase>();
				}
				Make("Only4_3", typeof(iOSPlatformSpecific));
				var only3_2 = new GameObject("Only3_2");
				only3_2.SetActive(false);   // Awake waits for the ratio
				only3_2.AddComponent<iOSPlatformSpecific>().platformRatio = PlatformConfig.PlatformRatio.Ratio3_2;
				only3_2.SetActive(true);
				Make("TopBar", typeof(iPhoneiPodDock));
			};
			LoadLevelHelper.LoadLevel(1);
			StandIn.Step();
			var bottomMenu = GameObject.Find("BottomMenuGUI").GetComponent<BottomMenuGUI>();
			// The scenario locks item 2 from the start and leaves item 1 open.
			Assert.True(bottomMenu.IsMenuItemLocked(2));
			Assert.False(bottomMenu.IsMenuItemLocked(1));
			Assert.Null(GameObject.Find("Item1"));                  // the menu is closed
			// On 3:2, the object without a ratio is destroyed. The 3:2 object is kept, and only
			// its iOSPlatformSpecific component is removed.
			Assert.Null(GameObject.Find("Only4_3"));
			Assert.Null(GameObject.Find("Only3_2").GetComponent<iOSPlatformSpecific>());
			// The dock moves the top bar down 32 units on this screen.
			Assert.Equal(new Vector3(0, -32, 0), GameObject.Find("TopBar").transform.position);

			Tap(300, 300);                                           // the temple opens its menu
			Assert.True(temple.mSelected);
			var item1 = GameObject.Find("Item1").GetComponent<Button>();
			// Selecting the temple hands its building info to the menu button.
			Assert.Same(temple.mBuildingInfo, item1.GetComponent<InGameButtonBase>().mBuildingInfo);
			Assert.Equal(new Vector2(50, 520), item1.ScreenPosition);
			Assert.True(item1.ButtonIsEnabled);
			Assert.False(GameObject.Find("Item2").GetComponent<Button>().ButtonIsEnabled);
			// Closing and reopening creates the items again. The following steps check that the
			// scenario still reaches the new buttons.
			bottomMenu.CloseMenu();                                  // closed and opened again, its buttons still hear the scenario
			Tap(300, 300);

			Building.BankingFunctionnality bank;
			// Gets the temple's banking functionality through the out parameter, so gold can be
			// added directly.
			Building.BaseFunctionnality.GetThisFunctionnality(temple.BuildingFunctionnality, out bank);
			int food = ResourceManager.Instance().Food;
			bank.AddGoldToSmoker(30);
			// Adding 30 gold and tapping the rent icon at (300, 220) moves those 30 into Food.
			Tap(300, 220);                                           // the rent icon
			Assert.Equal(food + 30, ResourceManager.Instance().Food);
			// Collecting the rent pins item 1's tooltip as a GUI box and moves the tutorial arrow
			// to x 35.
			Assert.Contains(StandIn.GuiTranscript, l => l.StartsWith("Box: ") && l.Contains("tip.title1"));
			Assert.Equal(35f, GameObject.Find("TutorialAnimation").transform.position.x);

			bank.AddGoldToSmoker(10);
			Tap(300, 220);                                           // the next action
			// After the next collection, the scenario removes the tooltip, gives up control of the
			// menu and unlocks item 2.
			Assert.DoesNotContain(StandIn.GuiTranscript, l => l.Contains("tip.title"));
			Assert.False(bottomMenu.IsMenuControlled());
			Assert.True(GameObject.Find("Item2").GetComponent<Button>().ButtonIsEnabled);

			// The tap hits the Ground collider, whose UnselectBuilding clears the selection and
			// closes the menu.
			Tap(700, 300);                                           // empty ground closes the menu
			Assert.False(temple.mSelected);
			Assert.Null(GameObject.Find("Item1"));
		}

		[Fact]
		public void LevelButtonLoadsItsLevelAndTheServicesStartAgain()
		{
			NewScene();
			var permanent = Make("PermanentObject", typeof(PermanentObject), typeof(ServiceManager), typeof(RayCasterUpdater));
			Make("Camera", typeof(Camera), typeof(AutoAdjustingCamera));
			// Makes a button for level 3 with a child text mesh showing the number.
			LoadLevelButton.CreateLoadLevelButton(3);
			StandIn.Step();
			Assert.Equal("3", GameObject.Find("LoadLevelButton3Text").GetComponent<TextMesh>().text);
			PauseManager before = PauseManager.Instance();

			Tap(32, 32);
			Assert.Equal("Game", Application.loadedLevelName);
			Assert.Equal(3, LoadLevelHelper.ParamObject.mLevelToLoad);
			Assert.Null(GameObject.Find("LoadLevelButton3"));
			// A different PauseManager instance after the load shows it was created again with the
			// new level.
			Assert.NotSame(before, PauseManager.Instance());

			Make("ResourceGUI", typeof(ResourceGUI));
			// OnConfigLoaded is called by hand to start the services in the loaded scene, after
			// which ResourceGUI draws the food label.
			permanent.GetComponent<ServiceManager>().OnConfigLoaded();
			StandIn.Step();
			Assert.Contains("Label: Food: " + ResourceManager.Instance().Food, StandIn.GuiTranscript);
		}

		[Fact]
		public void PauseStopsTimeSoundAndTutorialAndResumeUndoesIt()
		{
			NewScene();
			Make("PermanentObject", typeof(PermanentObject));
			AudioManager.PlayBGM("theme");
			var bgm = GameObject.Find("AudioManager").GetComponent<AudioSource>();
			var sound = Make<AudioSource>("Waterfall", typeof(AudioSource), typeof(AudioPause));
			// 441000 samples at 44100 Hz is a 10-second clip, long enough to still be playing when
			// the pause comes.
			sound.clip = AudioClip.Create("water", 441000, 1, 44100, false, false);
			sound.Play();
			var arrow = Make<Transform>("TutorialAnimation", typeof(TutorialAnimation));
			arrow.GetComponent<TutorialAnimation>().DisplayTutorialAnimation(new Vector2(100, 100), TutorialAnimationType.arrow_down);
			// Five frames let the arrow move before the pause.
			StandIn.Step(5);

			PauseManager.Instance().ActivatePause();
			// The arrow's position at pause time; it must not change while time is stopped.
			Vector3 frozen = arrow.position;
			StandIn.Step(5);
			Assert.Equal(0f, Time.timeScale);
			Assert.False(bgm.isPlaying || sound.isPlaying);
			Assert.Equal(frozen, arrow.position);
			Assert.Contains("Button: Resume", StandIn.GuiTranscript);

			// Queues a click on the GUI button labelled Resume, which the pause screen draws.
			StandIn.QueueClick("Resume");
			StandIn.Step(5);
			// Resuming restores ConfigSwitcher.TimeScale, which need not be 1.
			Assert.Equal(ConfigSwitcher.TimeScale, Time.timeScale);
			Assert.True(bgm.isPlaying && sound.isPlaying);
			Assert.NotEqual(frozen, arrow.position);
			// The pause object is gone after resuming.
			Assert.Null(GameObject.Find("PauseManager"));
		}

		[Fact]
		public void FullScreenChoiceIsAppliedAndGuiScalesTheLayout()
		{
			NewScene();
			SaveGameGlobals.Instance.Fullscreen = false;
			Make("FullScreen", typeof(FullScreenHandler));
			StandIn.Step();
			// On a windowed start the screen is 1024 pixels wide.
			Assert.Equal(1024, Screen.width);

			Screen.fullScreen = true;
			StandIn.Step(2);                     // applied at the end of the first frame
			Assert.True(SaveGameGlobals.Instance.Fullscreen);
			Assert.Equal(1920, Screen.width);
			// At 1920 wide, the GUI matrix scales by 1.40625 and shifts x by 240. 1.40625 × 1024 =
			// 1440, and (1920 − 1440) / 2 = 240, so the 1024-wide layout is centred.
			Assert.Equal(1.40625f, FullScreenHandler.GuiMatrix.m00, 4);
			Assert.Equal(240f, FullScreenHandler.GuiMatrix.m03, 3);

			NewScene();                          // a windowed start keeps the saved full screen choice
			Make("FullScreen", typeof(FullScreenHandler));
			StandIn.Step(2);
			// The true saved in the first half is applied to the new handler's screen even though
			// it starts windowed.
			Assert.True(Screen.fullScreen && SaveGameGlobals.Instance.Fullscreen);
		}

		[Fact]
		public void LoadingScreenMutesUntilTimerAndAdditiveLoadAreDone()
		{
			NewScene();
			var built = new List<string>();
			StandIn.BuildLevel = scene => built.Add(scene);
			Make("PermanentObject", typeof(PermanentObject));
			var screen = Make<Transform>("LoadingScreen", typeof(LoadingScreen), typeof(LevelLoaderTween));
			Make<Transform>("Timer", typeof(LoadingScreenWaitableObject), typeof(LoadingTimer)).parent = screen;
			var additive = Make<AdditiveLoader>("Additive", typeof(LoadingScreenWaitableObject), typeof(AdditiveLoader));
			additive.transform.parent = screen;
			var tracker = Make<GUIText>("Tracker", typeof(GUIText), typeof(ProgressTracker));
			Make("Hack", typeof(AnimationEnablerHack));
			// Starting the additive load makes StandIn.BuildLevel record the scene name.
			additive.LoadAsyncAdditiveLevel("Level3Textures");
			// After 60 frames the wait is not over: audio is muted, the hack object is gone and
			// the tracker is still short of 100.
			StandIn.Step(60);

			Assert.Equal(0f, AudioManager.VolumeMultiplier);
			Assert.Equal(new[] { "Level3Textures" }, built);
			Assert.Null(GameObject.Find("Hack"));
			// The tracker text ends with a number, possibly followed by a separate '%' token. The
			// last non-empty token other than '%' is parsed and must fall between 60 and 99.9.
			Assert.InRange(float.Parse(tracker.text.Split(' ').Last(s => s.Length > 0 && s != "%")), 60f, 99.9f);
			Assert.Equal(Color.yellow, tracker.material.color);

			// 100 more frames let the timer and the load finish, so the screen is removed and the
			// volume goes back to 1.
			StandIn.Step(100);
			Assert.Null(GameObject.Find("LoadingScreen"));
			Assert.Equal(1f, AudioManager.VolumeMultiplier);

			// The iPhone platform is set only around the creation of the splash component. The
			// check is that this created the BackgroundSplashScreenLORVOZA object with its
			// manager.
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", "IPhonePlayer");
			Make("Splash", typeof(BackgroundSplashScreenBFGiOSLoader));
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
			Assert.NotNull(GameObject.Find("BackgroundSplashScreenLORVOZA").GetComponent<LORVOZAManager>());
		}

		[Fact]
		public void LoadingTimerReportsWaitingProgressOutOfHundred()
		{
			NewScene();
			var waitable = Make<LoadingScreenWaitableObject>("Timer", typeof(LoadingScreenWaitableObject), typeof(LoadingTimer));
			StandIn.Step(76);   // 1.25 s of the 2.5 s
			// Progress is out of 100, so halfway through the timer it reads about 50.
			Assert.InRange(waitable.GetProgress(), 49f, 51f);
			Assert.False(waitable.IsDoneLoading());
		}

		[Fact]
		public void FadersAndSoundTriggersDriveAudio()
		{
			NewScene();
			Make("PermanentObject", typeof(PermanentObject));
			Make<BGM_SoundTrigger>("Music", typeof(BGM_SoundTrigger)).SoundName = "forest";
			var fading = Make<AudioSource>("Fading", typeof(AudioSource), typeof(AudioSourceFader));
			// At 30 frames the volume is about halfway, which fits a one-second fade from 1 to 0
			// at roughly 60 frames a second.
			fading.GetComponent<AudioSourceFader>().InitFade(1f, 0f, 1f, true);
			// 11025 samples at 44100 Hz is a quarter-second clip, so AudioSelfDestruct has removed
			// the object by frame 30.
			Make<AudioSource>("Shot", typeof(AudioSource), typeof(AudioSelfDestruct)).clip = AudioClip.Create("shot", 11025, 1, 44100, false, false);
			var voice = Make<AudioSource>("Voices", typeof(AudioSource), typeof(AudioSourceFadeOutAndDestroy));
			// A 0.25-second fade. Afterwards only the AudioSource is removed; the Voices object
			// stays.
			voice.GetComponent<AudioSourceFadeOutAndDestroy>().Fade(voice, 0.25f);
			StandIn.Step(30);

			var bgm = GameObject.Find("AudioManager").GetComponent<AudioSource>();
			Assert.True(bgm.isPlaying && bgm.clip.name == "forest");
			Assert.InRange(fading.volume, 0.45f, 0.55f);
			Assert.Null(GameObject.Find("Shot"));
			Assert.Null(GameObject.Find("Voices").GetComponent<AudioSource>());

			StandIn.Step(35);
			Assert.Null(GameObject.Find("Fading"));
			// A trigger with no SoundName stops the music.
			Make("Silence", typeof(BGM_SoundTrigger));
			StandIn.Step();
			Assert.False(bgm.isPlaying);
		}

		[Fact]
		public void SurveyQuitsAndNoNetworkWarningKeepsItsText()
		{
			NewScene();
			// Sends the raycast-hit message directly instead of tapping; the survey then asks the
			// application to quit.
			Make("Survey", typeof(BoxCollider), typeof(SurveyClick)).SendMessage("OnHitByRayCast", 1);
			Assert.True(StandIn.QuitRequested);

			var warning = Make<GUIText>("Warning", typeof(GUIText), typeof(NoNetworkWarning), typeof(InaccessibleMenuScript));
			warning.text = "online";
			StandIn.Step();
			// Without the no-network argument, the warning leaves its text as it was.
			Assert.False(CommandLineArguments.isNoNetwork());
			Assert.Equal("online", warning.text);
		}
	}
}
