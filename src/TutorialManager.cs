/*
 * Runs the tutorial's world scroll: each frame Update picks a routine from tutorialState, and that
 * routine slides trees, walls, obstacle children or inside-log pieces toward -z at playerSpeed
 * while the caterpillar stays near the origin. The same per-frame step adds to score and
 * timeElapsed, and the camera's field of view follows playerSpeed. Other scripts drive it through
 * public fields: TutorialMovement sets tutorialState to InsideLog and loads insideLogTimer, and
 * TutorialShooting reads and decrements acorns. Start finds every scene object by its exact name,
 * so a renamed object causes a null reference the first time it is used.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager : MonoBehaviour {
  /// <summary>
  /// Prompt is the first member and so the default value, which means the manager starts in the
  /// prompt routine unless tutorialState is set otherwise in the Inspector.
  /// </summary>
  public enum TutorialState {
    Prompt,
    Playing,
    InsideLog,
    End,
    Paused
  };

  private TutorialGUI tutorialGUI;
  private TutorialCollision tutorialCollision;
  private TutorialMovement caterpillarMovement;
  // Movement & Score
  public float playerSpeed;
  public float minPlayerSpeed;
  public float maxPlayerSpeed;
  public float playerAcceleration;
  public float score;
  public float scoreMultiplier;
  public float timeElapsed;
  /// <summary>
  /// Counts down from insideLogTime while the state is InsideLog; within this class it is only ever
  /// decremented.
  /// </summary>
  public float insideLogTimer;
  public float insideLogTime;
  public Transform tree1;
  public Transform tree2;
  public Transform tree3;
  public Transform tree4;
  public Transform tree5;
  public Transform tree6;
  public Transform insideLog1;
  public Transform insideLog2;
  public Transform insideLog3;
  public Transform insideLog4;
  public Transform insideLog5;
  public Transform wall1;
  public Transform wall2;
  private Transform obstacles;
  private Transform obstaclesInsideLog;
  public TutorialState tutorialState;

  private Camera mainCamera;
  private float minFieldOfView;

  // CATERPILLAR
  public GameObject caterpillar;
  private SkinnedMeshRenderer caterpillarSMR;
  private SkinnedMeshRenderer caterpillarDieSMR;
  public int acorns;
  public int maxAcorns;
  public float invincibleTime;
  public bool invincible;
  public bool pooActive;
  private GameObject poo;


  // Use this for initialization
  void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
    mainCamera = GameObject.Find("Main Camera").gameObject.GetComponent<Camera>();
    caterpillar = GameObject.Find("Caterpillar");
    caterpillarMovement = caterpillar.GetComponent<TutorialMovement>();
    caterpillarSMR = GameObject.Find("CatSphere").GetComponent<SkinnedMeshRenderer>();
    caterpillarDieSMR = GameObject.Find("CatDieSphere").GetComponent<SkinnedMeshRenderer>();
    poo = GameObject.Find("Poo 1");
    tutorialCollision = GameObject.Find("Caterpillar").GetComponent<TutorialCollision>();
    tutorialGUI = GetComponent<TutorialGUI>();
    // Caterpillar

    maxAcorns = 99;
    acorns = 20;

    playerAcceleration = 0.25f;
    minPlayerSpeed = 6.5f;
    maxPlayerSpeed = 30f;
    playerSpeed = minPlayerSpeed;
    scoreMultiplier = 0.5f;

    insideLogTime = 30;

    // ENEMIES
    tree1 = GameObject.Find("Tree1").transform;
    tree2 = GameObject.Find("Tree2").transform;
    tree3 = GameObject.Find("Tree3").transform;
    tree4 = GameObject.Find("Tree4").transform;
    tree5 = GameObject.Find("Tree5").transform;
    tree6 = GameObject.Find("Tree6").transform;

    insideLog1 = GameObject.Find("Inside Log").transform;
    insideLog2 = GameObject.Find("Inside Log 2").transform;
    insideLog3 = GameObject.Find("Inside Log 3").transform;
    insideLog4 = GameObject.Find("Inside Log 4").transform;
    insideLog5 = GameObject.Find("Inside Log 5").transform;

    wall1 = GameObject.Find("Wall").transform;
    wall2 = GameObject.Find("Wall 2").transform;
    obstacles = GameObject.Find("Obstacles").transform;
    obstaclesInsideLog = GameObject.Find("Obstacles Inside Log").transform;
    minFieldOfView = 60;
    // This has to come after playerSpeed is set so the starting view matches the speed: 60 + 0.85
    // × 6.5 = 65.525 degrees.
    mainCamera.fieldOfView = minFieldOfView + 0.85f * playerSpeed;

    invincibleTime = 10f;
    invincible = false;
  }

  void Update() {
    // One routine runs per frame, and Paused maps to an empty routine, so everything this class
    // moves stays still while other scripts keep running.
    switch (tutorialState) {

      case TutorialState.Playing:
        UpdateGame();
        break;

      case TutorialState.InsideLog:
        UpdateInsideLog();
        break;

      case TutorialState.Prompt:
        UpdatePrompt();
        break;

      case TutorialState.End:
        UpdateEnd();
        break;

      case TutorialState.Paused:
        UpdatePaused();
        break;      
      }
  }


  private void UpdateGame()
  {
    // enables the animations of the caterpillar
    caterpillar.GetComponent<Animator>().enabled = true;


    
    timeElapsed += Time.deltaTime;

    // Trees move in their own local space, unlike the walls and obstacles, so a rotated tree moves
    // along its own back axis rather than along world -z.
    tree1.Translate(Vector3.back * playerSpeed * Time.deltaTime);
    tree2.Translate(Vector3.back * playerSpeed * Time.deltaTime);
    tree3.Translate(Vector3.back * playerSpeed * Time.deltaTime);
    tree4.Translate(Vector3.back * playerSpeed * Time.deltaTime);
    tree5.Translate(Vector3.back * playerSpeed * Time.deltaTime);
    tree6.Translate(Vector3.back * playerSpeed * Time.deltaTime);
    wall1.Translate(Vector3.back * playerSpeed * Time.deltaTime, Space.World);
    wall2.Translate(Vector3.back * playerSpeed * Time.deltaTime, Space.World);

    // With scoreMultiplier at 0.5 this adds 0.5 × 30 = 15 points per second, whatever the frame
    // rate.
    score += scoreMultiplier * Time.deltaTime * 30f;

    mainCamera.fieldOfView = minFieldOfView + 0.85f * playerSpeed;

    // Obstacle children move according to their tag: a falling branch comes in at four times
    // playerSpeed while rising along its own up axis, a flying bird drifts diagonally in its local
    // frame at 3 units per second on top of the scroll, and every other child simply scrolls at
    // playerSpeed.
    foreach (Transform child in obstacles)
    {
      if (child.tag == "Falling Branch") {
        child.Translate(Vector3.back * (playerSpeed * 4) * Time.deltaTime, Space.World);
        child.Translate (Vector3.up * (7.5f) * Time.deltaTime, Space.Self);
      }
      else if (child.tag.Equals("Flying Bird"))
      {
        child.transform.Translate((Vector3.left + Vector3.up) * 3 * Time.deltaTime, Space.Self);
        child.transform.Translate(Vector3.back * playerSpeed * Time.deltaTime, Space.World);
      }
      else {
        child.Translate(Vector3.back * playerSpeed * Time.deltaTime, Space.World);
      }
    }

    // While the poo is active it homes onto the caterpillar at 20 units per second, with its
    // forward axis lying along the line from the caterpillar to the poo.
    if (pooActive && poo != null)
    {
      poo.transform.position = Vector3.MoveTowards(poo.transform.position, caterpillar.transform.position, 20 * Time.deltaTime);
      poo.transform.rotation = Quaternion.LookRotation(poo.transform.position - caterpillar.transform.position);
    }
  }

  private void UpdatePrompt()
  {
    // disables the animations of the caterpillar
    caterpillar.GetComponent<Animator>().enabled = false;
  }

  private void UpdateInsideLog()
  {
    caterpillar.GetComponent<Animator>().enabled = true;
    timeElapsed += Time.deltaTime;
    insideLogTimer -= Time.deltaTime;


    // The speed cap drops to 12.5 on every frame spent inside the log.
    maxPlayerSpeed = 12.5f;

    insideLog1.Translate(Vector3.back * playerSpeed * Time.deltaTime, Space.World);
    insideLog2.Translate(Vector3.back * playerSpeed * Time.deltaTime, Space.World);
    insideLog3.Translate(Vector3.back * playerSpeed * Time.deltaTime, Space.World);
    insideLog4.Translate(Vector3.back * playerSpeed * Time.deltaTime, Space.World);
    insideLog5.Translate(Vector3.back * playerSpeed * Time.deltaTime, Space.World);



    score += scoreMultiplier * Time.deltaTime * 30f;

    // Inside the log the field of view grows by the full playerSpeed instead of 0.85 ×
    // playerSpeed, for example 60 + 6.5 = 66.5 degrees at minimum speed.
    mainCamera.fieldOfView = minFieldOfView + 1 * playerSpeed;

    foreach (Transform child in obstaclesInsideLog)
    {
      child.Translate(Vector3.back * playerSpeed * Time.deltaTime, Space.World);
    }

  }

  /// <summary>
  /// Keeps the outdoor scene scrolling after the run ends while pulling the camera and the GUI's
  /// caterpillar back at 0.6 × playerSpeed, so the scene drifts past them at 40 percent of its
  /// speed, 2.6 of 6.5 units per second.
  /// </summary>
  public void UpdateEnd()
  {
    foreach (Transform child in obstacles) {
      child.Translate(Vector3.back * playerSpeed * Time.deltaTime, Space.World);
    }
    tree1.Translate(Vector3.back * playerSpeed * Time.deltaTime);
    tree2.Translate(Vector3.back * playerSpeed * Time.deltaTime);
    tree3.Translate(Vector3.back * playerSpeed * Time.deltaTime);
    tree4.Translate(Vector3.back * playerSpeed * Time.deltaTime);
    tree5.Translate(Vector3.back * playerSpeed * Time.deltaTime);
    tree6.Translate(Vector3.back * playerSpeed * Time.deltaTime);
    score += scoreMultiplier * Time.deltaTime * 30f;

    Camera.main.transform.Translate(Vector3.back * playerSpeed * Time.deltaTime * 0.6f, Space.World);
    tutorialGUI.tutorialCaterpillar.transform.Translate(Vector3.back * playerSpeed * Time.deltaTime * 0.6f, Space.World);

  }
  public void UpdatePaused()
  {

  }

  public void ActivateSquirrelPowerup () {
    // Loads the prefab named Squirrel from a Resources folder and spawns it at the prefab's own
    // position; no reference to the new copy is kept.
    Object.Instantiate(Resources.Load("Squirrel"));
  }

  /// <summary>
  /// This only has an effect when started with StartCoroutine, and it keeps invincible true for
  /// invincibleTime seconds, 10 by default. Overlapping runs share one flag, so whichever run
  /// finishes first clears it.
  /// </summary>
  public IEnumerator invincibleTimeout()
  {
    invincible = true;
    yield return new WaitForSeconds(invincibleTime);
    invincible = false;
  }
}
