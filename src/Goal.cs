/*
 * Reads the first touch while the game is PLAYING, raycasts it against this object's collider and
 * draws the swipe as a line. The vector from the touch-down point to the release point is stored
 * in the static vDirection, which Player uses as the kick impulse. Dragging restarts a fade of the
 * line's width.
 */
using UnityEngine;
public class Goal : MonoBehaviour {
	public GameManager gameManager;
	public Vector3 vTouchBeing;
	public Vector3 vTouchEnd;
	public static Vector3 vDirection;
	public LineRenderer lineRenderer;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (gameManager.currentState == GameManager.State.PLAYING)
		{
			Touch[] myTouches = Input.touches;
			
			if (myTouches.Length > 0)
			{
				Touch touch = myTouches[0];
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit rayCastHit;
				// If the ray misses this collider, Moved keeps the line's last end point.
				bool isCollitionPoint = collider.Raycast(ray, out rayCastHit, 200);
				switch (touch.phase)
				{
				case TouchPhase.Began:
					// Stops any iTween on this object, such as a width fade left from the previous
					// drag.
					iTween.Stop(gameObject);
					if (isCollitionPoint)
					{
						vTouchBeing = rayCastHit.point;
					}
					break;
				case TouchPhase.Stationary:
					break;
				case TouchPhase.Ended:
					if (isCollitionPoint)
					{
						vTouchEnd = rayCastHit.point;
						vDirection = vTouchEnd - vTouchBeing;

						// The colour marks swipe length. A magnitude of 5 fails the > 6 test,
						// passes > 4 and draws yellow to red; 1 or less draws white.
						if (vDirection.magnitude > 6)
						{
							lineRenderer.SetColors(Color.red, Color.magenta);
						}
						else if (vDirection.magnitude > 4)
						{
							lineRenderer.SetColors(Color.yellow, Color.red);
						}
						else if (vDirection.magnitude > 1)
						{
							lineRenderer.SetColors(Color.cyan, Color.blue);
						}
						else 
						{
							lineRenderer.SetColors(Color.white, Color.white);
						}
						lineRenderer.SetPosition(0, vTouchBeing);
						lineRenderer.SetPosition(1, vTouchEnd);				
					}
					break;
				case TouchPhase.Moved:
					lineRenderer.SetPosition(0, vTouchBeing);
					if (isCollitionPoint) lineRenderer.SetPosition(1, rayCastHit.point);
					// Every Moved frame starts a new 0.3-second tween of the width from 1 to 0,
					// applied through LineFadeDownUpdate.
					LineFadeDown();
					break;
				case TouchPhase.Canceled:
					break;
				}
			}
		}
	}

	void LineFadeDown()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from",1f ,"to",0, "time", 0.3f, "onUpdate", "LineFadeDownUpdate"));
	}
	
	public void LineFadeDownUpdate(float value) 
	{
		lineRenderer.SetWidth(value, value);
	}
}
