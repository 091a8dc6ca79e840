/*
 * Serializable containers for a shop panel: eShop groups the panel's objects, texts, option
 * buttons and tool lists, eShopPart pairs a prefab with its eShopNum options, selectItm describes
 * one button, and toolsVB holds an equipment list. They carry fields only, with no methods.
 */
using UnityEngine;

[System.Serializable]
public class eShop
{
    public GameObject rootAll;
    public GameObject optionSelect;

    public PersianTextFixed itemsDescription;
    public PersianTextFixed itemsRefresh;

    public GameObject newItemsOnShop;
    public GameObject selectToShop;
    public GameObject fullCapacity;

    public selectItm[] optionItems;
    public eShopPart[] extra;
    public Texture[] allTexture;
    /// <summary>
    /// Defaults to 10 unless changed in the inspector.
    /// </summary>
    public int totalNumber = 10;

    public eShopNum[] totalTools;

    public GameObject toolsRoot;
}

[System.Serializable]
public class eShopPart
{
    public GameObject extraPrefab;
    public eShopNum[] extraOption;
}

[System.Serializable]
public class eShopNum
{
    public string name;
    public Texture mainTexture;
    public bool redGems;
    public Vector4 percentNumber;
    public int priceNumber;
}

[System.Serializable]
public class selectItm
{
    public GameObject buttonRoot;
    public GameObject gemsIcon;
    public PersianTextFixed gemsNumber;

    public GameObject activeButton;
}

[System.Serializable]
public class toolsVB
{
    /// <summary>
    /// Created with ten empty slots by default; the inspector can resize it.
    /// </summary>
    public GameObject[] equip_totalLists = new GameObject[10];
}
