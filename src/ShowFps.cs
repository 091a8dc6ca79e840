using UnityEngine;

public class ShowFps : MonoBehaviour
{
    // Assign a PersianTextFixed to make a frames/second indicator.
    // It calculates frames/second over each updateInterval, so the display does not
    // keep changing wildly.
    // It is also fairly accurate at very low FPS counts (<10).
    // We do this not by simply counting frames per interval, but by
    // accumulating FPS for each frame. This way we end up with an eact overall FPS even
    // if the interval renders something like 5.5 frames.

    [ExecuteInEditMode]
    public PersianTextFixed gui;

    public float updateInterval = 1.0F;

    private float lastInterval; // Last interval end time
    private int frames = 0; // Frames over current interval

    void Start()
    {
        // realtimeSinceStartup ignores timeScale, so the readout keeps counting while the game is
        // paused.
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }

    void Update()
    {
        ++frames;
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval)
        {
            // For example, 90 frames over 1.5 s gives 60 fps and 16.7 ms. An updateInterval of 0
            // refreshes the readout on every frame.
            float fps = frames / (timeNow - lastInterval);
            float ms = 1000.0f / Mathf.Max(fps, 0.00001f);
            gui.text = ms.ToString("f1") + "ms " + fps.ToString("f2") + " fps";
            frames = 0;
            lastInterval = timeNow;
        }
    }
}
