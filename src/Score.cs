/*
 * Keeps the block count, the count of shots that went in, and the score, and shows them in UI
 * texts, a power slider and three life animators. Each frame, Update ends the game once three
 * shots are in. Otherwise, after a block, it raises the slider up to the last block's power and
 * then triggers the points animation, and the rest of the time it lets the slider drain.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {

		public Text 			blocks;							// Text number for blocks
	    private int 			blockCount;						// int number
		public Text 			shotsAllowed;					// Text number for allowed shots
	    private int 			shotsAllowedCount;				// int number
		public float			lastBlockPointVelocity;
		public bool				gameEnded;				// Game over bool


		public Text 			scoreText;						// Scoreboard obj
	    private int 			scoreCount;						// int number
		public Text 			pointsText;						// Text number for total points
		public Slider           powerSlider;  // power slider
		public float            maxPower;
		private bool            updateSliderScore;
		public float            slideUpSpeed;
		public float            slideDownSpeed;

        private AudioSource     crowdExitAudioSource;
        public AudioClip        crowdExitAudioClip;
		
		private Animator        animator;
    
		//Scoreboard Animator objects
		private Animator        life1Animator;
		private Animator 		life2Animator;
		private Animator 		life3Animator;
		// Use this for initialization
		void Start () {
			// Find CanvasObj
			GameObject canvasObject	= GameObject.FindWithTag("Canvas");
			animator = canvasObject.GetComponent<Animator>();
		
            //Audio source stuff
            crowdExitAudioSource = canvasObject.GetComponent<AudioSource>();

			//Scoreboard Animator objects
			life1Animator = GameObject.FindWithTag("life_1").GetComponent<Animator>();
			life2Animator = GameObject.FindWithTag("life_2").GetComponent<Animator>();
			life3Animator = GameObject.FindWithTag("life_3").GetComponent<Animator>();


		// Reloading the level recreates this component, which is how the counts go back to zero
		// for a new game.
		shotsAllowedCount	=	0;
			powerSlider.value = 0f;
			powerSlider.maxValue=maxPower;
			powerSlider.minValue=0f;
	}
	
	// Update is called once per frame
	void Update () {
			// gameOver is called every frame once three shots are in; its gameEnded check makes it
			// act only the first time.
			if(shotsAllowedCount >= 3){
					// End game
					gameOver();
			}else if(updateSliderScore){
				// The slider rises by slideUpSpeed each frame until it reaches
				// lastBlockPointVelocity; the Slider keeps its value between minValue and
				// maxPower.
				if(powerSlider.value < lastBlockPointVelocity){
							powerSlider.value += slideUpSpeed;
				}else{
					animator.SetTrigger("doPlayPointsJump");
					updateSliderScore=false;
				}
			}else if (powerSlider.value >= 0f){
			// The Slider does not let its value drop below minValue, so repeated draining holds at
			// 0.
			powerSlider.value -= slideDownSpeed;	
			}

	}

	public void				gameOver()
	{
		if(gameEnded == false){
			gameEnded = true;
			GameObject ballObj = GameObject.FindWithTag("ball");
		        BallMovement ballComp = ballObj.GetComponent<BallMovement>();        
		        ballComp.setGameStarted(false);

		        //start fade in inGame over
		        animator.SetTrigger("FadeInGameOverScreen");

			Debug.Log("Game Over");
            //Crowd exit areana
            crowdExitAudioSource.PlayOneShot(crowdExitAudioClip, 0.5f);
		}

	}
	
	// Restart game
	public void 			restartGameLevel(){
			Application.LoadLevel(Application.loadedLevel);
	}

	public void 			updateBlocks(){
		blockCount++;
		updateScore();
	}

	public void				updateShotsAllowed(){
		shotsAllowedCount++;
		shotsAllowed.text	= "Shots In: " + shotsAllowedCount;
		Handheld.Vibrate();
		// Each shot in plays the animation of one more life icon, and a third shot also ends the
		// game through Update.
		if(shotsAllowedCount == 1){
			Debug.Log("shotsAllowedCount==1");
			life1Animator.SetTrigger("lose_life1");
		}else if(shotsAllowedCount == 2){
			life2Animator.SetTrigger("lose_life2");
		}else if(shotsAllowedCount == 3){
			life3Animator.SetTrigger("lose_life3");
		}
	}
	
	public void				updateScore(){
		// The cast truncates: a block power of 5.8 gives (int)6.8 = 6 points, and a power of 0
		// still earns 1.
		int pointsEarned = (int)(1.0f +1.0f*lastBlockPointVelocity);
		// Setting the slider to zero restarts its fill animation, which Update runs until it
		// reaches the new block power.
		powerSlider.value=0f;
		updateSliderScore=true;
		pointsText.text = "+"+ pointsEarned;
		scoreCount += pointsEarned;
		scoreText.text = "SCORE: " + scoreCount;
	}
}
