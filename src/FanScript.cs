/*
 * Tracks a fan's health and destruction. Once health is zero it hides the body and shield, shows
 * the destroy effect and plays the lose sound, then deactivates itself more than 1.5 s later.
 * OnEnable restores full health and the body, so the fan starts fresh each time it is enabled.
 */
using UnityEngine;

public class FanScript : MonoBehaviour
{
    public HealthManager healthM;
    public ColliderManager targetM;
    public float maxHealth = 20F;
    public float health = 20F;
    public GameObject body;
    public GameObject healthSheld;
    public GameObject healthBar;
    public GameObject destroyTrans;
    public sfxMan sfxManager;

    bool destroyNPC;
    float damageTimer;
    float delayReloadTime;

    void Start()
    {
        damageTimer = Time.time;
    }

    void ResetForces()
    {
        // The delay after death leaves time for the destroy effect before the object is
        // deactivated.
        if (Time.time - delayReloadTime > 1.5F)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        destroyNPC = false;
        health = maxHealth;
        delayReloadTime = Time.time;
        body.gameObject.SetActive(true);
        healthSheld.SetActive(false);
    }

    void Update()
    {
        if (destroyNPC)
        {
            ResetForces();
            return;
        }
        if (health <= 0 && destroyNPC == false)
        {
            health = 0;
            // delayReloadTime is stamped here so that ResetForces measures from the moment of
            // death.
            delayReloadTime = Time.time;
            destroyNPC = true;
            this.StopAllCoroutines();
            body.gameObject.SetActive(false);
            healthSheld.SetActive(false);
            destroyTrans.SetActive(true);

            OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.lose);
            return;
        }
    }

    void DisableHealthBar()
    {
        StopCoroutine("WT_DisableHealthBar");
        StartCoroutine(WT_DisableHealthBar());
    }

    /// <summary>
    /// Hides the health shield after OS_GameplayClass.healthDisplayTime seconds.
    /// </summary>
    System.Collections.IEnumerator WT_DisableHealthBar()
    {
        yield return new WaitForSeconds(OS_GameplayClass.healthDisplayTime);
        healthSheld.SetActive(false);
    }


    private void OnTriggerStay2D(Collider2D collision)
    {
        if (destroyNPC) return;
        // This only paces a timer. Within 0.5 s of the last mark it returns early, and the mark
        // moves once 0.8 s have passed; health is not changed here.
        if(Time.time - damageTimer < 0.5)
        {
            return;
        }
        if (Time.time - damageTimer >= 0.8)
        {
            damageTimer = Time.time;
        }
    }
}
