/*
 * Drops mortar bombs once startThrowing is set. Until then it shows a radius marker sized from the
 * base radius plus the Rain of Fire bonus. After delayTime, a coroutine places each bomb at its
 * vecUp start and moves it along its up axis by speed each frame. When a bomb's local y reaches
 * zero, its explosion is shown and this object is destroyed 1.75 s later.
 */
using UnityEngine;

[System.Serializable]
public class mBomb
{
    public GameObject bomb;
    public ParticleSystem particleSys;
    public GameObject explosion;
    /// <summary>
    /// The local position a bomb is placed at before it starts falling.
    /// </summary>
    public Vector3 vecUp;
}

public class MortarBomb : MonoBehaviour
{
    public bool startThrowing = false;
    public mBomb[] mortarbombManager;
    public GameObject radiusTrans;
    public float delayTime = 0;

    bool movingBomb = true;
    bool bombActive;
    bool vecUpActive;
    float delayTimer;
    public float radius = 2F;
    public float damage = 1F;
    public float speed = 10F;

    /// <summary>
    /// Settings are refreshed on Awake, Start and every enable, so the marker and explosion pick up
    /// the current upgrade bonuses.
    /// </summary>
    private void Awake()
    {
        UpgradeMortarBomb();
    }

    void Start()
    {
        UpgradeMortarBomb();
    }

    private void OnEnable()
    {
        UpgradeMortarBomb();
    }

    void AudioMan(GameObject source)
    {
        if (source.GetComponent<AudioSource>())
        {
            source.GetComponent<AudioSource>().playOnAwake = OS_GameplayClass.SFX_Manager.soundPlaying;
            if (!OS_GameplayClass.SFX_Manager.soundPlaying) source.GetComponent<AudioSource>().Stop();
        }
    }

    private void UpgradeMortarBomb()
    {
        radiusTrans.SetActive(!startThrowing);
        delayTimer = OS_GameplayClass.Time.time();
        // With radius 2 and a Rain of Fire bonus of 0.5, the marker scale and collider radius are
        // both 2.5. Only the first entry's explosion receives the radius and damage.
        float rnd = this.radius + OS_GameplayClass.Upgrade.Powers.RainOfFire.GetExtraRadius();
        radiusTrans.transform.localScale = new Vector2(rnd, rnd);
        mortarbombManager[0].explosion.GetComponent<CircleCollider2D>().radius = rnd;
        mortarbombManager[0].explosion.GetComponent<ExplosionManager>().areaDamage = this.damage + OS_GameplayClass.Upgrade.Powers.RainOfFire.GetExtraDamage();
    }

    void Update()
    {
        // Before throwing starts, delayTimer follows the clock, so delayTime is counted from the
        // moment startThrowing turns on.
        if (startThrowing)
        {
            if (mortarbombManager[0].particleSys)
            {
                // Particle playback follows the game's time scale.
                mortarbombManager[0].particleSys.playbackSpeed = OS_GameplayClass.Time.timeScale;
            }
            if (movingBomb && OS_GameplayClass.Time.time() - delayTimer >= delayTime)
            {
                if (!bombActive)
                {
                    StartCoroutine(Mortarbomb());
                }
            }
            else if (movingBomb)
            {
                // While waiting for the delay, any running coroutine gets stopped; after the bomb
                // lands it is left to finish.
                StopAllCoroutines();
            }
        }
        else delayTimer = OS_GameplayClass.Time.time();
    }

    /// <summary>
    /// Each run moves every bomb one step, and the first run also places each bomb at vecUp and
    /// shows it. At the end of a run bombActive is cleared, so Update starts another run the next
    /// frame until a bomb lands.
    /// </summary>
    System.Collections.IEnumerator Mortarbomb()
    {
        bombActive = true;
        radiusTrans.SetActive(false);
        foreach (mBomb item in mortarbombManager)
        {
            yield return new WaitForEndOfFrame();
            if (!vecUpActive)
            {
                item.bomb.transform.localPosition = item.vecUp;
                yield return new WaitForEndOfFrame();
                AudioMan(item.bomb);
                item.bomb.SetActive(true);
            }
            item.bomb.transform.Translate(item.bomb.transform.up * speed * OS_GameplayClass.Time.deltaTime(), Space.World);
            float dist = item.bomb.transform.localPosition.y;
            // Within 7 units of the ground, the first entry's particle loop is stopped.
            if (dist <= 7F)
            {
                mortarbombManager[0].particleSys.loop = false;
            }
            // The first bomb to reach local y 0 explodes there. Setting movingBomb false stops
            // Update from starting more runs before this object is destroyed.
            if (dist <= 0F)
            {
                movingBomb = false;
                item.explosion.transform.localPosition = item.bomb.transform.localPosition;
                item.explosion.SetActive(true);
                yield return new WaitForSeconds(1.75F / OS_GameplayClass.Time.timeScale);
                Destroy(gameObject);
            }
        }
        bombActive = false;
        vecUpActive = true;
    }
}
