/*
 * Moves the object toward a target on the opposite side of the screen from where it started,
 * wobbling and spinning its root child on the way. Once within 4.5 units it swaps the root for the
 * explosion object and destroys itself 3 seconds later. Each frame it first matches four
 * AudioSources to the shared sound-on flag.
 */
using UnityEngine;

public class RobotExplosion : MonoBehaviour
{
    public GameObject root;
    public GameObject startExpTrans;
    public GameObject warning;
    public GameObject hideExplosion;
    public float speed = 0.5f;
    Vector3 mainPos;
    float rot;
    bool startExp;

    /// <summary>
    /// One-shot latches, so each audio branch runs once per change of the shared flag instead of
    /// every frame.
    /// </summary>
    bool sfxConA, sfxConB;

    void Start()
    {
        Vector3 viewPos = Camera.main.WorldToViewportPoint(transform.position);
        // Viewport x and y run 0 to 1, so a start at (0.7, 0.2) gives a target of (-20, 14).
        if (viewPos.x >= 0.5f)
            mainPos.x = -20;
        else
            mainPos.x = 20;
        if (viewPos.y >= 0.5f)
            mainPos.y = -14;
        else
            mainPos.y = 14;
        mainPos.z = this.transform.position.z;
    }

    void Update()
    {
        TowerSoundManager();

        if (!startExp)
        {
            // Distance is measured to the fixed target, so the wobble offset added below shrinks
            // as the object closes in.
            float distance = Vector3.Distance(this.transform.position, mainPos);
            transform.position = Vector3.MoveTowards(this.transform.position, this.mainPos + new Vector3(Mathf.Cos(Time.time) * (distance / 2), Mathf.Cos(Time.time) * (distance / 3)), speed * Time.deltaTime);
            // At speed 0.5 this turns the root 30 degrees per second.
            rot = speed * 60 * Time.deltaTime;
            root.transform.Rotate(0, 0, rot);
            if (distance <= 4.5f)
            {
                startExp = true;
                hideExplosion.SetActive(true);
                root.SetActive(false);
                Destroy(this.gameObject, 3);
            }
        }
    }

    void TowerSoundManager()
    {
        if (OS_GameplayClass.SFX_Manager.soundPlaying)
        {
            if (!sfxConA)
            {
                // playOnAwake only matters when an object is enabled later, such as hideExplosion
                // being activated on detonation.
                root.GetComponent<AudioSource>().playOnAwake = true;
                warning.GetComponent<AudioSource>().playOnAwake = true;
                hideExplosion.GetComponent<AudioSource>().playOnAwake = true;
                startExpTrans.GetComponent<AudioSource>().playOnAwake = true;
                sfxConA = true;
                sfxConB = false;
            }

        }
        else
        {
            if (!sfxConB)
            {
                root.GetComponent<AudioSource>().playOnAwake = false;
                warning.GetComponent<AudioSource>().playOnAwake = false;
                hideExplosion.GetComponent<AudioSource>().playOnAwake = false;
                startExpTrans.GetComponent<AudioSource>().playOnAwake = false;
                root.GetComponent<AudioSource>().Stop();
                warning.GetComponent<AudioSource>().Stop();
                hideExplosion.GetComponent<AudioSource>().Stop();
                startExpTrans.GetComponent<AudioSource>().Stop();
                sfxConA = false;
                sfxConB = true;
            }
        }
    }
}
