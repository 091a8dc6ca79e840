/// <summary>
/// Kind of a wizard enemy in a wave group. The value is the enemy id's place among the wizards
/// (OS_GameplayClass.Upgrade.GetEnemyWizardType); None marks a group of another kind.
/// </summary>
public enum enemyWizardType
{
	None,
	VanishFish,
	HealingFish,
	SpeedUpFish,
	RaiseSmallOctapus,
	HungryFish,
	WizardFish,
	BlackFish,
	WizardEnemy8,
	WizardEnemy9,
	WizardEnemy10
}
