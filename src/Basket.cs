/*
 * Reacts when the ball (matched by the object name "Ball" or "BallSprite") hits the basket: it
 * plays the net animation and a swish sound, and on the first such contact in a shot it clears the
 * ball's newShotNotIn flag and tells Score to count one shot in.
 */
using UnityEngine;

public class Basket : MonoBehaviour {

    private Animator animator;

    // Swish sound.
    public AudioClip swishSound;

    // Declare audio sources.
    private AudioSource basketAudioSource;

    private float volLowRange = 0.5f;
    private float volHighRange = 1.0f;

    // Use this for initialization
	void Start () {
        animator = GetComponentInChildren<Animator>();
        basketAudioSource = GetComponentInChildren<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.name == "Ball" || other.gameObject.name == "BallSprite")
        {

            GameObject ballObj = GameObject.FindWithTag("ball");
            BallMovement ballComp = ballObj.GetComponent<BallMovement>();

            animator.SetTrigger("moveNet");
            basketAudioSource.PlayOneShot(swishSound, volHighRange * Random.Range(0.95f, 1.0f));


            // BallMovement sets newShotNotIn back to true on every shot reset, so a ball touching
            // the net several times in one shot is counted only once.
            if (ballComp.newShotNotIn)
            {
                ballComp.newShotNotIn = false;
                GameObject pointsObj = GameObject.FindWithTag("blockCount");
                Score score = pointsObj.GetComponent<Score>();
                score.updateShotsAllowed();
            }
        }
    }
}
