/*
 * Inspector-only list of named screen rectangles with width-height ratios; no behavior here.
 */
using UnityEngine;

[System.Serializable]
public class fScreen
{
    public string name = string.Empty;
    public Rect newScreen;
    public Vector2 screenWH = new Vector2(16.0F, 9.0F);
}

public class ScreenFixed : MonoBehaviour {

    public fScreen[] newScreen;
}
