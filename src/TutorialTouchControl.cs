/*
 * Turns a horizontal swipe by the first touch into a step inside the log, only in the InsideLog
 * state, by comparing where the touch began with where it ended.
 */
using UnityEngine;

public class TutorialTouchControl : MonoBehaviour {


	public float minimumSwipeDistanceX;
	private Vector2 startPosition;
	private TutorialManager tutorialManager;
	private TutorialMovement caterpillarMovement;

	void Start () {
		tutorialManager = GameObject.Find("Game Manager").gameObject.GetComponent<TutorialManager>();
		caterpillarMovement = GameObject.Find("Caterpillar").gameObject.GetComponent<TutorialMovement>();
	}

	void Update () {
		// In any other state touches are ignored entirely, including where they start.
		if(Input.touchCount > 0 && tutorialManager.tutorialState == TutorialManager.TutorialState.InsideLog){
			Touch screenTouch = Input.touches[0];

      switch (screenTouch.phase)
      {

        case TouchPhase.Began:
          startPosition = screenTouch.position;
          break;

        case TouchPhase.Ended:
          // Only x counts: a swipe from x 100 to x 300 with minimumSwipeDistanceX at 50 measures
          // 200, and the positive sign steps right.
          float distance = (new Vector3(screenTouch.position.x, 0, 0) - new Vector3(startPosition.x, 0, 0)).magnitude;
          if (distance > minimumSwipeDistanceX)
          {
            var sign = Mathf.Sign(screenTouch.position.x - startPosition.x);
            if (sign > 0)
            {
              caterpillarMovement.MoveRightInsideLog();
            }
            if (sign < 0)
            {
              caterpillarMovement.MoveLeftInsideLog();
            }
          }
          break;
      }
		}
	}
}
