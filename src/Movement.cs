using UnityEngine;

/// <summary>
/// Drives the caterpillar in two modes chosen by the game state: rotating around the world origin
/// on the main log, or stepping in 60 degree turns around insideLogOrigin inside the log.
/// </summary>
public class Movement : MonoBehaviour
{
    public  Vector3 mainLogPos;
    public  Vector3 insideLogCenterPos;
    public Vector3 insideLogOrigin; 

    private GameObject mainCamera;
    private GameManager gameManager;
    private Obstacles obstacles;

    private Animator animator;
    private float rotationSpeed = 50f;
    private float movementDeadZone; // joystick dead zone for physical movement
    private float animationDeadZone;    // one-time joystick dead zone for turning animations
    /// <summary>
    /// Each right step adds one and each left step subtracts one, so zero means the caterpillar is
    /// back at the straight position.
    /// </summary>
    private int rotationCount;  // number of times caterpillar rotates around origin while inside log

    private Vector3 lastPos;    // position before while moving to target
    private Quaternion lastRot; // rotation before while moving to target rotation

    private Transform caterpillarTarget;    // position where caterpillar should be 
    private float movementLerpTimer;

    public bool isJumping;
    private Transform jumpTarget;

    // type of jump, either into log (pickup leaf), or to death (miss leaf)
    private JumpType jumpType; 
    private enum JumpType
    {
        IntoLog,
        ToDeath,
    }

    void Start()
    {
        // set fields
        mainCamera = GameObject.Find("Main Camera");
        animator = GetComponent<Animator>();
        gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
        obstacles = GameObject.Find("Obstacles").GetComponent<Obstacles>();
        caterpillarTarget = GameObject.Find("Caterpillar Target Position").transform;

        // set deadzone values
        movementDeadZone = 0.075f;
        animationDeadZone = 0.15f;

        // set locations for where the caterpillar should be in log, and inside
        mainLogPos = new Vector3(-0.01f, 2.625f, 0);
        // Placed 200 units to the right of the main log, so the x > 150 and x < 150 checks in
        // Update tell which log the caterpillar is on. Example: -0.01 + 200 gives x = 199.99.
        insideLogCenterPos = mainLogPos + Vector3.right * 200 + Vector3.up * 0.025f;
        insideLogOrigin = GameObject.Find("Inside Log").transform.position + Vector3.down * 0.06f;

        // move caterpillar to main log position
        transform.position = mainLogPos;
    }

    void Update()
    {
        // advance lerp timer for smooth movement inside log
        if (movementLerpTimer < 1f)
        {
            // At 6 per second the timer goes from 0 to 1 in about 0.17 seconds, which is how long
            // one step inside the log takes to finish.
            movementLerpTimer += Time.deltaTime * 6f;
        }

        // we are in the main log
        if (gameManager.gameState == GameManager.GameState.Playing)
        {
            // Still at the inside position while the state is Playing, so the caterpillar has just
            // left the log and this block runs once, until the position is set back below.
            if (transform.position.x > 150)
            {
                // destroy current level obstacles
                obstacles.clearAllObstacles();
                obstacles.SpawnStartingObstaclesOnLog();
                
                // emit caterpillar sweat and leaf particles
                GameObject.Find("Particle Emitter").GetComponent<ParticleSystem>().Play();
                GameObject.Find("Leaf Emitter").GetComponent<ParticleSystem>().Play();
                GameObject.Find("Inside Log Particle Emitter").GetComponent<ParticleSystem>().Pause();

                // move caterpiller inside log to straight position
                while (rotationCount > 0)
                {
                    // Each step undoes one earlier step and moves the count one toward zero, so
                    // these loops end once the target is turned back to straight.
                    MoveLeftInsideLog();
                }
                while (rotationCount < 0)
                {
                    MoveRightInsideLog();
                }

                // move caterpillar back outside of current log to log for current log
                transform.rotation = new Quaternion(0, 0, 0, 0);
                transform.Rotate(Vector3.up, 90, Space.World);
                transform.position = insideLogCenterPos; 
                // The last assignment wins, so the caterpillar ends at mainLogPos, and that x
                // stops this block from running again.
                transform.position = mainLogPos;

                // update camera for dark log
                mainCamera.transform.Translate(Vector3.forward * 0.8f, Space.World);
                mainCamera.transform.Translate(Vector3.down * 0.25f, Space.World);
                // Undoes the camera offsets applied on entry into the log; the two blocks must
                // stay exact opposites or the camera drifts each round trip.
                mainCamera.transform.Rotate(20, 0, 0);

            }

            // While jumping, steering input is ignored until the target is reached.
            if (!isJumping)
            {
                // body rotation with keyboard inputs
                if (Input.GetAxis("Horizontal") > animationDeadZone)
                {
                    // The main log's rotation centre is the world origin; Vector3.back with a
                    // positive angle turns the caterpillar right.
                    transform.RotateAround(Vector3.zero, Vector3.back, rotationSpeed * Time.deltaTime);
                    animator.SetBool("TurningLeft", false);
                    animator.SetBool("TurningRight", true);
                }
                else if (Input.GetAxis("Horizontal") < -animationDeadZone)
                {
                    transform.RotateAround(Vector3.zero, Vector3.back, -rotationSpeed * Time.deltaTime);
                    animator.SetBool("TurningLeft", true);
                    animator.SetBool("TurningRight", false);
                }
                else
                {
                    // determine which animation to play depending on accelerometer
                    if (Input.acceleration.x < -animationDeadZone)
                    {
                        animator.SetBool("TurningLeft", true);
                        animator.SetBool("TurningRight", false);
                    } else if (Input.acceleration.x > animationDeadZone)
                    {
                        animator.SetBool("TurningLeft", false);
                        animator.SetBool("TurningRight", true);
                    }
                    else
                    {
                        // disable animations when stationary
                        animator.SetBool("TurningLeft", false);
                        animator.SetBool("TurningRight", false);
                    }

                    // apply physical movement of caterpillar if accelerometer threshold is met
                    if (Input.acceleration.x > movementDeadZone || Input.acceleration.x < -movementDeadZone)
                    {
                        // Mathf.exp makes responsivity more linear.
                        float value = Input.acceleration.x * Mathf.Exp(1.15f) * rotationSpeed * Time.deltaTime;
                        // Input.acceleration.x is roughly between -1 and 1, so the rotation is at
                        // most about 3.16 times rotationSpeed per second at full tilt.
                        transform.RotateAround(Vector3.zero, Vector3.back, value);
                    }
                }
            }
            else
            {
                // move caterpillar to jump target (either into log or leaf)
                transform.position = Vector3.MoveTowards(transform.position, jumpTarget.position, (gameManager.playerSpeed / 8) * Time.deltaTime);

                // caterpillar has reached target
                if (transform.position.z >= jumpTarget.position.z)
                {
                    isJumping = false;
                    
                    if (jumpType.Equals(JumpType.IntoLog))
                    {
                        // go into log
                        gameManager.gameState = GameManager.GameState.InsideLog;
                    } else if (jumpType.Equals(JumpType.ToDeath))
                    {
                        // go to death
                        gameManager.gameState = GameManager.GameState.GameOver;
                    }
                }
            }
            
        }
        // we are inside log
        else if (gameManager.gameState == GameManager.GameState.InsideLog)
        {

            // initial entry into log from main outside log
            if (transform.position.x < 150)
            {
                // destroy current level obstacles
                obstacles.clearAllObstacles();
                obstacles.SpawnStartingObstaclesInLog();
                
                // pause caterpillar sweat and leaf particles, emit inside log particles
                GameObject.Find("Particle Emitter").GetComponent<ParticleSystem>().Pause();
                GameObject.Find("Leaf Emitter").GetComponent<ParticleSystem>().Pause();
                GameObject.Find("Inside Log Particle Emitter").GetComponent<ParticleSystem>().Play();

                // move caterpillar back outside of log to center (directly under main log)
                transform.rotation = new Quaternion(0, 0, 0, 0);
                transform.Rotate(Vector3.up, 90, Space.World);
                transform.position = mainLogPos; 
                // Ends at insideLogCenterPos, whose x is above 150, so this entry block runs only
                // once.
                transform.position = insideLogCenterPos;

                // update camera for inside log
                mainCamera.transform.Translate(Vector3.back * 0.8f, Space.World);
                mainCamera.transform.Translate(Vector3.up * 0.25f, Space.World);
                mainCamera.transform.Rotate(-20, 0, 0);

            }

            // disable body rotation
            animator.SetBool("TurningLeft", false);
            animator.SetBool("TurningRight", false);

            // input trigger for leaf collision
            if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
            {
                MoveLeftInsideLog();
            } else if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
            {
                MoveRightInsideLog();
            }

            // smooth movement between inside log rotations.
            // move position to target position
            if (transform.position != caterpillarTarget.position)
            {
                // Lerps from the position saved at the step start, not the current one, so the
                // movement stays even as the timer grows.
                transform.position = Vector3.Lerp(lastPos, caterpillarTarget.position, movementLerpTimer);
            }

            // move rotation to target rotation
            if (transform.rotation != caterpillarTarget.rotation)
            {
                transform.rotation = Quaternion.Lerp(lastRot, caterpillarTarget.rotation, movementLerpTimer);
            }
        }
    }

    // physically move inside log caterpillar to the right
    public void MoveRightInsideLog()
    {
        animator.Play("Right");

        // Restarting the timer starts a new movement from the current pose, even if the previous
        // step has not finished.
        movementLerpTimer = 0;

        // update lerp rotation values
        lastPos = transform.position;
        lastRot = transform.rotation;

        // rotate - to right
        caterpillarTarget.RotateAround(insideLogOrigin, Vector3.back, -60);
        rotationCount++;

    }

    // physically move inside log caterpillar to the left
    public void MoveLeftInsideLog()
    {
        animator.Play("Left");


        movementLerpTimer = 0;

        // update lerp rotation values
        lastPos = transform.position;
        lastRot = transform.rotation;

        // rotate - to left
        caterpillarTarget.RotateAround(insideLogOrigin, Vector3.back, 60);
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
