/*
 * Serializable data holders for challenge and fight screens, set up in the inspector; they carry
 * fields only, with no methods.
 */
using UnityEngine;

[System.Serializable]
public class arenach
{
    /// <summary>
    /// Default display name for a new challenge entry.
    /// </summary>
    public string name = "Challenge 01";
    public int challengeModeID = 0;
    public Texture challengeMap;
    public int unlockLevel;

    public int levelNumber;
    public int levelMarkID;
}

[System.Serializable]
public class sFight
{
    /*Player Setting*/
    public string playerName = string.Empty;

    /*Fight UI Variables*/
    public bool updatePlayer;
    public bool updatePlayerCheck;
    public int playerID;
    public int playerRank;
    public int playerHighscore;

    /*Back Grounds*/
    public GameObject[] playerTransRow;
}

[System.Serializable]
public class reFightItems
{
    /// <summary>
    /// Root object of one item paired with the text that shows its number.
    /// </summary>
    public GameObject itemRoot;
    public PersianTextFixed itemsNumber;
}

[System.Serializable]
public class reFight
{
    public PersianTextFixed otherPlayerRank;
    public int otherPlayerID;
    public PersianTextFixed otherPlayerName;
    public PersianTextFixed otherPlayerHighscore;

    public PersianTextFixed playerRank;
    public int playerID;
    public PersianTextFixed playerHighscore;

    public PersianTextFixed earnReward;
    public PersianTextFixed earnRewardXP;

    /// <summary>
    /// One entry per item, each pairing an item root with its number text.
    /// </summary>
    public reFightItems[] itemsManager;

    /// <summary>
    /// Starts empty.
    /// </summary>
    public string itemsChart = string.Empty;

    /*Back Grounds*/
    public GameObject[] playerTransRow;
}
