/*
 * Runs the play loop. Every Ground-tagged piece found at Start scrolls along its local up axis at
 * speed. A touch in the middle band of the screen moves the player sideways. Taps are raycast and
 * routed by the name of the object hit: power-ups, pause, menu, score, sound and continue buttons.
 * SpeedAdjust takes a distance and, at fixed milestones shifted by adjustPowerup, raises the
 * ground, sideways and traffic speeds together. PauseMe and UnPauseMe toggle canMove, which halts
 * scrolling, sideways moves and power-up firing.
 */
using UnityEngine;

public class Movement : MonoBehaviour {

    bool countDown = true;

	/// <summary>
	/// While false, the ground stops scrolling, the player can't move sideways, and power-up
	/// buttons do nothing.
	/// </summary>
	public bool canMove = true;

    /// <summary>
    /// Both flags are recomputed every frame in Update from the player's x against bounds of about
    /// ±43.
    /// </summary>
    public bool canMoveLeft = true;
    public bool canMoveRight = true;

	/// <summary>
	/// Filled once in Start, so ground pieces created later are not scrolled.
	/// </summary>
	GameObject[] groundPieces;

	GameObject player;

	SpawnManager spawnManager;

    /// <summary>
    /// Layer indices are looked up by name in Start and exposed read-only through layer and dLayer.
    /// </summary>
    int inactiveLayer, defaultLayer;

    private bool fast;
    /// <summary>
    /// The starting ground speed is negative, so the ground moves toward negative local up. Each
    /// SpeedAdjust milestone subtracts 8, making the ground faster: -120 becomes -128 after the
    /// first.
    /// </summary>
    private int permSpeed = -120;
    private int ogHSpeed = 100;
    /// <summary>
    /// Sideways speed in units per second; each milestone adds 8 to it.
    /// </summary>
    private int hSpeed = 60;
    /// <summary>
    /// Set to permSpeed in Start, and readable and writable through playerSpeed.
    /// </summary>
    public int speed;

    int speedAdjustmentValue = 40;
    
    /// <summary>
    /// Touch zones in pixels, set in Start. Touches left of screenRegion steer left. Touches below
    /// yScreenRegion or above yTopRegion don't steer.
    /// </summary>
    float screenRegion;
    float yScreenRegion,yTopRegion;

    public PowerUps powerups;
    float savedTime;
    bool pause;
    bool muted;
    public GameObject soundOn,soundOff;
    /// <summary>
    /// Added to every SpeedAdjust milestone. For example, with 10 the first step fires at distance
    /// 40 instead of 30.
    /// </summary>
    public int adjustPowerup;

    /// <summary>
    /// Cleared on each raycast hit and restored 0.02 s later by SetTouch, so one tap isn't acted on
    /// twice in quick succession.
    /// </summary>
    bool canTouch = true;

    

    /// <summary>
    /// Debounces the pause button: it is cleared on use and restored 0.3 s later by CanPauseAgain.
    /// </summary>
    bool canPause = true;

    string revSound = "Reving";
    
    public int playerSpeed{
        get{return speed;}
        set{speed = value;}
    }
    public int layer
    {
        get {return inactiveLayer;}
    }
    public int dLayer
    {
        get {return defaultLayer;}
    }

  
    // Use this for initialization
    void Start ()
	{	
        speed = permSpeed;

        spawnManager = GameObject.FindGameObjectWithTag("SpawnManager").GetComponent<SpawnManager> ();

        groundPieces = GameObject.FindGameObjectsWithTag("Ground");

        player = GameObject.FindGameObjectWithTag("Player");

        inactiveLayer = LayerMask.NameToLayer("InactiveGround");

        defaultLayer = LayerMask.NameToLayer("Default");

        // Integer division happens before the float conversion, so a width of 1081 gives 540.
        screenRegion = Screen.width / 2;
        yScreenRegion = Screen.height / 7;
        yTopRegion = Screen.height - 100;
    }

    /// <summary>
    /// Truncates dist to an int and acts only when that equals a milestone exactly. Each milestone
    /// takes 8 off speed, adds 8 to hSpeed and to every current car's carSpeed, passes 8 to
    /// spawnManager, and sets the UI speedAmount. For example, dist 30.7 with adjustPowerup 0
    /// truncates to 30 and takes the first branch. If the method is called more than once while the
    /// truncated value stays on a milestone, that step is applied again.
    /// </summary>
    public void SpeedAdjust(float dist){
        int currentDist = (int) dist;
        int adjustment = 8;

        // This first milestone plays the rev sound; the 50 milestone below does not.
        if (currentDist == (30 + adjustPowerup)){
            spawnManager.adjustSpeed = adjustment;
            speed -= adjustment;
            hSpeed += adjustment;
            IterateDriverSpeed(adjustment);
            InGameUIDisplay.Instance.speedAmount = .7f;
            AudioManager.Play(revSound);
        }
        else if (currentDist == (50 + adjustPowerup))
        {
            spawnManager.adjustSpeed = adjustment;
            speed -= adjustment;
            hSpeed += adjustment;
            IterateDriverSpeed(adjustment);
            InGameUIDisplay.Instance.speedAmount = .6f;
        }
        else if (currentDist == (90 + adjustPowerup))
        {
            spawnManager.adjustSpeed = adjustment;
            speed -= adjustment;
            hSpeed += adjustment;
            IterateDriverSpeed(adjustment);
            InGameUIDisplay.Instance.speedAmount = .5f;
            AudioManager.Play(revSound);
            // Milestones 90, 270, 430 and 650 also raise spawn difficulty.
            spawnManager.IncreaseDifficulty();
        }
        else if (currentDist == (110 + adjustPowerup))
        {
            spawnManager.adjustSpeed = adjustment;
            speed -= adjustment;
            hSpeed += adjustment;
            IterateDriverSpeed (adjustment);
            InGameUIDisplay.Instance.speedAmount = .4f;
            AudioManager.Play(revSound);
        }
        else if (currentDist == (200 + adjustPowerup))
        {
            spawnManager.adjustSpeed = adjustment;
            speed -= adjustment;
            hSpeed += adjustment;
            IterateDriverSpeed (adjustment);
            InGameUIDisplay.Instance.speedAmount = .3f;
            AudioManager.Play(revSound);
        }
        else if (currentDist == (270 + adjustPowerup))
        {
            spawnManager.adjustSpeed = adjustment;
            speed -= adjustment;
            hSpeed += adjustment;
            IterateDriverSpeed (adjustment);
            InGameUIDisplay.Instance.speedAmount = .2f;
            AudioManager.Play(revSound);
            spawnManager.IncreaseDifficulty();
        }
        else if (currentDist == (350 + adjustPowerup))
        {
            spawnManager.adjustSpeed = adjustment;
            speed -= adjustment;
            hSpeed += adjustment;
            IterateDriverSpeed (adjustment);
            InGameUIDisplay.Instance.speedAmount = .1f;
            AudioManager.Play(revSound);
        }
        else if (currentDist == (430 + adjustPowerup))
        {
            spawnManager.adjustSpeed = adjustment;
            speed -= adjustment;
            hSpeed += adjustment;
            IterateDriverSpeed (adjustment);
            // From 430 onward, speedAmount stays at .05 while speeds keep rising.
            InGameUIDisplay.Instance.speedAmount = .05f;
            AudioManager.Play(revSound);
            spawnManager.IncreaseDifficulty();
        }
        else if (currentDist == (500 + adjustPowerup))
        {
            spawnManager.adjustSpeed = adjustment;
            speed -= adjustment;
            hSpeed += adjustment;
            IterateDriverSpeed (adjustment);
            InGameUIDisplay.Instance.speedAmount = .05f;
            AudioManager.Play(revSound);
        }
        else if (currentDist == (580 + adjustPowerup))
        {
            spawnManager.adjustSpeed = adjustment;
            speed -= adjustment;
            hSpeed += adjustment;
            IterateDriverSpeed (adjustment);
            InGameUIDisplay.Instance.speedAmount = .05f;
            AudioManager.Play(revSound);
        }
        else if (currentDist == (650 + adjustPowerup))
        {
            spawnManager.adjustSpeed = adjustment;
            speed -= adjustment;
            hSpeed += adjustment;
            IterateDriverSpeed (adjustment);
            InGameUIDisplay.Instance.speedAmount = .05f;
            AudioManager.Play(revSound);
            spawnManager.IncreaseDifficulty();
        }
    }

    void Update()
    {
        // The bounds are checked against the position before this frame's move, so the player can
        // end up past ±43 by up to one frame's step.
        if(player.transform.position.x > 43)
        {
            canMoveRight = false;
        }
        else
        {
            canMoveRight = true;
        }
        if (player.transform.position.x < -43.1)
        {
            canMoveLeft = false;
        }
        else
        {
            canMoveLeft = true;
        }
        
        foreach (GameObject obj in groundPieces) 
        {
           
            if(canMove)
            {
                // With speed -120 at 60 fps, each piece moves -2 units along its local up this
                // frame.
                float distance = speed * Time.deltaTime;

                obj.transform.Translate (Vector3.up * distance);
            }
        }

        
        // Only the first touch steers, and it moves the player on every frame it stays inside the
        // band.
        if (Input.touchCount > 0)
        {
        	if(Input.touches[0].position.y > yScreenRegion)
        	{
        		if(Input.touches[0].position.y < yTopRegion)
        		{
		        	if(Input.touches[0].position.x < screenRegion)
			        {
			            MovePlayerHorizontal("Left");
			        }
			        else
			        {
			            MovePlayerHorizontal("Right");
			        }
		        }
	        }
    	}

        // Button taps are handled only outside the editor, and only on the frame a touch begins.
        if(!Application.isEditor)
        {
        	if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
        	{
        		MakeClicky();
        	}
        }
    
   
    }

    public void PauseMe()
    {
        canMove = false;
    }


    public void UnPauseMe()
    {
        canMove = true;
    }

    void InvokePowerUpCountDown()
    {
        countDown = true;
    }

    /// <summary>
    /// Swaps which sound icon is visible and flips muted.
    /// </summary>
    void SoundOnOff()
    {
        if(muted)
        {
            soundOn.SetActive(false);
            soundOff.SetActive(true);
            muted = false;
        }
        else
        {
            soundOff.SetActive(false);
            soundOn.SetActive(true);
            muted = true;
        }
    }

    void SetTouch()
    {
        canTouch = true;
    }

    void MakeClicky()
    {
        // The ray starts from Input.mousePosition, which Unity also reports for the first touch
        // when it simulates the mouse from touches.
        Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast (ray, out hit))
        {
            if (hit.collider != null && canTouch)
            {
                string name = hit.collider.gameObject.name;

                canTouch = false;
                Invoke ("SetTouch", .02f);

                // Dispatch is by the hit object's exact name, so renaming a scene object removes
                // its action here.
                switch (name){
                    case ("PowerUp1"):
                        Debug.Log("powerup1");
                        if(canMove)
                        {
                            powerups.FireSmoke ();
                        }
                        break;
                    case ("PowerUp2"):
                        if(canMove)
                        {
                            powerups.FireOil ();
                        }
                        break;
                    case ("PowerUp3"):
                        if(canMove)
                        {
                            powerups.FireCaltrop ();
                        }
                        break;
                    case ("PowerUp4"):
                        if(canMove)
                        {
                            powerups.FireMissile ();
                        }
                        break;
                    case ("Pause"):
                        if(canPause)
                        {
                            canPause = false;
                            Invoke("CanPauseAgain", .3f);
                            // InGameUIDisplay's paused flag is flipped here alongside the Pause
                            // calls; the two must stay in step.
                            if (InGameUIDisplay.Instance.paused)
                            {
                                InGameUIDisplay.Instance.paused = false;
                                Pause.Instance.UnPauseGame();
                            } 
                            else
                            {
                                InGameUIDisplay.Instance.paused = true;
                                Pause.Instance.PauseGame(true);
                            }
                        }
                        break;
                    // Restart and Menu both load the Menu scene.
                    case ("Restart"):
                        Application.LoadLevel ("Menu");
                        break;
                    case ("Quit"):
                        Application.Quit ();
                        break;
                    case ("Menu"):
                        Application.LoadLevel ("Menu");
                        break;
                    case ("Leadboards"):
                        Social.ShowLeaderboardUI ();
                        break;
                    case ("SubmitScore"):
                        // SubmitScore, Continue and NoContinue use the PlayerLife component on
                        // this same GameObject.
                        GetComponent<PlayerLife> ().SubmitScore (InGameUIDisplay.Instance.distance);
                        break;
                    // Both sound buttons share one action: toggle the mute, then let Pause refresh
                    // the button.
                    case ("SoundOn"):
                    case("SoundOff"):
                        AudioManager.Mute ();
                        Pause.Instance.SetSoundButton ();
                        break;
                    case ("Continue"):
                        GetComponent<PlayerLife> ().Continue ();
                        Achievements.Instance.ContinuePurchased();
                        break;
                    case ("NoContinue"):
                        GetComponent<PlayerLife> ().GameOver ();
                        break;

                }
            }

        }
    }

    void CanPauseAgain()
    {
        canPause = true;
    }
    
    void MovePlayerHorizontal(string direction)
    {
        // With hSpeed 60 at 60 fps, the player moves 1 unit per frame.
        float distance = hSpeed * Time.deltaTime;
        if(canMove)
        {
            if(direction == "Right")
            {
                if(canMoveRight)
                {
                    player.transform.Translate (Vector3.right * distance);           
                }
            }
            else
            {
                if(canMoveLeft)
                {
                    player.transform.Translate (Vector3.left * distance);
                }
            }
        }
    }
    

    /// <summary>
    /// Finds every NormalDriver and TextingDriver in the scene at call time and adds amount to each
    /// one's carSpeed. Objects named exactly "Car" are skipped. Every other matched object needs a
    /// CarBehavior component.
    /// </summary>
    void IterateDriverSpeed(int amount){
        GameObject[] normal = GameObject.FindGameObjectsWithTag("NormalDriver");
        GameObject[] text = GameObject.FindGameObjectsWithTag("TextingDriver");

        foreach(GameObject obj in normal){
            if (obj.name != "Car"){
            CarBehavior car = obj.GetComponent<CarBehavior>();
            car.carSpeed += amount;
            }
        }
        foreach(GameObject obj in text){
            if(obj.name != "Car"){
                CarBehavior car = obj.GetComponent<CarBehavior>();
                car.carSpeed += amount;
            }
        }
    }
}
