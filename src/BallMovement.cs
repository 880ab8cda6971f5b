using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// BallMovement script.
/// This class is responsible for the motion of the ball.
/// </summary>
public class BallMovement : MonoBehaviour {
	public float 			shootingAngle;   			// Angle of the shotVelocity 2d vector.
	public bool 			resetShot;					// Status of the ball shot reset.
	public bool 			shootBall;					// Initiate shot.
	public Vector3 			shotVelocity;				// Vector representing the shotVelocity.
	public Vector2 			shotVelocity2;				// Vector representing the shotVelocity (difficulty randomized in randomShotPool).
	private float 			counter;					// Timer that counts the total amount of time since the shot started.
	private int 			numberOfShots;				// Counter representing the number of shots since game loaded. 

	private Vector3 		velocity = Vector3.zero;
	public bool 			newShotNotIn = false;
	public bool				newShotNotBlocked = false;

	private bool             gameStarted       =      false;

	// Sound for ball hitting metals of hoop.
    public AudioClip         ballBounceSound;

    // Sound for ball hitting back of backboard.
    public AudioClip         backBoardHitSound;

    // Sound for ball hitting the floor.
    public AudioClip         ballFloorBounceSound;


	//Components in script.
	private AudioSource 			ballBounceSource;
	private float                   volLowRange =           0.5f;
	private float                   volHighRange =          1.0f;



	// Use this for initialization
	void Start () {

		counter = 0;
		// Audio Sources
		ballBounceSource = GetComponentInChildren<AudioSource> ();

	}

	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate()
	{
		if (gameStarted) {
			if(resetShot){	
				resetStartShot();

			}else{
				// The shot lifetime is redrawn every physics step, so a shot resets on the first
				// step where the accumulated time reaches a fresh draw between 3 and 4 seconds.
				float	shotLifetime	=	Random.Range(3.0f, 4.0f);
				if(shootBall)
				{
					// The force is applied once per shot in a single physics step; shootBall is
					// cleared right away so it is not applied again on later steps.
					GetComponent<Rigidbody2D>().AddForce(shotVelocity2);
					numberOfShots++;
					shootBall=false;
				}
				// Increment the counter by the delta time between frames.
				counter += Time.deltaTime;

				if(counter >= shotLifetime){
					resetShot = true;
					counter = 0;
				}
			}
		}
	}

	public void setGameStarted(bool gameStatus)
	{
		gameStarted = gameStatus;
	}

	public bool getGameStarted()
	{
		return gameStarted;
	}

	/// <summary>
	/// Velocity and spin are cleared before the ball is repositioned so the new shot does not
	/// inherit motion from the previous one.
	/// </summary>
	void resetStartShot(){
		//Set status of the ball back to the start.
		Vector3 posVector	=	transform.position;
		velocity = Vector3.zero;
		shotVelocity2 = Vector2.zero;
		GetComponent<Rigidbody2D>().velocity = shotVelocity2;
		GetComponent<Rigidbody2D>().angularVelocity = 0.0f;
		int		minSpot	=	0;
		int		maxSpot  =	0;
		// numberOfShots only counts up from zero, so the final else (a single value of 1) is
		// reached only if the counter overflows to a negative number.
		if(numberOfShots >= 0 && numberOfShots < 10)
		{
			minSpot	=	1;
			maxSpot  =	3;
		}else if(numberOfShots >= 10 && numberOfShots < 20)
		{
			minSpot	=	3;
			maxSpot  =	6;
		}else if(numberOfShots >= 20)
		{
			minSpot	=	1;
			maxSpot  =	7;
		}else{
			minSpot	=	1;
			maxSpot  =	1;
		}

		// Unity's integer Random.Range excludes the upper bound, so the first ten shots draw 1 or
		// 2, the next ten draw 3 to 5, and from shot twenty on any of 1 to 6; case 7 of
		// randomShotPool is never drawn.
		int		rand	= Random.Range(minSpot, maxSpot);
		randomShotPool(rand, posVector);
		resetShot = false;
		shootBall = true;
		// Both flags are set for each new shot so that one block and one basket can be counted for
		// it.
		newShotNotBlocked = true;
		newShotNotIn=true;
	}

	void	randomShotPool(int random, Vector3 pos)
	{
		switch(random)
		{
		case 1:
			pos.x		=	2.5f;	
			pos.y		=	-0.38f;
			transform.position = pos;
			// Each component is scaled by its own factor between 0.98 and 1.02, so -220 becomes a
			// value between -224.4 and -215.6.
			shotVelocity2.x = -220.0f * plusMinusPercent();
			shotVelocity2.y = 380.0f * plusMinusPercent();
			break;
		case 2:
			pos.x		=	2.5f;	
			pos.y		=	-0.38f;
			transform.position = pos;
			shotVelocity2.x = -310.0f * plusMinusPercent();
			shotVelocity2.y = 330.0f * plusMinusPercent();
			break;
		case 3:
			pos.x		=	2.5f;	
			pos.y		=	-0.38f;
			transform.position = pos;
			shotVelocity2.x = -310.0f * plusMinusPercent();
			shotVelocity2.y = 330.0f * plusMinusPercent();
			break;
		case 4:
			pos.x= 1.05f;
			pos.y= -0.38f;
			transform.position = pos;
			shotVelocity2.x = -175.0f * plusMinusPercent();
			shotVelocity2.y = 410.0f * plusMinusPercent();
			break;
		case 5:
			pos.x= 0.75f;
			pos.y= -0.38f;
			transform.position = pos;
			shotVelocity2.x = -160.0f * plusMinusPercent();
			shotVelocity2.y = 410.0f * plusMinusPercent();
			break;
		case 6:
			pos.x= 0.75f;
			pos.y= -0.38f;
			transform.position = pos;
			shotVelocity2.x = -160.0f * plusMinusPercent();
			shotVelocity2.y = 400.0f * plusMinusPercent();
			break;
		case 7:
			pos.x= 2.0f;
			pos.y= -0.38f;
			transform.position = pos;
			shotVelocity2.x = -190.0f * plusMinusPercent();
			shotVelocity2.y = 410.0f * plusMinusPercent();
			break;
		default:	
			break;
		}
	}

	/// <summary>
	/// Returns a scale factor of plus or minus 2% that varies each shot slightly.
	/// </summary>
	float	plusMinusPercent(){
		return Random.Range(0.98f, 1.02f);
	}
	
	/// <summary>
	/// Any contact other than the ring or the floor also plays the hoop-metal sound.
	/// </summary>
	void OnCollisionEnter2D (Collision2D other)
	{
		Debug.Log("Name is: " + other.gameObject.name);
		if (other.gameObject.name == "Ring") {
			ballBounceSource.PlayOneShot (ballBounceSound, volHighRange	*	Random.Range(0.7f, 1.0f));
		}else if (other.gameObject.name == "Background_Floor") {
			ballBounceSource.PlayOneShot (ballFloorBounceSound, volHighRange	*	Random.Range(0.8f, 1.0f));
		}else{
			ballBounceSource.PlayOneShot (ballBounceSound, volHighRange	*	Random.Range(0.7f, 1.0f));
		}
	}
}
