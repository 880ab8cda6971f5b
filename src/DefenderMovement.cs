/*
 * Drives the player's defender and scores blocks. Update reads input only while the defender is
 * landed: a moving touch on the left or right half of the screen sets a movement flag, and a space
 * press or mouse click starts a jump and, unless Score reports the game ended, starts the ball's
 * shots and hides the start screen. FixedUpdate turns those flags into forces on the defender's
 * Rigidbody2D. A collision with the ball knocks it away and, once per shot if the ball is not
 * already in, turns the ball's speed into a power value. That value picks the block animation, the
 * commentator clip and the points Score awards, and touching the floor re-enables input.
 */
using UnityEngine;

public class DefenderMovement : MonoBehaviour {

	public bool 			startJump;				// Force jump
	public double			maxJumpHeight;			// Max heighton jump
	public Vector3 			jumpVelocity;			// Vector representing the jumpVelocity.
	public Vector3 			blockVelocity;			// Vector representing block velocity. used for hit force on ball
	public bool 			shotBlocked;			// Representing the status of the shot blocked ending the round.
	public float 			blockPowerMultiplier;	// The blockVelocity multiplied by this to simulate hypermotion.
	public Vector2 			movementSpeed;			// Force applied to motion.
	public double 		 	maxMovementSpeed;		// Max movement speed at given instance.
	public bool  			startMoveLeft;			// Movement controls
	public bool  			startMoveRight;			// Movement controls

	// Sound for defender blocking ball with his hand.
    public AudioClip 	    ballBlockSound;

    // Sound for defender blocking the ball without his hands.
    public AudioClip        standardBlockSound;
    
    // Jump sound for defender
    public AudioClip        jumpSound;

    // Cheer sound sound for defender hitting ball
    public AudioClip        crowdApplause;

    // commentator audio clips
    public AudioClip        commentatorClip1;
    public AudioClip        commentatorClip2;
    public AudioClip        commentatorClip3;
    public AudioClip        commentatorClip4;
    public AudioClip        commentatorClip5;
    public AudioClip        commentatorClip6;
    public AudioClip        commentatorClip7;
    public AudioClip        commentatorClip8;
    public AudioClip        commentatorClip9;
    public AudioClip        commentatorClip10;
    public AudioClip        commentatorClip11;

    // variables
    private AudioSource     ballBounceSource;
	private Vector3 		velocity = Vector3.zero;
	public  bool 			landed   =  true;
    private float           volLowRange      =        0.35f;
    private float           volHighRange     =        0.75f;

    // Game objects
    private GameObject      ballGO;

    // Components
    private BallMovement    ballComp;
    private Animator        animator;
    private Animator        ballAnimator;

	// Use this for initialization
	void Start () {
        // Start needs an object tagged "ball" that has an AudioSource and an Animator in its
        // children and a BallMovement component; every defender sound, jumps included, plays
        // through the ball's AudioSource.
        animator = GetComponentInChildren<Animator>();
        ballGO = GameObject.FindWithTag("ball");
        ballBounceSource = ballGO.GetComponentInChildren<AudioSource> ();
        ballAnimator = ballGO.GetComponentInChildren<Animator>();
    
        ballComp = ballGO.GetComponent<BallMovement>();
	}

	// Update is called once per frame
	void Update () {
		// landed is cleared when a jump starts and set again only by touching the floor, so
		// neither a second jump nor touch movement is possible while airborne.
		if(landed)
		{
			// Touch Event
			if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				var positionScreen = Input.GetTouch(0).position;
				// A touch exactly on the middle column is equal to halfOfScreen and sets neither
				// movement flag.
				double halfOfScreen = Screen.width/2.0;
				if(positionScreen.x < halfOfScreen)
				{
					startMoveLeft = true;
				}else if(positionScreen.x > halfOfScreen){
					startMoveRight = true;
				}
			}
			// Jump on spacebar
			else if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
			{
                landed = false;
				startJump = true;
                animator.SetTrigger("doJump");
                ballBounceSource.PlayOneShot(jumpSound, 0.5f);

                //If game not start start it.
                GameObject pointsObj = GameObject.FindWithTag("blockCount");
                Score score = pointsObj.GetComponent<Score>();
                // After game over the defender still jumps, but the ball's shots are not restarted
                // and the start screen stays as it is.
                if (!score.gameEnded)
                {
                    ballComp.setGameStarted(true);
                    GameObject startScreen = GameObject.FindWithTag("startScreen");
                    SpriteRenderer spriteRend = startScreen.GetComponent<SpriteRenderer>();
                    // The start screen is hidden by making its sprite fully transparent; the
                    // object itself stays active.
                    spriteRend.color = Color.clear;
                }

            }
		}
	}

	void OnTriggerEnter(Collider col){
	}

	void OnCollisionEnter2D (Collision2D other)
	{
		if(other.gameObject.name == "Ball" || other.gameObject.name == "BallSprite")
		{
			shotBlocked = true;
			// The push is applied twice, once in world space and once relative to the ball's
			// current rotation, so the total direction depends on how the ball is spinning.
			other.rigidbody.AddForce((Vector2)blockVelocity*blockPowerMultiplier);
			other.rigidbody.AddRelativeForce((Vector2)blockVelocity*blockPowerMultiplier);
            //Increment ball counter value here
            if (ballComp.newShotNotBlocked && ballComp.newShotNotIn)
            {
                GameObject pointsObj = GameObject.FindWithTag("blockCount");
                Score score = pointsObj.GetComponent<Score>();
                // Forces added just above are accumulated and applied in the next physics step, so
                // this reads the ball's velocity as the collision left it, before the block push.
                Vector2 ballVelocity = other.rigidbody.velocity;
                //weight X= 0.8 Y= 0.2
                double power = Mathf.Abs(ballVelocity.x + 4) * 0.8f + Mathf.Abs(ballVelocity.y - 1) * 0.2f;
                // A power of 5 or more counts as a big block, with the big animation, the ball
                // flash and the hand-block sound; anything lower only plays the normal block
                // animation.
                if (power >= 5)
                {
                    //put robot block hit back
                    animator.SetTrigger("doBlockBig");
                    ballAnimator.SetTrigger("doBallFlash");
                    ballBounceSource.PlayOneShot(ballBlockSound, volHighRange * Random.Range(volLowRange,volHighRange)); 
                }
                else
                {
                    //put robot block hit front
                    animator.SetTrigger("doBlock");
                }
                playCommentatorBlock(power);
                // The power must be stored before updateBlocks, because Score.updateScore reads
                // lastBlockPointVelocity to work out the points.
                score.lastBlockPointVelocity = (float)power;
                score.updateBlocks();
                // Clearing the flag stops further contacts in the same shot from scoring again;
                // BallMovement sets it back to true on the next shot reset.
                ballComp.newShotNotBlocked = false;
            }
		}
        if (other.gameObject.name == "Background_Floor")
        {
            landed = true;
        }
	}

    /// <summary>
    /// Picks a commentator clip by power band: up to 3.5 uses clips 1 to 3, up to 5.7 uses 4 to 6,
    /// up to 6.7 uses 7 to 9, up to 7.5 uses clip 10, and above that clip 11. Example: power 5.8
    /// falls in the 7 to 9 band.
    /// </summary>
    void playCommentatorBlock(double power)
    {
        if (power <= 3.5)
        {
            // The integer Random.Range excludes its upper bound, so rand is 0, 1 or 2, and each
            // clip of the band is equally likely.
            int rand = Random.Range(0, 3);
            if (rand == 0) ballBounceSource.PlayOneShot(commentatorClip1, volHighRange * Random.Range(volLowRange, volHighRange));
            else if (rand == 1) ballBounceSource.PlayOneShot(commentatorClip2, volHighRange * Random.Range(volLowRange, volHighRange));
            else ballBounceSource.PlayOneShot(commentatorClip3, volHighRange * Random.Range(volLowRange, volHighRange));
        }
        else if (power > 3.5 && power <= 5.7)
        {
            int rand = Random.Range(0, 3);
            if (rand == 0) ballBounceSource.PlayOneShot(commentatorClip4, volHighRange * Random.Range(volLowRange, volHighRange));
            else if (rand == 1) ballBounceSource.PlayOneShot(commentatorClip5, volHighRange * Random.Range(volLowRange, volHighRange));
            else ballBounceSource.PlayOneShot(commentatorClip6, volHighRange * Random.Range(volLowRange, volHighRange));
        }
        else if (power > 5.7 && power <= 6.7)
        {
            int rand = Random.Range(0, 3);
            if (rand == 0) ballBounceSource.PlayOneShot(commentatorClip7, volHighRange * Random.Range(volLowRange, volHighRange));
            else if (rand == 1) ballBounceSource.PlayOneShot(commentatorClip8, volHighRange * Random.Range(volLowRange, volHighRange));
            else ballBounceSource.PlayOneShot(commentatorClip9, volHighRange * Random.Range(volLowRange, volHighRange));
        }
        else if (power > 6.7 && power <= 7.5f)
        {
            ballBounceSource.PlayOneShot(commentatorClip10, volHighRange * Random.Range(volLowRange, volHighRange));
        }
        else if (power > 7.5)
        {
            ballBounceSource.PlayOneShot(commentatorClip11, volHighRange * Random.Range(volLowRange, volHighRange));
        }
    }

    /// <summary>
    /// Each input flag is consumed once here, so one input frame gives one AddForce call. If both
    /// movement flags are set, right wins and the left flag stays set until a later step.
    /// </summary>
    void FixedUpdate()
    {
        if (startJump)
        {
            startJump = false;
            GetComponent<Rigidbody2D>().AddForce(jumpVelocity);
        }
        if (startMoveRight)
        {
            startMoveRight = false;
            GetComponent<Rigidbody2D>().AddForce(movementSpeed);
        }
        else if (startMoveLeft)
        {
            startMoveLeft = false;
            GetComponent<Rigidbody2D>().AddForce(-movementSpeed);
        }
    }
}
