/*
 * Scrolls the texture offsets of two snow layers by game time each frame, the near layer at 1.5
 * times the far speed. Each axis resets to 0 once it reaches 1; with the default speed the far
 * layer wraps every 4 seconds and the near one every 2.67. With snowActive, Start replaces speed
 * with OS_ProcessorStatic.snowflakeVector.
 */
using UnityEngine;

public class SnowflakeScript : MonoBehaviour
{
    public bool snowActive = false;
    public GameObject snowflakeFar;
    public GameObject snowflakeNear;

    public Vector2 speed = new Vector2(0.0F,0.25F);

    private Vector2 offsetFar = new Vector2(0.0F, 0.0F);
    private Vector2 offsetNear = new Vector2(0.0F, 0.0F);

    // Use this for initialization
    void Start ()
    {
	    if(snowActive)
        {
            speed = OS_ProcessorStatic.snowflakeVector;
        }
    }

    // Update is called once per frame
    void Update () {

        offsetFar += (speed * OS_GameplayClass.Time.deltaTime());

        if (offsetFar.x >= 1)
        {
            offsetFar.x = 0;
        }

        if (offsetFar.y >= 1)
        {
            offsetFar.y = 0;
        }

        snowflakeFar.GetComponent<Renderer>().material.mainTextureOffset = offsetFar;

        offsetNear += (speed * 1.5f) * OS_GameplayClass.Time.deltaTime();

        if (offsetNear.x >= 1)
        {
            offsetNear.x = 0;
        }

        if (offsetNear.y >= 1)
        {
            offsetNear.y = 0;
        }

        snowflakeNear.GetComponent<Renderer>().material.mainTextureOffset = offsetNear;
    }
}
