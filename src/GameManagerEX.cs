/*
 * Zooms the main camera with a two-finger pinch by stepping its orthographic size, and draws
 * on-screen buttons to tune the step. Update compares the separation of the two touches now with
 * their separation one frame earlier. When both fingers move faster than minPinchSpeed, it adds or
 * subtracts speed. OnGUI changes speed by 0.05 per press and prints the last pinch readings.
 */
using UnityEngine;

public class GameManagerEX : MonoBehaviour {
	
	public Camera selectedCamera;
	private float touchDelta;
	public float speed=2.0f,MINSCALE=1f,MAXSCALE=1.5f;
	private float speedTouch0,speedTouch1;
	public Vector2 startPos;
	public float startPosx;
    public float minPinchSpeed = 1.2F;
    public float varianceInDistances = 1.2F;
	
	private Vector2 prevDist = new Vector2(0,0);
	private Vector2 curDist = new Vector2(0,0);
 
    // Use this for initialization
    void Start () {
        // Start replaces any camera assigned in the inspector with Camera.main.
        selectedCamera = (Camera)Camera.main;
    }
 
    // Update is called once per frame
	
    void Update ()
    {
 
        speedTouch0 = 0f;
        speedTouch1 = 0f;
        if (Input.touchCount > 1)
        {
 
            if ((Input.GetTouch(0).phase == TouchPhase.Moved) && (Input.GetTouch(1).phase == TouchPhase.Moved))
            {
			
				curDist = Input.GetTouch(0).position - Input.GetTouch(1).position;
                // Subtracting each touch's deltaPosition gives the separation one frame earlier.
                // For example, touches at (0,0) and (100,0) that each move 5 pixels outward give
                // 100 now and 90 before, so touchDelta is 10.
                prevDist = ((Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition) - (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition));
                touchDelta = curDist.magnitude - prevDist.magnitude;
				
				// Speed in screen pixels per second, checked against minPinchSpeed below.
				speedTouch0 = Input.GetTouch(0).deltaPosition.magnitude / Input.GetTouch(0).deltaTime;
				speedTouch1 = Input.GetTouch(1).deltaPosition.magnitude / Input.GetTouch(1).deltaTime;
				
            }
			
        }
		
		// With varianceInDistances at 1.2, this branch needs touchDelta <= -0.2 and raises
		// orthographicSize, which zooms out. The speeds are cleared every frame, so a reading
		// applies only on the frame in which both touches moved.
		if (touchDelta + varianceInDistances <= 1 && speedTouch0 > minPinchSpeed && speedTouch1 > minPinchSpeed )
		{
			selectedCamera.orthographicSize = (Mathf.Clamp(selectedCamera.orthographicSize + 1f * speed, 5, 17 )) ;
				
		}
		else if (touchDelta + varianceInDistances > 1 && speedTouch0 > minPinchSpeed && speedTouch1 > minPinchSpeed )
		{
			// Zooming in clamps to 12 rather than 17. From size 17 with speed 2, a single step
			// lands on 12, not 15.
			selectedCamera.orthographicSize = (Mathf.Clamp(selectedCamera.orthographicSize - 1f * speed, 5, 12 )) ;
				
		}
		
		
    }
 
    void OnGUI()
    {
        if (GUI.Button(new Rect(80, 40+60, 300, 100), "UP"))
        {
            speed += 0.05f;
        }
        if (GUI.Button(new Rect(80, 140+100, 300, 100), "DOWN"))
        {
            speed -= 0.05f;
        }
 
        GUI.Box(new Rect(80, 340+40, 500, 70), "Speed: " + speed);
		
		GUILayout.Box("touchDelta: " + touchDelta + " , prevDist: "+prevDist+" , curDist: "+curDist);
    }
	
}
