using UnityEngine;

public class FPSGUI : DebugGUI.Element
{
    public int Order()
    {
        return 100;
    }

    public void DisplayGUI(bool inMenu)
    {
        string text = string.Format("{0:F2} FPS", fps);

        Color original = GUI.contentColor;
        Color fpsColor;
        if (fps < 10)
        {
            fpsColor = Color.red;
        }
        else if (fps < 30)
        {
            fpsColor = Color.yellow;
        }
        else
        {
            fpsColor = Color.green;
        }
        fpsColor.a = original.a;
        GUI.contentColor = fpsColor;

        GUILayout.Box(text);

        GUI.contentColor = original;
    }

    public void UpdateGUI(bool inMenu)
    {
        // A paused game (time scale 0) has no frame time to measure.
        if (Time.deltaTime == 0) return;
        timeleft -= Time.deltaTime;
        // Dividing timeScale by deltaTime gives frames per unscaled second for this frame.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // fps is the average of the per-frame rates over the last 0.5 s or more; it stays 0
            // until the first interval ends.
            fps = accum / frames;
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }

    private float updateInterval = 0.5f;
    private float accum = 0.0f; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the inter4val
    private float timeleft; // Left time for current interval
    private float fps;
}
