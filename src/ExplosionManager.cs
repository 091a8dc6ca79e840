/*
 * Applies damage from an explosion or a continuous hit area to objects tagged tagName, then
 * retires itself. With machinegunSupport, OnTriggerStay2D deals areaDamage scaled by the game's
 * delta time on every physics step. Otherwise OnTriggerEnter2D deals areaDamage plus extraDamage
 * once per target, to at most areaSplash targets counted in countDamage. OnEnable resets that
 * count and re-enables the collider. A timed coroutine, either DestroyAfterTime or ExpDamage
 * (which each hit restarts), later switches the collider off and either destroys root or
 * deactivates this object for reuse.
 */
using UnityEngine;
using System.Collections;

public class ExplosionManager : MonoBehaviour
{
    public bool slowSystem;
    public bool slowSystemAndAttack;
    public bool machinegunSupport;
    public string tagName = "enemy";
    public bool displayInfoTab;
    public bool enemiesDamagingToEquipments;
    public GameObject mainRoot;
    public Transform root;
    public int areaSplash = 3;
    public Transform hideTrans;
    public float areaDamage = 1.0f;

    public GameObject displayInfoAfterHit;
    public ParticleSystem particleSys;
    public float extraDamage;
    private int countDamage;
    public float expEffect = 1.0f;
    /// <summary>
    /// Splash effect objects, one per hit in order: the nth target uses element n-1, and hits
    /// beyond the array length show none.
    /// </summary>
    public GameObject[] splashExp;

    public bool quickStop;

    public sfxMan sfxManager;
    private GameObject infoHit;

    private void OnEnable()
    {
        if (quickStop)
        {
            hideTrans.gameObject.SetActive(true);
        }
		
		// Reset here because the object may be deactivated and re-enabled rather than destroyed,
		// and the hit cap counts per activation.
		countDamage=0;
        GetComponent<Collider2D>().enabled = true;

        // Only the one-shot mode without an info display schedules its own retirement here; the
        // machinegun mode stays until something else disables it.
        if (!machinegunSupport && !displayInfoAfterHit)
        {
            StartCoroutine(DestroyAfterTime());
        }

        AudioSource audio = GetComponent<AudioSource>();
        if (audio)
        {
            GetComponent<AudioSource>().playOnAwake = OS_GameplayClass.SFX_Manager.soundPlaying;
            if (!OS_GameplayClass.SFX_Manager.soundPlaying)
            {
                audio.Stop();
            }
        }
    }

    private IEnumerator DestroyAfterTime()
    {
        // Waits are divided by the game's time scale; at a scale of 0.5 the collider stays on for
        // 0.4 seconds and the effect lingers a further 1.5 seconds.
        yield return new WaitForSeconds(0.2f / OS_GameplayClass.Time.timeScale);
        GetComponent<Collider2D>().enabled = false;

        yield return new WaitForSeconds(0.75f / OS_GameplayClass.Time.timeScale);

        foreach (GameObject spl in splashExp)
        {
            spl.SetActive(false);
        }

        if (displayInfoTab && GetComponent<InfoTabScript>())
        {
            GetComponent<Collider2D>().enabled = true;
            GetComponent<InfoTabScript>().TabManager();
        }
        else
        {
            if (root)
            {
                Destroy(root.gameObject);
            }
            else
            {
                GetComponent<Collider2D>().enabled = true;
                gameObject.SetActive(false);
            }
        }
    }

    void FixedUpdate()
    {
        if (particleSys)
        {
            particleSys.playbackSpeed = OS_GameplayClass.Time.timeScale;
        }

        // infoHit is cleared at the end of every physics step and set again by OnTriggerStay2D
        // while a target remains, so the display hides one step after the last stay callback.
        if (displayInfoAfterHit && !infoHit)
        {
            displayInfoAfterHit.SetActive(false);
        }

        infoHit = null;
    }

    private IEnumerator ExpDamage()
    {
        // Waiting to the end of the frame lets every OnTriggerEnter2D of this frame land before
        // the collider goes off, so targets overlapping at once are all hit.
        yield return new WaitForEndOfFrame();
        GetComponent<Collider2D>().enabled = false;
        yield return new WaitForSeconds(1.25f / OS_GameplayClass.Time.timeScale);
        
        if (displayInfoTab && GetComponent<InfoTabScript>())
        {
            
            yield break;
        }

        if (root)
        {
            Destroy(root.gameObject);
        }
        else
        {
            GetComponent<Collider2D>().enabled = true;
            gameObject.SetActive(false);
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (!machinegunSupport) { return; }

        if (collision.gameObject.CompareTag(tagName))
        {
            if (displayInfoAfterHit)
            {
                displayInfoAfterHit.SetActive(true);
            }

            infoHit = collision.gameObject;

            if (sfxManager.destroy) { OS_GameplayClass.SFX_Manager.SFX_Shooting_Play(sfxManager.destroy, false); }

            if (!slowSystem)
            {
                if (!enemiesDamagingToEquipments)
                {
                    // Multiplying by delta time keeps the damage per second independent of the
                    // physics step rate.
                    OS_GameplayClass.NpcClass.SetTotalForces(collision.gameObject, 1, areaDamage * OS_GameplayClass.Time.deltaTime());
                }
                else
                {
                    // In this mode the target is pointed at this transform, and the force is
                    // applied to this object instead of the target.
                    collision.gameObject.GetComponent<EnemyScript>().warriorFight = transform;
                    OS_GameplayClass.NpcClass.SetTotalForces(gameObject, 1, areaDamage * OS_GameplayClass.Time.deltaTime());
                }
            }
            else
            {
                OS_GameplayClass.NpcClass.SetSlowTowers(mainRoot, collision.gameObject);

                if (slowSystemAndAttack)
                {
                    OS_GameplayClass.NpcClass.SetTotalForces(collision.gameObject, 1, areaDamage * OS_GameplayClass.Time.deltaTime());
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag(tagName))
        {
            infoHit = null;

            if (displayInfoAfterHit)
            {
                displayInfoAfterHit.SetActive(false);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (machinegunSupport) { return; }

        if (collision.gameObject.CompareTag(tagName))
        {
            // Incremented before the cap check, so with areaSplash 3 the fourth and later targets
            // return here without effect.
            countDamage++;

            if (countDamage > areaSplash) { return;}

            if (!slowSystem)
            {
                OS_GameplayClass.NpcClass.SetTotalForces(collision.gameObject, 1, areaDamage + extraDamage);
            }
            else
            {
                OS_GameplayClass.NpcClass.SetSlowTowers(mainRoot, collision.gameObject);

                if (slowSystemAndAttack)
                {
                    OS_GameplayClass.NpcClass.SetTotalForces(collision.gameObject, 1, areaDamage + extraDamage);
                }
            }
            if (sfxManager.lose) { OS_GameplayClass.SFX_Manager.SFX_Shooting_Play(sfxManager.lose, false); }

            if (collision.gameObject.GetComponent<HealthManager>().expEffectActive)
            {
                collision.gameObject.GetComponent<HealthManager>().expVector = transform.position;
                collision.gameObject.GetComponent<HealthManager>().expEffect = expEffect;
                collision.gameObject.GetComponent<HealthManager>().explosionDmg = true;
                collision.gameObject.GetComponent<HealthManager>().lastPosition = collision.gameObject.transform.position;
            }

            if (splashExp.Length >= countDamage)
            {
                splashExp[countDamage - 1].SetActive(true);
                splashExp[countDamage - 1].transform.position = collision.gameObject.transform.position - new Vector3(0, 0, 1);
            }

            // Started and stopped by name so StopCoroutine can cancel the pending run; each new
            // hit restarts the 1.25 second timer.
            StopCoroutine("ExpDamage");
            StartCoroutine("ExpDamage");


            // Without quickStop the cover object hides on the first hit; with it, only from the
            // third hit on, and OnEnable shows it again.
            if (hideTrans)
            {
                if (!quickStop)
                {
                    hideTrans.gameObject.SetActive(false);
                }
                else if (countDamage > 2)
                {
                    hideTrans.gameObject.SetActive(false);
                }
            }
        }
    }
}
