/*
 * Keeps the first object in line aimed at target and stretched to the distance between them, every
 * frame and also in edit mode; other array entries are ignored. A particle renderer is stretched
 * through lengthScale, set to the negative distance, and anything else through its local z scale.
 */
using UnityEngine;
[ExecuteInEditMode()]
public class RealtimePathConnect : MonoBehaviour
{
    public GameObject target;
    public GameObject[] line;
    public bool hideMode = false;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (line.Length <= 0 || !target) return;
        if (line[0])
        {
            line[0].transform.LookAt(target.transform);
            float distance = Vector3.Distance(line[0].transform.position, target.transform.position);
            if (hideMode)
            {
                // hideMode mirrors the target's active state onto the line.
                line[0].SetActive(target.activeInHierarchy);
            }
            if (line[0].GetComponent<ParticleSystemRenderer>())
            {
                line[0].GetComponent<ParticleSystemRenderer>().lengthScale = -distance;
            }
            else
            {
                line[0].transform.localScale = new Vector3(line[0].transform.localScale.x, line[0].transform.localScale.y, distance);
            }
        }
    }
}
