/*
 * Holds the game-wide static state and helpers of a Unity tower-defense game: a pausable scaled
 * clock, line-indexed text tables, audio playback with volume fades, slow and damage effects
 * applied through HealthManager components, and the rules for upgrades, gems, achievements, levels
 * and waves. Persistent values pass through GameInfo, which prefixes most keys with
 * ProfileStatus.profileSelection, encrypts them with StringConvertor, writes them to PlayerPrefs
 * and mirrors each write into totalStore; LoadSaveGameInGoogle runs the other way, copying a
 * parsed save into both. The profile name should therefore be loaded before any GameInfo read or
 * write, and totalStore must hold a dictionary before anything is saved. Upgrade items share one
 * pattern: GetTowersInfo reads the stored level, derives a gem cost with GetGemsInUpgrades and
 * reports it to UpgradeByGems, while SetTowersInfo charges gems through GemManager.RedGemsEntry
 * and stores the next level through TowersScore.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

using System.Xml.Serialization;

//This file work from inside Unity.

public class OS_GameplayClass 
{
    public static bool gameTest;
    public static bool levelIsCompleted;
    public static bool SaveMeCancel;
    public static bool SaveMeEnable;
    public static bool SaveMeEnableForChallenges;
    public static GameObject finishTrans;
    /// <summary>
    /// Counts the screenshots requested through TakeAScreenshots during this run; it is never reset
    /// here.
    /// </summary>
    public static int tsCount;
    public static bool dailyNotification;
    /// <summary>
    /// Parsed save container; LoadSaveGameInGoogle reads its data array as key/value entries, and
    /// SetupSaveGameInGoogle replaces it with an empty instance.
    /// </summary>
    public static dicC saveGameGoogle;
    /// <summary>
    /// In-memory mirror of persisted entries, keyed by the full PlayerPrefs key (profile prefix
    /// included) and holding the same encrypted string that went to PlayerPrefs. It is not created
    /// in this class, so it must be assigned before SaveInNewStore or RemoveInStore runs.
    /// </summary>
    public static Dictionary<string, string> totalStore;
    public static float healthDisplayTime = 3f;

    /// <summary>
    /// Bumps tsCount and asks Unity to write a screenshot to a fixed folder, with the current date
    /// from OS_OnlineClass in the file name so that successive captures do not overwrite each
    /// other; a supersize of 1 keeps the native resolution.
    /// </summary>
    public static void TakeAScreenshots()
    {
        tsCount++;
        Application.CaptureScreenshot("/mnt/storage/BattlefishTD/battlefishTD_" + OS_OnlineClass.GetSystemDateNowForFile() + ".jpg", 1);
    }
    /// <summary>
    /// Moves mainTrans to a point fixed relative to target: offset is turned by the target's Euler
    /// angles plus extraRot, then added to the target position. With the target at the origin
    /// turned 90 degrees about Y and offset (0,0,1), mainTrans lands at (1,0,0).
    /// </summary>
    public static void TargetByRotation(Transform mainTrans, Transform target, Vector3 extraRot, Vector3 offset)
    {
        Vector3 rotAngles = target.eulerAngles + extraRot;
        Quaternion rotation = Quaternion.Euler(rotAngles);
        // offset is a Vector3 passed by value, so rotating it here leaves the caller's vector
        // unchanged.
        offset = rotation * offset;
        mainTrans.position = target.transform.position + offset;
    }
    /// <summary>
    /// Same calculation as TargetByRotation, but only returns the world point and moves nothing, so
    /// callers can test or interpolate toward it first.
    /// </summary>
    public static Vector3 GetTargetByRotation(Transform target, Vector3 extraRot, Vector3 offset)
    {
        Vector3 rotAngles = target.eulerAngles + extraRot;
        Quaternion rotation = Quaternion.Euler(rotAngles);
        offset = rotation * offset;
        return target.transform.position + offset;
    }
    /// <summary>
    /// True for multiples of 2; negative even values also give a remainder of 0, so -4 counts as
    /// even.
    /// </summary>
    public static bool IsEven(int value)
    {
        return value % 2 == 0;
    }
    /// <summary>
    /// Despite the name, tests for a multiple of 3: 9 gives true, 10 gives false.
    /// </summary>
    public static bool IsEven3FM(int value)
    {
        return value % 3 == 0;
    }
    /// <summary>
    /// Tests for a multiple of 4, for example 8 true and 6 false.
    /// </summary>
    public static bool IsEvenX(int value)
    {
        return value % 4 == 0;
    }
    /// <summary>
    /// Tests for a multiple of 5, for example 15 true and 12 false.
    /// </summary>
    public static bool IsEvenX3(int value)
    {
        return value % 5 == 0;
    }
    /// <summary>
    /// Tests for a multiple of 50, for example 150 true and 75 false.
    /// </summary>
    public static bool IsEven2(int value)
    {
        return value % 50 == 0;
    }
    /// <summary>
    /// Tests for a multiple of 300, for example 600 true and 450 false.
    /// </summary>
    public static bool IsEven3(int value)
    {
        return value % 300 == 0;
    }
    /// <summary>
    /// Negates the even test instead of comparing with 1, because C# gives -1 for a negative odd
    /// value modulo 2; -3 is therefore reported as odd.
    /// </summary>
    public static bool IsOdd(int value)
    {
        return !(value % 2 == 0);
    }
    /// <summary>
    /// True when the value is not a multiple of 3: 7 gives true, 9 gives false. GetUpgradeRange
    /// relies on this to pick multiples of 3.
    /// </summary>
    public static bool IsOdd2(int value)
    {
        return !(value % 3 == 0);
    }
    /// <summary>
    /// Sends one analytics event in three steps on the shared Analytics.gua tracker: begin a hit,
    /// fill in the category and action with the label and value passed as null and -1, then send.
    /// The steps must run in this order on the same tracker.
    /// </summary>
    public static void OnFastSendEvent(string category, string eventAction)
    {
        Analytics.gua.beginHit(GoogleUniversalAnalytics.HitType.Pageview);
        Analytics.gua.sendEventHit(category, eventAction, null, -1);
        Analytics.gua.sendHit();
    }
    /// <summary>
    /// Discards any loaded save and starts from an empty container.
    /// </summary>
    public static void SetupSaveGameInGoogle()
    {
        saveGameGoogle = new dicC();
    }
    /// <summary>
    /// Merges a save text into PlayerPrefs and totalStore. Between the given text and the local
    /// data.dat file, the longer one is parsed, and every key/value entry is written to both
    /// stores.
    /// </summary>
    public static void LoadSaveGameInGoogle(string jsonData)
    {
        // Nothing to load: an empty or null text leaves the current PlayerPrefs and totalStore
        // untouched.
        if (jsonData == string.Empty || jsonData == null)
        {
            return;
        }
        string localData = null;
        // A missing or unreadable local file throws, and the empty catch leaves localData null, so
        // the given text is used alone.
        try
        {
            localData = File.ReadAllText(Application.persistentDataPath + "/data.dat");
        }
        catch
        {
        }
        if (localData != null && localData != string.Empty)
        {
            // Length decides which save wins: with a 120-character given text and a 300-character
            // local file, the local text replaces jsonData; equal lengths keep the given text.
            if (localData.Length > jsonData.Length)
            {
                jsonData = localData;
            }
        }
        // The parsed object's data array is iterated next, so the text must describe a container
        // whose data array is present.
        saveGameGoogle = JsonUtility.FromJson<dicC>(jsonData);
        // Each entry goes into PlayerPrefs and then into totalStore with the same key and value,
        // so both stores agree after loading; addStatus is overwritten on each pass and holds a
        // single marker at the end.
        for (int i = 0; i < saveGameGoogle.data.Length; i++)
        {
            GoogleGameSave._mainGoogleGameSave.addStatus = "Load > ";
            PlayerPrefs.SetString(saveGameGoogle.data[i].key, saveGameGoogle.data[i].value);
            SaveInNewStore(saveGameGoogle.data[i].key, saveGameGoogle.data[i].value);
        }
    }
    /// <summary>
    /// Inserts or overwrites one entry in the in-memory mirror, so writing the same key twice keeps
    /// only the latest value.
    /// </summary>
    public static void SaveInNewStore(string name, string data)
    {
        if (totalStore.ContainsKey(name))
        {
            totalStore[name] = data;
        }
        else
        {
            totalStore.Add(name, data);
        }
        // Replaces (does not append to) the status text on the save component with the last key
        // touched; that component must exist.
        GoogleGameSave._mainGoogleGameSave.addStatus = "AddContent >> " + name + "\n";
    }
    /// <summary>
    /// Removing a key that is absent is a no-op for the dictionary, but the status text is still
    /// updated.
    /// </summary>
    public static void RemoveInStore(string name)
    {
        if (totalStore.ContainsKey(name))
        {
            totalStore.Remove(name);
        }
        GoogleGameSave._mainGoogleGameSave.addStatus = "RemoveContent >> " + name + "\n";
    }
    public class Challenges
    {
        public static TextAsset challengeText;
        public static string challengeSpecialText;
    }
	/// <summary>
	/// A game clock separate from Unity's: deltaTime scales the frame step by timeScale, and
	/// mainTime advances only through UpdateTime. Both stop while pauseTime is set, so timers that
	/// read time(), such as slow effects and the ice cube, freeze during a pause.
	/// </summary>
	public class Time
	{
		/// <summary>
		/// Multiplier on the frame step; 2 makes game time run twice as fast. Keep it non-zero,
		/// because UpdateTime also divides by it.
		/// </summary>
		public static float timeScale=1f;
		public static bool timeScaleStart=false;
		public static float mainTime=0f;
		/// <summary>
		/// While true, deltaTime returns 0 and UpdateTime leaves mainTime unchanged.
		/// </summary>
		public static bool pauseTime;
		/// <summary>
		/// Scaled frame step: at 60 fps (about 0.0167 s) and timeScale 1.5 it returns about 0.025.
		/// </summary>
		public static float deltaTime()
		{
			if(pauseTime)
			{
				return 0f;
			}
			return UnityEngine.Time.deltaTime*timeScale;
		}
		/// <summary>
		/// Must be called once per frame for time() to advance; calling it twice in one frame adds
		/// the step twice.
		/// </summary>
		public static void UpdateTime()
		{
			if(pauseTime)
			{
				return;
			}
			// The 1/timeScale and timeScale factors cancel, so mainTime grows by the scaled step:
			// timeScale 2 and a 0.016 s frame add 0.032.
			mainTime+=((1f/timeScale)*deltaTime())*timeScale;
		}
		/// <summary>
		/// Returns the accumulated game time, the reference that slow, ice-cube and wave timers
		/// compare against.
		/// </summary>
		public static float time()
		{
			return mainTime;
		}
	}
    /// <summary>
    /// Line-indexed text table: the text of a TextAsset is split into lines, and GetText(id)
    /// returns line id, so ids in callers match line positions in the file.
    /// </summary>
    public class LanguagesTextAssets
    {
        /// <summary>
        /// Fixed 250 slots; lines after the 250th are never read.
        /// </summary>
        public static string[] storeAllText = new string[250];
        public static bool fullLoaded = false;

        private static TextAsset languageText;
        /// <summary>
        /// Loads the table from the given asset. fullLoaded is false while the slots fill and true
        /// afterwards, which lets callers tell a finished load from one in progress.
        /// </summary>
        public static void ReadAll(TextAsset text)
        {
            fullLoaded = false;
            languageText = text;
            StringReader stringReader = new StringReader(languageText.text);
            string tempText = string.Empty;

            // Once the text runs out, ReadLine returns null, so a 3-line file fills slots 0 to 2
            // and leaves slots 3 to 249 null.
            for (int i = 0; i < storeAllText.Length; i++)
            {
                tempText = stringReader.ReadLine();
                storeAllText[i] = tempText;
            }
            stringReader.Close();
            stringReader = null;
            fullLoaded = true;
        }
        /// <summary>
        /// Negative ids return an empty string; ids from 250 upward are outside the array and
        /// throw, and ids past the last line of the file return null.
        /// </summary>
        public static string GetText(int id)
        {
            if (id < 0)
            {
                return string.Empty;
            }


            return storeAllText[id];

        }
    }
    /// <summary>
    /// Same line-indexed loader as LanguagesTextAssets, with its own 100-slot table, so two text
    /// files can be loaded at once; ids 100 and above are outside the array.
    /// </summary>
    public class LanguagesTextAssets2
    {
        public static string[] storeAllText = new string[100];
        public static bool fullLoaded = false;

        private static TextAsset languageText;
        public static void ReadAll(TextAsset text)
        {
            fullLoaded = false;
            languageText = text;
            StringReader stringReader = new StringReader(languageText.text);
            string tempText = string.Empty;

            for (int i = 0; i < storeAllText.Length; i++)
            {
                tempText = stringReader.ReadLine();
                storeAllText[i] = tempText;
            }
            stringReader.Close();
            stringReader = null;
            fullLoaded = true;
        }
        public static string GetText(int id)
        {
            if (id < 0)
            {
                return string.Empty;
            }


            return storeAllText[id];

        }
    }

    /// <summary>
    /// Static text box dialog: Begin stores the root object and the two text components once, and
    /// the UI overloads then show, fill or hide that dialog.
    /// </summary>
    public static class TextBoxField
    {
        public static PersianTextFixed TextFieldMesh;
        public static TouchScreenKeyboard keyboard;
        private static GameObject textBoxRoot;
        private static PersianTextFixed textBoxTitle;
        private static PersianTextFixed textBoxText;

        public static string orgText = string.Empty;
        /// <summary>
        /// Must run before either UI overload, which use these references without checking them.
        /// </summary>
        public static void Begin(GameObject root, PersianTextFixed title, PersianTextFixed text)
        {
            textBoxRoot = root;
            textBoxTitle = title;
            textBoxText = text;
        }
        /// <summary>
        /// Activates the dialog and sets the title and body in one call.
        /// </summary>
        public static void UI(string title, string text)
        {
            textBoxRoot.SetActive(true);
            textBoxTitle.text = title;
            textBoxText.text = text;


        }
        /// <summary>
        /// Shows or hides the dialog without changing its texts.
        /// </summary>
        public static void UI(bool act)
        {
            textBoxRoot.SetActive(act);
        }

        /// <summary>
        /// Cleans a user-entered name: removes a fixed set of marker sequences and line breaks,
        /// strips two listed words, removes spaces in mode 1, then cuts the result to maxCharacter,
        /// which must not be negative because Substring would then throw.
        /// </summary>
        public static string FilterUsernameForRegestery(int mode, string unText, int maxCharacter)
        {
            // Each Replace removes every non-overlapping occurrence from left to right: "Ab|||cd"
            // becomes "Abcd".
            unText = unText.Replace("|||", string.Empty);
            unText = unText.Replace("[*S*]", string.Empty);
            unText = unText.Replace("%%%", string.Empty);
            unText = unText.Replace("$$$", string.Empty);
            unText = unText.Replace("@@", string.Empty);
            unText = unText.Replace("~~", string.Empty);
            unText = unText.Replace("^^", string.Empty);
            unText = unText.Replace("**", string.Empty);
            unText = unText.Replace("\n", string.Empty);
            // When either listed word appears in any letter case, the whole string is lowercased
            // while the words are removed, so "MySex1" comes back as "my1"; names without those
            // words keep their case.
            if (unText.ToLower().Contains("sex") || unText.ToLower().Contains("fuck"))
            {
                unText = unText.ToLower().Replace("sex", string.Empty);
                unText = unText.ToLower().Replace("fuck", string.Empty);

            }
            // Mode 1 also removes every space; any other mode keeps inner spaces.
            if (mode == 1)
            {
                unText = unText.Replace(" ", string.Empty);
                unText = unText.Replace("\n", string.Empty);
            }
            // Truncation runs last, so markers and spaces removed earlier do not use up
            // characters: with maxCharacter 3, "Ab c" in mode 1 becomes "Abc".
            if (unText.Length > maxCharacter)
            {
                unText = unText.Substring(0, maxCharacter);
            }
            return unText;
        }

    }

    /// <summary>
    /// Shared helpers for enemy paths: the path roots for up to three routes, and two small
    /// counters, pathMo for a sine sway and pathSW for an alternating spawn side.
    /// </summary>
    public class EnemyPathManager
    {
        public static int currentLevelPath = 1;
        public static bool twoPathsSupport;
        public static bool finishProcessOnPaths;
        public static Transform[] rootPathsA;
        public static Transform[] rootPathsB;
        public static Transform[] rootPathsC;
        /// <summary>
        /// Half-range that pathMo travels before reversing in SetStaticMovement; with 1, the phase
        /// sweeps between about -1 and 1.
        /// </summary>
        public static float movementRadius = 1f;
        /// <summary>
        /// Half width and half height (world units) of the play area in which aquarium fish take
        /// random places: a 16:9 area, as fScreen.screenWH.
        /// </summary>
        public static float mapRangeX = 8f;
        public static float mapRangeY = 4.5f;
        /// <summary>
        /// Shared sway phase; its sign gives the direction of travel, so one value serves every
        /// caller.
        /// </summary>
        private static float pathMo;
        /// <summary>
        /// Spawn-side counter that starts at 0, so RestartStaticSpawnWarrior must run before the
        /// alternation in SetStaticSpawnWarrior begins.
        /// </summary>
        private static float pathSW;

        /// <summary>
        /// Advances the shared phase by 0.1 in its current direction and returns a sine of it
        /// scaled into the range -2/3 to 2/3. Every call moves the one shared phase, so several
        /// callers per frame make it advance faster.
        /// </summary>
        public static float SetStaticMovement()
        {
            float sinMovement = 0f;
            if (pathMo >=0)
            {
                pathMo += 0.1f;
            }
            if (pathMo < 0)
            {
                pathMo -= 0.1f;
            }
            // Passing the radius flips the phase to the other side: after about ten steps upward
            // it jumps to -0.1 and then counts downward until it passes -movementRadius and jumps
            // back to 0.1.
            if (pathMo > movementRadius)
            {
                pathMo = -0.1f;
            }
            if (pathMo < -movementRadius)
            {
                pathMo = 0.1f;
            }
            // A factor of 82 makes the sine run through many cycles per sweep; dividing by 1.5
            // keeps the output within plus or minus two thirds.
            sinMovement = Mathf.Sin(pathMo * 82f) / 1.5f;
            return sinMovement;
        }
        /// <summary>
        /// Reads the current sway value without advancing the phase, for callers that must follow
        /// the same motion as SetStaticMovement.
        /// </summary>
        public static float GetStaticMovement()
        {
            float sinMovement = Mathf.Sin(pathMo * 82f) / 1.5f;
            return sinMovement;
        }
        /// <summary>
        /// Restarts the two-step alternation of SetStaticSpawnWarrior.
        /// </summary>
        public static void RestartStaticSpawnWarrior()
        {
            pathSW = -2;
        }
        /// <summary>
        /// After a restart, calls return -1, then 1 (which restarts the counter), then -1, 1 and so
        /// on. Without a restart the counter climbs from 0, and every call returns 0.
        /// </summary>
        public static float SetStaticSpawnWarrior()
        {
            pathSW += 1;
            if (pathSW == -1f)
            {
                return -1;
            }
            if (pathSW == 0)
            {
                RestartStaticSpawnWarrior();
                return 1f;
            }
            return 0f;
        }
    }
    /// <summary>
    /// Audio helpers on shared AudioSource slots. Music fades run as coroutines; each one-shot
    /// effect plays only when its source is idle, and soundPlaying and musicPlaying gate the actual
    /// Play calls.
    /// </summary>
    public class SFX_Manager
    {
        /// <summary>
        /// Global on/off flags: music fades still adjust volume when musicPlaying is false but
        /// never start playback, and effects get their clip and pitch set even when soundPlaying is
        /// false.
        /// </summary>
        public static bool musicPlaying;
        public static bool soundPlaying;
        public static AudioSource sfxSource_items;
        public static AudioSource sfxSource_items_b;
        public static AudioSource sfxSource_shoting;
        public static AudioSource sfxSource_destroy;
        public static AudioSource sfxSource_lose;
        public static bool levelIsSuccessfullyWait;
        public static bool pauseGame = false;
        public static bool musicClipRun2;
        public static bool musicClipRun;

        /// <summary>
        /// Coroutine that fades the source from extraVol down to 0, swaps in replaceMusic, then
        /// fades back up. It must be started with StartCoroutine, and speed must be positive or the
        /// fade loops never end.
        /// </summary>
        public static IEnumerator ChangeMusicFading(AudioSource mainAduioSurce, AudioClip replaceMusic, float speed, float extraVol)
        {
            float vol = extraVol;
            float vol2 = extraVol;
            // Volume falls by speed times Unity's frame time once per frame; with speed 0.5 and
            // extraVol 1 the fade takes about two seconds. Unity's clock is used, so
            // OS_GameplayClass.Time.pauseTime does not stop it.
            for (float f = vol2; f > 0; f -= ((speed) * UnityEngine.Time.deltaTime))
            {
                vol2 = f;
                mainAduioSurce.volume = vol2;
                yield return new WaitForEndOfFrame();
            }

            // The clip is changed only after the fade-out, so the old track is never cut off at
            // full volume.
            mainAduioSurce.Stop();
            mainAduioSurce.clip = replaceMusic;
            if (musicPlaying)
            {
                mainAduioSurce.Play();
            }
            // Fades up from 0 at the same rate; if musicPlaying was false, the silent source is
            // only given volume.
            for (float f = 0f; f < vol; f += ((speed) * UnityEngine.Time.deltaTime))
            {
                vol2 = f;
                mainAduioSurce.volume = vol2;
                yield return new WaitForEndOfFrame();
            }
            // Loop steps can stop short of the target, so the exact volume is set at the end.
            mainAduioSurce.volume = extraVol;
        }

        /// <summary>
        /// Coroutine that restarts the source from silence and fades it up to maxVol at speed per
        /// second; it plays the clip already assigned to the source.
        /// </summary>
        public static IEnumerator StartMusicFading(AudioSource mainAduioSurce, AudioClip aClip, float speed, float maxVol)
        {
            float vol = maxVol;
            float vol2 = maxVol;

            // Volume is zeroed before Play, so the first audible frame starts quietly.
            mainAduioSurce.volume = 0f;
            mainAduioSurce.Stop();
            if (musicPlaying)
            {
                mainAduioSurce.Play();
            }
            // Same fade-up rule as ChangeMusicFading: with speed 1 and maxVol 0.8 it takes about
            // 0.8 s.
            for (float f = 0f; f < vol; f += ((speed) * UnityEngine.Time.deltaTime))
            {
                vol2 = f;
                mainAduioSurce.volume = vol2;
                yield return new WaitForEndOfFrame();
            }

            mainAduioSurce.volume = maxVol;
        }
        /// <summary>
        /// Plays a shooting sound only when that source is idle; requests made while a shot is
        /// sounding are dropped rather than queued, which keeps rapid fire from restarting the clip
        /// each frame.
        /// </summary>
        public static void SFX_Shooting_Play(AudioClip sfxClip, bool loop)
        {
            if (!sfxSource_shoting.isPlaying)
            {
                sfxSource_shoting.clip = sfxClip;
                sfxSource_shoting.loop = loop;
                // Random.Range on floats includes both ends, so each shot gets a pitch from 0.8 to
                // 1.1 for variety.
                sfxSource_shoting.pitch = UnityEngine.Random.Range(0.8f, 1.1f);
                if (soundPlaying)
                {
                    sfxSource_shoting.Play();
                }
            }
        }
        /// <summary>
        /// Destroy sounds follow the idle-only rule, with a wider pitch range of 0.75 to 1.15.
        /// </summary>
        public static void SFX_Destroy_Play(AudioClip sfxClip)
        {
            if (!sfxSource_destroy.isPlaying)
            {
                sfxSource_destroy.clip = sfxClip;
                sfxSource_destroy.pitch = UnityEngine.Random.Range(0.75f, 1.15f);
                if (soundPlaying)
                {
                    sfxSource_destroy.Play();
                }
            }
        }
        /// <summary>
        /// Lose sound with the same idle-only rule and pitch range as the destroy sound.
        /// </summary>
        public static void SFX_Lose_Play(AudioClip sfxClip)
        {
            if (!sfxSource_lose.isPlaying)
            {
                sfxSource_lose.clip = sfxClip;
                sfxSource_lose.pitch = UnityEngine.Random.Range(0.75f, 1.15f);
                if (soundPlaying)
                {
                    sfxSource_lose.Play();
                }
            }
        }
        /// <summary>
        /// Item sound on its own source; a missing or destroyed source makes the call return
        /// quietly.
        /// </summary>
        public static void SFX_Items_Play(AudioClip sfxClip)
        {
            // Unity objects convert to false when unassigned or destroyed, so this guard covers
            // both cases.
            if (!sfxSource_items)
            {
                return;
            }
            if (!sfxSource_items.isPlaying)
            {
                sfxSource_items.clip = sfxClip;
                sfxSource_items.pitch = UnityEngine.Random.Range(0.8f, 1.1f);
                if (soundPlaying)
                {
                    sfxSource_items.Play();
                }
            }
        }

        /// <summary>
        /// Plays on the second item source at normal pitch, with the same idle-only rule and
        /// missing-source guard.
        /// </summary>
        public static void SFX_Items_Normal_Play(AudioClip sfxClip)
        {
            if (!sfxSource_items_b)
            {
                return;
            }
            if (!sfxSource_items_b.isPlaying)
            {
                sfxSource_items_b.clip = sfxClip;
                sfxSource_items_b.pitch = 1f;
                if (soundPlaying)
                {
                    sfxSource_items_b.Play();
                }
            }
        }
        /// <summary>
        /// Same as the other overload but with a caller-chosen pitch; this overload needs
        /// sfxSource_items_b assigned because it reads isPlaying at once.
        /// </summary>
        public static void SFX_Items_Normal_Play(AudioClip sfxClip, float pitch)
        {

            if (!sfxSource_items_b.isPlaying)
            {
                sfxSource_items_b.clip = sfxClip;
                sfxSource_items_b.pitch = pitch;
                if (soundPlaying)
                {
                    sfxSource_items_b.Play();
                }
            }

        }

    }
    /// <summary>
    /// Applies damage and slow effects to objects that carry a HealthManager, and holds a few
    /// shared references for the player and its target.
    /// </summary>
    public class NpcClass
    {
        public static GameObject mainPlayer;
        public static GameObject mainTarget;
        public static bool enemyBossType = false;
        public static int DestroyCurrentEnemys;
        public static bool IgnoreCollectCoins;

        /// <summary>
        /// Returns true whenever the target has a HealthManager, even when its shield blocks the
        /// hit, so callers can tell valid targets from scenery; only unshielded targets take
        /// damageAmount, passed on to NPCDamage with mode.
        /// </summary>
        public static bool SetTotalForces(GameObject target, int mode, float damageAmount)
        {
            if (target.GetComponent<HealthManager>())
            {
                HealthManager healthManager = target.GetComponent<HealthManager>();
                // The shield blocks both the damage and the hit tint.
                if (!healthManager.shieldHealth)
                {
                    healthManager.NPCDamage(damageAmount, mode);
                    if (target.GetComponent<EnemyScript>())
                    {

                        target.GetComponent<EnemyScript>().damageColor = true;
                        // Flags the hit and sets a grey tint on the body material;
                        // Renderer.material gives the renderer its own material copy, so the tint
                        // does not spread to other enemies that share the asset.
                        target.GetComponent<EnemyScript>().mainBody.GetComponent<Renderer>().material.SetColor("_TintColor",
                                    new Color(0.4f, 0.4f, 0.4f, 0f));

                    }

                }

                // Reached both after damage and when the shield blocked it.
                return true;
            }

            return false;
        }
        /// <summary>
        /// Starts a slow effect scaled by the tower's upgrade_body_ID; it returns false when the
        /// target has no HealthManager or is shielded, and true once the effect is set.
        /// </summary>
        public static bool SetSlowTowers(GameObject tower, GameObject target)
        {
            if (target.GetComponent<HealthManager>())
            {
                HealthManager healthManager = target.GetComponent<HealthManager>();
                // The tower must carry ForcesSelection, because its upgrade_body_ID is read after
                // the shield check.
                ForcesSelection settingsTower = tower.GetComponent<ForcesSelection>();
                if (healthManager.shieldHealth)
                {
                    return false;
                }
                healthManager.slowSystemActive = true;
                healthManager.slowSystem.SetActive(true);

                // Start time from the game clock, so the effect's duration pauses along with the
                // game.
                healthManager.slowSystemTimer = OS_GameplayClass.Time.time();
                // Base plus a per-level step: with the Slow defaults 0.075 and 0.0075,
                // upgrade_body_ID 2 gives 0.09.
                healthManager.slowSystemDamageAmount = (OS_GameplayClass.Upgrade.Slow.slowSystemDamageAmount +
                  ((float)settingsTower.upgrade_body_ID * OS_GameplayClass.Upgrade.Slow.slowSystemUpgradeID));

                // Duration grows one step per level: with defaults 4 and 1, upgrade_body_ID 2
                // gives 6.
                healthManager.slowSystemMaxTime = OS_GameplayClass.Upgrade.Slow.slowSystemTimeID +
                                                (((float)settingsTower.upgrade_body_ID) * OS_GameplayClass.Upgrade.Slow.slowSystemTimeUpgrade);


                healthManager.slowSystemSpeed = 2.1f;
                return true;

            }
            return false;
        }
        /// <summary>
        /// Applies the same slow effect as a fixed level-3 tower, with no tower needed, for poison
        /// that hits every enemy at once.
        /// </summary>
        public static bool SetGlobalPoison(GameObject target)
        {
            if (target.GetComponent<HealthManager>())
            {
                HealthManager healthManager = target.GetComponent<HealthManager>();
                if (healthManager.shieldHealth)
                {
                    return false;
                }
                healthManager.slowSystemActive = true;
                healthManager.slowSystem.SetActive(true);

                healthManager.slowSystemTimer = OS_GameplayClass.Time.time();
                // With the Slow defaults: 0.075 + 3 * 0.0075 = 0.0975 damage and 4 + 3 * 1 = 7
                // time units, at speed 2.5.
                healthManager.slowSystemDamageAmount = (OS_GameplayClass.Upgrade.Slow.slowSystemDamageAmount +
                  (3f * OS_GameplayClass.Upgrade.Slow.slowSystemUpgradeID));

                healthManager.slowSystemMaxTime = OS_GameplayClass.Upgrade.Slow.slowSystemTimeID +
                                                (3 * OS_GameplayClass.Upgrade.Slow.slowSystemTimeUpgrade);


                healthManager.slowSystemSpeed = 2.5f;
                return true;

            }
            return false;
        }

        /// <summary>
        /// Slows without real damage: damage 0.0001, a fixed duration of 2 and speed 4, whatever
        /// the tower's level; the tower argument is not read.
        /// </summary>
        public static bool SetOnlySlowTowers(GameObject tower, GameObject target)
        {
            if (target.GetComponent<HealthManager>())
            {
                HealthManager healthManager = target.GetComponent<HealthManager>();
                if (healthManager.shieldHealth)
                {
                    return false;
                }
                healthManager.slowSystemActive = true;
                healthManager.slowSystem.SetActive(true);

                healthManager.slowSystemTimer = OS_GameplayClass.Time.time();
                healthManager.slowSystemDamageAmount = 0.0001f;

                healthManager.slowSystemMaxTime = 2f;


                healthManager.slowSystemSpeed = 4f;
                return true;

            }
            return false;
        }
    }
    /// <summary>
    /// State for dragging and placing towers, plus the power meter that refills over game time and
    /// its two gem upgrades (capacity and refill speed).
    /// </summary>
    public class DragItems
    {
        public static GameObject selectItem;
        public static bool updateReports;
        public static bool checkPosition;

        public static bool dragingItem;
        public static GameObject itemObject;
        public static GameObject warriorObject;
        public static forces itemObjectEnum;
        public static bool forcesSelection;
        public static GameObject forcesSelectionTrans;
        public static ForcesSelection towersStore;
        public static ForcesSelection towersStoreB;
        public static int towersStoreID;
        public static int towersModeID;
        public static int towersStoreUp2;
        public static GameObject spawnForcesTrans;
        public static Vector3 clickPosition;
        public static float checkPositionRadius = 0.75f;

        public static float towersRadius = 9f;
        /// <summary>
        /// Capacity of the meter; WarriorProgressReset recalculates it from the capacity upgrade
        /// level and extraPowerProgress.
        /// </summary>
        public static int addWarriorsMax = 150;
        public static int addWarriorsCount = 150;
        public static float powerSpeed = 1f;
        public static int mainUpgradeID = 1;
        public static int needUpgradeOnGem = 20;
        public static int mainUpgradeSpeedID = 1;
        public static int needUpgradeSpeedOnGem = 20;
        public static float addWarriorsCountByTime;
        public static bool addWarriorsCountStart;
        public static float addWarriorsCountTimer;
        /// <summary>
        /// Refills addWarriorsCount from the game clock: the first call after a reset anchors a
        /// timer so that the count starts at its current value, and later calls derive the count
        /// only from elapsed time times powerSpeed, within 0 and addWarriorsMax.
        /// </summary>
        public static void WarriorUpdateCount()
        {
            if (!addWarriorsCountStart)
            {
                addWarriorsCountStart = true;
                // With the clock at 10, powerSpeed 1 and a count of 150, the anchor becomes -140,
                // so the first result is again 150.
                addWarriorsCountTimer = (OS_GameplayClass.Time.time() * powerSpeed) - addWarriorsCount;
            }
            // Once started, a value written to addWarriorsCount from outside is replaced here on
            // the next call unless addWarriorsCountStart is cleared first.
            addWarriorsCountByTime = (OS_GameplayClass.Time.time() * powerSpeed) - addWarriorsCountTimer;
            // Keeps the meter within 0 to addWarriorsMax even after long play; the floor below
            // then drops the fraction, so 37.9 shows as 37.
            addWarriorsCountByTime = Mathf.Clamp(addWarriorsCountByTime, 0f, addWarriorsMax);
            addWarriorsCount = Mathf.FloorToInt(addWarriorsCountByTime);
        }
        /// <summary>
        /// Recomputes capacity and refill speed from the upgrade levels and fills the meter;
        /// clearing addWarriorsCountStart makes the next WarriorUpdateCount re-anchor from the full
        /// value.
        /// </summary>
        public static void WarriorProgressReset()
        {
            // Capacity level 5 with no bonus gives 150 + 40 = 190.
            addWarriorsMax = 150 + ((mainUpgradeID - 1) * 10) + extraPowerProgress;
            // Speed levels up to 11 give the minimum of 1; level 16 gives 1.5.
            powerSpeed = Mathf.Max(1f, ((mainUpgradeSpeedID - 1) * 0.1f));

            // Tool 17 adds a percentage of the current speed, with negative tool values treated as
            // 0: at 20 percent, speed 1.5 becomes 1.8.
            float upgradePowerAmount = Mathf.Max(0, OS_OnlineClass.ArenaMode.ItemsManager.UseOfTools.GetPowerByToolsID(17)) / 100f;
            upgradePowerAmount *= powerSpeed;

            powerSpeed += upgradePowerAmount;
            addWarriorsCountStart = false;
            addWarriorsCountByTime = addWarriorsMax;
            addWarriorsCount = addWarriorsMax;
        }
        /// <summary>
        /// Key part for the stored capacity level; TowersScore stores it with a leading underscore,
        /// the same name DeleteProfile removes.
        /// </summary>
        private const string type = "BluePower";
        public const int maxUpgradeID = 21;
        private const string type2 = "BluePowerSpeed";
        public const int maxUpgradeSpeedID = 16;
        public static bool finishDraging;
        public static int extraPowerProgress;
        /// <summary>
        /// Loads one of the two meter upgrades (0 = capacity, any other value = speed), recomputes
        /// its gem cost, reports it to UpgradeByGems and then always resets the meter, which
        /// refills it.
        /// </summary>
        public static void GetTowersInfo(int id)
        {

            if (id == 0)
            {
                int num = OS_GameplayClass.Upgrade.TowersScore.GetStoreTowersStatus(type, maxUpgradeID);
                mainUpgradeID = Mathf.Max(1, num);
                // Capacity level 1 costs -20 + 30 * 2 * 1 = 40 gems and level 15 costs 1330, plus
                // OS_ListScores.gameIsHackID, which SetTowersInfo subtracts again when charging.
                needUpgradeOnGem = OS_GameplayClass.Upgrade.GetGemsInUpgrades(mainUpgradeID, 10f, -20, 30) + OS_ListScores.gameIsHackID;
                OS_GameplayClass.Upgrade.UpgradeByGems(0, needUpgradeOnGem, mainUpgradeID, maxUpgradeID);
            }
            else
            {
                int num = OS_GameplayClass.Upgrade.TowersScore.GetStoreTowersStatus(type2, maxUpgradeSpeedID);
                mainUpgradeSpeedID = num;
                // The speed level is not floored to 1, so a fresh profile starts at 0 and costs
                // 100 + 30 * 2 * 0 = 100 gems; level 5 costs 400.
                needUpgradeSpeedOnGem = OS_GameplayClass.Upgrade.GetGemsInUpgrades(mainUpgradeSpeedID, 5f, 100, 30) + OS_ListScores.gameIsHackID;
                OS_GameplayClass.Upgrade.UpgradeByGems(1, needUpgradeSpeedOnGem, mainUpgradeSpeedID, maxUpgradeSpeedID);
            }
            WarriorProgressReset();
        }


        /// <summary>
        /// Buys the next level of upgrade id (0 capacity, other speed). With lockgem true no gems
        /// are taken. Only the stored level is capped at its maximum; call GetTowersInfo afterwards
        /// to refresh the cost and the meter.
        /// </summary>
        public static void SetTowersInfo(int id, bool lockgem)
        {
            if (id == 0)
            {
                // gameIsHackID is removed from the stored cost, so the gems charged equal the
                // formula value; when the balance is short, RedGemsEntry opens the shop and the
                // level stays unchanged.
                if (!lockgem && !OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-(needUpgradeOnGem - OS_ListScores.gameIsHackID)))
                {
                    return;
                }
                // The in-memory level is raised without a cap, while SetStoreTowersStatus caps the
                // saved copy.
                mainUpgradeID++;
                OS_GameplayClass.Upgrade.TowersScore.SetStoreTowersStatus(type, mainUpgradeID, maxUpgradeID);
            }
            else
            {
                if (!lockgem && !OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-(needUpgradeSpeedOnGem - OS_ListScores.gameIsHackID)))
                {
                    return;
                }
                mainUpgradeSpeedID++;
                OS_GameplayClass.Upgrade.TowersScore.SetStoreTowersStatus(type2, mainUpgradeSpeedID, maxUpgradeSpeedID);
            }
        }
    }
    /// <summary>
    /// Upgrade rules shared by every item: affordability tracking, enemy id maps, spawn delays, gem
    /// cost formulas, text parsing and number formatting, with nested classes for each subsystem.
    /// </summary>
    public class Upgrade
    {
        public static bool canUpgradeByGems;
        public static int canUpgradeByGemsCounter;
        /// <summary>
        /// Ids of items the player can afford to upgrade now, filled by TotalStoreUp; it is null
        /// until UpgradeNumberRestart runs, which turns recording off.
        /// </summary>
        private static int[] storeAllUp;
        private static bool upgradeNumberActive;
        public static int canUsingEscapeID = 0;
        public static bool itemsUpgradeNow;
        public static float extraHPCall = 1f;
        public static GameUpgradeInfoSystem gameUpgradeSys;
        /// <summary>
        /// Starts a new affordability scan with 30 empty slots and a zero counter. Passing true
        /// disables recording for this scan, so UpgradeByGems then ignores every call.
        /// </summary>
        public static void UpgradeNumberRestart(bool act)
        {
            storeAllUp = null;
            storeAllUp = new int[30];

            upgradeNumberActive = act;
            canUpgradeByGemsCounter = 0;
            canUpgradeByGems = false;
        }
        /// <summary>
        /// Records item id as affordable. Ids used here: 0 and 1 power meter, 2 health, 3 meats, 4
        /// ice cube, 5 rain of fire, 6 to 13 tower and tower-power pairs, and 14 upward for
        /// PowersClass slots.
        /// </summary>
        public static void UpgradeByGems(int id, int currentGems, int mainUpID, int maxUpID)
        {
            if (upgradeNumberActive)
            {
                return;
            }
            if (storeAllUp == null)
            {
                return;
            }
            int rGem = OS_GameplayClass.Upgrade.GemManager.GetRedGems();
            // All must hold: the balance covers the cost, the cost and the balance both exceed 9,
            // and the item has a level above 0, so free and unowned items never count.
            if (rGem >= currentGems && currentGems > 9 && rGem > 9 &&
            mainUpID > 0)
            {
                // Until 20 normal levels are unlocked, only items in the lower half of their range
                // count: with a maximum of 21, levels 1 to 10 qualify (21 / 2 is 10 in integer
                // math).
                if (OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode") < 20)
                {
                    if (mainUpID <= maxUpID / 2)
                    {
                        TotalStoreUp(id);
                    }
                }
                else
                {
                    TotalStoreUp(id);
                }
            }
        }
        /// <summary>
        /// Adds id to storeAllUp unless it is already there; canUpgradeByGems turns true when a
        /// second distinct id arrives.
        /// </summary>
        private static void TotalStoreUp(int id)
        {
            bool cUp = true;
            // Scans the filled slots plus the next empty ones for a duplicate.
            for (int i = 0; i < canUpgradeByGemsCounter + 2; i++)
            {
                if (storeAllUp[i] == id)
                {
                    cUp = false;
                    break;
                }
            }
            if (cUp)
            {
                storeAllUp[canUpgradeByGemsCounter] = id;
                canUpgradeByGemsCounter++;
                // With two or more different affordable items, the flag is raised.
                if (canUpgradeByGemsCounter > 1)
                {
                    canUpgradeByGems = true;
                }
            }
        }
        /// <summary>
        /// Maps a numeric enemy id to a normal enemy kind, or None. The id sets used by the normal,
        /// wizard and boss maps do not overlap, so for any id at most one of the three returns
        /// something other than None.
        /// </summary>
        public static enemyNormalType GetEnemyType(int id)
        {
            enemyNormalType mobID = enemyNormalType.None;
            if (id == 1)
            {
                mobID = enemyNormalType.SmallFish;
            }
            if (id == 2)
            {
                mobID = enemyNormalType.BigFish;
            }
            if (id == 4)
            {
                mobID = enemyNormalType.AngryFish;
            }
            if (id == 7)
            {
                mobID = enemyNormalType.SmallOctapus;
            }
            if (id == 9)
            {
                mobID = enemyNormalType.SmallWizard;
            }
            if (id == 11)
            {
                mobID = enemyNormalType.BigMonster;
            }
            if (id == 12)
            {
                mobID = enemyNormalType.SmallMonster;
            }
            if (id == 16)
            {
                mobID = enemyNormalType.Shark;
            }
            if (id == 19)
            {
                mobID = enemyNormalType.BoughFloating;
            }
            if (id == 21)
            {
                mobID = enemyNormalType.BlackSmallFish;
            }
            if (id == 22)
            {
                mobID = enemyNormalType.FatMonster;
            }
            if (id == 25)
            {
                mobID = enemyNormalType.BakhtakFish;
            }
            if (id == 26)
            {
                mobID = enemyNormalType.NormalEnemy13;
            }
            if (id == 27)
            {
                mobID = enemyNormalType.NormalEnemy14;
            }
            if (id == 28)
            {
                mobID = enemyNormalType.NormalEnemy15;
            }
            return mobID;
        }

        /// <summary>
        /// Wizard ids 3, 5, 6, 8, 13, 15 and 23; every other id gives None.
        /// </summary>
        public static enemyWizardType GetEnemyWizardType(int id)
        {
            enemyWizardType mobID = enemyWizardType.None;
            if (id == 3)
            {
                mobID = enemyWizardType.VanishFish;
            }
            if (id == 5)
            {
                mobID = enemyWizardType.HealingFish;
            }
            if (id == 6)
            {
                mobID = enemyWizardType.SpeedUpFish;
            }
            if (id == 8)
            {
                mobID = enemyWizardType.RaiseSmallOctapus;
            }
            if (id == 13)
            {
                mobID = enemyWizardType.HungryFish;
            }
            if (id == 15)
            {
                mobID = enemyWizardType.WizardFish;
            }
            if (id == 23)
            {
                mobID = enemyWizardType.BlackFish;
            }
            return mobID;
        }

        /// <summary>
        /// Boss ids 10, 14, 17, 18, 20 and 24; every other id gives None.
        /// </summary>
        public static enemyBossType GetEnemyBossType(int id)
        {
            enemyBossType mobID = enemyBossType.None;
            if (id == 10)
            {
                mobID = enemyBossType.BossLaser;
            }
            if (id == 14)
            {
                mobID = enemyBossType.ShieldFish;
            }
            if (id == 17)
            {
                mobID = enemyBossType.FatShark;
            }
            if (id == 18)
            {
                mobID = enemyBossType.BossManster;
            }
            if (
            id == 20)
            {
                mobID = enemyBossType.BossPoison;
            }
            if (id == 24)
            {
                mobID = enemyBossType.MetalFish;
            }
            return mobID;
        }
        /// <summary>
        /// Spawn delay for one enemy kind. mode picks how difficulty is measured and status picks
        /// the variant: 0 for the delay between spawns (clamped in modes 0 and 2), 1 for the pause
        /// before the next group.
        /// </summary>
        public static float GetDelaySpawnTimeForEnemies(int enemyType, int mode, int status)
        {
            // In level modes above 3, modes 0 and 2 are replaced by mode 8, a fixed difficulty of
            // 7.
            if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID > 3)
            {
                if (mode == 0 || mode == 2)
                {
                    mode = 8;
                }
            }
            int difLvl = 0;
            float delaySpawnTimeX = 1f;
            float delaySpawnTimeP = 0f;
            // Resets the shared extra-HP factor to 1; GetEnemyGroups copies it right after each
            // call.
            extraHPCall = 1f;
            // Each level mode shifts difficulty by 9: mode ID 1 adds 0 and mode ID 2 adds 9.
            int modeLvl = (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID * 9) - 9;
            if (mode == 0)
            {
                // Mode 0 example: level 3, sub-level 2, mode ID 1 gives (6 + 2 + 0) / 2.25 = 3.56,
                // rounded to 4.
                difLvl = Mathf.RoundToInt(
                ((OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") * 2) +
                OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentSubLevel") + modeLvl) / 2.25f);
            }
            if (mode == 1)
            {
                difLvl = 3;
            }
            if (mode == 3)
            {
                difLvl = 5;
            }
            if (mode == 4)
            {
                difLvl = 1;
            }
            if (mode == 6)
            {
                difLvl = 2;
            }
            if (mode == 7)
            {
                difLvl = 4;
            }
            if (mode == 8)
            {
                difLvl = 7;
            }
            if (mode == 2)
            {
                // Mode 2 has no divisor: level 3, sub-level 2, mode ID 1 gives 6 + 3 + 0 = 9.
                // Modes not listed keep difficulty 0.
                difLvl = Mathf.RoundToInt(
                (OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") * 2) +
                ((OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentSubLevel") + 1) + modeLvl));

            }
            if (status == 1)
            {
                if (mode == 0 && mode == 2)
                {
                    difLvl = Mathf.RoundToInt(
                ((OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") * 2) +
                OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentSubLevel") + modeLvl) / 2.25f);
                }
            }


            ///ID Enemy////
            ///1 small unit ,5 unit ,9 unit , 2 bigunit,3 unit , 4 unit ,21 unit
            ///7 unit, 8 unit 10 unit  unit 20
            ///11 unit ,12 unit, 19 unit, 22 unit

            if (enemyType == 1 || enemyType == 5 || enemyType == 6 || enemyType == 9)
            {
                // Each group of kinds subtracts difficulty from its own base, never going below
                // 0.25: kind 1 at difficulty 4 gives 6 - 4 + 0.5 = 2.5. Kinds not listed keep the
                // delay of 1.
                delaySpawnTimeX = Mathf.Max(0.25f, 6f - difLvl + 0.5f);
            }
            if (enemyType == 2 || enemyType == 3)
            {
                delaySpawnTimeX = Mathf.Max(0.25f, 4.25f - difLvl + 0.5f);
            }
            if (enemyType == 4)
            {
                delaySpawnTimeX = Mathf.Max(0.25f, 4f - difLvl + 0.5f);
            }
            if (enemyType == 11 || enemyType == 12 || enemyType == 19 || enemyType == 22)
            {
                delaySpawnTimeX = Mathf.Max(0.25f, 7f - difLvl + 0.5f);
            }
            if (enemyType == 21)
            {
                delaySpawnTimeX = Mathf.Max(0.25f, 6f - difLvl + 0.5f);
            }
            if (enemyType == 7 || enemyType == 8 || enemyType == 10 || enemyType == 20)
            {
                delaySpawnTimeX = Mathf.Max(0.25f, 7.5f - difLvl + 0.5f);

            }




            ///ID Wizard///
            ///3 vinish ,5 add hp, 6 speed ,8 small wizard /
            ///13 hungry, 15 w/ball , 23 black 

            if (mode == 5)
            {
                // Mode 5 spawns at a fixed 0.1 whatever the kind or difficulty.
                delaySpawnTimeX = 0.1f;
            }
            // Mode 10 uses a fixed 0.15 between spawns and 3.5 between groups.
            if (mode == 10)
            {

                if (status == 0)
                {
                    delaySpawnTimeX = 0.15f;
                }
                else
                {
                    delaySpawnTimeX = 3.5f;
                }
            }
            // In modes 0 and 2 the spawn delay stays between 1 and 9: kind 1 at difficulty 9 gives
            // -2.5, raised to 0.25 and then to 1.
            if (mode == 0 || mode == 2)
            {
                if (status == 0)
                {
                    delaySpawnTimeX = Mathf.Clamp(delaySpawnTimeX, 1f, 9f);
                }
            }
            return delaySpawnTimeX + delaySpawnTimeP;

        }
        /// <summary>
        /// Gem cost of an upgrade: the level divided by upRange, rounded and at least 1, picks a
        /// tier, and the cost is startingRateGem + upgradeRateGem * (tier + 1) * level.
        /// </summary>
        public static int GetGemsInUpgrades(int upID, float upRange, int startingRateGem, int upgradeRateGem)
        {

            float ID = upID;
            // Mathf.RoundToInt rounds halves to the even integer, so 1.5 gives 2 and 2.5 gives 2.
            int currentUPID = Mathf.RoundToInt(Mathf.Max(1f, ID / upRange));
            // Level 7 with upRange 3, base -70 and rate 60: tier 2, cost -70 + 60 * 3 * 7 = 1190.
            int upGem = startingRateGem + (upgradeRateGem * (currentUPID + 1) * upID);
            return upGem;

        }
        /// <summary>
        /// Returns half the level (integer division) for levels that are multiples of 3 and 0
        /// otherwise: 9 gives 4, 8 gives 0.
        /// </summary>
        public static int GetUpgradeRange(int upID, int upValue)
        {
            int rStatus = 0;
            if (!OS_GameplayClass.IsOdd2(upID))
            {
                rStatus = upID / 2;
            }
            return rStatus;
        }
        /// <summary>
        /// Parses the integer between two delimiters, each found at its first occurrence from the
        /// start of the string; the start delimiter is taken as one character long. int.Parse
        /// throws when the span is not a number.
        /// </summary>
        public static int GetLineInt(string lnStr, string mainStr, string mainStr2)
        {
            int firstDivisorPosition = Mathf.Max(0, lnStr.IndexOf(mainStr, 0));
            int secondDivisorPosition = lnStr.IndexOf(mainStr2, 0);
            // For "[3+12-4*7]" with "+" and "-": the "+" is at 2 and the "-" at 5, so the span is
            // "12". A missing start delimiter counts as index 0, so parsing begins at index 1.
            string mainString = lnStr.Substring(firstDivisorPosition + 1, secondDivisorPosition - (firstDivisorPosition + 1));
            return int.Parse(mainString);
        }
        /// <summary>
        /// Reads the two-character field number start, counted from 1: in "051203", start 2 gives
        /// "12", that is 12.
        /// </summary>
        public static int GetLineIntTwo(string lnStr, int start)
        {
            string mainString = lnStr.Substring((start - 1) * 2, 2);
            return int.Parse(mainString);
        }
        /// <summary>
        /// Returns the three-character field number start, counted from 1: in "abcdef", start 2
        /// gives "def".
        /// </summary>
        public static string GetLineStringThere(string lnStr, int start)
        {
            string mainString = lnStr.Substring((start - 1) * 3, 3);
            return mainString;
        }
        /// <summary>
        /// Two-character field read as a float after logging it; float.Parse uses the current
        /// culture, which makes no difference for plain digits.
        /// </summary>
        public static float GetLineFloatTwo(string lnStr, int start)
        {
            string mainString = lnStr.Substring((start - 1) * 2, 2);
            Debug.Log(mainString);
            return float.Parse(mainString);
        }
        /// <summary>
        /// Float version of GetLineInt, with the same delimiter rules and float.Parse.
        /// </summary>
        public static float GetLineFloat(string lnStr, string mainStr, string mainStr2)
        {
            int firstDivisorPosition = Mathf.Max(0, lnStr.IndexOf(mainStr, 0));
            int secondDivisorPosition = lnStr.IndexOf(mainStr2, 0);
            string mainString = lnStr.Substring(firstDivisorPosition + 1, secondDivisorPosition - (firstDivisorPosition + 1));
            return float.Parse(mainString);
        }
        /// <summary>
        /// Pads 0 to 9 to two digits ("07"); 10 to 99 unchanged; 100 and above give an empty
        /// string.
        /// </summary>
        public static string GetNumberOnString(int n)
        {
            string strNum = string.Empty;
            if (n < 10)
            {
                strNum = "0" + n;
            }
            if (n >= 10 && n < 100)
            {
                strNum = string.Empty + n;
            }

            return strNum;
        }
        /// <summary>
        /// Zero-pads to five digits: 42 gives "00042"; values from 100000 upward give an empty
        /// string.
        /// </summary>
        public static string GetNumberOnStringB(int n)
        {
            string strNum = string.Empty;
            if (n < 10)
            {
                strNum = "0000" + n;
            }
            if (n >= 10 && n < 100)
            {
                strNum = "000" + n;
            }
            if (n >= 100 && n < 1000)
            {
                strNum = "00" + n;
            }
            if (n >= 1000 && n < 10000)
            {
                strNum = "0" + n;
            }
            if (n >= 10000 && n < 100000)
            {
                strNum = string.Empty + n;
            }
            return strNum;
        }
        public static string GetNumberOnStringDollar(int n)
        {
            string comma = string.Empty;
            string strNum = string.Empty + n;
            if (n >= 1000 && n < 10000)
            {
                strNum = strNum.Insert(1, comma);
            }
            if (n >= 10000 && n < 100000)
            {
                strNum = strNum.Insert(2, comma);
            }
            if (n >= 100000 && n < 1000000)
            {
                strNum = strNum.Insert(3, comma);
            }
            if (n >= 1000000 && n < 10000000)
            {
                strNum = strNum.Insert(1, comma);
                strNum = strNum.Insert(5, comma);
            }
            return strNum;
        }
        /// <summary>
        /// Adds thousands commas for values up to 9,999,999; larger values come back without
        /// separators.
        /// </summary>
        public static string GetNumberOnStringPrice(int n)
        {
            string comma = ",";
            string strNum = string.Empty + n;
            if (n >= 1000 && n < 10000)
            {
                strNum = strNum.Insert(1, comma);
            }
            if (n >= 10000 && n < 100000)
            {
                strNum = strNum.Insert(2, comma);
            }
            if (n >= 100000 && n < 1000000)
            {
                strNum = strNum.Insert(3, comma);
            }
            if (n >= 1000000 && n < 10000000)
            {
                // For seven digits the second comma goes at 5 because the first one has already
                // shifted the text: 1234567 becomes "1,234567" and then "1,234,567".
                strNum = strNum.Insert(1, comma);
                strNum = strNum.Insert(5, comma);
            }
            return strNum;
        }

        /// <summary>
        /// Builds the signed label for an arena item value; ids outside 0 to 4 give an empty
        /// string.
        /// </summary>
        public static string GetArenaItemsType(int id, int number)
        {
            string numberText = string.Empty;
            if (id == 0)
            {
                numberText = "+%" + number;
            }
            if (id == 1)
            {
                numberText = "+" + number;
            }
            if (id == 2)
            {
                numberText = "-" + number;
            }
            // Language 0 puts the percent sign before the minus and other languages after it, so
            // 15 shows as "%-15" or "-%15".
            if (id == 3)
            {
                if (OS_ProcessorStatic.Fonts.languageID == 0)
                {
                    numberText = "%-" + number;
                }
                else
                {
                    numberText = "-%" + number;
                }
            }
            if (id == 4)
            {
                numberText = "%" + number;
            }
            return numberText;
        }
        /// <summary>
        /// For ids below the number of unlocked normal levels, a random value from 0 to maxNum - 1
        /// replaces mainNum (integer Random.Range excludes the top); with 5 levels unlocked, id 3
        /// gets a random value and id 7 keeps mainNum.
        /// </summary>
        public static int GetArenaItemsLock(int id, int mainNum, int maxNum)
        {
            int num = mainNum;
            if (id < OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode"))
            {
                num = UnityEngine.Random.Range(0, maxNum);
            }
            return num;
        }
        /// <summary>
        /// Profile names and emails for up to three slots, plus highscores. profileSelection is the
        /// key prefix GameInfo puts in front of profile-specific PlayerPrefs keys.
        /// </summary>
        public class ProfileStatus
        {
            /// <summary>
            /// Highscores are kept in the form OS_ListScores.GetStrDic produces and read back
            /// through GetStrDicToInt; reading a key other than these two throws
            /// KeyNotFoundException, while writing one adds it.
            /// </summary>
            private static IDictionary<string, string> highscoreDictionary = new Dictionary<string, string>()
            {
                {"CurrentHighscore",OS_ListScores.GetStrDic("0")},
                {"CurrentHighscorePlayer",OS_ListScores.GetStrDic("0")}

            };

            public static int profileID = 0;
            public static string highscoreTable = "endeless_highscore_01";

            public static string profileUsernameA = string.Empty;
            public static string profileEmailA = string.Empty;

            public static string profileUsernameB = string.Empty;
            public static string profileEmailB = string.Empty;

            public static string profileUsernameC = string.Empty;
            public static string profileEmailC = string.Empty;

            /// <summary>
            /// Name of the active profile; changing it switches every later GameInfo read and write
            /// to that profile's keys.
            /// </summary>
            public static string profileSelection = string.Empty;
            public static string profileEmailSelection = string.Empty;

            public static int profileSelectionID = 0;

            //Edit profile
            public static bool editProfile;
            public static int editProfileType;
            public static bool editCodeAward;
            /// <summary>
            /// Converts the value the same way as the initial entries, so GetHighscoreDicInt can
            /// read it back.
            /// </summary>
            public static void SetHighscoreDic(string str, string value)
            {
                highscoreDictionary[str] = OS_ListScores.GetStrDic(value);
            }
            /// <summary>
            /// Throws for keys never added, as the dictionary indexer does.
            /// </summary>
            public static int GetHighscoreDicInt(string str)
            {
                return OS_ListScores.GetStrDicToInt(highscoreDictionary[str]);
            }
            public static void CurrentHighscoreSafeStorePlayer(int hscore)
            {
                SetHighscoreDic("CurrentHighscorePlayer", hscore.ToString());
            }
            public static void CurrentHighscoreSafeStore(int hscore)
            {
                SetHighscoreDic("CurrentHighscore", hscore.ToString());
            }
            /// <summary>
            /// Read, add, write: adding 50 to a stored 120 leaves 170.
            /// </summary>
            public static void AddCurrentHighscoreSafeStore(int hscore)
            {
                int score = GetHighscoreDicInt("CurrentHighscore");
                score += hscore;
                SetHighscoreDic("CurrentHighscore", score.ToString());
            }
            public static int GetCurrentHighscoreSafeStore()
            {
                return GetHighscoreDicInt("CurrentHighscore");
            }
            public static int GetCurrentHighscoreSafeStorePlayer()
            {
                return GetHighscoreDicInt("CurrentHighscorePlayer");
            }
        }
        /// <summary>
        /// 60 per-challenge highscore texts with an update flag each, indexed by challenge id.
        /// </summary>
        public class HighscoreList
        {
            public static bool storeHighscore = false;
            public static bool highscoreActive = false;
            private static hscoreList[] hsList = new hscoreList[60];
            /// <summary>
            /// Creates the 60 entries once; storeHighscore keeps later calls from wiping texts
            /// already loaded. Every other method here needs this to have run first.
            /// </summary>
            public static void SetHighscores()
            {
                if (!storeHighscore)
                {
                    for (int i = 0; i < 60; i++)
                    {
                        hsList[i] = new hscoreList();
                        hsList[i].hsList = string.Empty;
                        hsList[i].hsListUpdate = false;
                    }
                    storeHighscore = true;
                }
            }
            public class hscoreList
            {
                public string hsList = string.Empty;
                public bool hsListUpdate = false;
            }
            /// <summary>
            /// Clears the entry of the challenge currently selected in
            /// LevelsStatus.selectChallengeID.
            /// </summary>
            public static void ClearAnyHighscores()
            {
                int currID = OS_GameplayClass.Upgrade.LevelsStatus.selectChallengeID;
                hsList[currID].hsList = string.Empty;
                hsList[currID].hsListUpdate = false;
            }
            /// <summary>
            /// ids must be 0 to 59; others throw.
            /// </summary>
            public static void SetHSListText(int id, string text)
            {
                hsList[id].hsList = text;
            }
            public static string GetHSListText(int id)
            {
                return hsList[id].hsList;
            }
            public static void SetHSListActive(int id, bool upd)
            {
                hsList[id].hsListUpdate = upd;
            }
            public static bool GetHSListActive(int id)
            {
                Debug.Log(id);

                return hsList[id].hsListUpdate;
            }
        }
        /// <summary>
        /// Shared counters for challenge waves and the builder that turns challenge definitions
        /// into timed enemy groups.
        /// </summary>
        public class EnemyChallenge
        {
            public static int pathModeSupport = 0;
            public static int groupCounter;
            public static string[] enemiesGroup;
            /// <summary>
            /// Null means extra-enemy upgrades are off; GetExtraEnemiesUpgradeActive reports only
            /// whether an array exists.
            /// </summary>
            public static int[] extraEnemiesUpgrade;
            public static int destoryNumberForAchieve;
            public static int killTotalEnemies;
            public static void StartExtraEnemiesUpgrade(int n)
            {
                extraEnemiesUpgrade = new int[n];
            }
            public static bool GetExtraEnemiesUpgradeActive()
            {
                bool active = false;
                if (extraEnemiesUpgrade != null)
                {
                    active = true;
                }
                return active;
            }
            public static void SetExtraEnemiesClear()
            {
                extraEnemiesUpgrade = null;
            }
            /// <summary>
            /// Builds maxGroup enemy groups from the first maxGroup definitions, so challengeIDs
            /// must have at least that many. Each group's start delay is the pause computed for the
            /// group before it, with special cases for kinds 5, 6 and 8.
            /// </summary>
            public static EnemyTypes[] GetEnemyGroups(int maxGroup, challengeMode[] challengeIDs)
            {
                EnemyTypes[] challengeIDs2 = new EnemyTypes[maxGroup];
                float tempTime = 0f;
                for (int i = 0; i < challengeIDs2.Length; i++)
                {
                    // The kind is sent to all three type maps; only the one matching it returns a
                    // kind other than None.
                    int enemyType = challengeIDs[i].enemyTypeEx;
                    float firstStartDelay = 0f;
                    if (tempTime > 0f)
                    {
                        firstStartDelay = tempTime;
                    }
                    challengeIDs2[i] = new EnemyTypes();
                    // Spawn interval within the group (status 0).
                    challengeIDs2[i].delaySpawn = OS_GameplayClass.Upgrade.GetDelaySpawnTimeForEnemies(enemyType, challengeIDs[i].upgradeTime, 0);
                    // Must follow the call above, which resets extraHPCall.
                    challengeIDs2[i].extraHPCall = OS_GameplayClass.Upgrade.extraHPCall;
                    challengeIDs2[i].enemyNormal = OS_GameplayClass.Upgrade.GetEnemyType(enemyType);
                    challengeIDs2[i].enemyWizard = OS_GameplayClass.Upgrade.GetEnemyWizardType(enemyType);
                    challengeIDs2[i].enemyBoss = OS_GameplayClass.Upgrade.GetEnemyBossType(enemyType);
                    challengeIDs2[i].endDelay = 0f;
                    // Pause after this group (status 1), kept for the next group: a kind-1 group
                    // in mode 1 has difficulty 3 and a pause of 6 - 3 + 0.5 = 3.5.
                    tempTime = OS_GameplayClass.Upgrade.GetDelaySpawnTimeForEnemies(enemyType, challengeIDs[i].upgradeTime, 1);
                    challengeIDs2[i].firstStartDelay = 0f;
                    // The first group always starts at once; firstStartDelay was taken before
                    // tempTime was updated, so it is the previous group's pause.
                    if (i > 0)
                    {
                        challengeIDs2[i].firstStartDelay = firstStartDelay;
                        // A kind-5 group starts after a fixed 5 and lets the next group start
                        // without a pause.
                        if (enemyType == 5)
                        {
                            challengeIDs2[i].firstStartDelay = 5f;
                            tempTime = 0f;
                        }
                        // A kind-8 group starts after a fixed 6 but still passes its own pause to
                        // the next group.
                        if (enemyType == 8)
                        {
                            challengeIDs2[i].firstStartDelay = 6f;
                        }
                    }
                    // A kind-6 group starts at once at any position, and the group after it waits
                    // 6.
                    if (enemyType == 6)
                    {
                        challengeIDs2[i].firstStartDelay = 0;
                        tempTime = 6f;
                    }
                    // The definition stores the count minus one: 4 in the definition means 5
                    // enemies.
                    challengeIDs2[i].enemyTypeCount = challengeIDs[i].totalEnemiesInGroup + 1;
                }
                return challengeIDs2;
            }
        }
        /// <summary>
        /// Achievements with up to 40 entries. Definitions live in memory, while progress and
        /// collected flags are persisted per profile under the Achievements keys; numeric ids
        /// select the hard-coded triggers and rewards below.
        /// </summary>
        public class Achievements
        {
            public static bool buildAchievements = false;
            public static bool canSwichAchievements = false;
            /// <summary>
            /// Filled in order by SetAchievements; entries past achieveCounter stay null.
            /// </summary>
            private static achievList[] achivementsList = new achievList[40];
            /// <summary>
            /// Index of the last defined entry; -1 means none.
            /// </summary>
            public static int achieveCounter = -1;
            public static int collectCounter;
            public static int activeAchievementsID = -1;
            public class achievList
            {
                public int titleTextID;
                public bool receivedPoint;
                public int collectPointID;
                public int collectID;
                public int fullNameID = 1;
                public int earnpoint = 20;
                public int elapsePoint;
                public int maxPoint = 1;
                public bool progressBar = true;
            }
            /// <summary>
            /// Drops all definitions and counters; persisted progress is not touched.
            /// </summary>
            public static void RestartAchievements()
            {
                achivementsList = null;
                achivementsList = new achievList[0];
                achivementsList = new achievList[40];
                achieveCounter = -1;
                collectCounter = 0;

            }
            /// <summary>
            /// Appends the next definition; more than 40 calls without a restart throw.
            /// </summary>
            public static void SetAchievements(int collectID, int earnpoint, int maxPoint, bool pBar)
            {
                achieveCounter++;
                achivementsList[achieveCounter] = new achievList();
                achivementsList[achieveCounter].titleTextID = achieveCounter * 2;
                achivementsList[achieveCounter].fullNameID = (achieveCounter * 2) + 1;
                achivementsList[achieveCounter].receivedPoint = false;
                achivementsList[achieveCounter].collectPointID = 0;
                achivementsList[achieveCounter].collectID = collectID;
                achivementsList[achieveCounter].earnpoint = earnpoint;
                achivementsList[achieveCounter].elapsePoint = 0;
                achivementsList[achieveCounter].maxPoint = maxPoint;
                achivementsList[achieveCounter].progressBar = pBar;
            }
            /// <summary>
            /// Adds one point to the persisted progress. On reaching maxPoint it caps there and
            /// marks the entry collected without granting a reward.
            /// </summary>
            public static void SetStatus_ElapsePoint(int id)
            {
                // Loads the persisted value first, with the in-memory value as default, so
                // progress from earlier sessions is kept.
                achivementsList[id].elapsePoint = GetStatus_ElapsePoint(id);
                achivementsList[id].elapsePoint++;
                if (achivementsList[id].elapsePoint >= achivementsList[id].maxPoint)
                {
                    achivementsList[id].elapsePoint = achivementsList[id].maxPoint;
                    achivementsList[id].receivedPoint = true;

                    // Collected flag set directly, so AwardOnAchievements never runs for this
                    // entry.
                    GameInfo.SaveNumber("Achievements_Act_0" + id, 1);

                }
                // The key is "Achievements_0" plus the id, so entry 12 is stored as
                // "Achievements_012" under the current profile.
                GameInfo.SaveNumber("Achievements_0" + id, achivementsList[id].elapsePoint);
            }
            /// <summary>
            /// Adds one point like the first overload, but on reaching maxPoint it grants the
            /// reward through AwardOnAchievements only when the collected flag is still 0.
            /// </summary>
            public static void SetStatus_ElapsePoint(int id, bool checking)
            {
                achivementsList[id].elapsePoint = GetStatus_ElapsePoint(id);
                achivementsList[id].elapsePoint++;
                if (achivementsList[id].elapsePoint >= achivementsList[id].maxPoint)
                {
                    achivementsList[id].elapsePoint = achivementsList[id].maxPoint;
                    achivementsList[id].receivedPoint = true;
                    // Granting is what sets the flag, and only for some ids, so rewards without a
                    // flag can be granted again later.
                    if (GetStatus_CollectPoint(id) == 0)
                    {
                        activeAchievementsID = id;
                        AwardOnAchievements(id);
                    }
                }
                GameInfo.SaveNumber("Achievements_0" + id, achivementsList[id].elapsePoint);
            }
            /// <summary>
            /// Adds addElapse points at once: with 7 stored, a maximum of 10 and 5 added, progress
            /// caps at 10 and the entry completes.
            /// </summary>
            public static void SetStatus_ElapsePoint(int id, int addElapse)
            {
                achivementsList[id].elapsePoint = GetStatus_ElapsePoint(id);
                achivementsList[id].elapsePoint += addElapse;
                if (achivementsList[id].elapsePoint >= achivementsList[id].maxPoint)
                {
                    achivementsList[id].elapsePoint = achivementsList[id].maxPoint;
                    achivementsList[id].receivedPoint = true;
                    if (GetStatus_CollectPoint(id) == 0)
                    {
                        activeAchievementsID = id;
                        AwardOnAchievements(id);
                    }
                }
                GameInfo.SaveNumber("Achievements_0" + id, achivementsList[id].elapsePoint);
            }
            /// <summary>
            /// Re-checks every defined entry against persisted progress, marks completed ones and
            /// grants pending rewards; run after definitions and profile are loaded so that bonuses
            /// kept only in memory are set again.
            /// </summary>
            public static void CheckingAchievements()
            {
                for (int i = 0; i < achieveCounter + 1; i++)
                {
                    if (GetStatus_ElapsePoint(i) >= GetStatus_Maxpoint(i))
                    {

                        achivementsList[i].receivedPoint = true;
                        // Counts one per completed entry each time this runs, and the total is
                        // saved as Achievements_Collect.
                        collectCounter++;
                        if (GetStatus_CollectPoint(i) == 0)
                        {
                            AwardOnAchievements(i);
                        }
                    }
                }
                GameInfo.SaveNumber("Achievements_Collect", collectCounter);
            }
            public static int GetStatus_TotalCollect()
            {
                return GameInfo.LoadNumber("Achievements_Collect", 0);

            }
            public static int GetStatus_TitleName(int id)
            {
                return achivementsList[id].titleTextID;
            }
            public static int GetStatus_CollectID(int id)
            {
                return achivementsList[id].collectID;
            }
            public static int GetStatus_FullName(int id)
            {
                return achivementsList[id].fullNameID;
            }
            /// <summary>
            /// Always false until buildAchievements is set, so the store methods below can rely on
            /// it being true.
            /// </summary>
            public static bool GetStatus_ReceivedPoint(int id)
            {
                if (!buildAchievements)
                {
                    return false;

                }
                return achivementsList[id].receivedPoint;
            }
            /// <summary>
            /// 1 once the reward was collected; 0 when the key is absent.
            /// </summary>
            public static int GetStatus_CollectPoint(int id)
            {

                return GameInfo.LoadNumber("Achievements_Act_0" + id, 0);
            }
            /// <summary>
            /// Persisted progress, falling back to the in-memory value when nothing was saved.
            /// </summary>
            public static int GetStatus_ElapsePoint(int id)
            {
                return GameInfo.LoadNumber("Achievements_0" + id, achivementsList[id].elapsePoint);
            }
            public static int GetStatus_Earnpoint(int id)
            {
                return achivementsList[id].earnpoint;
            }
            public static int GetStatus_Maxpoint(int id)
            {
                return achivementsList[id].maxPoint;
            }
            public static bool GetStatus_ProgressBar(int id)
            {
                return achivementsList[id].progressBar;
            }
            /// <summary>
            /// Zeroes progress and collected flags for all 40 slots of the current profile.
            /// </summary>
            public static void RemoveAllKeyStore()
            {
                for (int i = 0; i < achivementsList.Length; i++)
                {
                    GameInfo.SaveNumber("Achievements_0" + i, 0);
                    GameInfo.SaveNumber("Achievements_Act_0" + i, 0);
                }
            }
            /// <summary>
            /// Third line-indexed loader with the same rules as the outer one and its own 120
            /// slots, for achievement texts indexed by titleTextID and fullNameID.
            /// </summary>
            public class LanguagesTextAssets
            {
                public static string[] storeAllText = new string[120];
                public static bool fullLoaded = false;

                private static TextAsset languageText;
                public static void ReadAll(TextAsset text)
                {
                    fullLoaded = false;
                    languageText = text;
                    StringReader stringReader = new StringReader(languageText.text);
                    string tempText = string.Empty;

                    for (int i = 0; i < storeAllText.Length; i++)
                    {
                        tempText = stringReader.ReadLine();
                        storeAllText[i] = tempText;
                    }
                    stringReader.Close();
                    stringReader = null;
                    fullLoaded = true;
                }
                public static string GetText(int id)
                {
                    if (id < 0)
                    {
                        return string.Empty;
                    }


                    return storeAllText[id];

                }
            }
            /// <summary>
            /// Called per destroyed enemy: entry 0 counts every kill, entries 1 to 10 count kills
            /// of one enemy id each, and entry 11 collects kills in batches of 12. The object must
            /// carry EnemyScript.
            /// </summary>
            public static void EnemiesAchievementsStore(GameObject stuff)
            {

                if (!buildAchievements)
                {
                    return;

                }
                // Read before any check, so a missing EnemyScript throws even for entries already
                // completed.
                int enemyID = stuff.GetComponent<EnemyScript>().enemyID;
                // Every check skips entries already received, so a finished achievement costs no
                // storage writes.
                if (!GetStatus_ReceivedPoint(0))
                {
                    SetStatus_ElapsePoint(0, true);
                }
                if (!GetStatus_ReceivedPoint(1))
                {
                    if (enemyID == 3)
                    {
                        SetStatus_ElapsePoint(1, true);
                    }
                }
                if (!GetStatus_ReceivedPoint(2))
                {
                    if (enemyID == 11)
                    {
                        SetStatus_ElapsePoint(2, true);
                    }
                }
                if (!GetStatus_ReceivedPoint(3))
                {
                    if (enemyID == 8)
                    {
                        SetStatus_ElapsePoint(3, true);
                    }
                }
                if (!GetStatus_ReceivedPoint(4))
                {
                    if (enemyID == 5)
                    {
                        SetStatus_ElapsePoint(4, true);
                    }
                }
                if (!GetStatus_ReceivedPoint(5))
                {
                    if (enemyID == 20)
                    {
                        SetStatus_ElapsePoint(5, true);
                    }
                }
                if (!GetStatus_ReceivedPoint(6))
                {
                    if (enemyID == 10)
                    {
                        SetStatus_ElapsePoint(6, true);
                    }
                }
                if (!GetStatus_ReceivedPoint(7))
                {
                    if (enemyID == 21)
                    {
                        SetStatus_ElapsePoint(7, true);
                    }
                }
                if (!GetStatus_ReceivedPoint(8))
                {
                    if (enemyID == 13)
                    {
                        SetStatus_ElapsePoint(8, true);
                    }
                }

                if (!GetStatus_ReceivedPoint(9))
                {
                    if (enemyID == 16)
                    {
                        SetStatus_ElapsePoint(9, true);
                    }
                }
                if (!GetStatus_ReceivedPoint(10))
                {
                    if (enemyID == 18)
                    {
                        SetStatus_ElapsePoint(10, true);
                    }
                }
                // Kills are batched so that storage is written once per 12 kills instead of every
                // kill.
                if (!GetStatus_ReceivedPoint(11))
                {
                    OS_GameplayClass.Upgrade.EnemyChallenge.destoryNumberForAchieve++;
                    // On the 12th kill, 12 points go to entry 11 and the capped progress is saved
                    // as the kill total.
                    if (OS_GameplayClass.Upgrade.EnemyChallenge.destoryNumberForAchieve >= 12)
                    {
                        SetStatus_ElapsePoint(11, OS_GameplayClass.Upgrade.EnemyChallenge.destoryNumberForAchieve);
                        OS_GameplayClass.Upgrade.EnemyChallenge.killTotalEnemies = GetStatus_ElapsePoint(11);
                        GameInfo.SaveNumber("KillTotalEny", OS_GameplayClass.Upgrade.EnemyChallenge.killTotalEnemies);
                        OS_GameplayClass.Upgrade.EnemyChallenge.destoryNumberForAchieve = 0;
                    }
                }
                else
                {
                    // After entry 11 is complete, kills still add up in batches of 12 into the
                    // kill total.
                    OS_GameplayClass.Upgrade.EnemyChallenge.destoryNumberForAchieve++;
                    if (OS_GameplayClass.Upgrade.EnemyChallenge.destoryNumberForAchieve >= 12)
                    {
                        // The saved total is the base, falling back to entry 11's progress when no
                        // total was saved.
                        OS_GameplayClass.Upgrade.EnemyChallenge.killTotalEnemies = GameInfo.LoadNumber("KillTotalEny", GetStatus_ElapsePoint(11));
                        OS_GameplayClass.Upgrade.EnemyChallenge.killTotalEnemies += OS_GameplayClass.Upgrade.EnemyChallenge.destoryNumberForAchieve;
                        GameInfo.SaveNumber("KillTotalEny", OS_GameplayClass.Upgrade.EnemyChallenge.killTotalEnemies);
                        OS_GameplayClass.Upgrade.EnemyChallenge.destoryNumberForAchieve = 0;
                    }
                }
            }
            /// <summary>
            /// Completes level achievements at thresholds of 5, 10 and 20 normal levels and 20 hard
            /// levels by adding each entry's full maximum in one step.
            /// </summary>
            public static void LevelsAchievementsStore()
            {
                if (!buildAchievements)
                {
                    return;

                }
                if (!GetStatus_ReceivedPoint(12))
                {
                    if (OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode") >= 5)
                    {
                        SetStatus_ElapsePoint(12, GetStatus_Maxpoint(12));
                    }
                }
                if (!GetStatus_ReceivedPoint(13))
                {
                    if (OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode") >= 10)
                    {
                        SetStatus_ElapsePoint(13, GetStatus_Maxpoint(13));
                    }
                }
                if (!GetStatus_ReceivedPoint(14))
                {
                    if (OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode") >= 20)
                    {
                        SetStatus_ElapsePoint(14, GetStatus_Maxpoint(14));
                    }
                }
                if (!GetStatus_ReceivedPoint(15))
                {
                    if (OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockHardMode") >= 20)
                    {
                        SetStatus_ElapsePoint(15, GetStatus_Maxpoint(15));
                    }
                }

            }
            /// <summary>
            /// One point toward entry 16 per call.
            /// </summary>
            public static void PowersAchievementsStore()
            {
                if (!buildAchievements)
                {
                    return;

                }
                if (!GetStatus_ReceivedPoint(16))
                {
                    SetStatus_ElapsePoint(16, true);
                }
            }
            public static void PowerHelicopterAchievementsStore()
            {
                if (!buildAchievements)
                {
                    return;

                }
                // Each of entries 17 to 19 completes once the level of power slot 2 exceeds its
                // maxPoint; an undefined slot counts as level 0.
                if (!GetStatus_ReceivedPoint(17))
                {
                    if (
                    OS_GameplayClass.Upgrade.Powers.PowersClass.GetPowersClass_UpgradeID(2) > GetStatus_Maxpoint(17))
                    {
                        SetStatus_ElapsePoint(17, GetStatus_Maxpoint(17));
                    }
                }
                if (!GetStatus_ReceivedPoint(18))
                {
                    if (
                        OS_GameplayClass.Upgrade.Powers.PowersClass.GetPowersClass_UpgradeID(2) > GetStatus_Maxpoint(18))
                    {
                        SetStatus_ElapsePoint(18, GetStatus_Maxpoint(18));
                    }
                }
                if (!GetStatus_ReceivedPoint(19))
                {
                    if (
                        OS_GameplayClass.Upgrade.Powers.PowersClass.GetPowersClass_UpgradeID(2) > GetStatus_Maxpoint(19))
                    {
                        SetStatus_ElapsePoint(19, GetStatus_Maxpoint(19));
                    }
                }
            }
            /// <summary>
            /// Adds the bullets spent to each of entries 20 to 22; entries already complete are
            /// skipped.
            /// </summary>
            public static void BulletHelicopterAchievementsStore(int spendBullet)
            {
                if (!buildAchievements)
                {
                    return;

                }

                if (!GetStatus_ReceivedPoint(20))
                {
                    SetStatus_ElapsePoint(20, spendBullet);
                }
                if (!GetStatus_ReceivedPoint(21))
                {
                    SetStatus_ElapsePoint(21, spendBullet);
                }
                if (!GetStatus_ReceivedPoint(22))
                {
                    SetStatus_ElapsePoint(22, spendBullet);
                }
            }
            /// <summary>
            /// One point toward entry 23 per call.
            /// </summary>
            public static void PowerMeatsAchievementsStore()
            {
                if (!buildAchievements)
                {
                    return;

                }
                if (!GetStatus_ReceivedPoint(23))
                {
                    SetStatus_ElapsePoint(23, true);
                }
            }
            /// <summary>
            /// One point toward entry 24 per call; IceCubeStart calls it.
            /// </summary>
            public static void IcecubeAchievementsStore()
            {
                if (!buildAchievements)
                {
                    return;

                }

                if (!GetStatus_ReceivedPoint(24))
                {
                    SetStatus_ElapsePoint(24, true);
                }
            }
            /// <summary>
            /// One point toward entry 25 per call.
            /// </summary>
            public static void RainOfFireAchievementsStore()
            {
                if (!buildAchievements)
                {
                    return;

                }

                if (!GetStatus_ReceivedPoint(25))
                {
                    SetStatus_ElapsePoint(25, true);
                }

            }
            /// <summary>
            /// Tower achievements need two levels at once, one of a tower and one of another
            /// tower's power line; the points added (10, 20 or 35) complete an entry only if its
            /// maxPoint is no larger.
            /// </summary>
            public static void TowersAchievementsStore()
            {
                if (!buildAchievements)
                {
                    return;

                }
                if (!GetStatus_ReceivedPoint(26))
                {
                    if (
                        Upgrade.Tanks.mainUpgradeID > 3
                        &&
                        Upgrade.Machinegun.Powers.mainUpgradeID > 10)
                    {
                        // Tank level above 3 and machinegun power above 10.
                        SetStatus_ElapsePoint(26, 10);
                    }
                }
                if (!GetStatus_ReceivedPoint(27))
                {
                    if (
                            Upgrade.Slow.mainUpgradeID > 3
                            &&
                            Upgrade.Cannon.Powers.mainUpgradeID > 10)
                    {
                        SetStatus_ElapsePoint(27, 10);
                    }
                }
                if (!GetStatus_ReceivedPoint(28))
                {
                    if (
                        Upgrade.Machinegun.mainUpgradeID > 6
                        &&
                        Upgrade.Tanks.Powers.mainUpgradeID > 20)
                    {
                        SetStatus_ElapsePoint(28, 20);
                    }
                }
                if (!GetStatus_ReceivedPoint(29))
                {
                    if (
                            Upgrade.Cannon.mainUpgradeID > 6
                            &&
                            Upgrade.Slow.Powers.mainUpgradeID > 20)
                    {
                        SetStatus_ElapsePoint(29, 20);
                    }
                }
                if (!GetStatus_ReceivedPoint(30))
                {
                    if (
                        Upgrade.Machinegun.Powers.mainUpgradeID > 35
                        &&
                        Upgrade.Tanks.Powers.mainUpgradeID > 35)
                    {
                        SetStatus_ElapsePoint(30, 35);
                    }
                }
                if (!GetStatus_ReceivedPoint(31))
                {
                    if (
                            Upgrade.Slow.Powers.mainUpgradeID > 35
                            &&
                            Upgrade.Cannon.Powers.mainUpgradeID > 35)
                    {
                        SetStatus_ElapsePoint(31, 35);
                    }
                }


            }
            /// <summary>
            /// Adds the gems spent to entries 32 to 35; RedGemsEntry calls it for every successful
            /// charge.
            /// </summary>
            public static void SpendGemsAchievementsStore(int spend)
            {
                if (!buildAchievements)
                {
                    return;

                }
                if (!GetStatus_ReceivedPoint(32))
                {
                    SetStatus_ElapsePoint(32, spend);
                }
                if (!GetStatus_ReceivedPoint(33))
                {
                    SetStatus_ElapsePoint(33, spend);
                }
                if (!GetStatus_ReceivedPoint(34))
                {
                    SetStatus_ElapsePoint(34, spend);
                }
                if (!GetStatus_ReceivedPoint(35))
                {
                    SetStatus_ElapsePoint(35, spend);
                }
            }
            /// <summary>
            /// Grants the reward of entry id: gems for some, permanent stat bonuses for others.
            /// Only the gem and helicopter-bullet branches mark the entry collected.
            /// </summary>
            public static void AwardOnAchievements(int id)
            {
                // The platform unlock runs first; any exception is ignored so that the in-game
                // reward is still granted offline.
                try
                {
                    GoogleLoadManager._googleManager.AchievementsUnlocked(id);

                }
                catch
                {

                }

                // Gem rewards for ids 0, 5 to 12 and 26 upward.
                if (id == 0
                || id == 5
                || id == 6 || id == 7 || id == 8 || id == 9 || id == 10 || id == 11 || id == 12
                || id >= 26)
                {
                    // Collected only if RedGemsEntry succeeds; it returns false for 0 gems, which
                    // leaves the entry uncollected.
                    if ((Upgrade.GemManager.RedGemsEntry(GetStatus_Earnpoint(id))))
                    {
                        GameInfo.SaveNumber("Achievements_Act_0" + id, 1);
                    }
                    return;
                }
                // Ids 1 to 4 set one tower's damage bonus to earnpoint percent (20 gives 0.2, that
                // is 20 percent more in GetDamageAmountUpgrade). No collected flag is set, so
                // CheckingAchievements sets the same value again each time.
                if (id == 1)
                {
                    Upgrade.Tanks.extraDamageOnAchieve = ((float)GetStatus_Earnpoint(id) / 100f);
                    return;
                }
                if (id == 2)
                {
                    Upgrade.Machinegun.extraDamageOnAchieve = ((float)GetStatus_Earnpoint(id) / 100f);
                    return;
                }
                if (id == 3)
                {
                    Upgrade.Cannon.extraDamageOnAchieve = ((float)GetStatus_Earnpoint(id) / 100f);
                    return;
                }
                if (id == 4)
                {
                    Upgrade.Slow.extraDamageOnAchieve = ((float)GetStatus_Earnpoint(id) / 100f);
                    return;
                }
                // Adds earnpoint helicopter bullets, saves the tools and marks the entry collected
                // so the bullets are not added twice.
                if (id == 13 || id == 17 || id == 18 || id == 19)
                {
                    Upgrade.GameExtraTools.SetHelicopterShooting(GetStatus_Earnpoint(id));
                    Upgrade.GameExtraTools.StoreAllExtraTools();
                    GameInfo.SaveNumber("Achievements_Act_0" + id, 1);
                    return;
                }
                // Sets total helicopter ammo to earnpoint (replacing the value, not adding) and
                // saves it.
                if (id == 14)
                {
                    Upgrade.GameExtraTools.SetHelicopterTotalAmmo(GetStatus_Earnpoint(id));
                    Upgrade.GameExtraTools.StoreAllExtraTools();
                    return;
                }
                // Adds earnpoint to castle health; TowerHealth.RestartPower includes it.
                if (id == 15)
                {
                    Upgrade.TowerHealth.extraMaxHealth = GetStatus_Earnpoint(id);
                    return;
                }
                // Adds capacity to the power meter and refills it.
                if (id == 16)
                {
                    DragItems.extraPowerProgress = GetStatus_Earnpoint(id);
                    DragItems.WarriorProgressReset();
                    return;
                }
                // Ids 20 to 22 write the same helicopter bonus, so the one granted last sets the
                // value.
                if (id == 20)
                {
                    Powers.Helicopter.extraDamageAmount = ((float)GetStatus_Earnpoint(id) / 100f);
                    return;
                }
                if (id == 21)
                {
                    Powers.Helicopter.extraDamageAmount = ((float)GetStatus_Earnpoint(id) / 100f);
                    return;
                }
                if (id == 22)
                {
                    Powers.Helicopter.extraDamageAmount = ((float)GetStatus_Earnpoint(id) / 100f);
                    return;
                }
                // Meats damage bonus in percent.
                if (id == 23)
                {
                    Powers.Meats.extraDamageAmount = ((float)GetStatus_Earnpoint(id) / 100f);
                    return;
                }
                // Ice-cube bonus used raw as a multiplier of the per-level time in IceCubeUpdate.
                if (id == 24)
                {
                    Powers.IceCube.extraProgressPower = GetStatus_Earnpoint(id);
                    return;
                }
                // Rain-of-fire bonus in percent.
                if (id == 25)
                {
                    Powers.RainOfFire.extraProgressPower = GetStatus_Earnpoint(id) / 100f;
                    return;
                }



            }
        }
        /// <summary>
        /// Persistence layer over PlayerPrefs: values are encrypted with StringConvertor, keyed per
        /// profile (prefix profileSelection) or device-wide (fixed prefix), and mirrored into
        /// totalStore on every write.
        /// </summary>
        public class GameInfo
        {
            /// <summary>
            /// Shared converter for all reads and writes, so every stored value uses the same
            /// encoding.
            /// </summary>
            public static GameSecurity.StrConvert StringConvertor = new GameSecurity.StrConvert();
            public static bool scrollBarActive = false;
            public static bool helpInfo = false;
            public static string[] gameSaveData;
            public static GameObject displayInfoGame;
            public static GameObject gameInfoTrans;
            /// <summary>
            /// Stores the active slot's name and email: id 0 uses slot A and any other id slot B.
            /// It writes the numbered slot key (id + 1) and the device-wide current-user keys that
            /// LoadProfile reads.
            /// </summary>
            public static void SaveProfile()
            {
                if (OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID == 0)
                {
                    OS_GameplayClass.Upgrade.ProfileStatus.profileSelection = OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameA;
                    OS_GameplayClass.Upgrade.ProfileStatus.profileEmailSelection = OS_GameplayClass.Upgrade.ProfileStatus.profileEmailA;
                }
                else
                {
                    OS_GameplayClass.Upgrade.ProfileStatus.profileSelection = OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameB;
                    OS_GameplayClass.Upgrade.ProfileStatus.profileEmailSelection = OS_GameplayClass.Upgrade.ProfileStatus.profileEmailB;
                }
                PlayerPrefs.SetString("BattlefishTD_profile" + (OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID + 1), OS_GameplayClass.Upgrade.ProfileStatus.profileSelection);
                PlayerPrefs.SetString("BattlefishTD_profileEmail" + (OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID + 1), OS_GameplayClass.Upgrade.ProfileStatus.profileEmailSelection);
                // Only the names go into totalStore; the emails stay in PlayerPrefs.
                OS_GameplayClass.SaveInNewStore("BattlefishTD_profile" + (OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID + 1), OS_GameplayClass.Upgrade.ProfileStatus.profileSelection);
                PlayerPrefs.SetString("BattlefishTD_uname", OS_GameplayClass.Upgrade.ProfileStatus.profileSelection);
                PlayerPrefs.SetString("BattlefishTD_email", OS_GameplayClass.Upgrade.ProfileStatus.profileEmailSelection);
                OS_GameplayClass.SaveInNewStore("BattlefishTD_uname", OS_GameplayClass.Upgrade.ProfileStatus.profileSelection);
                Debug.Log("Save Username to " + OS_GameplayClass.Upgrade.ProfileStatus.profileSelection);

            }
            /// <summary>
            /// Reads the current-user name and email (not the numbered slot keys) into the
            /// selection and copies them to slot A for id 0 and to slot B otherwise.
            /// </summary>
            public static void LoadProfile(int id)
            {
                OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID = id;
                OS_GameplayClass.Upgrade.ProfileStatus.profileSelection = PlayerPrefs.GetString("BattlefishTD_uname", string.Empty);
                OS_GameplayClass.Upgrade.ProfileStatus.profileEmailSelection = PlayerPrefs.GetString("BattlefishTD_email", string.Empty);
                if (id == 0)
                {
                    OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameA = OS_GameplayClass.Upgrade.ProfileStatus.profileSelection;
                    OS_GameplayClass.Upgrade.ProfileStatus.profileEmailA = OS_GameplayClass.Upgrade.ProfileStatus.profileEmailSelection;
                }
                else
                {
                    OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameB = OS_GameplayClass.Upgrade.ProfileStatus.profileSelection;
                    OS_GameplayClass.Upgrade.ProfileStatus.profileEmailB = OS_GameplayClass.Upgrade.ProfileStatus.profileEmailSelection;
                }
            }
            /// <summary>
            /// Deletes a profile's saved data: each key is joined to the name of slot A, B or C for
            /// pID 0, 1 or 2 and removed from PlayerPrefs and totalStore. It returns true.
            /// </summary>
            public static bool DeleteProfile(int pID)
            {
                bool reloadStatus = false;
                DeleteKeyFromStore(pID, "_MeatPower");
                DeleteKeyFromStore(pID, "_MeatHP");
                DeleteKeyFromStore(pID, "_HelicopterPower");
                DeleteKeyFromStore(pID, "_HelicopterTotalBullet");
                DeleteKeyFromStore(pID, "_EquipmentsPower");
                //Arena
                DeleteKeyFromStore(pID, "Tools_ExtraHealth");
                DeleteKeyFromStore(pID, "Tools_EnemiesPoison");
                DeleteKeyFromStore(pID, "Tools_GlobalMeats");
                DeleteKeyFromStore(pID, "Tools_GlobalRainOfFire");
                DeleteKeyFromStore(pID, "Tools_GlobalBomb");
                DeleteKeyFromStore(pID, "Tools_HelicopterTotalAmmo");
                DeleteKeyFromStore(pID, "Tools_HelicopterBulletCounter");

                DeleteKeyFromStore(pID, "_RedGems");
                DeleteKeyFromStore(pID, "_BlueGems");
                DeleteKeyFromStore(pID, "_UnlockLevels");
                DeleteKeyFromStore(pID, "_UnlockHardLevels");
                DeleteKeyFromStore(pID, "_UnlockMissionLevels");
                DeleteKeyFromStore(pID, "_UnlockEndlessLevels");
                DeleteKeyFromStore(pID, "_UnlockChallengeLevels");
                DeleteKeyFromStore(pID, "_HealthPower");
                DeleteKeyFromStore(pID, "_Meats");
                DeleteKeyFromStore(pID, "_BluePower");
                DeleteKeyFromStore(pID, "_BluePowerSpeed");
                DeleteKeyFromStore(pID, "_IceCube");
                DeleteKeyFromStore(pID, "_RainOfFireDamage");
                DeleteKeyFromStore(pID, "_Tank0");
                DeleteKeyFromStore(pID, "_Tank1");
                DeleteKeyFromStore(pID, "_Machinegun0");
                DeleteKeyFromStore(pID, "_Machinegun1");
                DeleteKeyFromStore(pID, "_Slow0");
                DeleteKeyFromStore(pID, "_Slow1");
                DeleteKeyFromStore(pID, "KillTotalEny");
                DeleteKeyFromStore(pID, "jamalza");
                DeleteKeyFromStore(pID, "jamalzb");
                DeleteKeyFromStore(pID, "jamalzc");
                DeleteKeyFromStore(pID, "_Cannon0");
                DeleteKeyFromStore(pID, "_Cannon1");
                DeleteKeyFromStore(pID, "_DisScore__ArenaPro-1");
                DeleteKeyFromStore(pID, "_DisInfo__UnLvl_");
                //daily bonus
                DeleteKeyFromStore(pID, "_DailyBonus_Campaign_Date");
                DeleteKeyFromStore(pID, "_DailyBonus_Campaign_Days");
                DeleteKeyFromStore(pID, "_DailyBonus_Campaign_DaysActive");
                DeleteKeyFromStore(pID, "_DailyBonusFailed");

                DeleteKeyFromStore(pID, "NewItemsOnShop");
                DeleteKeyFromStore(pID, "Arena_EnergyFighting_Time");
                DeleteKeyFromStore(pID, "Arena_EnergyFighting_Min");
                DeleteKeyFromStore(pID, "Arena_RefreshShopTime");
                DeleteKeyFromStore(pID, "ArenaHelp");
                DeleteKeyFromStore(pID, "_Arena_ListTools_Total");
                DeleteKeyFromStore(pID, "_DailyBonus_Arena_Date");
                DeleteKeyFromStore(pID, "_DisInfo__UnLvl_Arena");
                DeleteKeyFromStore(pID, "_ArenaMainLvlXp");
                DeleteKeyFromStore(pID, "_Arena_CapacityTools");
                DeleteKeyFromStore(pID, "_Arena_ListToolsShop_Total");
                DeleteKeyFromStore(pID, "_DisInfo__UnLvl_ToolsFX");
                DeleteKeyFromStore(pID, "_DisInfo__UnLvl_ArenaHelp_HS");
                DeleteKeyFromStore(pID, "Achievements_Collect");
                DeleteKeyFromStore(pID, "Arena_EnergyStore");
                DeleteKeyFromStore(pID, "Arena_TroopsEnergy");
                DeleteKeyFromStore(pID, "Arena_TroopsEnergyTime");
                DeleteKeyFromStore(pID, "_FirstWave");

                DeleteKeyFromStore(pID, "_GemsPurchaseRun");
                DeleteKeyFromStore(pID, "_GemsCode_0");
                DeleteKeyFromStore(pID, "_GemsCode_1");
                DeleteKeyFromStore(pID, "_lasttp");


                // Numbered key families for indices 0 to 99: achievements, help flags, arena lists
                // and fish info.
                for (int i = 0; i < 100; i++)
                {
                    DeleteKeyFromStore(pID, "Achievements_0" + i);
                    DeleteKeyFromStore(pID, "Achievements_Act_0" + i);
                    DeleteKeyFromStore(pID, "_DisInfo__MenuHelp" + i);
                    DeleteKeyFromStore(pID, "_DisInfo__MenuHelp1" + i);
                    DeleteKeyFromStore(pID, "_DisInfo__HelpStatus_" + i + "1");
                    DeleteKeyFromStore(pID, "_DisInfo__HelpStatus_" + i + "2");
                    DeleteKeyFromStore(pID, "_DisInfo__HelpStatus_" + i + "3");

                    DeleteKeyFromStore(pID, "_DisInfo__MenuHelp00" + i);
                    DeleteKeyFromStore(pID, "_DisInfo__UnLvl_Arenan" + i);
                    DeleteKeyFromStore(pID, "_DisInfo__UnLvl_Arena" + i);
                    DeleteKeyFromStore(pID, "_DisInfo__UnLvl_n" + i);
                    DeleteKeyFromStore(pID, "_Arena_ListTools_0" + i);
                    DeleteKeyFromStore(pID, "_Arena_ListToolsShop_0" + i);
                    DeleteKeyFromStore(pID, "_DisInfo__UnLvl_ToolsFXn" + i);
                    DeleteKeyFromStore(pID, "_DisInfo__UnLvl_ArenaHelp_HSn" + i);
                    DeleteKeyFromStore(pID, "_DisInfo_Fish_0" + i);
                    DeleteKeyFromStore(pID, "_DisInfo_Fish_0" + i);
                }
                // Level result keys built as in SetStoreLevelStatus: "_" + mode 1 to 5 + level 0
                // to 29 + sub-level 1 to 3.
                for (int j = 0; j < 30; j++)
                {
                    DeleteKeyFromStore(pID, "_1" + j + "1");
                    DeleteKeyFromStore(pID, "_1" + j + "2");
                    DeleteKeyFromStore(pID, "_1" + j + "3");
                    DeleteKeyFromStore(pID, "_2" + j + "1");
                    DeleteKeyFromStore(pID, "_2" + j + "2");
                    DeleteKeyFromStore(pID, "_2" + j + "3");
                    DeleteKeyFromStore(pID, "_3" + j + "1");
                    DeleteKeyFromStore(pID, "_3" + j + "2");
                    DeleteKeyFromStore(pID, "_3" + j + "3");
                    DeleteKeyFromStore(pID, "_4" + j + "1");
                    DeleteKeyFromStore(pID, "_4" + j + "2");
                    DeleteKeyFromStore(pID, "_4" + j + "3");
                    DeleteKeyFromStore(pID, "_5" + j + "1");
                    DeleteKeyFromStore(pID, "_5" + j + "2");
                    DeleteKeyFromStore(pID, "_5" + j + "3");
                }
                DeleteKeyFromStore(pID, "_DisInfo_Machinegun");
                DeleteKeyFromStore(pID, "_DisInfo_Slow");
                DeleteKeyFromStore(pID, "_DisInfo_Cannon");
                DeleteKeyFromStore(pID, "_DisInfo_Tank");
                DeleteKeyFromStore(pID, "_Tank1");
                DeleteKeyFromStore(pID, "_Machinegun0");
                DeleteKeyFromStore(pID, "_Machinegun1");
                DeleteKeyFromStore(pID, "_Slow0");
                DeleteKeyFromStore(pID, "_Slow1");
                reloadStatus = true;
                return reloadStatus;
            }
            /// <summary>
            /// Runs once per device: it rewrites each known key for the two profiles stored in
            /// slots 1 and 2 through ReloadKeyStore. A static checkIs entry holding anything but
            /// the default makes later calls return false at once.
            /// </summary>
            public static bool ReloadProfiles()
            {
                if (LoadStringStatic("checkIs", "nullfx") != "nullfx")
                {
                    Debug.Log("Checked!");
                    return false;
                }
                // The flag is written before the work starts, so an interrupted run is not
                // repeated.
                SaveStringStatic("checkIs", "fullfx");
                Debug.Log("Checking...!");

                bool reloadStatus = false;
                ReloadKeyStore("_MeatPower");
                ReloadKeyStore("_MeatHP");
                ReloadKeyStore("_HelicopterPower");
                ReloadKeyStore("_HelicopterTotalBullet");
                ReloadKeyStore("_EquipmentsPower");
                //Arena shop
                ReloadKeyStore("Tools_ExtraHealth");
                ReloadKeyStore("Tools_EnemiesPoison");
                ReloadKeyStore("Tools_GlobalMeats");
                ReloadKeyStore("Tools_GlobalRainOfFire");
                ReloadKeyStore("Tools_GlobalBomb");
                ReloadKeyStore("Tools_HelicopterTotalAmmo");
                ReloadKeyStore("Tools_HelicopterBulletCounter");

                ReloadKeyStore("_RedGems");
                ReloadKeyStore("_BlueGems");
                ReloadKeyStore("_UnlockLevels");
                ReloadKeyStore("_UnlockHardLevels");
                ReloadKeyStore("_UnlockMissionLevels");
                ReloadKeyStore("_UnlockEndlessLevels");
                ReloadKeyStore("_UnlockChallengeLevels");
                ReloadKeyStore("_HealthPower");
                ReloadKeyStore("_Meats");
                ReloadKeyStore("_BluePower");
                ReloadKeyStore("_BluePowerSpeed");
                ReloadKeyStore("_IceCube");
                ReloadKeyStore("_RainOfFireDamage");
                ReloadKeyStore("_Tank0");
                ReloadKeyStore("_Tank1");
                ReloadKeyStore("_Machinegun0");
                ReloadKeyStore("_Machinegun1");
                ReloadKeyStore("_Slow0");
                ReloadKeyStore("_Slow1");
                ReloadKeyStore("KillTotalEny");
                ReloadKeyStore("jamalza");
                ReloadKeyStore("jamalzb");
                ReloadKeyStore("jamalzc");
                ReloadKeyStore("_Cannon0");
                ReloadKeyStore("_Cannon1");
                ReloadKeyStore("_DisScore__ArenaPro-1");
                ReloadKeyStore("_DisInfo__UnLvl_");

                ReloadKeyStore("_DailyBonus_Campaign_Date");
                ReloadKeyStore("_DailyBonus_Campaign_Days");
                ReloadKeyStore("_DailyBonus_Campaign_DaysActive");
                ReloadKeyStore("_DailyBonusFailed");
                ReloadKeyStore("NewItemsOnShop");
                ReloadKeyStore("arenamode_list");
                ReloadKeyStore("Arena_EnergyFighting_Time");
                ReloadKeyStore("Arena_EnergyFighting_Min");
                ReloadKeyStore("Arena_RefreshShopTime");
                ReloadKeyStore("ArenaHelp");
                ReloadKeyStore("_Arena_ListTools_Total");
                ReloadKeyStore("_DailyBonus_Arena_Date");
                ReloadKeyStore("_DisInfo__UnLvl_Arena");
                ReloadKeyStore("_ArenaMainLvlXp");
                ReloadKeyStore("_Arena_CapacityTools");
                ReloadKeyStore("_Arena_ListToolsShop_Total");
                ReloadKeyStore("_DisInfo__UnLvl_ToolsFX");
                ReloadKeyStore("_DisInfo__UnLvl_ArenaHelp_HS");


                ReloadKeyStore("Achievements_Collect");
                ReloadKeyStore("_Arena_CapacityTools");
                ReloadKeyStore("Arena_EnergyStore");
                ReloadKeyStore("Arena_TroopsEnergy");
                ReloadKeyStore("Arena_TroopsEnergyTime");
                ReloadKeyStore("_FirstWave");
                ReloadKeyStore("_GemsPurchaseRun");
                ReloadKeyStore("_GemsCode_0");
                ReloadKeyStore("_GemsCode_1");
                ReloadKeyStore("_lasttp");

                ReloadKeyStore("BattlefishTDStr");


                // Same key families as DeleteProfile, plus scores and challenge keys per index.
                for (int i = 0; i < 100; i++)
                {
                    ReloadKeyStore("Achievements_0" + i);
                    ReloadKeyStore("Achievements_Act_0" + i);
                    ReloadKeyStore("_DisInfo__MenuHelp" + i);
                    ReloadKeyStore("_DisInfo__MenuHelp1" + i);
                    ReloadKeyStore("_DisInfo__HelpStatus_" + i + "1");
                    ReloadKeyStore("_DisInfo__HelpStatus_" + i + "2");
                    ReloadKeyStore("_DisInfo__HelpStatus_" + i + "3");
                    ReloadKeyStore("_DisInfo__MenuHelp00" + i);
                    ReloadKeyStore("_DisInfo__UnLvl_Arenan" + i);
                    ReloadKeyStore("_DisInfo__UnLvl_Arena" + i);
                    ReloadKeyStore("_DisInfo__UnLvl_n" + i);
                    ReloadKeyStore("_Arena_ListTools_0" + i);
                    ReloadKeyStore("_DisScore__ArenaPro" + i);
                    ReloadKeyStore("_DisScore__Endless" + i);
                    ReloadKeyStore("challenge_0" + i);
                    ReloadKeyStore("_Arena_ListToolsShop_0" + i);
                    ReloadKeyStore("_DisInfo__UnLvl_ToolsFXn" + i);
                    ReloadKeyStore("_DisInfo__UnLvl_ArenaHelp_HSn" + i);
                    ReloadKeyStore("_DisInfo_Fish_0" + i);
                    ReloadKeyStore("_DisInfo_Fish_0" + i);
                }
                for (int j = 0; j < 30; j++)
                {
                    ReloadKeyStore("_1" + j + "1");
                    ReloadKeyStore("_1" + j + "2");
                    ReloadKeyStore("_1" + j + "3");
                    ReloadKeyStore("_2" + j + "1");
                    ReloadKeyStore("_2" + j + "2");
                    ReloadKeyStore("_2" + j + "3");
                    ReloadKeyStore("_3" + j + "1");
                    ReloadKeyStore("_3" + j + "2");
                    ReloadKeyStore("_3" + j + "3");
                    ReloadKeyStore("_4" + j + "1");
                    ReloadKeyStore("_4" + j + "2");
                    ReloadKeyStore("_4" + j + "3");
                    ReloadKeyStore("_5" + j + "1");
                    ReloadKeyStore("_5" + j + "2");
                    ReloadKeyStore("_5" + j + "3");
                }
                ReloadKeyStore("_DisInfo_Machinegun");
                ReloadKeyStore("_DisInfo_Slow");
                ReloadKeyStore("_DisInfo_Cannon");
                ReloadKeyStore("_DisInfo_Tank");
                ReloadKeyStore("_Tank1");
                ReloadKeyStore("_Machinegun0");
                ReloadKeyStore("_Machinegun1");
                ReloadKeyStore("_Slow0");
                ReloadKeyStore("_Slow1");
                reloadStatus = true;
                return reloadStatus;
            }
            /// <summary>
            /// Marks an info item as seen for the current profile: the stored value is the item
            /// name itself, encrypted, under "_DisInfo_" + name.
            /// </summary>
            public static void DispalyGameInfo(string name)
            {

                string iName = OS_GameplayClass.Upgrade.ProfileStatus.profileSelection + "_DisInfo_" + name;
                string iKey = StringConvertor.Encrypt(name);
                PlayerPrefs.SetString(iName, iKey);
                OS_GameplayClass.SaveInNewStore(iName, iKey);
            }
            /// <summary>
            /// The default is Encrypt("null"), so an unset entry goes through the same Decrypt path
            /// as a stored one; callers compare the result with the name.
            /// </summary>
            public static string GetDispalyGameInfo(string name)
            {
                string iKey = StringConvertor.Decrypt(PlayerPrefs.GetString(OS_GameplayClass.Upgrade.ProfileStatus.profileSelection + "_DisInfo_" + name, StringConvertor.Encrypt("null")));
                return iKey;
            }
            /// <summary>
            /// Stores a score under "_DisScore_" + name for the current profile.
            /// </summary>
            public static void DispalyScoreInfo(string name, int socre)
            {
                string iName = OS_GameplayClass.Upgrade.ProfileStatus.profileSelection + "_DisScore_" + name;
                string iKey = StringConvertor.Encrypt(socre.ToString());
                PlayerPrefs.SetString(iName, iKey);
                OS_GameplayClass.SaveInNewStore(iName, iKey);
            }
            /// <summary>
            /// The default is encrypted before lookup, so missing and stored keys share the same
            /// DecryptToInt path.
            /// </summary>
            public static int GetDispalyScoreInfo(string name, int defaultScore)
            {
                int iKey = StringConvertor.DecryptToInt(PlayerPrefs.GetString(OS_GameplayClass.Upgrade.ProfileStatus.profileSelection + "_DisScore_" + name, StringConvertor.Encrypt(defaultScore.ToString())));
                return iKey;
            }
            /// <summary>
            /// Profile-specific number: the key is profileSelection + name, so "_RedGems" for a
            /// profile named Ann is "Ann_RedGems".
            /// </summary>
            public static void SaveNumber(string name, int socre)
            {
                string iName = OS_GameplayClass.Upgrade.ProfileStatus.profileSelection + name;
                string iKey = StringConvertor.Encrypt(socre.ToString());
                PlayerPrefs.SetString(iName, iKey);
                OS_GameplayClass.SaveInNewStore(iName, iKey);
            }
            /// <summary>
            /// Device-wide number under a fixed prefix, shared by all profiles.
            /// </summary>
            public static void SaveNumberStatic(string name, int socre)
            {
                string iName = "BattlefishTD" + name;
                string iKey = StringConvertor.Encrypt(socre.ToString());
                PlayerPrefs.SetString(iName, iKey);
                OS_GameplayClass.SaveInNewStore(iName, iKey);
            }
            /// <summary>
            /// Device-wide string under its own fixed prefix, separate from SaveNumberStatic keys.
            /// </summary>
            public static void SaveStringStatic(string name, string str)
            {
                string iName = "BattlefishTDStr" + name;
                string iKey = StringConvertor.Encrypt(str);
                PlayerPrefs.SetString(iName, iKey);
                OS_GameplayClass.SaveInNewStore(iName, iKey);
            }
            /// <summary>
            /// Reads what SaveNumber wrote; the default is encrypted first so a missing key decodes
            /// to defaultScore.
            /// </summary>
            public static int LoadNumber(string name, int defaultScore)
            {
                int iKey = StringConvertor.DecryptToInt(PlayerPrefs.GetString(OS_GameplayClass.Upgrade.ProfileStatus.profileSelection + name, StringConvertor.Encrypt(defaultScore.ToString())));
                return iKey;
            }
            /// <summary>
            /// Reads from the profile in slot 1 regardless of the current selection; LoadNumberProB
            /// does the same for slot 2.
            /// </summary>
            public static int LoadNumberProA(string name, int defaultScore)
            {
                int iKey = StringConvertor.DecryptToInt(
                    PlayerPrefs.GetString(GetProfileNameByID(1) + name, StringConvertor.Encrypt(defaultScore.ToString())));
                return iKey;
            }
            public static int LoadNumberProB(string name, int defaultScore)
            {
                int iKey = StringConvertor.DecryptToInt(
                    PlayerPrefs.GetString(GetProfileNameByID(2) + name, StringConvertor.Encrypt(defaultScore.ToString())));
                return iKey;
            }
            /// <summary>
            /// Reads what SaveNumberStatic wrote.
            /// </summary>
            public static int LoadNumberStatic(string name, int defaultScore)
            {
                int iKey = StringConvertor.DecryptToInt(PlayerPrefs.GetString("BattlefishTD" + name, StringConvertor.Encrypt(defaultScore.ToString())));
                return iKey;
            }
            /// <summary>
            /// Reads what SaveStringStatic wrote, with the same encrypted-default rule.
            /// </summary>
            public static string LoadStringStatic(string name, string str)
            {
                string iKey = StringConvertor.Decrypt(PlayerPrefs.GetString("BattlefishTDStr" + name, StringConvertor.Encrypt(str)));
                return iKey;
            }
            /// <summary>
            /// Profile-specific encrypted string, the counterpart of LoadString.
            /// </summary>
            public static void SaveString(string name, string str)
            {
                string iName = OS_GameplayClass.Upgrade.ProfileStatus.profileSelection + name;
                string iKey = StringConvertor.Encrypt(str);
                PlayerPrefs.SetString(iName, iKey);
                OS_GameplayClass.SaveInNewStore(iName, iKey);
            }
            public static string LoadString(string name, string defaultStr)
            {
                string iKey = StringConvertor.Decrypt(PlayerPrefs.GetString(OS_GameplayClass.Upgrade.ProfileStatus.profileSelection + name, StringConvertor.Encrypt(defaultStr)));
                return iKey;
            }
            /// <summary>
            /// Name stored in slot id (1 or 2); an empty string when the slot was never saved.
            /// </summary>
            public static string GetProfileNameByID(int id)
            {
                string iKey = PlayerPrefs.GetString("BattlefishTD_profile" + (id), string.Empty);
                return iKey;
            }
            /// <summary>
            /// Removes one key from the profile in slot A, B or C (id 0, 1 or 2); any other id
            /// leaves the prefix empty.
            /// </summary>
            public static void DeleteKeyFromStore(int id, string name)
            {
                string iName = string.Empty;
                if (id == 0)
                {
                    iName = OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameA + name;
                }
                if (id == 1)
                {
                    iName = OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameB + name;
                }
                if (id == 2)
                {
                    iName = OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameC + name;
                }
                PlayerPrefs.DeleteKey(iName);
                OS_GameplayClass.RemoveInStore(iName);
            }

            public static void LoadKeyFromStore(int id, string name)
            {
                string iName = string.Empty;
                if (id == 0)
                {
                    iName = OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameA + name;
                }
                if (id == 1)
                {
                    iName = OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameB + name;
                }
                if (id == 2)
                {
                    iName = OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameC + name;
                }
                PlayerPrefs.DeleteKey(iName);
                OS_GameplayClass.RemoveInStore(iName);
            }
            /// <summary>
            /// Re-encodes one key for the two saved profiles: a plain int stored under the key is
            /// written back as an encrypted string, and a string whose decrypted form is not a
            /// number is encrypted again. Each rewrite is also mirrored into totalStore.
            /// </summary>
            public static void ReloadKeyStore(string name)
            {

                string ngtotalProfile = "BattlefishTD_profile";
                // Slots without a saved profile fall back to a fixed marker name, so their lookups
                // find nothing.
                string usernameA = PlayerPrefs.GetString(ngtotalProfile + "1", "xnullx");
                string usernameB = PlayerPrefs.GetString(ngtotalProfile + "2", "xnullx");

                // The default passed to GetInt is unlikely as a real value, so equality means no
                // int was stored.
                int gIntA = PlayerPrefs.GetInt(usernameA + name, -136500);
                int gIntB = PlayerPrefs.GetInt(usernameB + name, -136500);
                string gStringA = PlayerPrefs.GetString(usernameA + name, "nullffz");
                string gStringB = PlayerPrefs.GetString(usernameB + name, "nullffz");

                if (gIntA != -136500)
                {
                    Debug.Log("name: " + name + "gIntA: " + gIntA);
                    PlayerPrefs.SetString(usernameA + name, StringConvertor.Encrypt(gIntA.ToString()));
                    OS_GameplayClass.SaveInNewStore(usernameA + name, StringConvertor.Encrypt(gIntA.ToString()));
                }
                if (gIntB != -136500)
                {
                    Debug.Log("name: " + name + "gIntB: " + gIntB);
                    PlayerPrefs.SetString(usernameB + name, StringConvertor.Encrypt(gIntB.ToString()));
                    OS_GameplayClass.SaveInNewStore(usernameB + name, StringConvertor.Encrypt(gIntB.ToString()));
                }
                // String defaults work the same way: a result equal to the default means no string
                // was stored.
                if (gStringA != "nullffz" && !StringConvertor.CheckingNumber(StringConvertor.Decrypt(gStringA)))
                {
                    Debug.Log("name: " + name + "gIntA: " + gStringA);
                    PlayerPrefs.SetString(usernameA + name, StringConvertor.Encrypt(gStringA));
                    OS_GameplayClass.SaveInNewStore(usernameA + name, StringConvertor.Encrypt(gStringA));
                }
                if (gStringB != "nullffz" && !StringConvertor.CheckingNumber(StringConvertor.Decrypt(gStringB)))
                {
                    Debug.Log("name: " + name + "gIntB: " + gStringB);
                    PlayerPrefs.SetString(usernameB + name, StringConvertor.Encrypt(gStringB));
                    OS_GameplayClass.SaveInNewStore(usernameB + name, StringConvertor.Encrypt(gStringB));
                }
            }
            /// <summary>
            /// Deletes a key of the current profile from PlayerPrefs and totalStore.
            /// </summary>
            public static void DeleteContentKey(string name)
            {
                PlayerPrefs.DeleteKey(OS_GameplayClass.Upgrade.ProfileStatus.profileSelection + name);
                OS_GameplayClass.RemoveInStore(OS_GameplayClass.Upgrade.ProfileStatus.profileSelection + name);
            }
        }
        /// <summary>
        /// Consumable tool counts and helicopter ammo. Counts live in toolsDictionary in GetStrDic
        /// form, while helicopter values are held in memory with OS_ListScores.gameIsHackID added,
        /// and the getters and the store subtract it again.
        /// </summary>
        public class GameExtraTools
        {
            /// <summary>
            /// Only these seven keys exist; reading any other throws.
            /// </summary>
            private static IDictionary<string, string> toolsDictionary = new Dictionary<string, string>()
            {
              {"ExtraHealth",OS_ListScores.GetStrDic("0")},
              {"EnemiesPoison",OS_ListScores.GetStrDic("0")},
              {"GlobalMeats",OS_ListScores.GetStrDic("0")},
              {"GlobalRainOfFire",OS_ListScores.GetStrDic("0")},
              {"GlobalBomb",OS_ListScores.GetStrDic("0")},
              {"HelicopterBulletNumber",OS_ListScores.GetStrDic("0")},
              {"HelicopterTotalAmmo",OS_ListScores.GetStrDic("0")}
            };
            public static int purchaseExtraTools = 0;
            public static bool unlockTools;
            public static bool ToolsActive;
            public static bool HelicopterIsActive = false;
            public static bool HelicopterTotalAmmoIsActive = false;
            /// <summary>
            /// Held with the offset added; GetHelicopterTotalAmmo returns the plain value.
            /// </summary>
            public static int HelicopterTotalAmmo = 10000;
            /// <summary>
            /// Bullets currently loaded, also held with the offset added and never above
            /// HelicopterTotalAmmo.
            /// </summary>
            private static int HelicopterBulletNumber = 0;
            public static float HelicopterTimerAfterExplosion = 0f;
            public static void SetToolsDic(string str, string value)
            {
                toolsDictionary[str] = OS_ListScores.GetStrDic(value);
            }
            public static int GetToolsDicInt(string str)
            {
                return OS_ListScores.GetStrDicToInt(toolsDictionary[str]);
            }
            /// <summary>
            /// Both branches give score + addInt: 5 with 3 gives 8, and 5 with -3 gives 2.
            /// </summary>
            public static void SetToolsDicAddInt(string str, int addInt)
            {
                int score = GetToolsDicInt(str);
                if (addInt > 0)
                {
                    score += addInt;
                }
                else
                {
                    score -= Mathf.Abs(addInt);
                }
                SetToolsDic(str, score.ToString());
            }
            /// <summary>
            /// Uses one bullet and returns what is left without the offset, never below 0.
            /// </summary>
            public static int SetHelicopterShooting()
            {
                HelicopterBulletNumber--;
                // Cannot drop below 0 or exceed the total, so firing at 0 leaves 0.
                HelicopterBulletNumber = Mathf.Clamp(HelicopterBulletNumber, 0, HelicopterTotalAmmo);
                return Mathf.Max(0, HelicopterBulletNumber - OS_ListScores.gameIsHackID);
            }
            /// <summary>
            /// Adds bullets up to the total; a surplus is lost.
            /// </summary>
            public static int SetHelicopterShooting(int bullet)
            {
                HelicopterBulletNumber += bullet;
                HelicopterBulletNumber = Mathf.Clamp(HelicopterBulletNumber, 0, HelicopterTotalAmmo);
                return Mathf.Max(0, HelicopterBulletNumber - OS_ListScores.gameIsHackID);
            }
            /// <summary>
            /// Loaded bullets without the offset, never below 0.
            /// </summary>
            public static int GetBulletHelicopterCurrent()
            {
                return Mathf.Max(0, HelicopterBulletNumber - OS_ListScores.gameIsHackID);
            }
            /// <summary>
            /// Replaces the total; the offset is added so the value matches the other helicopter
            /// fields.
            /// </summary>
            public static void SetHelicopterTotalAmmo(int totalAmmo)
            {
                HelicopterTotalAmmo = totalAmmo + OS_ListScores.gameIsHackID;
            }
            public static int GetHelicopterTotalAmmo()
            {
                return Mathf.Max(0, HelicopterTotalAmmo - OS_ListScores.gameIsHackID);
            }
            /// <summary>
            /// Loads all tool counts for the current profile; missing entries default to 2 poison,
            /// 1 meats and 1 rain of fire.
            /// </summary>
            public static void GetAllExtraTools()
            {

                SetToolsDic("ExtraHealth", LoadExtraToolsNumber("ExtraHealth", 0).ToString());
                SetToolsDic("EnemiesPoison", LoadExtraToolsNumber("EnemiesPoison", 2).ToString());
                SetToolsDic("GlobalMeats", LoadExtraToolsNumber("GlobalMeats", 1).ToString());
                SetToolsDic("GlobalRainOfFire", LoadExtraToolsNumber("GlobalRainOfFire", 1).ToString());
                SetToolsDic("GlobalBomb", LoadExtraToolsNumber("GlobalBomb", 0).ToString());

                // Missing helicopter values default to 10000 total and 0 bullets before the offset
                // is added.
                HelicopterTotalAmmo = LoadExtraToolsNumber("HelicopterTotalAmmo", 10000) + OS_ListScores.gameIsHackID;
                HelicopterBulletNumber = LoadExtraToolsNumber("HelicopterBulletCounter", 0) + OS_ListScores.gameIsHackID;

            }
            /// <summary>
            /// Caps each tool count at 999 and saves everything; helicopter values are saved
            /// without the offset.
            /// </summary>
            public static void StoreAllExtraTools()
            {
                // Counts at or above 999 are cut to 999 before saving, in memory as well.
                int toolsNMax = 999;
                if (GetToolsDicInt("ExtraHealth") >= toolsNMax)
                {
                    SetToolsDic("ExtraHealth", toolsNMax.ToString());
                }
                StoreExtraToolsNumber("ExtraHealth", GetToolsDicInt("ExtraHealth"));
                if (GetToolsDicInt("EnemiesPoison") >= toolsNMax)
                {
                    SetToolsDic("EnemiesPoison", toolsNMax.ToString());
                }
                StoreExtraToolsNumber("EnemiesPoison", GetToolsDicInt("EnemiesPoison"));
                if (GetToolsDicInt("GlobalMeats") >= toolsNMax)
                {
                    SetToolsDic("GlobalMeats", toolsNMax.ToString());
                }
                StoreExtraToolsNumber("GlobalMeats", GetToolsDicInt("GlobalMeats"));
                if (GetToolsDicInt("GlobalRainOfFire") >= toolsNMax)
                {
                    SetToolsDic("GlobalRainOfFire", toolsNMax.ToString());
                }
                StoreExtraToolsNumber("GlobalRainOfFire", GetToolsDicInt("GlobalRainOfFire"));
                if (GetToolsDicInt("GlobalBomb") >= toolsNMax)
                {
                    SetToolsDic("GlobalBomb", toolsNMax.ToString());
                }
                StoreExtraToolsNumber("GlobalBomb", GetToolsDicInt("GlobalBomb"));

                // Saved without the offset, so GetAllExtraTools can add it back.
                StoreExtraToolsNumber("HelicopterTotalAmmo", HelicopterTotalAmmo - OS_ListScores.gameIsHackID);
                // When bullets reach the total, the add below clamps them back to the total before
                // saving.
                if (HelicopterBulletNumber >= HelicopterTotalAmmo)
                {
                    SetHelicopterShooting(HelicopterTotalAmmo);
                }
                StoreExtraToolsNumber("HelicopterBulletCounter", HelicopterBulletNumber - OS_ListScores.gameIsHackID);
            }
            /// <summary>
            /// Reloads, then sets the tools to fixed counts (2 poison, 0 of the others, 100
            /// bullets) and saves them.
            /// </summary>
            public static void ZAll()
            {
                GetAllExtraTools();
                SetToolsDic("ExtraHealth", 0.ToString());
                SetToolsDic("EnemiesPoison", 2.ToString());
                SetToolsDic("GlobalMeats", 0.ToString());
                SetToolsDic("GlobalRainOfFire", 0.ToString());
                SetToolsDic("GlobalBomb", 0.ToString());
                HelicopterBulletNumber = 100;
                StoreAllExtraTools();
            }
            /// <summary>
            /// Tool values share the "Tools_" key prefix, the same names DeleteProfile removes.
            /// </summary>
            public static void StoreExtraToolsNumber(string name, int number)
            {
                GameInfo.SaveNumber("Tools_" + name, number);
            }
            public static int LoadExtraToolsNumber(string name, int defaultN)
            {
                return GameInfo.LoadNumber("Tools_" + name, defaultN);
            }
        }
        /// <summary>
        /// Level progress and selection: unlock counts per mode and the current level live in
        /// levelDictionary, level generation factors in levelGenDictionary, and per-level stars and
        /// gems in stored strings.
        /// </summary>
        public class LevelsStatus
        {
            /// <summary>
            /// Only these keys can be read; GetLevelDicInt throws for any other.
            /// </summary>
            private static IDictionary<string, string> levelDictionary =
                new Dictionary<string, string>()
            {
                {"UnlockNormalMode",OS_ListScores.GetStrDic("0")},
                 {"UnlockHardMode",OS_ListScores.GetStrDic("0")},
                  {"UnlockMissionMode",OS_ListScores.GetStrDic("0")},
                   {"UnlockEndlessMode",OS_ListScores.GetStrDic("0")},
                   {"UnlockChallengeMode",OS_ListScores.GetStrDic("0")},
                   {"CurrentLevel",OS_ListScores.GetStrDic("0")},
                   {"CurrentSubLevel",OS_ListScores.GetStrDic("0")},
                   {"SelectLevelID",OS_ListScores.GetStrDic("0")},
                   {"SelectFakeLevelID",OS_ListScores.GetStrDic("0")}

            };

            public static bool generateNewLevelChallenge = false;

            /// <summary>
            /// Generation factors, readable as int or float.
            /// </summary>
            private static IDictionary<string, string> levelGenDictionary =
                new Dictionary<string, string>()
            {
                {"GlobalFactorEnemyHP",OS_ListScores.GetStrDic("0")},
                {"GlobalEnemiesHPAnyWavePercent",OS_ListScores.GetStrDic("0")},
                {"CollectCoinsPercent",OS_ListScores.GetStrDic("0")},
                 {"CoinNumber",OS_ListScores.GetStrDic("0")},
            };

            public static int SelectSeasonNumber = 1;
            public static int levelModeID = 1;
            public static string levelType = string.Empty;
            public static int modeStatusUnlock = 1;
            public static int modeStatusUnlockEndless = 0;

            public static bool fastLoading = false;
            public static bool fastGaming = false;
            public static int unlockLevel = 0;
            public static int unlockSubLevel = 0;
            public static int unlockLevelMode = 0;
            public static int unlockLevelStar = 0;

            public static int levelGemWaves = 0;
            public static int levelGemHealth = 0;
            public static int levelGemVictory = 0;


            /// <summary>
            /// Mode of play chosen for the current run; spawn delays, wave timings and earn points
            /// branch on it.
            /// </summary>
            public static int selectLevelModeID = 1;
            public static int selectSubLevelID = 1;
            public static int selectChallengeID = 0;
            public static GameObject levelModeSelection;
            public static GameObject subLevelSelection;
            public static GameObject levelModeSelectionTrans;
            public static GameObject subLevelSelectionTrans;

            public static bool levelModeSelectionTrue = false;
            /// <summary>
            /// Values are converted with GetStrDic, as in the other dictionaries of this class.
            /// </summary>
            public static void SetLevelDic(string str, string value)
            {
                levelDictionary[str] = OS_ListScores.GetStrDic(value);
            }
            public static int GetLevelDicInt(string str)
            {
                return OS_ListScores.GetStrDicToInt(levelDictionary[str]);
            }
            public static void SetGenLevelDic(string str, string value)
            {
                levelGenDictionary[str] = OS_ListScores.GetStrDic(value);
            }
            public static int GetGenLevelDicInt(string str)
            {
                return OS_ListScores.GetStrDicToInt(levelGenDictionary[str]);
            }
            /// <summary>
            /// Float read for fractional generation factors.
            /// </summary>
            public static float GetGenLevelDicFloat(string str)
            {
                return OS_ListScores.GetStrDicToFloat(levelGenDictionary[str]);
            }
            /// <summary>
            /// Saves the result of the current level: stars never go down, and gems are added to
            /// the totals loaded by GetStoreLevelStatus, so that method must run for the same level
            /// first.
            /// </summary>
            public static void SetStoreLevelStatus(int stars, int gemForWaves, int gemForHealth, int gemForVictory)
            {
                // Keeps the better result: 2 stars after an earlier 3 still saves 3.
                if (unlockLevelStar >= stars)
                {
                    stars = unlockLevelStar;
                }
                int gemwaves = gemForWaves + levelGemWaves;
                int gemHealth = gemForHealth + levelGemHealth;
                int gemVictory = gemForVictory + levelGemVictory;
                // Mode 1, level 12, sub-level 3 gives "_1123".
                string sLevelID = "_" + levelModeID + GetLevelDicInt("CurrentLevel") +
                    GetLevelDicInt("CurrentSubLevel");
                // Format read back by GetLineInt: 3 stars with gems 15, 4 and 10 give
                // "[3+15-4*10]".
                string lvlData =
                 "[" + stars + "+" + gemwaves + "-" + gemHealth +
                "*" + gemVictory + "]";
                GameInfo.SaveString(sLevelID, lvlData);
            }

            /// <summary>
            /// Loads the stored result of one level into the four fields, which are zeroed first so
            /// a level never played reads as 0.
            /// </summary>
            public static void GetStoreLevelStatus(int lvModeID, int mLvl, int subLvl)
            {
                string sLevelID;
                string lvlData = string.Empty;

                sLevelID = "_" + (lvModeID) + mLvl + subLvl;
                lvlData = GameInfo.LoadString(sLevelID, "empty");
                // Reset before the early return, so values from the previous level never carry
                // over.
                unlockLevelStar = 0;
                levelGemWaves = 0;
                levelGemHealth = 0;
                levelGemVictory = 0;
                if (lvlData == "empty")
                {
                    return;
                }
                // Parsed by delimiters: "[3+15-4*10]" gives 3, 15, 4 and 10.
                unlockLevelStar = OS_GameplayClass.Upgrade.GetLineInt(lvlData, "[", "+");
                levelGemWaves = OS_GameplayClass.Upgrade.GetLineInt(lvlData, "+", "-");
                levelGemHealth = OS_GameplayClass.Upgrade.GetLineInt(lvlData, "-", "*");
                levelGemVictory = OS_GameplayClass.Upgrade.GetLineInt(lvlData, "*", "]");
            }
            /// <summary>
            /// Saves a higher unlock count for mode 1 to 5 (normal, hard, mission, endless,
            /// challenge); lower or equal values are ignored. The dictionary is not updated, so
            /// call GetMaxUnlockLevels to refresh it.
            /// </summary>
            public static void SetMaxUnlockLevels(int maxLevel, int mode)
            {
                if (maxLevel > GetLevelDicInt("UnlockNormalMode") && mode == 1)
                {
                    GameInfo.SaveNumber("_UnlockLevels", maxLevel);

                }

                if (maxLevel > GetLevelDicInt("UnlockHardMode") && mode == 2)
                {
                    GameInfo.SaveNumber("_UnlockHardLevels", maxLevel);
                }
                if (maxLevel > GetLevelDicInt("UnlockMissionMode") && mode == 3)
                {
                    GameInfo.SaveNumber("_UnlockMissionLevels", maxLevel);
                }

                if (maxLevel > GetLevelDicInt("UnlockEndlessMode") && mode == 4)
                {
                    GameInfo.SaveNumber("_UnlockEndlessLevels", maxLevel);
                }
                if (maxLevel > GetLevelDicInt("UnlockChallengeMode") && mode == 5)
                {
                    GameInfo.SaveNumber("_UnlockChallengeLevels", maxLevel);
                }
            }

            /// <summary>
            /// Loads the unlock counts of the current profile; normal mode defaults to 1 so the
            /// first level is always open, the others to 0.
            /// </summary>
            public static void GetMaxUnlockLevels()
            {
                SetLevelDic("UnlockNormalMode",
                 GameInfo.LoadNumber("_UnlockLevels", 1).ToString());
                SetLevelDic("UnlockHardMode",
                    GameInfo.LoadNumber("_UnlockHardLevels", 0).ToString());
                SetLevelDic("UnlockMissionMode",
                    GameInfo.LoadNumber("_UnlockMissionLevels", 0).ToString());
                SetLevelDic("UnlockEndlessMode",
                    GameInfo.LoadNumber("_UnlockEndlessLevels", 0).ToString());
                SetLevelDic("UnlockChallengeMode",
                    GameInfo.LoadNumber("_UnlockChallengeLevels", 0).ToString());

            }
            /// <summary>
            /// Unlocks the modes after the first once 20 normal levels are done, and one endless
            /// level per five normal levels.
            /// </summary>
            public static void CheckUnlockModes()
            {
                modeStatusUnlock = 1;
                modeStatusUnlockEndless = 0;
                Debug.Log(GetLevelDicInt("UnlockNormalMode") + " , " +
                    GetLevelDicInt("UnlockHardMode") + " , " +
                    GetLevelDicInt("UnlockMissionMode") + " , " +
                    GetLevelDicInt("UnlockEndlessMode"));
                if (GetLevelDicInt("UnlockNormalMode") >= 20)
                {
                    modeStatusUnlock = 4;
                }
                // Cast truncates: 17 normal levels give 3.
                modeStatusUnlockEndless = (int)(GetLevelDicInt("UnlockNormalMode") / 5f);
            }
        }
        /// <summary>
        /// Wave counters and the timers that turn an early wave call into bonus coins.
        /// </summary>
        public class Waves
        {
            private static IDictionary<string, string> waveDictionary = new Dictionary<string, string>()
            {
                {"TotalWaves",OS_ListScores.GetStrDic("0")},
                {"CurrentWave",OS_ListScores.GetStrDic("0")},
                 {"PickupExtraCoins",OS_ListScores.GetStrDic("0")}
            };
            public static bool reportWaves;
            public static float delayStartWaves = 12f;
            public static float delayNextWaves = 10f;
            private static float earnTimer;
            private static float mainEarnTimer;
            private static bool startEarnTimer;
            public static bool finishWave;
            public static float extraTimeToNextWave;
            /// <summary>
            /// Every write raises reportWaves so displays know to refresh.
            /// </summary>
            public static void SetWaveDic(string str, string value)
            {
                reportWaves = true;
                waveDictionary[str] = OS_ListScores.GetStrDic(value);
            }
            public static int GetWaveDicInt(string str)
            {
                return OS_ListScores.GetStrDicToInt(waveDictionary[str]);
            }
            /// <summary>
            /// From wave 2 on, records at most one lost cup per run for the current hunter level
            /// (the online id, or the offline id when that is not above 0), unless that level
            /// already has one.
            /// </summary>
            public static void NextWavesEvent(int waveID)
            {
                Debug.Log("waveID: "+ waveID + " , " + OS_HunterGameMode.lostCupRun);
                if (waveID > 1)
                {

                    // lostCupRun makes this happen once per run.
                    if (!OS_HunterGameMode.lostCupRun)
                    {
                        int lvlID = OS_HunterGameMode.GetHunterDicInt("LevelIDOnline");
                        if (lvlID <= 0)
                        {
                            lvlID = OS_HunterGameMode.GetHunterDicInt("LevelIDOffline");

                        }
                        Debug.Log("OS_HunterGameMode.GetExistLostCups(lvlID): " + OS_HunterGameMode.GetExistLostCups(lvlID) +" , " + lvlID);
                        if (lvlID>0 && !OS_HunterGameMode.GetExistLostCups(lvlID))
                        {
                            int cupSelect = OS_HunterGameMode.GetHunterDicInt("LostCupNumberSelect");
                            OS_HunterGameMode.SetLostCups(lvlID, cupSelect);
                            Debug.Log(cupSelect);
                            OS_HunterGameMode.lostCupRun = true;
                        }
                        Debug.Log(OS_HunterGameMode.totalCups + " , " + OS_HunterGameMode.lostCupRun);

                    }

                }
            }
            /// <summary>
            /// Restarts the bonus timers at the start of a wave and recomputes the wave delays from
            /// mode and level.
            /// </summary>
            public static void RestartEarnTimer()
            {
                startEarnTimer = false;
                // Uses Unity's clock, unlike mainEarnTimer, which uses the game clock.
                earnTimer = UnityEngine.Time.time;
                // Mode 1 gives 5.25 extra seconds before the next wave.
                if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID < 2)
                {
                    extraTimeToNextWave = 5.25f;
                }
                else
                {
                    extraTimeToNextWave = 0f;
                }

                int iaModeID = OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID;
                if (iaModeID > 2)
                {
                    iaModeID = 2;
                }
                // Modes above 2 count as mode 2, so this is 0 or 8.
                int modeLvl = (8 * iaModeID) - 8;
                float difLvl = (OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") / 2f) - modeLvl;

                delayStartWaves = 7f - Mathf.Max(1f, GetWaveDicInt("CurrentWave") / 2f) - difLvl;
                delayStartWaves = Mathf.Clamp(delayStartWaves, 1.5f, 6f);
                delayStartWaves = 0.25f;
                if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID < 4)
                {
                    // Mode 1, level 3, sub-level 1: 10 + 6 - 2 + 0 + 5.25 = 19.25; mode 2 with the
                    // same level: 10 + 6 - 2 + 8 = 22.
                    delayNextWaves = 10f + (OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") * 2)
                     - (OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentSubLevel") * 2) + modeLvl + extraTimeToNextWave;
                }
                else
                {
                    delayNextWaves = 12;
                }
            }
            /// <summary>
            /// Game-clock start for GetEarnTimer.
            /// </summary>
            public static void RestartMainEarnTimer()
            {
                mainEarnTimer = OS_GameplayClass.Time.time();
            }
            public static float GetTimer()
            {
                return earnTimer;
            }
            public static float GetMainTimer()
            {
                return mainEarnTimer;
            }
            /// <summary>
            /// Remaining bonus fraction: it starts at 0.96 and drops linearly, reaching 0 after
            /// 0.96 * 2 * delayNextWaves seconds; the first call after a restart anchors the start
            /// time.
            /// </summary>
            public static float GetEarnTimer()
            {
                float timerEx = 0f;
                if (!startEarnTimer)
                {
                    startEarnTimer = true;
                    RestartMainEarnTimer();
                }
                // The 0.1 factors cancel, giving 0.96 - elapsed / (2 * delay): with a delay of
                // 19.25, after 9.625 s it is 0.71.
                timerEx = 0.96f - ((OS_GameplayClass.Time.time() - GetMainTimer()) / 0.1f / ((delayNextWaves * 2) / 0.1f));
                return timerEx;
            }
            /// <summary>
            /// Converts the remaining fraction into coins, records them in PickupExtraCoins and
            /// restarts the timers, so each call pays once.
            /// </summary>
            public static int GetEarnPoint()
            {
                int timerEx = 0;

                float timerDivisor = 5f;
                int iaModeID = OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID;
                if (iaModeID == 4)
                {
                    timerDivisor = 3.5f;
                }
                // Level 3, sub-level 1 with divisor 5: (6 + 2) / 5 = 1.6, rounded to 2; mode 4
                // uses 3.5, which makes this larger.
                int difLvl = Mathf.Max(1, Mathf.RoundToInt(((OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") * 2) +
                    (OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentSubLevel") * 2)) / timerDivisor));
                // Equals fraction * (delay + 0.25) / difficulty: 0.71 * 19.5 / 2 = 6.92, rounded
                // to 7. A negative fraction gives 0.
                timerEx = Mathf.RoundToInt(
                    Mathf.Abs(
                    Mathf.Max(0, (GetEarnTimer() / 2f * ((delayNextWaves + 0.25f) * 2f))) / difLvl));
                SetWaveDic("PickupExtraCoins", timerEx.ToString());
                // Restarting clears startEarnTimer, so the next GetEarnTimer anchors a new start.
                RestartEarnTimer();
                return timerEx;
            }
        }
        /// <summary>
        /// Red gem balance, kept in gemsDictionary and saved under two keys; every change goes
        /// through RedGemsEntry, and reads use the smaller of the two stored copies.
        /// </summary>
        public class GemManager
        {
            /// <summary>
            /// StaticGemsNumber is the fallback balance when stored values are unusable; the others
            /// are amounts read by name.
            /// </summary>
            private static IDictionary<string, string> gemsDictionary = new Dictionary<string, string>()
            {
               {"StaticGemsNumber",OS_ListScores.GetStrDic("120")},
               {"GemsNumber",OS_ListScores.GetStrDic("0")},
               {"RedGemRequirementInProgress",OS_ListScores.GetStrDic("10")},
               {"RedGemRequirementInSaveMe",OS_ListScores.GetStrDic("10")},
               {"ReviveGemNumberInHunterMode",OS_ListScores.GetStrDic("10")}

            };
            public static bool gemsEntry;
            public static bool startHackingCheck;
            public static int gemsType;
            public static bool startRestartGame;
            public static void SetGemsDic(string str, string value)
            {
                gemsDictionary[str] = OS_ListScores.GetStrDic(value);
            }
            public static int GetGemsDicInt(string str)
            {
                return OS_ListScores.GetStrDicToInt(gemsDictionary[str]);
            }
            /// <summary>
            /// Coin price of a continue, rising with normal-level progress: unlock count * 1.5,
            /// truncated to a whole number, times 10, kept within 50 to 300.
            /// </summary>
            public static int getSaveMeCoins
            {
                get
                {
                    int unlockLvl = OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode");
                    // 7 levels give 10.5, truncated to 10, that is 100; 3 levels give 40, raised
                    // to 50; 25 levels give 370, cut to 300.
                    unlockLvl = (int)(unlockLvl * 15 / 10f) * 10;
                    unlockLvl = Mathf.Clamp(unlockLvl, 50, 300);
                    return unlockLvl;
                }
            }
            public static int saveMeCounterInDay = 0;

            private static int nToHack = 0;
            public static void CheckingGameHack()
            {

            }
            /// <summary>
            /// Adds gem (negative to spend) to the balance. It returns false and opens the shop
            /// when spending more than held, and false for 0. Otherwise it saves, reloads and, for
            /// spending, advances the spend achievements.
            /// </summary>
            public static bool RedGemsEntry(int gem)
            {
                gemsEntry = true;
                GetRedGems();
                int rgemp = OS_ListScores.GetStrDicToInt(gemsDictionary["GemsNumber"]);
                // Refreshes from storage first, so the check uses the saved balance: with 30 held,
                // spending 50 fails.
                if (rgemp < Mathf.Abs(gem) && gem < 0)
                {
                    gemsType = 0;
                    if (OS_ListScores.mainShopGemsTrans)
                    {
                        OS_ListScores.mainShopGemsTrans.SetActive(true);
                    }
                    return false;
                }

                // Zero changes nothing and returns false.
                if (gem == 0)
                {
                    return false;
                }
                else
                {
                    gemsEntry = true;
                    rgemp += gem;
                    // The result never goes negative or above 99999999.
                    rgemp = Mathf.Clamp(rgemp, 0, 99999999);
                    gemsDictionary["GemsNumber"] = OS_ListScores.GetStrDic(rgemp.ToString());
                    SetStoreGems();
                    GetStoreGems();
                    // Only spending counts toward achievements, with the amount made positive.
                    if (gem < 0)
                    {
                        Upgrade.Achievements.SpendGemsAchievementsStore(Mathf.Abs(gem));
                    }
                    return true;
                }

            }
            /// <summary>
            /// Checks the gem balances against stored flags and limits, with id selecting the
            /// check. It returns true when a check fires. Before any check, a device-wide entry set
            /// to a fixed value resets gems and tools and quits the app.
            /// </summary>
            public static bool GHStartZero(string id)
            {
                // This branch sets a small random balance, raises OS_ListScores.gameIsHacking and
                // quits.
                if (GameInfo.LoadStringStatic("_hkgmtotal", string.Empty) == "blocking")
                {


                    GameInfo.SaveNumber("_GemsCode_0", 0);
                    GameInfo.SaveNumber("_GemsCode_1", 0);
                    GameExtraTools.ZAll();
                    OS_OnlineClass.ArenaMode.Zgm();

                    gemsEntry = true;
                    gemsDictionary["GemsNumber"] = OS_ListScores.GetStrDic((UnityEngine.Random.Range(12, 19) + (OS_ListScores.gameIsHackID * 2)).ToString());
                    SetStoreGems();
                    GetRedGems();
                    OS_ListScores.gameIsHacking = true;
                    Application.Quit();
                    return true;
                }
                gemsEntry = true;
                // The first call after launch returns false without checking.
                nToHack++;

                // From the second call on, the checks below run.
                if (nToHack < 2)
                {
                    return false;
                }
                // Balances under both limits skip all checks.
                if (GetRedGems() < 5000 && OS_OnlineClass.ArenaMode.GetBlueGems() < 200)
                {
                    return false;
                }
                bool rFree = false;
                // Fires on profile flags; the kick flag also needs red above 5897 or blue above
                // 138, and each fired flag is cleared.
                if (id == "isChecking")
                {
                    if (GameInfo.LoadString("_hkgm", string.Empty) == "kick=1")
                    {
                        Debug.Log("Kick user is start!");
                        if (GetRedGems() > 5897 || OS_OnlineClass.ArenaMode.GetBlueGems() > 138)
                        {
                            GameInfo.SaveString("_hkgm", string.Empty);
                            Debug.Log("Kick user is done!");
                            Zgm();
                            rFree = true;
                        }
                    }
                    if (GameInfo.LoadString("_hkgm", string.Empty) == "block=1")
                    {
                        GameInfo.SaveString("_hkgm", string.Empty);
                        Debug.Log("Block user is done!");
                        Zgm();
                        rFree = true;
                    }
                    if (GameInfo.LoadString("_hkgm", string.Empty) == "block=10")
                    {
                        GameInfo.SaveString("_hkgm", string.Empty);
                        Debug.Log("Block user is done!");
                        Zgm();
                        rFree = true;
                    }

                }
                // Same flags with an f suffix, which are not cleared, plus the device-wide entry.
                if (id == "isCheckingForce")
                {
                    if (GameInfo.LoadString("_hkgm", string.Empty) == "kickf=1")
                    {
                        Debug.Log("Kick user is start!");
                        if (GetRedGems() > 5897 || OS_OnlineClass.ArenaMode.GetBlueGems() > 138)
                        {
                            Debug.Log("Kick user is done!");
                            Zgm();
                            rFree = true;
                        }
                    }
                    if (GameInfo.LoadString("_hkgm", string.Empty) == "blockf=1")
                    {
                        Debug.Log("Block user is done!");
                        Zgm();
                        rFree = true;
                    }

                    if (GameInfo.LoadString("_hkgm", string.Empty) == "blockf=10")
                    {
                        Debug.Log("Block user is done!");
                        Zgm();
                        rFree = true;
                    }
                    if (GameInfo.LoadStringStatic("_hkgmtotal", string.Empty) == "blockf=20")
                    {
                        Debug.Log("Block user is done!");
                        Zgm();
                        rFree = true;
                    }

                }
                // Compares balances with fixed limits when no purchase code is saved, sets the
                // matching flags and shows the purchase-server message.
                if (id == "isCheckingTotalGems")
                {
                    // With neither code saved, red above 500000 or blue above 16000 sets both
                    // flags.
                    if (GameInfo.LoadNumber("_GemsCode_0", 0) <= 0 && GameInfo.LoadNumber("_GemsCode_1", 0) <= 0)
                    {
                        if (GetRedGems() > 500000 || OS_OnlineClass.ArenaMode.GetBlueGems() > 16000)
                        {
                            GameInfo.SaveStringStatic("_hkgmtotal", "blockf=20");
                            GameInfo.SaveString("_hkgm", "blockf=10");
                            Zgm();
                            rFree = true;
                            if (Messages.gemsPurchaseServer)
                            {
                                Messages.gemsPurchaseServer.SetActive(true);
                                Messages.gemsPurchaseServer.GetComponent<GemsPurchaseList>().StroeAndUpdatePlayersDetail_public_error("ForceBlock_1000");
                            }
                        }
                    }
                    // With no red code, red above 75000 sets the profile flag, and above 3999999
                    // the device-wide one too.
                    if (GameInfo.LoadNumber("_GemsCode_0", 0) <= 0)
                    {
                        if (GetRedGems() > 75000)
                        {
                            if (GetRedGems() > 3999999)
                            {
                                GameInfo.SaveStringStatic("_hkgmtotal", "blockf=20");
                                GameInfo.SaveString("_hkgm", "blockf=10");
                            }
                            else
                            {
                                GameInfo.SaveString("_hkgm", "blockf=1");
                            }

                            Zgm();
                            rFree = true;
                            if (Messages.gemsPurchaseServer)
                            {
                                Messages.gemsPurchaseServer.SetActive(true);
                                Messages.gemsPurchaseServer.GetComponent<GemsPurchaseList>().StroeAndUpdatePlayersDetail_public_error("ForceBlock_1000");
                            }
                        }
                    }
                    // Same rule for blue gems with limits of 2200 and 20000.
                    if (GameInfo.LoadNumber("_GemsCode_1", 0) <= 0)
                    {
                        if (OS_OnlineClass.ArenaMode.GetBlueGems() > 2200)
                        {
                            if (OS_OnlineClass.ArenaMode.GetBlueGems() > 20000)
                            {
                                GameInfo.SaveStringStatic("_hkgmtotal", "blockf=20");
                                GameInfo.SaveString("_hkgm", "blockf=10");
                            }
                            else
                            {
                                GameInfo.SaveString("_hkgm", "blockf=1");
                            }
                            Zgm();
                            rFree = true;
                            if (Messages.gemsPurchaseServer)
                            {
                                Messages.gemsPurchaseServer.SetActive(true);
                                Messages.gemsPurchaseServer.GetComponent<GemsPurchaseList>().StroeAndUpdatePlayersDetail_public_error("ForceBlock_1000");
                            }
                        }
                    }
                }
                // Red above 399 fires this check.
                if (id == "isHacking")
                {
                    if (GetRedGems() > 399)
                    {
                        Zgm();
                        rFree = true;
                    }
                }
                return rFree;
            }

            public static void Zgm()
            {
            }
            /// <summary>
            /// Reloads from storage once after any entry raised gemsEntry, then returns the cached
            /// balance.
            /// </summary>
            public static int GetRedGems()
            {
                if (gemsEntry)
                {
                    GetStoreGems();
                    gemsEntry = false;
                }
                return OS_ListScores.GetStrDicToInt(gemsDictionary["GemsNumber"]);
            }
            /// <summary>
            /// Saves the balance under both keys and raises GameManager.reSaveToGoogle.
            /// </summary>
            private static void SetStoreGems()
            {
                int rG = OS_ListScores.GetStrDicToInt(gemsDictionary["GemsNumber"]);
                GameInfo.SaveNumber("_RedGems", rG);
                GameInfo.SaveNumber("xmfr", rG);
                GameManager.reSaveToGoogle = true;

            }
            /// <summary>
            /// Loads the balance from the two saved copies; the smaller one wins, and a negative
            /// result falls back to StaticGemsNumber.
            /// </summary>
            public static void GetStoreGems()
            {

                // A missing primary key gives a random negative default, which leads to the
                // fallback.
                int rGem = GameInfo.LoadNumber("_RedGems", -UnityEngine.Random.Range(8912, 11981));
                int rGem2 = GameInfo.LoadNumber("xmfr", -163891);
                int rLG = rGem;
                // A missing second copy (the lookup returns its default) is created from the
                // primary.
                if (rGem2 <= -163891)
                {
                    GameInfo.SaveNumber("xmfr", rGem);
                    rGem2 = GameInfo.LoadNumber("xmfr", rGem);
                }
                // Smaller wins: 300 and 250 give 250.
                if (rGem > rGem2)
                {
                    rLG = rGem2;
                }
                if (rGem2 > rGem)
                {
                    rLG = rGem;
                }
                // Negative means no usable stored value.
                if (rLG < 0)
                {
                    gemsDictionary["GemsNumber"] = OS_ListScores.GetStrDic(gemsDictionary["StaticGemsNumber"]);
                    return;
                }
                gemsDictionary["GemsNumber"] = OS_ListScores.GetStrDic(rLG.ToString());

            }
        }
        /// <summary>
        /// Splash damage that depends on distance, capped at damageID.
        /// </summary>
        public class Explosion
        {
            public static float damageID = 2;
            public static float GetDamageInDistance(Vector2 posA, Vector2 posB, float minDamage)
            {
                // distance + minDamage + 0.2, kept within 0.05 and damageID: distance 0.5 and
                // minimum 0.1 give 0.8, distance 3 gives the cap of 2.
                float damageOn = Vector2.Distance(posA, posB) + (minDamage + 0.2f);
                damageOn = Mathf.Clamp(damageOn, 0.05f, damageID);

                return damageOn;
            }
        }
        /// <summary>
        /// Castle health: its maximum grows with the health upgrade level, bonuses and an arena
        /// tool.
        /// </summary>
        public class TowerHealth
        {
            public static int extraMaxHealth;
            private const string type = "HealthPower";
            public const int maxUpgradeID = 21;
            private static IDictionary<string, string> CastleHealthDictionary = new Dictionary<string, string>()
            {
                {"CurrentCastleHealth",OS_ListScores.GetStrDic("0")},
                {"TotalCastleHealth",OS_ListScores.GetStrDic("5")}
            };

            public static int mainUpgradeID = 1;
            public static int needUpgradeOnGem = 20;
            public static void SetCastleHealthDic(string str, string value)
            {
                CastleHealthDictionary[str] = OS_ListScores.GetStrDic(value);
            }
            public static int GetCastleHealthDicInt(string str)
            {
                return OS_ListScores.GetStrDicToInt(CastleHealthDictionary[str]);
            }
            /// <summary>
            /// Sets the maximum and fills current health to it.
            /// </summary>
            public static void RestartPower()
            {
                // Level 4 with an achievement bonus of 2 and tool value 1 gives 5 + 3 + 2 + 1 =
                // 11.
                SetCastleHealthDic("TotalCastleHealth", (5 + (mainUpgradeID - 1) + extraMaxHealth +
                    OS_OnlineClass.ArenaMode.ItemsManager.UseOfTools.GetPowerByToolsID(12)).ToString());
                SetCastleHealthDic("CurrentCastleHealth", GetCastleHealthDicInt("TotalCastleHealth").ToString());
            }
            /// <summary>
            /// Loads the level (1 to 21), computes the cost, reports it as item 2 and refreshes
            /// health.
            /// </summary>
            public static void GetTowersInfo()
            {
                int num = OS_GameplayClass.Upgrade.TowersScore.GetStoreTowersStatus(type, maxUpgradeID);
                mainUpgradeID = Mathf.Max(1, num);
                // Range 1 makes the tier equal to the level: level 4 costs 10 * 5 * 4 = 200.
                needUpgradeOnGem = OS_GameplayClass.Upgrade.GetGemsInUpgrades(mainUpgradeID, 1f, 0, 10) + OS_ListScores.gameIsHackID;
                OS_GameplayClass.Upgrade.UpgradeByGems(2, needUpgradeOnGem, mainUpgradeID, maxUpgradeID);
                RestartPower();
            }
            /// <summary>
            /// Buys the next level as in DragItems.SetTowersInfo; call GetTowersInfo afterwards to
            /// refresh health and cost.
            /// </summary>
            public static void SetTowersInfo(bool lockgem)
            {

                if (!lockgem && !OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-(needUpgradeOnGem - OS_ListScores.gameIsHackID)))
                {
                    return;
                }
                mainUpgradeID++;
                OS_GameplayClass.Upgrade.TowersScore.SetStoreTowersStatus(type, mainUpgradeID, maxUpgradeID);
            }
        }
        /// <summary>
        /// Special powers: a generic slot table, plus classes for the helicopter, meats, robots,
        /// ice cube and rain of fire.
        /// </summary>
        public class Powers
        {
            /// <summary>
            /// Up to six generically defined powers, each with its own storage key and cost
            /// formula.
            /// </summary>
            public class PowersClass
            {
                /// <summary>
                /// Null slots are undefined and skipped; the getters return 0 or false for them.
                /// </summary>
                public static Main[] powersClass = new Main[6];
                public class Main
                {
                    public bool unlockPower = true;
                    public string type = string.Empty;
                    public int mainUpgradeID = 1;
                    public int maxUpgradeID = 1;
                    /// <summary>
                    /// Floor for the loaded level, so a power defined at level 3 never loads below
                    /// 3.
                    /// </summary>
                    public int startMainUpgradeID;
                    public int needUpgradeOnGem = 5;
                    public int startingRateGem;
                    public int upgradeRateGem;
                    public float upRange = 0f;
                }
                /// <summary>
                /// Defines slot id; the level given is both the current and the minimum level.
                /// </summary>
                public static void SetPowersClass(int id, bool unlockPower, string type, int mainUpgradeID, int maxUpgradeID,
                    float upRange, int startingRateGem, int upgradeRateGem)
                {
                    powersClass[id] = new Main();
                    powersClass[id].unlockPower = unlockPower;
                    powersClass[id].mainUpgradeID = mainUpgradeID;
                    powersClass[id].startMainUpgradeID = mainUpgradeID;
                    powersClass[id].maxUpgradeID = maxUpgradeID;
                    powersClass[id].startingRateGem = startingRateGem;
                    powersClass[id].upgradeRateGem = upgradeRateGem;
                    powersClass[id].upRange = upRange;
                    powersClass[id].type = type;
                }

                /// <summary>
                /// Reloads every defined slot, then re-checks the helicopter achievements that read
                /// slot 2.
                /// </summary>
                public static void GetTotalPowers()
                {
                    int i = -1;
                    foreach (Main _powerItem in powersClass)
                    {

                        i++;
                        if (_powerItem != null)
                        {
                            GetPowersClass_LoadInfo(i);
                        }
                    }
                    OS_GameplayClass.Upgrade.Achievements.PowerHelicopterAchievementsStore();
                }
                /// <summary>
                /// 0 for an undefined slot.
                /// </summary>
                public static int GetPowersClass_UpgradeID(int id)
                {
                    if (powersClass[id] == null)
                    {
                        return 0;
                    }
                    return powersClass[id].mainUpgradeID;
                }
                public static int GetPowersClass_MaxUpgradeID(int id)
                {
                    if (powersClass[id] == null)
                    {
                        return 0;
                    }
                    return powersClass[id].maxUpgradeID;
                }
                public static int GetPowersClass_UpgradeOnGem(int id)
                {
                    if (powersClass[id] == null)
                    {
                        return 0;
                    }
                    return powersClass[id].needUpgradeOnGem;
                }
                /// <summary>
                /// Loads the stored level (floored at the start level), computes the cost and
                /// reports it as item 14 + id.
                /// </summary>
                public static void GetPowersClass_LoadInfo(int id)
                {
                    if (powersClass[id] == null)
                    {
                        return;
                    }
                    int num = OS_GameplayClass.Upgrade.TowersScore.GetStoreTowersStatus(powersClass[id].type, powersClass[id].maxUpgradeID);
                    // The stored level is capped at maxUpgradeID by GetStoreTowersStatus.
                    powersClass[id].mainUpgradeID = Mathf.Max(powersClass[id].startMainUpgradeID, num);
                    powersClass[id].needUpgradeOnGem = OS_GameplayClass.Upgrade.GetGemsInUpgrades(
                    powersClass[id].mainUpgradeID, powersClass[id].upRange, powersClass[id].startingRateGem,
                    powersClass[id].upgradeRateGem) + OS_ListScores.gameIsHackID;
                    OS_GameplayClass.Upgrade.UpgradeByGems(14 + id, powersClass[id].needUpgradeOnGem, powersClass[id].mainUpgradeID, powersClass[id].maxUpgradeID);
                }
                /// <summary>
                /// Buys the next level (free with lockgem), stores it and reloads all slots, which
                /// also refreshes costs.
                /// </summary>
                public static void GetPowersClass_SaveInfo(int id, bool lockgem)
                {
                    if (powersClass[id] == null)
                    {
                        return;
                    }
                    if (!lockgem && !OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-(powersClass[id].needUpgradeOnGem - OS_ListScores.gameIsHackID)))
                    {
                        return;
                    }
                    powersClass[id].mainUpgradeID++;
                    OS_GameplayClass.Upgrade.TowersScore.SetStoreTowersStatus(powersClass[id].type, powersClass[id].mainUpgradeID, powersClass[id].maxUpgradeID);
                    GetTotalPowers();
                }
                public static bool GetPowersClass_UnlcokCheck(int id)
                {
                    if (powersClass[id] == null)
                    {
                        return false;
                    }
                    return powersClass[id].unlockPower;
                }
                /// <summary>
                /// Deletes the stored level, so the next load returns the start level.
                /// </summary>
                public static void GetPowersClass_RemoveID(int id)
                {
                    if (powersClass[id] == null)
                    {
                        return;
                    }
                    OS_GameplayClass.Upgrade.TowersScore.RemoveStoreTowersStatus(powersClass[id].type);
                }
            }

            /// <summary>
            /// Helicopter constants; extraDamageAmount is set by achievements 20 to 22.
            /// </summary>
            public class Helicopter
            {
                public static bool unlockPower = true;
                public static int bulletGemsNeed = 450;
                public const float helicopterHP = 0.6f;

                public const float damageAmount = 0.015f;
                public const float upgradeAmount = 0.00275f;
                public static float extraDamageAmount;
            }
            /// <summary>
            /// Meats power: destroyTimer grows with the upgrade level.
            /// </summary>
            public class Meats
            {

                public static bool unlockPower = true;
                public static int powerNumber = 60;
                public static float chargeDelay = 10f;
                public static float destroyTimer = 20f;

                public const float meatsHP = 20f;

                private const string type = "Meats";
                public const int maxUpgradeID = 16;
                public const float upgradeAmount = 0.08f;
                public static int mainUpgradeID = 1;
                public static int needUpgradeOnGem = 20;
                public static float extraDamageAmount;
                /// <summary>
                /// Level 1 gives 20 and level 5 gives 24.
                /// </summary>
                public static void RestartPower()
                {
                    destroyTimer = 19 + mainUpgradeID;
                }
                /// <summary>
                /// Loads the level (0 allowed), computes the cost, reports it as item 3 and
                /// refreshes the timer.
                /// </summary>
                public static void GetTowersInfo()
                {
                    int num = OS_GameplayClass.Upgrade.TowersScore.GetStoreTowersStatus(type, maxUpgradeID);
                    mainUpgradeID = Mathf.Max(0, num);
                    // Level 3: 3 / 2 = 1.5 rounds to tier 2, so -20 + 20 * 3 * 3 = 160; level 0
                    // gives -20, which UpgradeByGems ignores.
                    needUpgradeOnGem = OS_GameplayClass.Upgrade.GetGemsInUpgrades(mainUpgradeID, 2f, -20, 20) + OS_ListScores.gameIsHackID;
                    OS_GameplayClass.Upgrade.UpgradeByGems(3, needUpgradeOnGem, mainUpgradeID, maxUpgradeID);
                    RestartPower();

                }
                public static void SetTowersInfo(bool lockgem)
                {
                    if (!lockgem && !OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-(needUpgradeOnGem - OS_ListScores.gameIsHackID)))
                    {
                        return;
                    }
                    mainUpgradeID++;
                    OS_GameplayClass.Upgrade.TowersScore.SetStoreTowersStatus(type, mainUpgradeID, maxUpgradeID);
                }
            }
            /// <summary>
            /// Robot power values; none of this class's code changes them.
            /// </summary>
            public class Robots
            {
                public static bool unlockPower = true;
                public static int powerNumber = 60;
                public static float chargeDelay = 10f;
                public static float destroyTimer = 20f;
            }
            /// <summary>
            /// Ice cube power: a timed state plus a short poison pulse. Its duration grows with the
            /// upgrade level, the achievement bonus and an arena tool.
            /// </summary>
            public class IceCube
            {
                private const string type = "IceCube";
                public const int maxUpgradeID = 21;
                public static bool unlockPower = true;
                public static int powerNumber = 90;
                public static float chargeDelay = 10f;
                public static float iceMaxTime = 4f;
                public static int mainUpgradeID = 1;
                public static int needUpgradeOnGem = 20;
                public static bool iceActive;
                public static bool iceHideActive;
                public static float iceTimer;
                public static float arenaExtraTime = 0f;
                public static float extraProgressPower;
                public static bool enemiesPoisonActive;
                public static float enemiesPoisonTimer;
                public static int upgradeID = 0;
                /// <summary>
                /// Refreshes the level, counts the use for achievement 24 and starts the timer on
                /// the game clock.
                /// </summary>
                public static void IceCubeStart()
                {
                    GetTowersInfo();
                    OS_GameplayClass.Upgrade.Achievements.IcecubeAchievementsStore();
                    iceActive = true;
                    iceHideActive = true;
                    iceTimer = OS_GameplayClass.Time.time();
                    // Extra seconds from arena tool 13, never negative; cleared when the ice ends.
                    arenaExtraTime = Mathf.Max(0f, OS_OnlineClass.ArenaMode.ItemsManager.UseOfTools.GetPowerByToolsID(13));
                    Debug.Log("Ice: " + arenaExtraTime);
                }
                /// <summary>
                /// Ends the ice once its duration has passed on the game clock; call once per frame
                /// while iceActive.
                /// </summary>
                public static void IceCubeUpdate()
                {
                    // Level 5 without bonus gives 5; level 10 with bonus 1 gives 4 + 2 + 2 = 8.
                    float upTime = 4f + (mainUpgradeID * 0.2f) +
                        ((mainUpgradeID * 0.2f) * extraProgressPower);
                    if (OS_GameplayClass.Time.time() - iceTimer >= upTime + arenaExtraTime)
                    {
                        iceActive = false;
                        iceHideActive = false;
                        arenaExtraTime = 0f;
                    }
                }
                /// <summary>
                /// Starts the poison pulse on Unity's clock, so a pause does not hold it.
                /// </summary>
                public static void PoisonStart()
                {
                    enemiesPoisonActive = true;
                    enemiesPoisonTimer = UnityEngine.Time.time;
                }
                /// <summary>
                /// The pulse lasts just over 0.5 s after PoisonStart.
                /// </summary>
                public static void PoisonUpdate()
                {
                    if (UnityEngine.Time.time - enemiesPoisonTimer > 0.5f)
                    {
                        enemiesPoisonActive = false;
                    }
                }
                /// <summary>
                /// Loads the level (0 allowed), computes the cost and reports it as item 4.
                /// </summary>
                public static void GetTowersInfo()
                {
                    int num = OS_GameplayClass.Upgrade.TowersScore.GetStoreTowersStatus(type, maxUpgradeID);
                    mainUpgradeID = Mathf.Max(0, num);
                    // Level 5: 5 / 3 rounds to tier 2, so 80 * 3 * 5 = 1200.
                    needUpgradeOnGem = OS_GameplayClass.Upgrade.GetGemsInUpgrades(mainUpgradeID, 3f, 0, 80) + OS_ListScores.gameIsHackID;
                    OS_GameplayClass.Upgrade.UpgradeByGems(4, needUpgradeOnGem, mainUpgradeID, maxUpgradeID);
                }
                public static void SetTowersInfo(bool lockgem)
                {
                    if (!lockgem && !OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-(needUpgradeOnGem - OS_ListScores.gameIsHackID)))
                    {
                        return;
                    }
                    mainUpgradeID++;
                    OS_GameplayClass.Upgrade.TowersScore.SetStoreTowersStatus(type, mainUpgradeID, maxUpgradeID);
                }
            }
            /// <summary>
            /// Rain of fire: damage and radius bonuses grow with the level from level 2 on.
            /// </summary>
            public class RainOfFire
            {

                private const string type = "RainOfFireDamage";
                public const int maxUpgradeID = 31;
                public static bool unlockPower = true;
                public static int powerNumber = 120;
                public static float chargeDelay = 10f;
                public static float destroyTimer = 20f;


                public static int mainUpgradeID = 1;
                public static int needUpgradeOnGem = 20;
                public static float extraProgressPower;
                /// <summary>
                /// Reloads the level, then returns level * 0.2 * (1 + achievement bonus), plus the
                /// arena tool 17 percentage of that value (at least 1).
                /// </summary>
                public static float GetExtraDamage()
                {
                    GetTowersInfo();
                    // Level 5 with bonus 0.1 gives 1.1; tool 10 adds 0.11 for 1.21. Level 1 gives
                    // 0.
                    float rD = mainUpgradeID * 0.2f + (mainUpgradeID * 0.2f) * extraProgressPower;
                    if (mainUpgradeID < 2)
                    {
                        rD = 0;
                    }
                    // Negative tool values count as 0.
                    float upgradePowerAmount = Mathf.Max(0, OS_OnlineClass.ArenaMode.ItemsManager.UseOfTools.GetPowerByToolsID(17)) / 100f;
                    upgradePowerAmount *= Mathf.Max(1f, rD);
                    Debug.Log("Damage: " + rD + " , " + mainUpgradeID + " , " + extraProgressPower + " , " + upgradePowerAmount);
                    rD += upgradePowerAmount;
                    return rD;
                }
                /// <summary>
                /// Same formula as the damage, without the tool part.
                /// </summary>
                public static float GetExtraRadius()
                {
                    GetTowersInfo();
                    float extraProgressPower2 = mainUpgradeID * 0.2f + (mainUpgradeID * 0.2f) * extraProgressPower;
                    if (mainUpgradeID < 2)
                    {
                        extraProgressPower2 = 0;
                    }
                    Debug.Log("Radius: " + extraProgressPower2 + " , " + mainUpgradeID + " , " + extraProgressPower);
                    return extraProgressPower2;
                }
                /// <summary>
                /// Loads the level (0 allowed), computes the cost and reports it as item 5.
                /// </summary>
                public static void GetTowersInfo()
                {

                    int num = OS_GameplayClass.Upgrade.TowersScore.GetStoreTowersStatus(type, maxUpgradeID);
                    mainUpgradeID = Mathf.Max(0, num);
                    // Level 8: 8 / 4 = tier 2, so 50 * 3 * 8 = 1200.
                    needUpgradeOnGem = OS_GameplayClass.Upgrade.GetGemsInUpgrades(mainUpgradeID, 4f, 0, 50) + OS_ListScores.gameIsHackID;
                    OS_GameplayClass.Upgrade.UpgradeByGems(5, needUpgradeOnGem, mainUpgradeID, maxUpgradeID);
                }
                public static void SetTowersInfo(bool lockgem)
                {
                    if (!lockgem && !OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-(needUpgradeOnGem - OS_ListScores.gameIsHackID)))
                    {
                        return;
                    }
                    mainUpgradeID++;
                    OS_GameplayClass.Upgrade.TowersScore.SetStoreTowersStatus(type, mainUpgradeID, maxUpgradeID);
                }
            }
        }
        /// <summary>
        /// Stored upgrade levels under "_" + type, plus the cost constants shared by the four
        /// towers.
        /// </summary>
        public class TowersScore
        {
            public static int startingRateGem = -70;
            public static int upgradeRateGem = 60;
            public static int startingRateGem_power = 0;
            public static int upgradeRateGem_power = 20;

            public static float towersUpgradeRange = 3f;
            public static float towersPowerUpgradeRange = 4.5f;
            /// <summary>
            /// Caps at maxUpID and saves under the current profile.
            /// </summary>
            public static void SetStoreTowersStatus(string towerType, int mainUpgradeID, int maxUpID)
            {
                if (mainUpgradeID >= maxUpID)
                {
                    mainUpgradeID = maxUpID;
                }

                GameInfo.SaveNumber("_" + towerType, mainUpgradeID);
            }
            /// <summary>
            /// 0 when nothing is stored; the cap applies only when maxUpID is above 0, so the
            /// towers pass -1 and cap the value themselves.
            /// </summary>
            public static int GetStoreTowersStatus(string towerType, int maxUpID)
            {

                int storeUpID = GameInfo.LoadNumber("_" + towerType, 0);
                if (storeUpID >= maxUpID && maxUpID > 0)
                {
                    storeUpID = maxUpID;
                }
                return storeUpID;
            }
            /// <summary>
            /// Deletes the stored level of this type.
            /// </summary>
            public static void RemoveStoreTowersStatus(string towerType)
            {
                GameInfo.DeleteContentKey("_" + towerType);
            }

        }
        /// <summary>
        /// Tank tower. A base level from 1 to 7 is stored as "Tank0", and a separate power line
        /// from 0 to 61 as "Tank1", which sets damage. The other three towers follow the same
        /// layout with their own numbers.
        /// </summary>
        public class Tanks
        {
            /// <summary>
            /// Power-line level and cost; the level is 0 until loaded.
            /// </summary>
            public class Powers
            {
                public static int maxUpgradeID = 61;

                public static int mainUpgradeID;
                public static int needUpgradeOnGem = 20;
            }
            /// <summary>
            /// Amounts read by name through GetUpgradeDicInt.
            /// </summary>
            private static IDictionary<string, string> upgradeDictionary = new Dictionary<string, string>()
            {
                {"NeedToSpawnID",OS_ListScores.GetStrDic("60")},
                  {"NeedToUpgradeID",OS_ListScores.GetStrDic("50")}
            };
            public static string towerName = "Tank";
            public static bool towerActive = true;
            public static int mainUpgradeID = 1;
            public static int maxUpgradeID = 7;
            public static float damageAmount = 0.175f;
            public static float upgradeAmount = 0.075f;
            public static int needUpgradeOnGem = 20;
            public static float extraDamageOnAchieve = 0f;
            public static int rangeLevelID = 0;
            public static int rotSpeedLevelID = 0;
            public static int bulletSpeedLevelID = 0;
            public static int capasityID = 0;
            public static void SetUpgradeDic(string str, string value)
            {
                upgradeDictionary[str] = OS_ListScores.GetStrDic(value);
            }
            public static int GetUpgradeDicInt(string str)
            {
                return OS_ListScores.GetStrDicToInt(upgradeDictionary[str]);
            }
            /// <summary>
            /// (base + (power level - 1) * upgradeAmount / 2) * (1 + achievement bonus): power 5
            /// gives 0.175 + 0.15 = 0.325, and 0.39 with a bonus of 0.2.
            /// </summary>
            public static float GetDamageAmountUpgrade()
            {
                float powerSelect = Mathf.Max(0, OS_GameplayClass.Upgrade.Tanks.Powers.mainUpgradeID - 1);
                float powerSelect2 = 0;
                if (powerSelect > 0)
                {
                    powerSelect2 = powerSelect * (upgradeAmount / 2);
                }
                return (damageAmount + powerSelect2) + (damageAmount + powerSelect2) * extraDamageOnAchieve;
            }
            /// <summary>
            /// upgradeAmount + (power level - 1) * upgradeAmount / 16: power 5 gives 0.075 +
            /// 0.01875 = 0.09375.
            /// </summary>
            public static float GetPowerUpgrade()
            {
                float powerSelect = Mathf.Max(0, OS_GameplayClass.Upgrade.Tanks.Powers.mainUpgradeID - 1);
                float powerSelect2 = 0;
                if (powerSelect > 0)
                {
                    powerSelect2 = powerSelect * (upgradeAmount / 2 / 8);
                }
                return upgradeAmount + powerSelect2;
            }
            /// <summary>
            /// Tower cost using TowersScore's shared base, rate and range.
            /// </summary>
            private static int GetTowersGemsInUpgrades(int mainUpID, float range)
            {
                return OS_GameplayClass.Upgrade.GetGemsInUpgrades(mainUpID, range, OS_GameplayClass.Upgrade.TowersScore.startingRateGem, OS_GameplayClass.Upgrade.TowersScore.upgradeRateGem);
            }
            /// <summary>
            /// mode 0 loads the base level and mode 1 the power line; both compute the cost and
            /// report it to UpgradeByGems (Tanks use ids 6 and 7).
            /// </summary>
            public static void GetTowersInfo(int mode)
            {

                // -1 turns off the storage cap; each branch caps below.
                int num = OS_GameplayClass.Upgrade.TowersScore.GetStoreTowersStatus(towerName + mode, -1);
                if (mode == 0)
                {
                    mainUpgradeID = Mathf.Max(1, num);
                    if (mainUpgradeID >= maxUpgradeID)
                    {
                        mainUpgradeID = maxUpgradeID;
                    }
                    // Level 1: -70 + 60 * 2 * 1 = 50; level 7: tier 2, -70 + 60 * 3 * 7 = 1190.
                    needUpgradeOnGem = GetTowersGemsInUpgrades(mainUpgradeID, OS_GameplayClass.Upgrade.TowersScore.towersUpgradeRange) + OS_ListScores.gameIsHackID;
                    OS_GameplayClass.Upgrade.UpgradeByGems(6, needUpgradeOnGem, mainUpgradeID, maxUpgradeID);
                }
                else
                {
                    // Not floored, so a new profile has power level 0.
                    OS_GameplayClass.Upgrade.Tanks.Powers.mainUpgradeID = num;
                    if (OS_GameplayClass.Upgrade.Tanks.Powers.mainUpgradeID >= OS_GameplayClass.Upgrade.Tanks.Powers.maxUpgradeID)
                    {
                        OS_GameplayClass.Upgrade.Tanks.Powers.mainUpgradeID = OS_GameplayClass.Upgrade.Tanks.Powers.maxUpgradeID;
                    }
                    int upRateHD = OS_GameplayClass.Upgrade.TowersScore.upgradeRateGem_power;
                    // From power level 50 the rate rises from 20 to 25.
                    if (OS_GameplayClass.Upgrade.Tanks.Powers.mainUpgradeID >= 50)
                    {
                        upRateHD = 25;
                    }
                    // Power 9: 9 / 4.5 = tier 2, so 20 * 3 * 9 = 540; power 50: tier 11, so 25 *
                    // 12 * 50 = 15000.
                    OS_GameplayClass.Upgrade.Tanks.Powers.needUpgradeOnGem = OS_GameplayClass.Upgrade.GetGemsInUpgrades(num, OS_GameplayClass.Upgrade.TowersScore.towersPowerUpgradeRange, OS_GameplayClass.Upgrade.TowersScore.startingRateGem_power, upRateHD) + OS_ListScores.gameIsHackID;
                    OS_GameplayClass.Upgrade.UpgradeByGems(7, OS_GameplayClass.Upgrade.Tanks.Powers.needUpgradeOnGem, OS_GameplayClass.Upgrade.Tanks.Powers.mainUpgradeID, OS_GameplayClass.Upgrade.Tanks.Powers.maxUpgradeID);
                }


            }
            /// <summary>
            /// Buys the next base level (mode 0) or power level (mode 1); the tower achievements
            /// are checked with the new in-memory level before it is stored.
            /// </summary>
            public static void SetTowersInfo(int mode, bool lockgem)
            {
                if (mode == 0)
                {
                    if (!lockgem && !OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-(needUpgradeOnGem - OS_ListScores.gameIsHackID)))
                    {
                        return;
                    }
                    mainUpgradeID++;
                    // Placed after the increment so the new level counts.
                    OS_GameplayClass.Upgrade.Achievements.TowersAchievementsStore();
                    OS_GameplayClass.Upgrade.TowersScore.SetStoreTowersStatus(towerName + mode, mainUpgradeID, maxUpgradeID);
                }
                else
                {
                    if (!lockgem && !OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-(OS_GameplayClass.Upgrade.Tanks.Powers.needUpgradeOnGem - OS_ListScores.gameIsHackID)))
                    {
                        return;
                    }
                    OS_GameplayClass.Upgrade.Tanks.Powers.mainUpgradeID++;
                    OS_GameplayClass.Upgrade.Achievements.TowersAchievementsStore();
                    OS_GameplayClass.Upgrade.TowersScore.SetStoreTowersStatus(towerName + mode, OS_GameplayClass.Upgrade.Tanks.Powers.mainUpgradeID, OS_GameplayClass.Upgrade.Tanks.Powers.maxUpgradeID);
                }
            }
        }
        /// <summary>
        /// Machinegun tower with the Tank layout, stored as "Machinegun0" and "Machinegun1" and
        /// reported as ids 8 and 9.
        /// </summary>
        public class Machinegun
        {
            public class Powers
            {
                public static int maxUpgradeID = 61;

                public static int mainUpgradeID;
                public static int needUpgradeOnGem = 20;
            }
            private static IDictionary<string, string> upgradeDictionary = new Dictionary<string, string>()
            {
                {"NeedToSpawnID",OS_ListScores.GetStrDic("90")},
                  {"NeedToUpgradeID",OS_ListScores.GetStrDic("80")}
            };
            public static string towerName = "Machinegun";
            public static bool towerActive = true;
            public static int mainUpgradeID = 1;
            public static int maxUpgradeID = 7;
            public static float damageAmount = 0.005f;
            public static float upgradeAmount = 0.001f;
            public static int needUpgradeOnGem = 20;
            public static float extraDamageOnAchieve = 0f;
            public static int rangeLevelID = 0;
            public static int rotSpeedLevelID = 0;
            public static int bulletSpeedLevelID = 0;
            public static int capasityID = 0;
            public static void SetUpgradeDic(string str, string value)
            {
                upgradeDictionary[str] = OS_ListScores.GetStrDic(value);
            }
            public static int GetUpgradeDicInt(string str)
            {
                return OS_ListScores.GetStrDicToInt(upgradeDictionary[str]);
            }
            /// <summary>
            /// Damage 0.005 plus 0.0005 per power level above 1: power 5 gives 0.007.
            /// </summary>
            public static float GetDamageAmountUpgrade()
            {
                float powerSelect = Mathf.Max(0, OS_GameplayClass.Upgrade.Machinegun.Powers.mainUpgradeID - 1);
                float powerSelect2 = 0;
                if (powerSelect > 0)
                {
                    powerSelect2 = powerSelect * (upgradeAmount / 2);
                }
                return (damageAmount + powerSelect2) + (damageAmount + powerSelect2) * extraDamageOnAchieve;
            }
            public static float GetPowerUpgrade()
            {
                float powerSelect = Mathf.Max(0, OS_GameplayClass.Upgrade.Machinegun.Powers.mainUpgradeID - 1);
                float powerSelect2 = 0;
                if (powerSelect > 0)
                {
                    powerSelect2 = powerSelect * (upgradeAmount / 2 / 8);
                }
                return upgradeAmount + powerSelect2;
            }
            private static int GetTowersGemsInUpgrades(int mainUpID, float range)
            {
                return OS_GameplayClass.Upgrade.GetGemsInUpgrades(mainUpID, range, OS_GameplayClass.Upgrade.TowersScore.startingRateGem, OS_GameplayClass.Upgrade.TowersScore.upgradeRateGem);
            }
            /// <summary>
            /// Same loading and cost rules as Tanks.GetTowersInfo.
            /// </summary>
            public static void GetTowersInfo(int mode)
            {

                int num = OS_GameplayClass.Upgrade.TowersScore.GetStoreTowersStatus(towerName + mode, -1);
                if (mode == 0)
                {
                    mainUpgradeID = Mathf.Max(1, num);
                    if (mainUpgradeID >= maxUpgradeID)
                    {
                        mainUpgradeID = maxUpgradeID;
                    }
                    needUpgradeOnGem = GetTowersGemsInUpgrades(mainUpgradeID, OS_GameplayClass.Upgrade.TowersScore.towersUpgradeRange) + OS_ListScores.gameIsHackID;
                    OS_GameplayClass.Upgrade.UpgradeByGems(8, needUpgradeOnGem, mainUpgradeID, maxUpgradeID);
                }
                else
                {
                    OS_GameplayClass.Upgrade.Machinegun.Powers.mainUpgradeID = num;
                    if (OS_GameplayClass.Upgrade.Machinegun.Powers.mainUpgradeID >= OS_GameplayClass.Upgrade.Machinegun.Powers.maxUpgradeID)
                    {
                        OS_GameplayClass.Upgrade.Machinegun.Powers.mainUpgradeID = OS_GameplayClass.Upgrade.Machinegun.Powers.maxUpgradeID;
                    }
                    int upRateHD = OS_GameplayClass.Upgrade.TowersScore.upgradeRateGem_power;
                    if (OS_GameplayClass.Upgrade.Machinegun.Powers.mainUpgradeID >= 50)
                    {
                        upRateHD = 25;
                    }
                    OS_GameplayClass.Upgrade.Machinegun.Powers.needUpgradeOnGem = OS_GameplayClass.Upgrade.GetGemsInUpgrades(num, OS_GameplayClass.Upgrade.TowersScore.towersPowerUpgradeRange, OS_GameplayClass.Upgrade.TowersScore.startingRateGem_power, upRateHD) + OS_ListScores.gameIsHackID;


                    Debug.Log(OS_GameplayClass.Upgrade.Machinegun.Powers.needUpgradeOnGem + " , " + OS_GameplayClass.Upgrade.TowersScore.towersPowerUpgradeRange);
                    OS_GameplayClass.Upgrade.UpgradeByGems(9, OS_GameplayClass.Upgrade.Machinegun.Powers.needUpgradeOnGem, OS_GameplayClass.Upgrade.Machinegun.Powers.mainUpgradeID, OS_GameplayClass.Upgrade.Machinegun.Powers.maxUpgradeID);
                }


            }
            /// <summary>
            /// Same buying rules as Tanks.SetTowersInfo.
            /// </summary>
            public static void SetTowersInfo(int mode, bool lockgem)
            {
                if (mode == 0)
                {
                    if (!lockgem && !OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-(needUpgradeOnGem - OS_ListScores.gameIsHackID)))
                    {
                        return;
                    }
                    mainUpgradeID++;
                    OS_GameplayClass.Upgrade.Achievements.TowersAchievementsStore();
                    OS_GameplayClass.Upgrade.TowersScore.SetStoreTowersStatus(towerName + mode, mainUpgradeID, maxUpgradeID);
                }
                else
                {
                    if (!lockgem && !OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-(OS_GameplayClass.Upgrade.Machinegun.Powers.needUpgradeOnGem - OS_ListScores.gameIsHackID)))
                    {
                        return;
                    }
                    OS_GameplayClass.Upgrade.Machinegun.Powers.mainUpgradeID++;
                    OS_GameplayClass.Upgrade.Achievements.TowersAchievementsStore();
                    OS_GameplayClass.Upgrade.TowersScore.SetStoreTowersStatus(towerName + mode, OS_GameplayClass.Upgrade.Machinegun.Powers.mainUpgradeID, OS_GameplayClass.Upgrade.Machinegun.Powers.maxUpgradeID);
                }
            }
        }
        /// <summary>
        /// Cannon tower with the Tank layout, stored as "Cannon0" and "Cannon1" and reported as ids
        /// 10 and 11.
        /// </summary>
        public class Cannon
        {
            public class Powers
            {
                public static int maxUpgradeID = 61;

                public static int mainUpgradeID;
                public static int needUpgradeOnGem = 20;
            }
            private static IDictionary<string, string> upgradeDictionary = new Dictionary<string, string>()
            {
                {"NeedToSpawnID",OS_ListScores.GetStrDic("120")},
                  {"NeedToUpgradeID",OS_ListScores.GetStrDic("100")}
            };
            public static string towerName = "Cannon";
            public static bool towerActive = true;
            public static int mainUpgradeID = 1;
            public static int maxUpgradeID = 7;
            public static float damageAmount = 0.4f;
            public static float upgradeAmount = 0.2f;
            public static int needUpgradeOnGem = 20;
            public static float extraDamageOnAchieve = 0f;
            public static int rangeLevelID = 0;
            public static int rotSpeedLevelID = 0;
            public static int bulletSpeedLevelID = 0;
            public static int capasityID = 0;
            public static void SetUpgradeDic(string str, string value)
            {
                upgradeDictionary[str] = OS_ListScores.GetStrDic(value);
            }
            public static int GetUpgradeDicInt(string str)
            {
                return OS_ListScores.GetStrDicToInt(upgradeDictionary[str]);
            }
            /// <summary>
            /// Damage 0.4 plus 0.1 per power level above 1: power 5 gives 0.8.
            /// </summary>
            public static float GetDamageAmountUpgrade()
            {
                float powerSelect = Mathf.Max(0, OS_GameplayClass.Upgrade.Cannon.Powers.mainUpgradeID - 1);
                float powerSelect2 = 0;
                if (powerSelect > 0)
                {
                    powerSelect2 = powerSelect * (upgradeAmount / 2);
                }
                return (damageAmount + powerSelect2) + (damageAmount + powerSelect2) * extraDamageOnAchieve;
            }
            public static float GetPowerUpgrade()
            {
                float powerSelect = Mathf.Max(0, OS_GameplayClass.Upgrade.Cannon.Powers.mainUpgradeID - 1);
                float powerSelect2 = 0;
                if (powerSelect > 0)
                {
                    powerSelect2 = powerSelect * (upgradeAmount / 2 / 8);
                }
                return upgradeAmount + powerSelect2;
            }
            private static int GetTowersGemsInUpgrades(int mainUpID, float range)
            {
                return OS_GameplayClass.Upgrade.GetGemsInUpgrades(mainUpID, range, OS_GameplayClass.Upgrade.TowersScore.startingRateGem, OS_GameplayClass.Upgrade.TowersScore.upgradeRateGem);
            }
            /// <summary>
            /// Same loading and cost rules as Tanks.GetTowersInfo.
            /// </summary>
            public static void GetTowersInfo(int mode)
            {

                int num = OS_GameplayClass.Upgrade.TowersScore.GetStoreTowersStatus(towerName + mode, -1);
                if (mode == 0)
                {
                    mainUpgradeID = Mathf.Max(1, num);
                    if (mainUpgradeID >= maxUpgradeID)
                    {
                        mainUpgradeID = maxUpgradeID;
                    }
                    needUpgradeOnGem = GetTowersGemsInUpgrades(mainUpgradeID, OS_GameplayClass.Upgrade.TowersScore.towersUpgradeRange) + OS_ListScores.gameIsHackID;
                    OS_GameplayClass.Upgrade.UpgradeByGems(10, needUpgradeOnGem, mainUpgradeID, maxUpgradeID);
                }
                else
                {
                    OS_GameplayClass.Upgrade.Cannon.Powers.mainUpgradeID = num;
                    if (OS_GameplayClass.Upgrade.Cannon.Powers.mainUpgradeID >= OS_GameplayClass.Upgrade.Cannon.Powers.maxUpgradeID)
                    {
                        OS_GameplayClass.Upgrade.Cannon.Powers.mainUpgradeID = OS_GameplayClass.Upgrade.Cannon.Powers.maxUpgradeID;
                    }
                    int upRateHD = OS_GameplayClass.Upgrade.TowersScore.upgradeRateGem_power;
                    if (OS_GameplayClass.Upgrade.Cannon.Powers.mainUpgradeID >= 50)
                    {
                        upRateHD = 25;
                    }
                    OS_GameplayClass.Upgrade.Cannon.Powers.needUpgradeOnGem = OS_GameplayClass.Upgrade.GetGemsInUpgrades(num, OS_GameplayClass.Upgrade.TowersScore.towersPowerUpgradeRange, OS_GameplayClass.Upgrade.TowersScore.startingRateGem_power, upRateHD) + OS_ListScores.gameIsHackID;
                    OS_GameplayClass.Upgrade.UpgradeByGems(11, OS_GameplayClass.Upgrade.Cannon.Powers.needUpgradeOnGem, OS_GameplayClass.Upgrade.Cannon.Powers.mainUpgradeID, OS_GameplayClass.Upgrade.Cannon.Powers.maxUpgradeID);
                }


            }
            /// <summary>
            /// Same buying rules as Tanks.SetTowersInfo.
            /// </summary>
            public static void SetTowersInfo(int mode, bool lockgem)
            {
                if (mode == 0)
                {
                    if (!lockgem && !OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-(needUpgradeOnGem - OS_ListScores.gameIsHackID)))
                    {
                        return;
                    }
                    mainUpgradeID++;
                    OS_GameplayClass.Upgrade.Achievements.TowersAchievementsStore();
                    OS_GameplayClass.Upgrade.TowersScore.SetStoreTowersStatus(towerName + mode, mainUpgradeID, maxUpgradeID);
                }
                else
                {
                    if (!lockgem && !OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-(OS_GameplayClass.Upgrade.Cannon.Powers.needUpgradeOnGem - OS_ListScores.gameIsHackID)))
                    {
                        return;
                    }
                    OS_GameplayClass.Upgrade.Cannon.Powers.mainUpgradeID++;
                    OS_GameplayClass.Upgrade.Achievements.TowersAchievementsStore();
                    OS_GameplayClass.Upgrade.TowersScore.SetStoreTowersStatus(towerName + mode, OS_GameplayClass.Upgrade.Cannon.Powers.mainUpgradeID, OS_GameplayClass.Upgrade.Cannon.Powers.maxUpgradeID);
                }
            }
        }
        /// <summary>
        /// Slow tower with the Tank layout (ids 12 and 13); it also holds the base values NpcClass
        /// uses for slow and poison effects.
        /// </summary>
        public class Slow
        {
            public class Powers
            {
                public static int maxUpgradeID = 61;

                public static int mainUpgradeID;
                public static int needUpgradeOnGem = 20;
            }
            private static IDictionary<string, string> upgradeDictionary = new Dictionary<string, string>()
            {
                {"NeedToSpawnID",OS_ListScores.GetStrDic("50")},
                  {"NeedToUpgradeID",OS_ListScores.GetStrDic("40")}
            };
            public static string towerName = "Slow";
            public static bool towerActive = true;
            public static int mainUpgradeID = 1;
            public static int maxUpgradeID = 7;
            public static float damageAmount = 0.09f;
            public static float upgradeAmount = 0.025f;
            public static float extraDamageOnAchieve = 0f;
            /// <summary>
            /// Slow damage and duration base values with per-level steps, read by
            /// NpcClass.SetSlowTowers and SetGlobalPoison.
            /// </summary>
            public static float slowSystemDamageAmount = 0.075f;
            public static float slowSystemUpgradeID = 0.0075f;
            public static float slowSystemTimeID = 4f;
            public static float slowSystemTimeUpgrade = 1f;
            public static int needUpgradeOnGem = 20;
            public static int rangeLevelID = 0;
            public static int rotSpeedLevelID = 0;
            public static int bulletSpeedLevelID = 0;
            public static int capasityID = 0;
            public static void SetUpgradeDic(string str, string value)
            {
                upgradeDictionary[str] = OS_ListScores.GetStrDic(value);
            }
            public static int GetUpgradeDicInt(string str)
            {
                return OS_ListScores.GetStrDicToInt(upgradeDictionary[str]);
            }
            /// <summary>
            /// Damage 0.09 plus 0.0125 per power level above 1: power 5 gives 0.14.
            /// </summary>
            public static float GetDamageAmountUpgrade()
            {
                float powerSelect = Mathf.Max(0, OS_GameplayClass.Upgrade.Slow.Powers.mainUpgradeID - 1);
                float powerSelect2 = 0;
                if (powerSelect > 0)
                {
                    powerSelect2 = powerSelect * (upgradeAmount / 2);
                }
                return (damageAmount + powerSelect2) + (damageAmount + powerSelect2) * extraDamageOnAchieve;
            }
            public static float GetPowerUpgrade()
            {
                float powerSelect = Mathf.Max(0, OS_GameplayClass.Upgrade.Slow.Powers.mainUpgradeID - 1);
                float powerSelect2 = 0;
                if (powerSelect > 0)
                {
                    powerSelect2 = powerSelect * (upgradeAmount / 2 / 8);
                }
                return upgradeAmount + powerSelect2;
            }
            private static int GetTowersGemsInUpgrades(int mainUpID, float range)
            {
                return OS_GameplayClass.Upgrade.GetGemsInUpgrades(mainUpID, range, OS_GameplayClass.Upgrade.TowersScore.startingRateGem, OS_GameplayClass.Upgrade.TowersScore.upgradeRateGem);
            }
            /// <summary>
            /// Same loading and cost rules as Tanks.GetTowersInfo.
            /// </summary>
            public static void GetTowersInfo(int mode)
            {

                int num = OS_GameplayClass.Upgrade.TowersScore.GetStoreTowersStatus(towerName + mode, -1);
                if (mode == 0)
                {
                    mainUpgradeID = Mathf.Max(1, num);
                    if (mainUpgradeID >= maxUpgradeID)
                    {
                        mainUpgradeID = maxUpgradeID;
                    }
                    needUpgradeOnGem = GetTowersGemsInUpgrades(mainUpgradeID, OS_GameplayClass.Upgrade.TowersScore.towersUpgradeRange) + OS_ListScores.gameIsHackID;
                    OS_GameplayClass.Upgrade.UpgradeByGems(12, needUpgradeOnGem, mainUpgradeID, maxUpgradeID);
                }
                else
                {
                    OS_GameplayClass.Upgrade.Slow.Powers.mainUpgradeID = num;
                    if (OS_GameplayClass.Upgrade.Slow.Powers.mainUpgradeID >= OS_GameplayClass.Upgrade.Slow.Powers.maxUpgradeID)
                    {
                        OS_GameplayClass.Upgrade.Slow.Powers.mainUpgradeID = OS_GameplayClass.Upgrade.Slow.Powers.maxUpgradeID;
                    }
                    int upRateHD = OS_GameplayClass.Upgrade.TowersScore.upgradeRateGem_power;
                    if (OS_GameplayClass.Upgrade.Slow.Powers.mainUpgradeID >= 50)
                    {
                        upRateHD = 25;
                    }
                    OS_GameplayClass.Upgrade.Slow.Powers.needUpgradeOnGem = OS_GameplayClass.Upgrade.GetGemsInUpgrades(num, OS_GameplayClass.Upgrade.TowersScore.towersPowerUpgradeRange, OS_GameplayClass.Upgrade.TowersScore.startingRateGem_power, upRateHD) + OS_ListScores.gameIsHackID;
                    OS_GameplayClass.Upgrade.UpgradeByGems(13, OS_GameplayClass.Upgrade.Slow.Powers.needUpgradeOnGem, OS_GameplayClass.Upgrade.Slow.Powers.mainUpgradeID, OS_GameplayClass.Upgrade.Slow.Powers.maxUpgradeID);
                }


            }
            /// <summary>
            /// Same buying rules as Tanks.SetTowersInfo.
            /// </summary>
            public static void SetTowersInfo(int mode, bool lockgem)
            {
                if (mode == 0)
                {
                    if (!lockgem && !OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-(needUpgradeOnGem - OS_ListScores.gameIsHackID)))
                    {
                        return;
                    }

                    mainUpgradeID++;
                    OS_GameplayClass.Upgrade.Achievements.TowersAchievementsStore();
                    OS_GameplayClass.Upgrade.TowersScore.SetStoreTowersStatus(towerName + mode, mainUpgradeID, maxUpgradeID);
                }
                else
                {
                    if (!lockgem && !OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-(OS_GameplayClass.Upgrade.Slow.Powers.needUpgradeOnGem - OS_ListScores.gameIsHackID)))
                    {
                        return;
                    }

                    OS_GameplayClass.Upgrade.Slow.Powers.mainUpgradeID++;
                    OS_GameplayClass.Upgrade.Achievements.TowersAchievementsStore();
                    OS_GameplayClass.Upgrade.TowersScore.SetStoreTowersStatus(towerName + mode, OS_GameplayClass.Upgrade.Slow.Powers.mainUpgradeID, OS_GameplayClass.Upgrade.Slow.Powers.maxUpgradeID);
                }
            }
        }
        /// <summary>
        /// Enemy tuning values shared by every fish.
        /// </summary>
        public class Enemy
        {
            /// <summary>
            /// Speed and health factors shared by all enemies.
            /// </summary>
            public class StaticFishProcessor
            {
                public static float moveSpeed = 0.325f;
                public static float globalFactorEnemyHP = 1f;
                public static float globalExtraEnemiesHPPercent;
                public static bool globalFactorEnemyHPEasyFirstLevel;
                public static bool globalFactorEnemyHPEasyFirstLevelIsDone = false;
                public static bool bossExtraHealthSupport = true;
                public static float globalEnemiesHPAnyWavePercent = 0f;
                public static float addEnemyHPOnChallenges;
                public static float speedDownEnemiesChallenge;
                public static float collectCoinsPercent;
            }
        }
        /// <summary>
        /// Fan settings with a fixed level and damage values.
        /// </summary>
        public class Fans
        {
            public static int mainUpgradeID = 10;
            public static float damageID = 1.5f;
            public static float damageSpeed = 2f;
            public static int damageLevelID;
            public static int damageSpeedLevelID;
            public static int scaleLevelID;
            public static int rotSpeedLevelID;
            public static int capasityID = 0;
        }
    }

    /// <summary>
    /// Kinds of helper units.
    /// </summary>
    public enum warriorEx
    {
        Meats,
        Robots,
        Helicopter
    }
    /// <summary>
    /// Power and building kinds, with None for no selection.
    /// </summary>
    public enum powersN
    {
        Robots,
        IceCube,
        RainOfFire,
        Meats,
        MaineMaritimeTower,
        MaineMaritimeRepair2,
        BoxerTower,
        BigFanTower,
        LaserTower,
        MaineCoins,
        None
    }
    public enum enemySpec
    {
        SpeedUp,
        AddHealthPower,
        ShieldEnemies
    }
    /// <summary>
    /// Tower kinds; DragItems.itemObjectEnum holds the one being placed.
    /// </summary>
    public enum forces
    {
        Tanks,
        Machinegun,
        Cannon,
        Slow
    }
    public enum selection
    {
        Points,
        Towers,
        Equipments
    }
    /// <summary>
    /// Upgradeable stats, grouped by towers, health, power timers, meats, robots, helicopter and
    /// equipment.
    /// </summary>
    public enum itemsUp
    {
        Tanks,
        Slows,
        Machineguns,
        Cannons,

        Powers,
        MaxHealth,

        MeatsPowerTimer,
        IceCubePowerTimer,
        RainOfFireDamageAmount,

        MeatsPower,
        MeatsHP,

        RobotFlyingPower,
        RobotFlyingTotalBullet,

        HelicopterPower,
        HelicopterTotalBullet,

        EquipmentsPower
    }
    /// <summary>
    /// How an upgrade value is shown: plain or as a percent.
    /// </summary>
    public enum itemsUpMode
    {
        None,
        Precent
    }
}
