/*
 * Starts a wasp on a randomly chosen animation at a random speed between 0.8 and 1.2, then after 8
 * seconds sets IsStinging, except in the scene named Tutorial or while onNest is true.
 */
using UnityEngine;

public class WaspAnimation : MonoBehaviour {

  private Animator animator;
  private string[] animations = new string[] {"FlyAway", "FlyAndLand", "WalkReadyForSting"};
  private float timer;
  private float stingTime;

  public bool onNest;

  void Start () {
    animator = GetComponent<Animator>();
    animator.CrossFade(animations[Random.Range(0, animations.Length - 1)], 0.5f);
	animator.speed = Random.Range(0.8f, 1.2f);
    stingTime = 8;
  }

  void Update () {
    timer += Time.deltaTime;

    if (!(Application.loadedLevelName.Equals("Tutorial")) && timer >= stingTime && !onNest) {

      animator.SetBool("IsStinging", true);

    }
  }
}
