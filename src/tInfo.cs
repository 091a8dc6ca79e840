/*
 * Declares two serializable data holders filled in the Unity inspector: one groups an info panel's
 * objects, texts and progress markers, the other pairs a prefab root with an icon.
 */
using UnityEngine;

[System.Serializable]
public class tInfo
{
    public GameObject selectItems;
    public GameObject firstItems;
    public PersianTextFixed titleText;
    public PersianTextFixed infoText;
    public PersianTextFixed infoDamageText;
    public TextAsset[] infoTextAssets;
    public GameObject[] progress;
}

[System.Serializable]
public class giList
{
    public GameObject perfabRoot;
    public Texture icon;
}
