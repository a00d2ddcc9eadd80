/*
 * Exposes the GUI styles and colors set on one component through static properties, so GUI code
 * can read them without a reference.
 */
using UnityEngine;

public class FontManager : MonoBehaviour {

    public GUIStyle _SmallLabel;
    public GUIStyle _BigLabel;
    public Color _ColorWhite;
    public Color _ColorYellow;
    public Color _ColorBlack;

    static private FontManager mInstance = null;

    private FontManager()
    {
        // The static getters read from the instance constructed last, so one must exist before
        // they are used.
        mInstance = this;
    }

    static public GUIStyle BigLabel
    {
        get { return mInstance._BigLabel; }
    }
    static public GUIStyle SmallLabel
    {
        get { return mInstance._SmallLabel; }
    }

    static public Color ColorWhite
    {
        get { return mInstance._ColorWhite; }
    }

    static public Color ColorYellow
    {
        get { return mInstance._ColorYellow; }
    }

    static public Color ColorBlack
    {
        get { return mInstance._ColorBlack; }
    }
}
