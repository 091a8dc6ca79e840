/// <summary>
/// Kind of a normal enemy in a wave group. The value is the enemy id's place among the normal
/// enemies (OS_GameplayClass.Upgrade.GetEnemyType); None marks a group of another kind.
/// </summary>
public enum enemyNormalType
{
	None,
	SmallFish,
	BigFish,
	AngryFish,
	SmallOctapus,
	SmallWizard,
	BigMonster,
	SmallMonster,
	Shark,
	BoughFloating,
	BlackSmallFish,
	FatMonster,
	BakhtakFish,
	NormalEnemy13,
	NormalEnemy14,
	NormalEnemy15
}
