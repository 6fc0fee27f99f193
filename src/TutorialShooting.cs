/*
 * Fires the caterpillar's catapult in the tutorial and moves its projectiles. Each frame it first
 * shows or hides the catapult's ammo meshes based on the acorn count and the cap state in
 * CaterpillarAnimation. Then, in Playing with ammo or in unlimited mode, a Fire1 press spawns a
 * bullet at this object's position and rotation. Live bullets are held in the bullets list, moved
 * along world +z, and destroyed once out of range or flagged by TutorialBulletCollision.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialShooting : MonoBehaviour {
  public ArrayList bullets = new ArrayList();

  private TutorialManager tutorialManager;

  private float bulletSpeed;
  private bool shooting;
  private int bulletDestroyRange;

  public AudioClip shootingSound;
  public AudioClip baseballSound;
  private AudioSource audioSource;
  private TutorialCollision collision;
  private CaterpillarAnimation caterpillarAnimation;
  private MeshRenderer catapultBaseballRenderer;
  private SkinnedMeshRenderer catapultRenderer;
  private SkinnedMeshRenderer catapultAcornRenderer;
  private Animator animator;

  // Use this for initialization
  void Start () {
    tutorialManager = GameObject.Find("Game Manager").transform.GetComponent<TutorialManager>();
    audioSource = GetComponent<AudioSource>();
    collision = GameObject.Find("Caterpillar").transform.GetComponent<TutorialCollision>();
    catapultRenderer = GameObject.Find("Catapult").transform.GetComponent<SkinnedMeshRenderer>();
    catapultAcornRenderer = GameObject.Find("CatapultAcornBox").transform.GetComponent<SkinnedMeshRenderer>();
    catapultBaseballRenderer = GameObject.Find("CatapultBaseball").transform.GetComponent<MeshRenderer>();
    animator = GameObject.Find("Caterpillar").transform.GetComponent<Animator>();
    caterpillarAnimation = GameObject.Find("Caterpillar").transform.GetComponent<CaterpillarAnimation>();

    bulletSpeed = 20;
    bulletDestroyRange = 70;
  }

    void Update()
    {
        catapultRenderer.enabled = true;


        // With the baseball cap on, the baseball mesh shows the ammo; otherwise the acorn box
        // does. In both cases the mesh shows only while acorns remain.
        if (caterpillarAnimation.baseballCapOn)
        {
            if (tutorialManager.acorns > 0)
            {
                catapultBaseballRenderer.enabled = true;
            }
            else
            {
                catapultBaseballRenderer.enabled = false;
            }

        }
        else if (tutorialManager.acorns > 0)
        {
            catapultAcornRenderer.enabled = true;
        }
        else
        {
            catapultAcornRenderer.enabled = false;
        }

        // Firing needs acorns left and no wasp-trigger hit, but collision.unlimited bypasses both
        // of those conditions.
        if ((tutorialManager.acorns > 0 && !collision.hasHitWaspTrigger) || collision.unlimited)
        {
    
            if (tutorialManager.tutorialState == TutorialManager.TutorialState.Playing)
            {

                if (Input.GetButtonDown("Fire1") && !shooting) {
                    if (caterpillarAnimation.baseballCapOn)
                    {
                        // Resources.Load and Instantiate return Object, so the list holds untyped
                        // entries, and the cast below requires each prefab to be a GameObject.
                        bullets.Add(Object.Instantiate(Resources.Load("B Ball Tutorial")));
                        audioSource.PlayOneShot(baseballSound);
                    }
                    else
                    {
                        bullets.Add(Object.Instantiate(Resources.Load("Acorn Bullet Tutorial")));
                        audioSource.PlayOneShot(shootingSound);
                    }


                    GameObject lastBullet = (GameObject)bullets[bullets.Count - 1];
                    lastBullet.transform.position = transform.position;
                    lastBullet.transform.rotation = transform.rotation;

                    // With the helmet on, a second acorn bullet spawns at the same position and
                    // rotation, yet a shot still spends only one acorn.
                    if (caterpillarAnimation.helmetOn) {
                        bullets.Add(Object.Instantiate(Resources.Load("Acorn Bullet Tutorial")));

                        GameObject lastBullet2 = (GameObject)bullets[bullets.Count - 1];
                        lastBullet2.transform.position = transform.position;
                        lastBullet2.transform.rotation = transform.rotation;
                    }

                    // Unlimited mode never spends acorns, and the acorns > 0 check keeps the count
                    // from going negative.
                    if (tutorialManager.acorns > 0 && !collision.unlimited) {
                        tutorialManager.acorns--;
                    }
                }

                if (Input.GetButtonDown("Fire1")) {
                    shooting = true;
                }
                else {
                    shooting = false;
                }
            }
        }

        // Bullets move only in Playing, so during prompts, pauses or the log stage they stay
        // frozen where they are.
        if (tutorialManager.tutorialState == TutorialManager.TutorialState.Playing)
        {
            foreach (GameObject bullet in bullets.ToArray())
            {
                if (bullet.tag == "Baseball")
                {
                    // Baseballs fly at 0.7 × 20 = 14 units per second, and acorns at 20.
                    bullet.transform.Translate(Vector3.forward * bulletSpeed * 0.7f * Time.deltaTime, Space.World);
                }
                else
                {
                    bullet.transform.Translate(Vector3.forward * bulletSpeed * Time.deltaTime, Space.World);
                }
                // A bullet is removed once past z = 70 or once its collision script reports a hit,
                // so every bullet prefab must carry TutorialBulletCollision.
                Vector3 pos = bullet.transform.position;

                // The loop walks a copy of the list, so a spent bullet is removed and the ones
                // after it still move this frame.
                if (pos.z > bulletDestroyRange || bullet.GetComponent<TutorialBulletCollision>().hasCollided)
                {
                    bullets.Remove(bullet);
                    UnityEngine.Object.Destroy(bullet);
                    continue;
                }
            }
        }


    }
}
