// Part of the engine stand-in: the driver's GUI side (transcript of the last GUI frame, scripted clicks and text).
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UnityEngine
{
    public static partial class StandIn
    {
        static IList<string> sGuiTranscript = new ReadOnlyCollection<string>(new string[0]);

        /// <summary>The lines the controls recorded in the last completed GUI frame ("Button: Save", "Label: Gold: ", ...).</summary>
        public static IList<string> GuiTranscript { get { return sGuiTranscript; } }

        /// <summary>The next Button (or Toggle) drawn with this caption returns true (flips) once.</summary>
        public static void QueueClick(string text) { GUI.sClicks.Add(text); }

        /// <summary>The next TextField/TextArea drawn after a Label with exactly afterLabel (any field when null) returns text once.</summary>
        public static void QueueText(string afterLabel, string text) { GUI.sTexts.Add(new KeyValuePair<string, string>(afterLabel, text)); }

        /// <summary>Before the OnGUI pass of a frame (all behaviours share the frame's transcript).</summary>
        internal static void BeginGuiFrame() { GUI.BeginFrame(); }

        /// <summary>After the OnGUI pass: publishes the frame's lines as GuiTranscript.</summary>
        internal static void EndGuiFrame() { sGuiTranscript = new ReadOnlyCollection<string>(GUI.sLines.ToArray()); }

        /// <summary>Clears queued clicks and text, the transcript and the GUI state (StandIn.Reset calls it).</summary>
        static partial void ResetGui()
        {
            GUI.Reset();
            sGuiTranscript = new ReadOnlyCollection<string>(new string[0]);
        }
    }
}
