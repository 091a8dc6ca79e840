/*
 * Drives the text of a TextMesh on the same object, picking fonts by the global language setting
 * and, on the Persian path, reshaping text with ArabicSupport.ArabicFixer. Start runs StartTextFX,
 * which sets font, material and play-mode layout, then UpdateText; OnEnable also calls UpdateText.
 * UpdateText either copies text with color markers expanded or runs PersianFixed, which may swap
 * in a localized string by textAssetID, applies substitutions read from the persianFixed asset and
 * maps marker pairs to color tags. Update compares text with lastText and re-renders one frame
 * after a change. StartCheckingUN retunes a name display for Persian or Latin script.
 */
using System.IO;


// Use this script for fix Persian fonts and show in Unity3D

using UnityEngine;

[ExecuteInEditMode]
public class PersianTextFixed : MonoBehaviour
{	
	public TextAsset persianFixed;
	/// <summary>
	/// A value of -1 or lower shows text as typed; zero or more makes PersianFixed fetch that entry
	/// from a language table in play mode, once the table reports fullLoaded.
	/// </summary>
	public int textAssetID = -1;
	
	public string text = string.Empty;
	public bool usernameSupport = false;
	public bool showTashkeel = false;
	public bool usePersianNumbers = false;
	public bool persianActive = true;
	/// <summary>
	/// When false, Update returns at once, so later edits to text reach the TextMesh only through
	/// an explicit UpdateText call.
	/// </summary>
	public bool forceRefresh = true;

	/// <summary>
	/// Set by Update when text differs from lastText and cleared after the next UpdateText, so a
	/// change is drawn on the frame after it is seen.
	/// </summary>
	public bool canUpdate = false;
	public bool achievementSupport = false;
	public bool menuSupport = false;

    public bool enUserName = false;
    public bool textAlignmentNull = false;

    public Font customizeFont;
    public Material customizeFontMatt;

    /// <summary>
    /// Copy of text taken at the end of PersianFixed; the non-Persian branch of UpdateText does not
    /// refresh it.
    /// </summary>
    private string lastText = string.Empty;
	
	void Awake()
    {
	}

	void Start()
    {
        StartTextFX();
    }

    void StartTextFX()
    {
        // enUserName selects the _en font and material; otherwise customizeFont, when set, wins
        // over the shared fonts in OS_ProcessorStatic.Fonts.
        if (!enUserName)
        {
            if (customizeFont == null)
            {
                // Each shared asset is applied only when it is set, so a missing one leaves the
                // TextMesh's current font or material in place.
                if (OS_ProcessorStatic.Fonts.publicFont)
                {
                    gameObject.GetComponent<TextMesh>().font = OS_ProcessorStatic.Fonts.publicFont;
                }

                if (OS_ProcessorStatic.Fonts.publicMaterial)
                {
                    GetComponent<Renderer>().sharedMaterial = OS_ProcessorStatic.Fonts.publicMaterial;
                }
            }
            else
            {
                if (customizeFont)
                {
                    gameObject.GetComponent<TextMesh>().font = customizeFont;
                }

                if (customizeFontMatt)
                {
                    GetComponent<Renderer>().sharedMaterial = customizeFontMatt;
                }
            }
        }
        else
        {
            if (OS_ProcessorStatic.Fonts.publicFont)
            {
                gameObject.GetComponent<TextMesh>().font = OS_ProcessorStatic.Fonts.publicFont_en;
            }
            if (OS_ProcessorStatic.Fonts.publicMaterial)
            {
                GetComponent<Renderer>().sharedMaterial = OS_ProcessorStatic.Fonts.publicMaterial_en;
            }
        }
        #region Unity Editor
        if (Application.isPlaying)
        {
            if (!usernameSupport)
            {
                if (OS_ProcessorStatic.Fonts.languageID == 1)
                {
                    // The spacing is added, not assigned, so each StartTextFX call in play mode,
                    // including the ones from CheckingUsernames, widens it by another 0.1.
                    GetComponent<TextMesh>().lineSpacing += 0.1f;

                    GetComponent<TextMesh>().fontStyle = FontStyle.Normal;

                    // textAlignmentNull keeps the alignment set in the editor; otherwise language
                    // 1 aligns left and any other language aligns right.
                    if (!textAlignmentNull)
                    {
                        GetComponent<TextMesh>().alignment = TextAlignment.Left;
                    }
                }
                else
                {
                    if (!textAlignmentNull)
                    {
                        GetComponent<TextMesh>().alignment = TextAlignment.Right;
                    }
                }
            }
            else
            {
                GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
            }
        }
        #endregion
        UpdateText();
    }

    /// <summary>
    /// Acts only when usernameSupport is set: loads the standard fonts for language 0 and the _en
    /// fonts otherwise, marks the text as Latin for language 1 or turns on Persian digits for other
    /// languages, then lets CheckingUsernames refine this from the text itself.
    /// </summary>
    public void StartCheckingUN()
    {
        if (usernameSupport)
        {
            if (OS_ProcessorStatic.Fonts.languageID == 0)
            {
                if (OS_ProcessorStatic.Fonts.publicFont)
                {
                    gameObject.GetComponent<TextMesh>().font = OS_ProcessorStatic.Fonts.publicFont;
                }

                if (OS_ProcessorStatic.Fonts.publicMaterial)
                {
                    GetComponent<Renderer>().sharedMaterial = OS_ProcessorStatic.Fonts.publicMaterial;
                }

            }
            else
            {
                if (OS_ProcessorStatic.Fonts.publicFont)
                {
                    gameObject.GetComponent<TextMesh>().font = OS_ProcessorStatic.Fonts.publicFont_en;
                }

                if (OS_ProcessorStatic.Fonts.publicMaterial)
                {
                    GetComponent<Renderer>().sharedMaterial = OS_ProcessorStatic.Fonts.publicMaterial_en;
                }
            }

            enUserName = false;

            if (OS_ProcessorStatic.Fonts.languageID == 1)
            {
                enUserName = true;
            }
            else
            {
                usePersianNumbers = true;
            }

            CheckingUsernames(textAssetID);
        }
    }

    void CheckingUsernames(int id)
    {
        string txtTemp = string.Empty;

        // With a negative id the typed text is examined; otherwise the name is read back from the
        // TextMesh and text is cleared.
        if (id < 0)
        {
            txtTemp = text;
        }
        else
        {
            txtTemp = GetComponent<TextMesh>().text;
            text = string.Empty;
        }

        string chooseMenu = "qwertyuiopasdfghjklzxcvbnm";

        // Checks whether the text starts with one of the 26 Latin letters, ignoring case. On a
        // match the name is treated as Latin: tashkeel and Persian digits are turned off and
        // StartTextFX reapplies fonts and redraws. Each non-matching letter sets
        // usePersianNumbers, so a name starting with anything else keeps Persian digits and is not
        // redrawn here; for example 'Ali' matches 'a' on the first pass and stops.
        for (int i = 0; i < chooseMenu.Length; i++)
        {
            if (txtTemp.ToLower().StartsWith(chooseMenu.Substring(i, 1)))
            {
                if (OS_ProcessorStatic.Fonts.languageID == 0)
                {
                    enUserName = true;
                }
                else
                {
                    enUserName = false;
                }

                showTashkeel = false;
                usePersianNumbers = false;

                StartTextFX();
                break;
            }
            else
            {
                usePersianNumbers = true;
            }
        }
    }
	
	void OnEnable()
    {
		UpdateText();
	}
    
	void Update()
    {
        if (!forceRefresh)
            return;

        if (canUpdate)
        {
            UpdateText();
            canUpdate = false;
        }

        if (lastText != text)
        {
            canUpdate = true;
        }
    }

    public void UpdateText()
    {
        // With persianActive false the ||c|| and ||x|| markers are replaced inside text itself, so
        // the field keeps the tags afterwards.
        if (persianActive)
        {
            PersianFixed();
        }
        else
        {
            // Defualt color text : red
            text = text.Replace("||c||", "<color=red>");
            // Defualt color x : end red
            text = text.Replace("||x||", "</color>");
            // Not persian > convert text to textmesh
            GetComponent<TextMesh>().text = text;
        }
    }

    void PersianFixed()
    {
        // textAssetID is default set to -1
        string txtArabicHolder = text;

        // menuSupport takes precedence over achievementSupport when choosing the table; if the
        // table is not loaded or the game is not playing, the typed text is used.
        if (textAssetID > -1)
        {
            if (!menuSupport)
            {
                if (!achievementSupport)
                {
                    if (Application.isPlaying && OS_GameplayClass.LanguagesTextAssets.fullLoaded)
                    {
                        // Load text base on ID >= 0
                        txtArabicHolder = OS_GameplayClass.LanguagesTextAssets.GetText(textAssetID);
                    }
                }
                else
                {
                    if (Application.isPlaying && OS_GameplayClass.Upgrade.Achievements.LanguagesTextAssets.fullLoaded)
                    {
                        // Load text base on ID >= 0
                        txtArabicHolder = OS_GameplayClass.Upgrade.Achievements.LanguagesTextAssets.GetText(textAssetID);
                    }
                }
            }
            else
            {
                if (Application.isPlaying && OS_GameplayClass.LanguagesTextAssets2.fullLoaded)
                {
                    // Load text base on ID >= 0
                    txtArabicHolder = OS_GameplayClass.LanguagesTextAssets2.GetText(textAssetID);
                }
            }
        }

        if (txtArabicHolder == null)
            return;

        // The asset is read line by line: lines one to four form two old/new word pairs applied
        // before reshaping, and lines five and six an old/new pair applied after it. It needs at
        // least six lines; a shorter file makes ReadLine return null and the ToString call on it
        // throws.
        StringReader reader = new StringReader(persianFixed.text);

        // Line one , two : For words
        for (int i = 0; i < 2; i++)
        {
            // Get words old
            string wordsOld = reader.ReadLine().ToString();
            // Get words new
            string wordsNew = reader.ReadLine().ToString();
            // Replace words old with new
            txtArabicHolder = txtArabicHolder.Replace(wordsOld, wordsNew);
        }

        // replace '|||' > '\n'
        txtArabicHolder = txtArabicHolder.Replace("|||", "\n");

        string txtArabicHolderFixed = txtArabicHolder;

        // Language 0 always reshapes; other languages reshape only when usePersianNumbers is on,
        // otherwise the text passes through as is.
        if (OS_ProcessorStatic.Fonts.languageID == 0)
        {
            // Fix text with ArabicSupport plugin
            txtArabicHolderFixed = ArabicSupport.ArabicFixer.Fix(txtArabicHolder, showTashkeel, usePersianNumbers);
        }
        else
        {
            if (usePersianNumbers)
            {
                // Fix text with ArabicSupport plugin
                txtArabicHolderFixed = ArabicSupport.ArabicFixer.Fix(txtArabicHolder, showTashkeel, usePersianNumbers);
            }
            else
            {
                txtArabicHolderFixed = txtArabicHolder;
            }
        }

        // Line number three : For numbers
        // Get numbers defualt : en
        string numberOld = reader.ReadLine().ToString();
        // Get numbers change : fa
        string numberNew = reader.ReadLine().ToString();
        // Replace number en with fa
        txtArabicHolderFixed = txtArabicHolderFixed.Replace(numberOld, numberNew);

        // The open and close markers for red, yellow and white swap roles between language 0 and
        // the others, while the green pair stays the same; for example '$$$' opens red in language
        // 0 but closes it elsewhere.
        if (OS_ProcessorStatic.Fonts.languageID == 0)
        {
            txtArabicHolderFixed = txtArabicHolderFixed.Replace("$$$", "<color=red>");                 // red
            txtArabicHolderFixed = txtArabicHolderFixed.Replace("%%%", "</color>");

            txtArabicHolderFixed = txtArabicHolderFixed.Replace("^^", "<color=yellow>");              // yellow
            txtArabicHolderFixed = txtArabicHolderFixed.Replace("**", "</color>");

            txtArabicHolderFixed = txtArabicHolderFixed.Replace("((", "<color=#00FF00>");             // green
            txtArabicHolderFixed = txtArabicHolderFixed.Replace("))", "</color>");

            txtArabicHolderFixed = txtArabicHolderFixed.Replace("@@", "<color=white>");               // white
            txtArabicHolderFixed = txtArabicHolderFixed.Replace("~~", "</color>");
        }
        else
        {
            txtArabicHolderFixed = txtArabicHolderFixed.Replace("%%%", "<color=red>");                 // red
            txtArabicHolderFixed = txtArabicHolderFixed.Replace("$$$", "</color>");

            txtArabicHolderFixed = txtArabicHolderFixed.Replace("**", "<color=yellow>");              // yellow
            txtArabicHolderFixed = txtArabicHolderFixed.Replace("^^", "</color>");

            txtArabicHolderFixed = txtArabicHolderFixed.Replace("((", "<color=#00FF00>");             // green
            txtArabicHolderFixed = txtArabicHolderFixed.Replace("))", "</color>");

            txtArabicHolderFixed = txtArabicHolderFixed.Replace("~~", "<color=white>");               // white
            txtArabicHolderFixed = txtArabicHolderFixed.Replace("@@", "</color>");
        }

        // Convert text to textmesh
        GetComponent<TextMesh>().text = txtArabicHolderFixed;

        // Stores text, not the shown string, so Update sees no change even when the displayed
        // string came from a language table.
        lastText = text;
    }
}
