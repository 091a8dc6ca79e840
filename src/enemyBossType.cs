/// <summary>
/// Kind of a boss enemy in a wave group. The value is the enemy id's place among the bosses
/// (OS_GameplayClass.Upgrade.GetEnemyBossType); None marks a group of another kind.
/// </summary>
public enum enemyBossType
{
	None,
	BossLaser,
	ShieldFish,
	FatShark,
	BossManster,
	BossPoison,
	MetalFish,
	BossEnemy7
}
