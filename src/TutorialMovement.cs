/*
 * Steers the caterpillar in two stages chosen by TutorialManager.tutorialState. On the main log,
 * the keyboard axis or device tilt orbits it around the world z axis within a limit, and a jump
 * set up by JumpIntoLog or JumpToDeath replaces steering until the caterpillar reaches its
 * target's z. Inside the log, MoveLeftInsideLog and MoveRightInsideLog (which TutorialTouchControl
 * also calls) step a target transform by 60 degrees, and Update lerps toward it. The x coordinate
 * tells the two stages apart, and crossing x = 150 teleports the caterpillar and shifts the
 * camera.
 */
using UnityEngine;

public class TutorialMovement : MonoBehaviour {
  private enum JumpType
  {
    IntoLog,
    ToDeath
  }

	private float rotationSpeed = 50f;
	private float tutorialRotationAmount;

	private GameObject mainCamera;
  private TutorialManager tutorialManager;
  private Obstacles obstacles;
  public Vector3 mainLogPos;
  public Vector3 insideLogCenterPos;
  private Animator animator;
  private float movementDeadZone;
  private float animationDeadZone;
  public int rotationCount;
  public Vector3 insideLogOrigin;
  private Vector3 lastPos;
  private Quaternion lastRot;
  private Transform caterpillarTarget;
  private float movementLerpTimer;
  public bool isJumping;
  private Transform jumpTarget;
  private JumpType jumpType;

	// Use this for initialization
	void Start () {
    mainCamera = GameObject.Find("Main Camera");
    animator = this.GetComponent<Animator>();
    tutorialManager = GameObject.Find("Game Manager").gameObject.GetComponent<TutorialManager>();
    obstacles = GameObject.Find("Obstacles").GetComponent<Obstacles>();
    caterpillarTarget = GameObject.Find("Caterpillar Target Position").transform;
    movementDeadZone = 0.075f;
    animationDeadZone = 0.15f;
    mainLogPos = new Vector3(-0.01f, 2.625f, 0f);
    // The interior sits 200 units to the right of the main log, so x ≈ 200 inside and x ≈ 0
    // outside fall on opposite sides of the 150 checks in Update.
    insideLogCenterPos = mainLogPos + Vector3.right * 200 + Vector3.up * 0.025f;
    insideLogOrigin = GameObject.Find("Inside Log").transform.position + Vector3.down * 0.06f;
    
    tutorialRotationAmount = 0.25f;
    this.transform.position = mainLogPos;
	}
	
  void Update() {
    // After each step the timer climbs from 0 at 6 per second, so a move takes about 1/6 second,
    // and Lerp clamps any overshoot past 1.
    if (movementLerpTimer < 1)
    {
      movementLerpTimer += Time.deltaTime * 6;
    }
    if (tutorialManager.tutorialState == TutorialManager.TutorialState.Playing)
    {
      // If the state is back to Playing while the caterpillar is still in the interior, every net
      // step is unwound so caterpillarTarget returns to its start. The caterpillar is then put
      // back on the main log, and the camera shift made on entry is undone: forward 0.8, down 0.25
      // and +20 degrees reverse the entry's back 0.8, up 0.25 and -20.
      if (transform.position.x > 150)
      {
        while (rotationCount > 0)
        {
          MoveLeftInsideLog();
        }

        while (rotationCount < 0)
        {
          MoveRightInsideLog();
        }

        transform.rotation = new Quaternion(0, 0, 0, 0);
        transform.Rotate(Vector3.up, 90, Space.World);
        transform.position = insideLogCenterPos;
        transform.position = mainLogPos;

        mainCamera.transform.Translate(Vector3.forward * 0.8f, Space.World);
        mainCamera.transform.Translate(Vector3.down * 0.25f, Space.World);
        mainCamera.transform.Rotate(20, 0, 0);

      }

      if (!isJumping)
      {

        // Keyboard input takes priority, and the accelerometer steers only while the axis is
        // within ±0.15. The limit check compares the quaternion's x component, not an angle,
        // against 0.25.
        if (Input.GetAxis("Horizontal") > animationDeadZone) {
          if (transform.rotation.x < tutorialRotationAmount)
          {
            transform.RotateAround(Vector3.zero, Vector3.back, rotationSpeed * Time.deltaTime);
            animator.SetBool("TurningLeft", false);
            animator.SetBool("TurningRight", true);
          }
        }
        else if (Input.GetAxis("Horizontal") < -animationDeadZone) {
          if (transform.rotation.x > -tutorialRotationAmount)
          {
            transform.RotateAround(Vector3.zero, Vector3.back, -rotationSpeed * Time.deltaTime);
            animator.SetBool("TurningLeft", true);
            animator.SetBool("TurningRight", false);
          }
        }

        else
        {
          
          if (Input.acceleration.x < -animationDeadZone) {
            animator.SetBool("TurningLeft", true);
            animator.SetBool("TurningRight", false);
          }
          else if (Input.acceleration.x > animationDeadZone) {
            animator.SetBool("TurningLeft", false);
            animator.SetBool("TurningRight", true);
          }
          else {
            animator.SetBool("TurningLeft", false);
            animator.SetBool("TurningRight", false);
          }
          // A tilt past 0.075 already steers even though the turn animation needs 0.15, so small
          // tilts turn the caterpillar without animating.
          if (Input.acceleration.x > movementDeadZone || Input.acceleration.x < -movementDeadZone) {

            if ((Input.acceleration.x > 0 && transform.rotation.x < tutorialRotationAmount) ||
              (Input.acceleration.x < 0 && transform.rotation.x > -tutorialRotationAmount))
            {
              // Steering scales with tilt: 0.2 gives 0.2 × 2.25 × 50 = 22.5 degrees per second,
              // against a fixed 50 degrees per second for keys.
              float rotationAmount = Input.acceleration.x * 2.25f * rotationSpeed * Time.deltaTime;
              transform.RotateAround(Vector3.zero, Vector3.back, rotationAmount);
            }
          }
        }
      }
      else
      { 
        // jump
        transform.position = Vector3.MoveTowards(transform.position, jumpTarget.position, (tutorialManager.playerSpeed / 8) * Time.deltaTime);

        if (transform.position.z >= jumpTarget.position.z)
        {
          isJumping = false;
          // Only a jump into the log changes the state here, and it starts insideLogTimer from
          // insideLogTime; a jump to death just ends the jump.
          if (jumpType.Equals(JumpType.IntoLog))
          {
            tutorialManager.tutorialState = TutorialManager.TutorialState.InsideLog;
            tutorialManager.insideLogTimer = tutorialManager.insideLogTime;
          }
        }
      }
    }
    else if (tutorialManager.tutorialState == TutorialManager.TutorialState.InsideLog)
    {

      // On the first InsideLog frame while still outside, the caterpillar is teleported to
      // insideLogCenterPos and the camera is shifted, exactly reversing the Playing branch's
      // restore.
      if (transform.position.x < 150)
      {
        transform.rotation = new Quaternion(0, 0, 0, 0);
        transform.Rotate(Vector3.up, 90, Space.World);
        transform.position = mainLogPos;
        transform.position = insideLogCenterPos;
                 
        mainCamera.transform.Translate(Vector3.back * 0.8f, Space.World);
        mainCamera.transform.Translate(Vector3.up * 0.25f, Space.World);
        mainCamera.transform.Rotate(-20, 0, 0);
      }

      animator.SetBool("TurningLeft", false);
      animator.SetBool("TurningRight", false);

      if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
      {
        MoveLeftInsideLog();
      }
      else if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
      {
        MoveRightInsideLog();
      }

      // The lerp starts from the pose saved at the last step rather than the current pose, so
      // motion is linear in time and each new press restarts from wherever the caterpillar is.
      if (transform.position != caterpillarTarget.position)
      {
        transform.position = Vector3.Lerp(lastPos, caterpillarTarget.position, movementLerpTimer);
      }

      if (transform.rotation != caterpillarTarget.rotation)
      {
        transform.rotation = Quaternion.Lerp(lastRot, caterpillarTarget.rotation, movementLerpTimer);
      }

    }
  }


  /// <summary>
  /// Each step orbits caterpillarTarget 60 degrees about insideLogOrigin, so six steps make a full
  /// circle, and rotationCount keeps the net count (+1 right, -1 left) used for unwinding.
  /// </summary>
  public void MoveRightInsideLog() {
    animator.Play("Right");
    movementLerpTimer = 0;
    lastPos = transform.position;
    lastRot = transform.rotation;
    caterpillarTarget.RotateAround(insideLogOrigin, Vector3.back, -60f);
    rotationCount++;
  }

  public void MoveLeftInsideLog() {
    animator.Play("Left");
    movementLerpTimer = 0;
    lastPos = transform.position;
    lastRot = transform.rotation;
    caterpillarTarget.RotateAround(insideLogOrigin, Vector3.back, 60f);
    rotationCount--;
  }

  public void JumpToDeath(Transform target)
  { 
    animator.Play("Jump");
    jumpTarget = target;
    isJumping = true;
    jumpType = JumpType.ToDeath;
  }
  public void JumpIntoLog(Transform target)
  {
    animator.Play("Jump");
    jumpTarget = target;
    isJumping = true;
    jumpType = JumpType.IntoLog;
  }
}
