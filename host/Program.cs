// The start: does the engine's part and no more. It creates the game's boot scene in code (there are
// no scene files), runs the frame loop for the number of frames given, and prints the log (the engine
// stand-in writes it to standard output as it comes) and the last frame's GUI transcript.
using System;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 60;

		// The object kept across levels, with the log hook that the debug overlays use and the metrics client.
		LogManager log = LogManager.Instance;
		GameObject permanent = new GameObject("PermanentObject", typeof(PermanentObject), typeof(ServiceManager), typeof(OnScreenLog), typeof(MetricsManagerScript));
		DebugGUI.Create();

		// The named objects that the game's components look up as they start.
		new GameObject("Main Camera", typeof(Camera), typeof(AutoAdjustingCamera));
		new GameObject("ResourceGUI", typeof(ResourceGUI));
		new GameObject("SpriteUpdater", typeof(SpriteUpdater));
		new GameObject("BottomMenuGUI", typeof(BottomMenuGUI));
		new GameObject("TutorialAnimation", typeof(TutorialAnimation));
		LocalizationManager.Init();
		permanent.SendMessage("OnConfigLoaded");

		for (int i = 0; i < frames && !StandIn.QuitRequested; i++)
			StandIn.Step();

		Console.WriteLine("--- GUI, frame " + Time.frameCount + " ---");
		foreach (string line in StandIn.GuiTranscript)
			Console.WriteLine(line);
		return 0;
	}
}
