using System;
using System.Collections.Generic;
using UnityEngine;

//----------------------------------------------------------------------
// ScenarioManager.cs
// The tutorial script of a level, read from Resources/Scenarios/Level<N> when the game scene is loaded.
// One step a line, run in order by Update until a "wait" step stops it:
//   lock [uid ...]        locks the input, except the menu items listed   (ScenarioUnlocked.MenuItems)
//   unlock                unlocks everything                              (ScenarioUnlocked.Everything)
//   tooltip <uid> [sub]   shows a menu button's tooltip, sub -1 or none = any submenu (DisplayTooltip)
//   hide                  hides the tooltip                               (HideTooltip)
//   wait <trigger>        waits for that ScenarioTrigger, e.g. "wait RentClicked"
//   wait action           waits for the player's action (ContinueScript.ActionTrigerred)
// Empty lines and lines starting with # are skipped.
//----------------------------------------------------------------------
public static class ScenarioManager
{
	/// <summary> Sent to the command handlers (menu buttons). </summary>
	public class ScenarioCommand
	{
		public class DisplayTooltip : ScenarioCommand
		{
			public int ID;
			public int SubMenu = -1;
		}

		public class HideTooltip : ScenarioCommand
		{
		}
	}

	/// <summary> Sent to the lock listeners: what the scenario leaves usable. </summary>
	public class ScenarioUnlocked
	{
		public class MenuItems : ScenarioUnlocked
		{
			public int[] IDs = new int[0];
		}

		public class Everything : ScenarioUnlocked
		{
		}
	}

	/// <summary> What the player did; a "wait" step goes on when its trigger comes. </summary>
	public class ScenarioTrigger
	{
		public class RentClicked : ScenarioTrigger
		{
		}
	}

	private const string SCENARIO_PATH = "Scenarios/Level";
	private const string WAIT_ACTION = "action";

	private static List<Action<ScenarioCommand>> mCommandHandlers = new List<Action<ScenarioCommand>>();
	private static List<Action<ScenarioUnlocked>> mLockHandlers = new List<Action<ScenarioUnlocked>>();
	private static List<string> mSteps = new List<string>();
	private static int mNextStep;
	// name of the trigger the current "wait" step expects, null while not waiting
	private static string mWaitingFor;

	public static void RegisterCommand(Action<ScenarioCommand> handler)
	{
		mCommandHandlers.Add(handler);
	}

	public static void UnregisterCommand(Action<ScenarioCommand> handler)
	{
		mCommandHandlers.Remove(handler);
	}

	public static void RegisterLock(Action<ScenarioUnlocked> handler)
	{
		mLockHandlers.Add(handler);
	}

	/// <summary>
	/// Ends the current wait if it waits for this trigger; others are dropped.
	/// </summary>
	public static void SendTrigger(ScenarioTrigger trigger)
	{
		if (mWaitingFor == trigger.GetType().Name)
			mWaitingFor = null;
	}

	public static void Update()
	{
		if (mWaitingFor == WAIT_ACTION && ContinueScript.ActionTrigerred)
			mWaitingFor = null;

		while (mWaitingFor == null && mNextStep < mSteps.Count)
		{
			RunStep(mSteps[mNextStep++].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
		}
	}

	/// <summary>
	/// Drops the scenario and the handlers of the level left; the new level's objects register in Start.
	/// </summary>
	public static void OnLevelWasLoaded(int level)
	{
		mCommandHandlers.Clear();
		mLockHandlers.Clear();
		mSteps.Clear();
		mNextStep = 0;
		mWaitingFor = null;
	}

	/// <summary>
	/// Loads the scenario of the level being played; other scenes and levels without one have none.
	/// </summary>
	public static void ActivateScenario()
	{
		if (Application.loadedLevelName != LoadLevelHelper.GAME_SCENE)
			return;

		TextAsset script = AssetLoader.Load<TextAsset>(SCENARIO_PATH + LoadLevelHelper.ParamObject.mLevelToLoad);
		if (script == null)
			return;

		foreach (string line in script.text.Split('\n'))
		{
			string step = line.Trim();
			if (step.Length > 0 && !step.StartsWith("#"))
				mSteps.Add(step);
		}
	}

	private static void RunStep(string[] words)
	{
		switch (words[0])
		{
			case "lock":
				int[] ids = new int[words.Length - 1];
				for (int i = 1; i < words.Length; i++)
					ids[i - 1] = int.Parse(words[i]);
				SendLock(new ScenarioUnlocked.MenuItems { IDs = ids });
				break;
			case "unlock":
				SendLock(new ScenarioUnlocked.Everything());
				break;
			case "tooltip":
				SendCommand(new ScenarioCommand.DisplayTooltip { ID = int.Parse(words[1]), SubMenu = words.Length > 2 ? int.Parse(words[2]) : -1 });
				break;
			case "hide":
				SendCommand(new ScenarioCommand.HideTooltip());
				break;
			case "wait":
				mWaitingFor = words[1];
				// only an action made from now on counts
				if (mWaitingFor == WAIT_ACTION)
					ContinueScript.ActionTrigerred = false;
				break;
			default:
				Debug.LogWarning("Scenario: unknown step " + words[0]);
				break;
		}
	}

	private static void SendCommand(ScenarioCommand command)
	{
		foreach (Action<ScenarioCommand> handler in mCommandHandlers)
			handler(command);
	}

	private static void SendLock(ScenarioUnlocked unlock)
	{
		foreach (Action<ScenarioUnlocked> handler in mLockHandlers)
			handler(unlock);
	}
}
