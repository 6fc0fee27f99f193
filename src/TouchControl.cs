/*
 * Turns a horizontal swipe of the first touch into a left or right caterpillar move, only while
 * the game is in the InsideLog state. Began records the start point; on Ended the horizontal
 * distance must exceed minimumSwipeDistanceX, and its sign picks the direction.
 */
using UnityEngine;

public class TouchControl : MonoBehaviour 
{
	private GameManager gameManager;
	private Movement caterpillarMovement;

	public float minimumSwipeDistanceX;
	
	private Vector2 startPosition;

	void Start () 
	{
		gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
		caterpillarMovement = gameManager.caterpillar.GetComponent<Movement>();
	}
	
	private void Update() 
	{
		if (Input.touchCount > 0 && gameManager.gameState == GameManager.GameState.InsideLog) {
			Touch touch = Input.touches[0];

			switch (touch.phase) {
	             case TouchPhase.Began:
					startPosition = touch.position;
					break;
				 case TouchPhase.Ended:
					// Only x is kept, so vertical drift never counts. For example, start x 100 and
					// end x 40 give distance 60 and sign -1, a left move if 60 beats the minimum.
					Vector3 endPosition = new Vector3(touch.position.x, 0f, 0f);
					Vector3 start = new Vector3(startPosition.x, 0f, 0f);
					float swipeDistanceX = (endPosition - start).magnitude;
					
					if (swipeDistanceX > minimumSwipeDistanceX) {
						float swipeSign = Mathf.Sign(touch.position.x - startPosition.x);
						
						if (swipeSign > 0)
							caterpillarMovement.MoveRightInsideLog();
						
						if (swipeSign < 0)
							caterpillarMovement.MoveLeftInsideLog();
					}
	             	break;
	        }
		}
	}
}
