/*
 * Plays background music on an object that survives scene loads, switching clips through fading
 * coroutines on SFX_Manager. Update polls shared flags and reacts to each change once: it clears
 * one-shot flags and records play and level-complete states locally. MusicManagerFX looks up a
 * level-specific clip and sets startMusicMap, and the next Update then fades to that clip.
 */
using UnityEngine;
using System.Collections;

public class MusicManager : MonoBehaviour 
{
	public float musicVol = 0.8f;
	public AudioClip menuMusic;
	public AudioClip bossMusic;
	public musList[] musicList;
	public GameObject optionM;

	private bool levelIsCompleted;
	private AudioClip currentAudio;

	private bool startMusicMap;
	private bool musicPlaying = false;

	/// <summary>
	/// Scans musicList for an entry whose customLevels contains the stored current level, one entry
	/// per frame. The first match becomes currentAudio.
	/// </summary>
	public IEnumerator MusicManagerFX()
	{
		bool actMu = false;
		int lvl = OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt ("CurrentLevel");

		foreach (musList ml in musicList)
		{
			if (actMu)
				yield break;
			
			for (int i = 0; i < ml.customLevels.Length; i++)
			{
				yield return new WaitForEndOfFrame();

				if (ml.customLevels [i] == lvl)
				{
					
					currentAudio = ml.music;
					actMu = true;
					startMusicMap = true;
					yield break;
				}
			}
		}
	}

	void Start ()
	{
		DontDestroyOnLoad(this.gameObject);
		currentAudio = menuMusic;
		GetComponent<AudioSource>().clip = currentAudio;
		// The lookup stops at its first WaitForEndOfFrame, so the fade below still starts with the
		// menu clip, and any level clip fades in later through startMusicMap.
		if(OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt ("CurrentLevel") > 0)
		{
			StartCoroutine(MusicManagerFX());
		}

		StartCoroutine(OS_GameplayClass.SFX_Manager.StartMusicFading(GetComponent<AudioSource>(),currentAudio,0.5f,musicVol));
	}

	void Update ()
	{
		if(optionM)
		{
			int lvl = Application.loadedLevel;
			// The options object is visible in scene 1, and in scene 4 or later only while the
			// game is paused.
			if(lvl == 1 || lvl >= 4)
			{
				optionM.SetActive(true);
				if(lvl >= 4)
					optionM.SetActive(OS_GameplayClass.SFX_Manager.pauseGame);
			}
			else
				optionM.SetActive(false);
		}

		// The local musicPlaying copy makes Play and Stop run only when the shared setting
		// changes.
		if (!musicPlaying)
		{
			if (OS_GameplayClass.SFX_Manager.musicPlaying)
			{
				musicPlaying = true;
				GetComponent<AudioSource>().Play ();
			}
		} 
		else
		{
			if (!OS_GameplayClass.SFX_Manager.musicPlaying)
			{
				musicPlaying = false;
				GetComponent<AudioSource>().Stop ();
			}
		}

		if(OS_GameplayClass.NpcClass.enemyBossType)
		{
			OS_GameplayClass.NpcClass.enemyBossType = false;
		
			StopCoroutine("OS_GameplayClass.SFX_Manager.ChangeMusicFading");
			StartCoroutine(OS_GameplayClass.SFX_Manager.ChangeMusicFading(GetComponent<AudioSource>(),bossMusic,1.25f,musicVol));
		}

		if (OS_GameplayClass.SFX_Manager.musicClipRun)
		{
			OS_GameplayClass.SFX_Manager.musicClipRun = false;
			// Outside fast play, the clip for the current level is looked up. Fast play instead
			// restarts the menu clip from zero volume over 2 s and clears the fast-play flag.
			if(!OS_GameplayClass.Upgrade.LevelsStatus.fastGaming)
			{
				StartCoroutine(MusicManagerFX());
			}
			if(OS_GameplayClass.Upgrade.LevelsStatus.fastGaming)
			{
				OS_GameplayClass.Upgrade.LevelsStatus.fastGaming = false;
				GetComponent<AudioSource>().Stop();	
				currentAudio = menuMusic;
				GetComponent<AudioSource>().volume = 0f;
				StopCoroutine("OS_GameplayClass.SFX_Manager.ChangeMusicFading");
				StartCoroutine(OS_GameplayClass.SFX_Manager.ChangeMusicFading(GetComponent<AudioSource>(),currentAudio,2f,musicVol));
			}
		}
		if (OS_GameplayClass.SFX_Manager.musicClipRun2)
		{
			OS_GameplayClass.SFX_Manager.musicClipRun2 = false;
			currentAudio =null;
			StopCoroutine("OS_GameplayClass.SFX_Manager.ChangeMusicFading");
			StartCoroutine(OS_GameplayClass.SFX_Manager.ChangeMusicFading(GetComponent<AudioSource>(),currentAudio,2f,musicVol));
		}

		// Pauses once when a level completes, and resumes when the completion flag clears, but
		// only if music is enabled.
		if (OS_GameplayClass.levelIsCompleted && !levelIsCompleted)
		{
			levelIsCompleted = true;
			GetComponent<AudioSource>().Pause();
		}

		if (!OS_GameplayClass.levelIsCompleted && levelIsCompleted)
		{
			if(OS_GameplayClass.SFX_Manager.musicPlaying)
				GetComponent<AudioSource>().Play();
			levelIsCompleted = false;
		}

		if (startMusicMap)
		{
			startMusicMap = false;
			StopCoroutine("OS_GameplayClass.SFX_Manager.ChangeMusicFading");
			StartCoroutine(OS_GameplayClass.SFX_Manager.ChangeMusicFading(GetComponent<AudioSource>(),currentAudio,2f,musicVol));
		}
	}
}
