/*
 * Reads a fixed number of lines from a Unity TextAsset into a string array, and declares
 * serializable holders of string arrays, some grouped in xmlass entries.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
public class LanFX : object
{
    private TextAsset languageText;

    public string[] storeAllText;
    public bool fullLoaded;
    public LanFX() { }
    public void ReadAll(TextAsset text, int tLine)
    {
        this.storeAllText = new string[tLine];
        // fullLoaded is false while the array is being filled and becomes true only once all tLine
        // slots are assigned.
        this.fullLoaded = false;
        this.languageText = text;
        StringReader reader = new StringReader(this.languageText.text);
        string line = string.Empty;
        int i;
        for (i = 0; i < this.storeAllText.Length; i = i + 1)
        {
            // Past the end of the text, ReadLine returns null, so lines beyond the text's line
            // count stay null, and any text lines after tLine are not read.
            line = reader.ReadLine();
            this.storeAllText[i] = line;
        }
        reader.Close();
        reader = null;
        this.fullLoaded = true;
        return;
    }
}

[System.Serializable]
public class xmlc : object
{
    public string[] dataA;

    public string[] dataB;

    public string[] dataC;

    public xmlass[] upgrades;

    public string[] enemies;

    public xmlass[] infos;
    public xmlc() { }
}

[System.Serializable]
public class xmlass : object
{
    public string[] allAssets;
    public xmlass() { }
}
