/*
 * Serializable data holders with no behavior of their own, filled in the Unity inspector and read
 * by other components: three path root objects, three groups of enemy prefabs, a point display
 * that pairs a root object with a PersianTextFixed counter, spawn timing per enemy group, and
 * challenge settings.
 */
using UnityEngine;

[System.Serializable]
public class PathMan
{
    public GameObject rootPathsA;
    public GameObject rootPathsB;
    public GameObject rootPathsC;
}
[System.Serializable]
public class emyAttack
{
    public GameObject[] normals;
    public GameObject[] wizards;
    public GameObject[] bossFights;
}
[System.Serializable]
public class earnP
{
    public GameObject root;
    public PersianTextFixed pointCounter;
}

[System.Serializable]
public class EnemyTypes
{
    public string name = "EnemyName";

    public float firstStartDelay = 0.3f;
    public float delaySpawn = 0.3f;
    public float spawnAgainDelay = 1.0f;

    public int enemyTypeCount = 0;
    public float extraHPCall = 1.0f;

    public float endDelay = 0;

    public enemyNormalType enemyNormal;
    public enemyWizardType enemyWizard;
    public enemyBossType enemyBoss;

    public GameObject[] enemyTypeStore;

}

[System.Serializable]
public class EnemyLevelsDiff
{
    public string name = "EnemyName";
    /// <summary>
    /// Each element is one EnemyTypes entry, so one named set bundles several spawn-timing
    /// configurations.
    /// </summary>
    public EnemyTypes[] enemyLevelsDifferent;
}

[System.Serializable]
public class challengeMode
{
    public int upgradeTime = 0;
    public int pathID = 0;
    public float enemyUpgradeType = 0;
    public int enemyTypeEx = 1;
    public int totalEnemiesInGroup = 1;
}
