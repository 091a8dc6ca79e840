/*
 * Shows a timed info pop-up: an icon texture plus a title and text pair read from a text asset,
 * then passes a name to GameInfo.DispalyGameInfo. A positive timer destroys the object after that
 * many seconds, started on Awake and again on each InfoDisplayOnGame call; StopAllTimer cancels
 * those countdowns.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;

/// <summary>
/// Groups the pop-up's icon object, text fields, text assets and icon textures so they appear as
/// one block in the inspector.
/// </summary>
[System.Serializable]
public class inGInfo
{
    public GameObject infoIcon;
    public PersianTextFixed titleText, infoText;
    public TextAsset[] infoTextAssets;
    public Texture[] infoTexture;
}
//====================
public class InGameNewInfoFrame : MonoBehaviour
{
    public inGInfo infoGame;
    public sfxMan_items sfxManager;

    private StringReader strReader;

    /// <summary>
    /// Above 0, the seconds until the object is destroyed. Below 0, the text is chosen per language
    /// and the name passed in is kept.
    /// </summary>
    public float timer = 10;
    //====================
    void Awake()
    {
        if (timer > 0)
        {
            StartCoroutine(StartTimeToDestroy());
        }
    }
    void Start()
    {
        if ((bool)sfxManager.select)
        {
            OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(sfxManager.select);
        }
    }
    //====================
    public void StopAllTimer()
    {
        StopAllCoroutines();
    }
    //====================
    IEnumerator StartTimeToDestroy()
    {
        yield return new WaitForSeconds(timer);
        Destroy(this.gameObject);
    }
    //====================
    public void InfoDisplayOnGame(string name, int tID, int groupID, int id)
    {
        if (timer > 0)
        {
            StartCoroutine(StartTimeToDestroy());
        }
        // The icon texture is taken from infoTexture[tID], then the array is set to null.
        infoGame.infoIcon.GetComponent<Renderer>().material.mainTexture = infoGame.infoTexture[tID];
        infoGame.infoTexture = null;
        if (timer < 0)
        {
            // With a negative timer, the assets hold four groups per language, so language 1 with
            // group 2 reads asset 6.
            strReader = new StringReader(infoGame.infoTextAssets[OS_ProcessorStatic.Fonts.languageID * 4 + (groupID)].text);
        }
        else
        {
            string inf = infoGame.infoTextAssets[groupID].text;
            strReader = new StringReader(inf);
        }

        string ln = string.Empty;
        for (int i = 0; i < id; i++)
        {
            ln = strReader.ReadLine();
            infoGame.titleText.text = ln;
            ln = strReader.ReadLine();
            infoGame.infoText.text = ln;
        }
        strReader.Close();
        strReader = null;
        //-------
        if (timer > 0)
        {
            // With a positive timer the given name is replaced by "Fish_0" plus id, for example
            // "Fish_03".
            name = ("Fish_0") + id;
        }
        OS_GameplayClass.Upgrade.GameInfo.DispalyGameInfo(name);
    }
    
}
