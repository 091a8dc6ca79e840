/*
 * Declares plain data classes that only hold scene references and have no behaviour of their own.
 * starsMan holds two objects, finishM holds seven panel objects, and arenaHSx holds arena HUD text
 * fields plus the GameObjects around them.
 */
using UnityEngine;

/// <summary>
/// The Serializable attribute lets Unity save these fields and show them as nested fields when a
/// MonoBehaviour has a field of this type. Without it, the references are not stored.
/// </summary>
[System.Serializable]
public class starsMan {

	public GameObject starRoot;
	public GameObject starMain;
}

[System.Serializable]
public class finishM {
	public GameObject pack_main_shild;
	public GameObject pack_stars;
	public GameObject pack_scores;
	public GameObject pack_defeat;
	public GameObject pack_endless;
	public GameObject pack_arena;
	public GameObject pack_hunter;
}

[System.Serializable]
public class arenaHSx {


	public PersianTextFixed hud_arena_playerName;
	public PersianTextFixed hud_arena_player_highscore;
	public PersianTextFixed hud_arena_opponentName;
	public PersianTextFixed hud_arena_opponent_highscore;

	public GameObject hud_arena_levelup_root;
	public PersianTextFixed hud_arena_levelup;
	public PersianTextFixed hud_arena_levelup_xp;
	public GameObject hud_arena_levelup_xp_progressbar;
	public GameObject hud_arena_levelup_startEffect;
	
	public GameObject hud_arena_levelup_addxp_root;
	public PersianTextFixed hud_arena_levelup_addxp;
	
	public GameObject hud_arena_levelup_addgems_root;
	public PersianTextFixed hud_arena_levelup_addgems;
	
	public GameObject hud_arena_win;
	
	public GameObject hud_arena_addgems_root;
	public PersianTextFixed hud_arena_addgems;
	
	public GameObject hud_arena_addredgems_root;
	public PersianTextFixed hud_arena_addredgems;

	public GameObject hud_arena_rewardgems_root;
	public PersianTextFixed hud_arena_rewardgems;

	public PersianTextFixed hud_arena_rewardXP;


}
