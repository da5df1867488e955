/*
 * Drives the player ball in a level and runs its HUD. Update turns joystick input into a move
 * vector, applies jump and gravity, adds offsets from the accel and bomb effects, and moves the
 * CharacterController. OnControllerColliderHit reads the tag of a tile the ball lands on and
 * starts a timed coroutine; each coroutine changes speed, scale, lighting, control or time, then
 * undoes the change when time runs out or the player dies. The playerStates table and
 * stateInfoList record which effects are active for duplicate checks and HUD bars. PlayerIsDeath
 * handles lives and respawning. OnGUI draws the HUD and the failed or cleared menus, and level
 * progress is stored through SafePlayerPrefsX.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

[System.Serializable]
public class Player : MonoBehaviour
{
	
	//Variables
	
	public float speed = 6.0F;
	/// <summary>
	/// The ball never rests: each grounded frame resets vertical velocity to jumpSpeed, and gravity
	/// takes that much off it per second.
	/// </summary>
	public float jumpSpeed = 8.0F;
	public float gravity = 10.0F;

	/// <summary>
	/// Set in the constructor as half of the starting values (6, 10, 8 give 3, 5, 4). Faster,
	/// Slower and Rocket add and later subtract steps based on these, so the base values come back.
	/// </summary>
	private float defSpeed;
	private float defGravity;
	private float defJumpSpeed;
	/// <summary>
	/// Taken in Start. Bigger and Smaller add and subtract multiples of it instead of setting a
	/// scale, so overlapping size effects cancel out correctly.
	/// </summary>
	private Vector3 defScale;
	/// <summary>
	/// Set from outside through SetSpaceDeath and SetShootDeath. PlayerIsDeath reads them to pick
	/// the death animation and wait length, then clears them.
	/// </summary>
	private bool spaceDeath;
	private bool shootDeath;
	
	public Transform endEff;
	public GameObject shield2;
	
	/// <summary>
	/// Per-axis speeds that Accel writes into accelValues and AccelEffect adds to x and z each
	/// frame. Double tiles use 24 and random tiles up to ±18.
	/// </summary>
	public int normalAccel = 12;
	public int doubleAccel = 24;
	public int randomAccel = 18;
	
	/// <summary>
	/// Bigger adds defScale * 0.5. Smaller subtracts defScale * 0.15 * 2.5 = 0.375 of the default
	/// scale.
	/// </summary>
	public float biggerRatio = 0.5f;
	public float smallerRatio = 0.15f;
	/// <summary>
	/// Flat amounts added to or taken from jumpSpeed: 8 becomes 11 with High Jump and 5 with Low
	/// Jump.
	/// </summary>
	public float highJumpRatio = 3f;
	public float lowJumpRatio = 3f;
		
	/// <summary>
	/// Static, so the value survives scene loads and Start resets it. While true, every timed
	/// effect loop exits early and restores what it changed, and MyUpdate will not start another
	/// fall death.
	/// </summary>
	[System.NonSerialized]
	public static bool  playerIsDeath = false;
	
	public Light directionalLight;
	public Light playerLight;
		
	//Each state time variables
	public float biggerTime = 5f;
	public float smallerTime = 5f;
	/// <summary>
	/// Accel durations are fractions of a second, so tile pushes are short bursts. The other times
	/// are the full length of each effect in seconds.
	/// </summary>
	public float normalAccelTime = 0.40f;
	public float randomAccelTime = 0.5f;
	public float doubleAccelTime = 0.60f;
	public float highJumpTime = 5f;
	public float lowJumpTime = 5f;
	public float darkerTime = 5f;
	public float fasterTime = 3f;
	public float slowerTime = 3f;
	public float freezeTime = 3f;
	public float rocketTime = 5f;
	public float bombTime = 3f;
	public float shieldTime = 10f;
	
	public Transform rocketFloor;
	public Transform bombEffect;
	
	/// <summary>
	/// Lives. Health tiles cap the value at 5, and the HUD shows "max" at that value. PlayerIsDeath
	/// fails the level when it drops below 1.
	/// </summary>
	public int playerHealth = 5;

	public Material destroyMaterial;
	public Material normalMaterial;
	
	/// <summary>
	/// A two-slot material set put on each tile once it is used up. Start fills it as normal then
	/// destroy.
	/// </summary>
	Material[] materials;

	public Material teleportMat;
	public Material teleportOffMat;
	
	public Transform freezeEffect;	
	public Transform biggerSmallerEffect;
	public Transform deathEffect;
	public Transform healthEffect;
	public Transform teleportPreEffect;
	public Transform teleportPostEffect;
	public Transform glassDestroyEffect;

	public GameObject hudPlus;
	public GameObject hudMinus;
	
	public Texture bombTexture;
	public Texture healthGuiTexture;
	public Texture timeGuiTexture;
	public Texture shieldTexture;

	public float barDisplay;
	
	public Vector2 pos = new Vector2(20, 40);
	public Vector2 size = new Vector2(60, 20);
	
	public Texture2D progressBarEmpty;
    public Texture2D progressBarFull;

    /// <summary>
    /// accelValues holds x and z offsets and bombValues holds x, y and z. Coroutines overwrite them
    /// while an effect runs and zero them at the end. Update adds them only while the player is
    /// controllable.
    /// </summary>
    int[] accelValues = new int[2];
    float[] bombValues = new float[3];
    float[] waterValues = new float[3];

    TrailRenderer trail;
    /// <summary>
    /// Countdown in seconds. Update lowers it by deltaTime and fails the level at 0.1 or below.
    /// Time tiles add or remove 10.
    /// </summary>
    public float gameTime;

    Vector3 startPosition;
    /// <summary>
    /// Gates the whole move step in Update. Freeze, death, the finish trigger and GameStop clear
    /// it, so the ball hangs in place.
    /// </summary>
    bool playerIsControllable = true;

    /// <summary>
    /// Maps effect names to boxed bools, filled in Awake. A key must exist before it is read,
    /// because casting a missing key's null to bool throws.
    /// </summary>
    Hashtable playerStates;

    Vector3 moveDirection = Vector3.zero;
    Vector3 preMoveDirection = Vector3.zero;
    /// <summary>
    /// Vertical speed carried between frames. It is the only part of the motion not rebuilt from
    /// input each frame.
    /// </summary>
    float vertVel;
    CharacterController controller;
    Vector3 lastPosition;

    /// <summary>
    /// The tile used as the respawn point. It stays null until a qualifying landing, and
    /// PlayerIsDeath then falls back to startPosition.
    /// </summary>
    Transform lastPosTrans;
    
    /// <summary>
    /// HUD entries for timed effects. OnGUI counts each one down and removes it at zero,
    /// independent of the coroutine that runs the effect.
    /// </summary>
    List<StateInfo> stateInfoList = new List<StateInfo>();

    bool deviceIsAndroid;
    bool deviceIsIos;
    
    public Texture biggerTexture;
	public Texture smallerTexture;
	public Texture fasterTexture;
	public Texture slowerTexture;
	public Texture freezeTexture;
	public Texture darkerTexture;
	public Texture rocketTexture;
	public Texture highJumpTexture;
	public Texture lowJumpTexture;

	/// <summary>
	/// True means the last hit should not update the respawn bookkeeping. Update clears it after
	/// each grounded frame.
	/// </summary>
	bool notPickPosition;
	bool triggered;
	/// <summary>
	/// Expected in the form "Level N". The finish code and the next-level button split it at the
	/// space and parse the second part as the level number.
	/// </summary>
	string currentLevel;

    /// <summary>
    /// Static end-of-level flags. When either is set, OnGUI shows the matching menu and calls
    /// GameStop every GUI pass.
    /// </summary>
    [System.NonSerialized]
    public static bool playerFailed;
    [System.NonSerialized]
    public static bool playerCleared;

    //GUI Variables
	public Texture2D resumeTxtr;
    public Texture2D replayTxtr;
    public Texture2D levelSelectTxtr;
    public Texture2D mainMenuTxtr;
    public Texture2D nextLevelTxtr;

    /// <summary>
    /// Layout of the effect icons and their countdown bars. Computed in the constructor, and the x
    /// position is moved in Start and ChangeJoystickPos.
    /// </summary>
    int stateShowBarWidth;
    int stateShowBarHeight;
    int stateShowBarX;
    int stateShowBarY;
    int stateShowImageWidth;
    int stateShowImageHeight;

    /// <summary>
    /// Stops the countdown without touching timeScale. Set at the finish and in GameStop.
    /// </summary>
    bool gameTimeStop;
  
    /// <summary>
    /// Shared scratch reference. Every use assigns a new StateInfo before adding it, so entries
    /// already in the list are not affected.
    /// </summary>
    StateInfo stInf;
        
    //Sounds
    Transform myTransform;
    public AudioSource backSound;
    public AudioSource jumpSound;
    public AudioSource jump2Sound;
    public AudioSource timeSound;
    float preGravity;
	[System.NonSerialized]
    public static bool soundSituation;
    bool musicSituation;
    
    //Progress bar variables
    int screenInfoImageWidth;
    /// <summary>
    /// Size and margins of the health and time icons, all derived from screen width.
    /// </summary>
    int screenInfoImageHeight;
    int screenInfoImageX;
    int screenInfoImageY;
    
    public Texture2D progBarIcon;
	public Texture2D progBarIconBack;
	/// <summary>
	/// Position of the object tagged Finish. Only its x is used, as the far end of the progress
	/// bar.
	/// </summary>
	Vector3 endPosition;
	int progBarWidth;
    int progBarHeight;
    int progBarX;
    int progBarY;
	GUIStyle gameScreenGUI;
	/// <summary>
	/// Distance in pixels that the progress icon has risen from the bottom of the bar, recomputed
	/// each Update.
	/// </summary>
	float barProgress;

    //GUI VARIABLES
    public GUISkin inGameGUI;
    //Pause Variables
    int pausedBoxWidth;
    int pausedBoxHeight;
    int pausedBoxX;
    int pausedBoxY;
    int pausedLabelWidth;
    int pausedLabelHeight;
    int pausedLabelX;
    int pausedLabelY;
    int pausedButtonWidth;
    int pausedButtonHeight;
    int pausedButtonX;
    int pausedButtonY;
    int nextButtonWidth;
    int nextButtonHeight;
    int nextButtonX;
    int nextButtonY;
    
    //Paused info
    Color ambientLight;
	
	/// <summary>
	/// A point at the ball's underside. A hit counts as landing only when this point is above the
	/// hit object's origin.
	/// </summary>
	Transform chrBelowPos;
    /// <summary>
    /// Taken from the object tagged "Directional Light". When this component is enabled, its
    /// mainFloorList is kept current by Glass and searched when respawning.
    /// </summary>
    GameManager gmManager;
    
    //Joystick Position
    bool joystickPos;
    
    public MyJoystick moveJoystick;

    /// <summary>
    /// Static shield flag. While true, Freeze, Bomb and Death tiles have no effect on the player
    /// and flash shield2 instead.
    /// </summary>
    [System.NonSerialized]
    public static bool shieldToggle;
    public Transform shieldObject;
    
	//GUI Textures
    public Texture2D levelFailedTxtr;
    public Texture2D levelClearedTxtr;
    
    //Rectangle variables
    Rect progressRect;
    int progressRectLabel;
    Rect healthRect;
    Rect healthRectLabel;
    Rect timeRect;
    Rect timeRectLabel;
    Rect alreadyHaveRect;
    Rect healthMaxRect;
	/// <summary>
	/// Shows the "Already Active" label for one second. Set by DisplayAlreadyHave.
	/// </summary>
	bool alreadyHaveBool;

	/// <summary>
	/// Sets the tuning values again and lays out every HUD rectangle from the screen size at
	/// construction time. For example, at 1280x720 the effect bar is 42 wide and 360 tall at x
	/// 1152, y 102, with icons 106 wide.
	/// </summary>
	public Player()
	{
		defSpeed = speed/2;
		defGravity = gravity/2;
		defJumpSpeed = jumpSpeed/2;
		
		normalAccel = 12;
		doubleAccel = 24;
		randomAccel = 18;
		
		biggerRatio = 0.5f;
		smallerRatio = 0.15f;
		highJumpRatio = 3f;
		lowJumpRatio = 3f;
		
		biggerTime = 5f;
		smallerTime = 5f;
		normalAccelTime = 0.40f;
		randomAccelTime = 0.5f;
		doubleAccelTime = 0.60f;
		highJumpTime = 5f;
		lowJumpTime = 5f;
		darkerTime = 5f;
		fasterTime = 3f;
		slowerTime = 3f;
		freezeTime = 3f;
		rocketTime = 5f;
		bombTime = 3f;
		shieldTime = 10f;
		
		playerHealth = 5;
		
		// This only sizes the array. Start writes both slots from the inspector materials.
		materials = new Material[] {destroyMaterial, normalMaterial};
	
		pos = new Vector2(20, 40);
		size = new Vector2(60, 20);
		
		stateShowBarWidth = Screen.width/30;
		stateShowBarHeight = Screen.height/2;
		stateShowBarX = (int) (Screen.width * 0.9f);
    	stateShowBarY = Screen.height/7;
    	stateShowImageWidth = Screen.width/12;
    	stateShowImageHeight = Screen.width/12;

    	screenInfoImageWidth = Screen.width/18;
	    screenInfoImageHeight = Screen.width/18;
    	screenInfoImageX = Screen.width/20;
    	screenInfoImageY = Screen.width/30;
	
		// Integer division happens before rounding: at 1280 wide, 1280/25 is 51. The height is
		// 720/1.5 = 480, and progBarY = 2 * 71 = 142.
		progBarWidth = (int) Mathf.Round(Screen.width/25);
        progBarHeight = (int) Mathf.Round(Screen.height/1.5f);
        progBarX = 10;
    	progBarY = screenInfoImageWidth * 2;

    	gameScreenGUI = new GUIStyle();
	    //Paused GUI variables
        pausedBoxWidth = (int) (Screen.width/1.5f);
        pausedBoxHeight = (int) (Screen.height/1.2f);
        pausedBoxX = Screen.width/2 - pausedBoxWidth/2;
        pausedBoxY = Screen.height/2 - pausedBoxHeight/2;
        pausedLabelWidth = pausedBoxWidth/2;
        pausedLabelHeight = pausedBoxHeight/8;
        pausedLabelX = pausedBoxX + pausedBoxWidth/2 - pausedLabelWidth/2;
        pausedLabelY = pausedBoxY * 2;
        pausedButtonWidth = pausedBoxWidth/2;
        pausedButtonHeight = pausedBoxHeight/7;
        pausedButtonX = pausedBoxX + pausedBoxWidth/2 - pausedButtonWidth/2;
        pausedButtonY = (int) (pausedBoxY + pausedLabelHeight * 2.5f);
        nextButtonWidth = Screen.width/3;
        nextButtonHeight = Screen.height/7;
        nextButtonX = Screen.width - nextButtonWidth;
        nextButtonY = Screen.height - nextButtonHeight;
        
        //Rects
		progressRect = new Rect(progBarX, progBarY, progBarWidth, progBarHeight);
  		progressRectLabel = 1 ;
        healthRect = new Rect(screenInfoImageX, screenInfoImageY, screenInfoImageWidth, screenInfoImageHeight);
	 	// The value labels sit 1.1 icon widths right of each icon and 1.4 times the top margin
	 	// down, in square cells one icon high.
	 	healthRectLabel = new Rect(screenInfoImageX + screenInfoImageWidth * 1.1f, screenInfoImageY * 1.4f, screenInfoImageHeight, screenInfoImageHeight);
	 	timeRect = new Rect(screenInfoImageX + screenInfoImageWidth * 3.3f, screenInfoImageY, screenInfoImageWidth, screenInfoImageHeight);
	 	timeRectLabel = new Rect(screenInfoImageX + screenInfoImageWidth * 4.4f, screenInfoImageY * 1.4f, screenInfoImageHeight, screenInfoImageHeight);
	 	alreadyHaveRect = new Rect(Screen.width - 100, 50, 100, 50);
	    healthMaxRect = new Rect(screenInfoImageX, screenInfoImageY, screenInfoImageWidth, screenInfoImageHeight);
	}

    /// <summary>
    /// Runs before any collision can happen, so every key that the hit handler and coroutines read
    /// is added to playerStates here.
    /// </summary>
    public virtual void Awake ()
    {
		// -1 requests the platform's default frame rate.
		Application.targetFrameRate = -1;

		//Music ON
    	if(SafePlayerPrefsX.GetInt("Music", 1) == 0)
    	{
    		musicSituation = false;
    	}
    	else
    	{
			musicSituation = true;
    	}
    	
		if(musicSituation)
			backSound.PlayDelayed(3);

        playerStates = new Hashtable();
        playerStates.Add ("Back Accel", false);
        playerStates.Add ("Forward Accel", false);
        playerStates.Add ("Right Accel", false);
        playerStates.Add ("Left Accel", false);
        playerStates.Add ("D Back Accel", false);
        playerStates.Add ("D Forward Accel", false);
        playerStates.Add ("D Right Accel", false);
        playerStates.Add ("D Left Accel", false);
        playerStates.Add ("Random Accel", false);
		playerStates.Add ("Random", false);
        playerStates.Add ("Smaller", false);
        playerStates.Add ("Bigger", false);
        playerStates.Add ("Darker", false);
        playerStates.Add ("Slower", false);
        playerStates.Add ("Faster", false);
        playerStates.Add ("Freeze", false);
        playerStates.Add ("Bomb", false);
        playerStates.Add ("Water Particle", false);
        playerStates.Add ("Fire Particle", false);
        playerStates.Add ("Rocket", false);
        playerStates.Add ("Health", false);
        playerStates.Add ("Death", false);
        playerStates.Add ("Time Up", false);
        playerStates.Add ("Time Down", false);
        playerStates.Add ("Glass", false);
        playerStates.Add ("Teleport", false);
        playerStates.Add ("High Jump", false);
        playerStates.Add ("Low Jump", false);

         // Records the scene name as the current level. Start writes it again.
         SafePlayerPrefsX.SetString("CurrentLevel", Application.loadedLevelName);
    }

    public virtual void OnApplicationQuit()
    {
    	// Flushes stored prefs on quit, such as level progress and settings.
    	SafePlayerPrefsX.Save ();
    }

    /// <summary>
    /// Resets the static flags, which outlive scene reloads, then finds the scene objects, gives a
    /// starting shield and starts the once-a-second check.
    /// </summary>
    public virtual void Start ()
    {
		// Asks the ad binding to load an interstitial early so DisplayAds can show it at the end
		// of the level.
		Chartboost.CBBinding.cacheInterstitial(null);

    	playerIsDeath = false;
    	playerFailed = false;
    	playerCleared = false;
    	shieldToggle = false;
        playerIsControllable = true;
        
        gameTimeStop = false;
        
        notPickPosition = false;
        
        // The scene's ambient color, saved so Darker and PlayerIsDeath can put it back.
        ambientLight = RenderSettings.ambientLight;

		gmManager = (GameManager) GameObject.FindWithTag("Directional Light").GetComponent(typeof(GameManager));
		Transform mainFloor = GameObject.FindWithTag("Main Floor").transform;
		
		//Sound Situation
    	if(SafePlayerPrefsX.GetInt("Sound", 1) == 0)
    	{
	    	soundSituation = false;
    	}
    	else
    	{
	    	soundSituation = true;
    	}
    	//Joystick Position
    	if(SafePlayerPrefsX.GetInt("JoystickPos", 1) == 0)
    	{
    		joystickPos = false;
    	}
    	else
    	{
    		joystickPos = true;
    	}
    	
   		// Joystick side as stored: true puts the effect icons at 2% of width, stacking right, and
   		// the progress bar at the right edge. False mirrors this.
   		if(joystickPos)
    	{
    		stateShowBarX = (int) (Screen.width * 0.02f);
    		progBarX = Screen.width - progBarWidth - 5;
    	}
    	else
    	{
	   		stateShowBarX = (int) (Screen.width * 0.9f);
    		progBarX = 5;
    	}
    	
    	SafePlayerPrefsX.SetString("CurrentLevel", Application.loadedLevelName);
    	
    	currentLevel = Application.loadedLevelName;
    		
	 	myTransform = transform;
	 	defScale = myTransform.localScale;

		trail = (TrailRenderer) GetComponent(typeof(TrailRenderer));
		
        // Slot order matters: tiles that take this array show normalMaterial first and
        // destroyMaterial second.
        materials[0] = normalMaterial;
        materials[1] = destroyMaterial;
        
        lastPosition = myTransform.position;
        
        //Information Start StateReset
       	//Progress bar GUI's options
       	gameScreenGUI.fontSize = (int) Mathf.Round(screenInfoImageWidth / 2);
		gameScreenGUI.normal.textColor = Color.red;
		
		chrBelowPos = GameObject.Find("character below point").transform;
		startPosition = myTransform.position;
		endPosition = GameObject.FindWithTag("Finish").transform.position;
	    controller = (CharacterController) GetComponent(typeof(CharacterController));
        // Runs the Pause object's PauseToPlay coroutine. PlayerIsDeath starts it again after each
        // respawn.
        Pause pauseToPlay = (Pause) GameObject.FindWithTag("Pause Image").GetComponent("Pause");
        StartCoroutine (pauseToPlay.PauseToPlay());
        // A free shield at level start. A null tile means no tile is used up.
        StartCoroutine(ShieldToggleFunc(shieldTime, null));
        
		// MyUpdate runs every second, starting after one second.
		InvokeRepeating("MyUpdate", 1, 1);
    }

    /// <summary>
    /// Ends the ball's life once it falls below y -10. The death flag stops repeat calls while the
    /// death sequence runs. Below 10 seconds left, a tick sounds each second.
    /// </summary>
    public virtual void MyUpdate()
    {
    	//If Player Fall
		if(myTransform.position.y < -10 && !playerIsDeath)
		{
			StartCoroutine(PlayerIsDeath());	
		}
		
		if((!gameTimeStop) && (gameTime < 10 && gameTime >= 0) && soundSituation)
		{
			timeSound.Play();
		}
    }

    public virtual void OnEnable()
    {
		// Starts the ad binding each time the component is enabled.
		Chartboost.CBBinding.init();
    }

    public virtual void Update ()
    {
    	// Checked before the decrement, so failing shows up the frame after time runs out.
    	if(gameTime <= 0.1f)
    	{
    		playerFailed = true;
    	}

    	if(!gameTimeStop)
        	gameTime -= Time.deltaTime;
    
    	// The ad binding gets the back key first, for example to close a visible ad. The app quits
    	// only if the binding does not use it.
    	if (Input.GetKeyUp(KeyCode.Escape))
    	{
			if(Chartboost.CBBinding.onBackPressed())
			{
			    return;
			}
			Application.Quit();			
    	}
		
		//GAME MOVE
        moveDirection = new Vector3(moveJoystick.position.x , 0, moveJoystick.position.y);
        moveDirection = myTransform.TransformDirection(moveDirection);
        moveDirection *= speed;

        // Every grounded frame restarts the bounce at jumpSpeed. When the last hit did not block
        // it, the position of the respawn tile is also copied.
        if (controller.isGrounded)
        {
            if(!notPickPosition)
            	lastPosition = lastPosTrans.position; //Last position
            	
			notPickPosition = false;
            
            if(!(bool) playerStates["Freeze"] && !playerIsDeath && !(bool) playerStates["Rocket"])
            	GetComponent<Animation>().CrossFade("Jump");

            vertVel = jumpSpeed;
        }

        // With jumpSpeed 8 and gravity 10, the ball peaks after 0.8 s at 3.2 units (8²/20) and
        // lands after about 1.6 s.
        if (!(bool) playerStates["Rocket"])
        {
            vertVel -= gravity * Time.deltaTime;
            moveDirection.y = vertVel;
        }
        else
        {
        	// During a rocket, gravity is skipped. Below height 3.5 the ball climbs at 3.5 units
        	// per second, and above it vertical speed stays 0, so the height holds. vertVel is
        	// zeroed so the ball falls from rest when the rocket ends.
        	if(myTransform.position.y < 3.5f)
        		moveDirection.y = 3.5f;
        	
        	vertVel = 0f;
        }
        	
        // The effect offsets are added after the speed scaling, so Faster and Slower do not change
        // them.
        if (playerIsControllable)
        {
            AccelEffect();
          	BombEffect();
            controller.Move(moveDirection * Time.deltaTime);
        }
        	
        // The ×100/100 cancels out, leaving the fraction of x covered times the bar height. With
        // start x 0, end x 200 and the ball at 50, that is 0.25 × 480 = 120 pixels.
        barProgress = ((myTransform.position.x - startPosition.x) / (endPosition.x - startPosition.x))*100/100*progBarHeight;
    }
    
    /// <summary>
    /// Reaching the Finish trigger: locks input, stops the clock, plays the end tweens, saves
    /// unlock progress, then after two seconds of game time shows the cleared menu and an ad.
    /// </summary>
    public virtual IEnumerator OnTriggerEnter(Collider other)
    {
    	if(other.gameObject.tag == "Finish")
		{	
			playerIsControllable = false;
			gameTimeStop = true;
			Instantiate(teleportPreEffect, myTransform.position, Quaternion.identity);
			shieldObject.renderer.enabled = false;
			
			playerIsControllable = false;
		    backSound.Stop();

            float tm = Time.time;
            // Plays tweens registered under the id "EndLevel" with the tween library, then waits
            // one second of game time.
            HOTween.Play("EndLevel");
 			
 			while(Time.time < tm + 1)
				yield return null;
            
            // For "Level 7", cl[1] is "7" and clInt is 7.
            string[] cl = currentLevel.Split(" "[0]);
			int clInt;
			string[] levelSelectArray;
       	
			playerIsControllable = false;

			// Progress is 100 comma strings. The first field of each marks the level as open.
			levelSelectArray = SafePlayerPrefsX.GetStringArray ("LevelSelectMenu","0,0,0,0,0", 100);

			clInt = int.Parse(cl[1]);
				
			// Marks this level's entry (index clInt-1). Up to level 49, the next entry (index
			// clInt) is set to "1,0,0,0,0" only if it is still closed, so a better saved state is
			// not overwritten. For Level 7, index 6 is written and index 7 opened.
			levelSelectArray[clInt-1] = "1,1,0,0,0";
			
			if(clInt < 50 && (levelSelectArray[clInt].Split(","[0]))[0] == "0")
				levelSelectArray[int.Parse(cl[1])] = "1,0,0,0,0";
			
			SafePlayerPrefsX.SetStringArray("LevelSelectMenu", levelSelectArray);
				
            tm = Time.time;
			while(Time.time < tm + 1)
				yield return null;
			
			playerCleared = true;
			StartCoroutine(DisplayAds(0.1f));
		}
	}
	
	/// <summary>
	/// Shrinks the ball to zero scale, hiding it, and toggles the rocket shadow.
	/// </summary>
	public virtual void EndLevelCompleted()
	{
		//Full accel when you arrive end platform
		myTransform.localScale = new Vector3(0, 0, 0);
		OnRocketShadow.VisibleToggle();
	}
	
	//Player Death by obstacle
	public virtual void SetShootDeath(bool val)
	{
		shootDeath = val;
	}
	//Player Death by out of space
	public virtual void SetSpaceDeath(bool val)
	{
		spaceDeath = val;
	}
	
	public virtual void OnTriggerExit(Collider other)
    {
    }
    
    /// <summary>
    /// Tile dispatch. Hits count only as landings from above. Floor tiles become the respawn point,
    /// and other tags, with Random first turned into a concrete effect, start or refuse their
    /// effect.
    /// </summary>
    public virtual void OnControllerColliderHit(ControllerColliderHit hit)
	{
		string str = hit.gameObject.tag;
		
		// Every hit first blocks the respawn copy in Update. Only floor landings and most effect
		// tiles clear the flag again.
		notPickPosition = true;
			
		if(chrBelowPos.position.y > hit.transform.position.y)
		{
			if(str != "Glass" && soundSituation)
			{
				jumpSound.Play();
			}
				
			// Floor and used-up tiles become the respawn point.
			if(str == "Floor" || str == "Destroyed")
			{
				lastPosTrans = hit.gameObject.transform; //Last position
				notPickPosition = false;
			}
			else if(str != "Floor" && str != "Destroyed")
			{
				if(str == "Random")
				{
					// The integer Range excludes its top value, so each of the 15 effects below
					// has a 1 in 15 chance. Accel, Shield and Teleport are never picked this way.
					int tmpRandomValue = UnityEngine.Random.Range(1, 16);
					
					if(tmpRandomValue == 1)
						str = "Bigger";
					else if(tmpRandomValue == 2)
						str = "Smaller";
					else if(tmpRandomValue == 3)
						str = "Darker";
					else if(tmpRandomValue == 4)
						str = "Faster";
					else if(tmpRandomValue == 5)
						str = "Slower";
					else if(tmpRandomValue == 6)
						str = "Freeze";
					else if(tmpRandomValue == 7)
						str = "High Jump";
					else if(tmpRandomValue == 8)
						str = "Low Jump";
					else if(tmpRandomValue == 9)
						str = "Bomb";
					else if(tmpRandomValue == 10)
						str = "Rocket";
					else if(tmpRandomValue == 11)
						str = "Glass";
					else if(tmpRandomValue == 12)
						str = "Health";
					else if(tmpRandomValue == 13)
						str = "Death";
					else if(tmpRandomValue == 14)
						str = "Time Up";
					else if(tmpRandomValue == 15)
						str = "Time Down";
				}
				
				// Checked after the remap, so a Random tile that becomes Glass plays this sound as
				// well as the jump sound above.
				if(str == "Glass" && soundSituation)
				{
					jump2Sound.Play();	
				}
				
				switch (str)
				{
					// Accel tiles leave notPickPosition true, so they never become respawn points.
					// The vector is {x, z}, and the third argument picks which flag Accel sets.
					case "Back Accel":
						notPickPosition = true;
						if(!(bool) playerStates ["Back Accel"])
						{
							StartCoroutine(Accel (normalAccelTime, new [] {-normalAccel, 0} , 1));
						}
						break;
					
					case "Forward Accel":
						notPickPosition = true;
						if(!(bool) playerStates ["Forward Accel"])
						{
							StartCoroutine(Accel (normalAccelTime, new [] {normalAccel, 0} , 2));
						}
						break;
					
					case "Right Accel":
						notPickPosition = true;
						if(!(bool) playerStates ["Right Accel"])
						{
							StartCoroutine(Accel (normalAccelTime, new [] {0, -normalAccel} , 3));
						}
						
						break;
						
					case "Left Accel":
						notPickPosition = true;
						if(!(bool) playerStates ["Left Accel"])
						{
							StartCoroutine(Accel (normalAccelTime, new [] {0, normalAccel} , 4));
						}
						break;
					
					case "D Back Accel":
						notPickPosition = true;
						if(!(bool) playerStates ["D Back Accel"])
						{
							StartCoroutine(Accel (doubleAccelTime, new [] {-doubleAccel, 0} , 5));
						}
						break;
					
					case "D Forward Accel":
						notPickPosition = true;
						if(!(bool) playerStates ["D Forward Accel"])
						{
							StartCoroutine(Accel (doubleAccelTime, new [] {doubleAccel, 0} , 6));
						}
						break;
					
					case "D Right Accel":
						notPickPosition = true;
						if(!(bool) playerStates ["D Right Accel"])
						{
							StartCoroutine(Accel (doubleAccelTime, new [] {0, -doubleAccel} , 7));
						}
						break;
						
					case "D Left Accel":
						notPickPosition = true;
						if(!(bool) playerStates ["D Left Accel"])
						{
							StartCoroutine(Accel (doubleAccelTime, new [] {0, doubleAccel} , 8));
						}
						break;
					
					// The integer Range gives -18 to 17 on each axis, chosen once per push.
					case "Random Accel":
						notPickPosition = true;
						if(!(bool) playerStates ["Random Accel"])
						{
							StartCoroutine(Accel (randomAccelTime, new [] {UnityEngine.Random.Range(-randomAccel, randomAccel), 
											UnityEngine.Random.Range(-randomAccel, randomAccel)}, 9));
						}
						break;
					
					// Bigger, Faster, Shield, High Jump, Health, Time Up and Teleport record the
					// respawn tile before the duplicate check. Smaller, Darker and the others
					// record it only when the effect starts.
					case "Bigger":
						notPickPosition = false;
						//Last position
            			lastPosTrans = hit.gameObject.transform;
            			
						if(!(bool) playerStates ["Bigger"])
						{
							// A new HUD entry with both remaining and full time, so ProgressInfo
							// can draw the fraction left.
							stInf = new StateInfo();
					        stInf.infoName = "Bigger";
					        stInf.infoDisplayTime = biggerTime;
					        stInf.infoFullDisplayTime = biggerTime;
					        stInf.infoTexture = biggerTexture;
					        stateInfoList.Add(stInf);
					        
							
							StartCoroutine(Bigger(hit.transform));
						}
						else
						{
							StartCoroutine(DisplayAlreadyHave());
						}
						
						break;
					
					case "Smaller":
						if(!(bool) playerStates ["Smaller"])
						{
							notPickPosition = false;
							lastPosTrans = hit.gameObject.transform;
							
							stInf = new StateInfo();
					        stInf.infoName = "Smaller";
					        stInf.infoDisplayTime = smallerTime;
					        stInf.infoFullDisplayTime = smallerTime;
					        stInf.infoTexture = smallerTexture;
					        stateInfoList.Add(stInf);
					        
							StartCoroutine(Smaller(hit.transform));
						}
						else
						{
							StartCoroutine(DisplayAlreadyHave());
						}
						break;
					
					case "Darker":
						if(!(bool) playerStates ["Darker"])
						{
							notPickPosition = false;
							lastPosTrans = hit.gameObject.transform;
							
							stInf = new StateInfo();
					        stInf.infoName = "Darker";
					        stInf.infoDisplayTime = darkerTime;
					        stInf.infoFullDisplayTime = darkerTime;
					        stInf.infoTexture = darkerTexture;
					        stateInfoList.Add(stInf);
					        
							StartCoroutine(Darker(hit.transform));
						}
						else
						{
							StartCoroutine(DisplayAlreadyHave());
						}
						break;
						
					case "Faster":
						notPickPosition = false;
						//Last position
            			lastPosTrans = hit.gameObject.transform;
            			
						if(!(bool) playerStates ["Faster"])
						{
							stInf = new StateInfo();
					        stInf.infoName = "Faster";
					        stInf.infoDisplayTime = fasterTime;
					        stInf.infoFullDisplayTime = fasterTime;
					        stInf.infoTexture = fasterTexture;
					        stateInfoList.Add(stInf);
					        
							StartCoroutine(Faster(hit.transform));
						}
						else
						{
							StartCoroutine(DisplayAlreadyHave());
						}
						break;
					
					// While a shield is active, a shield tile only shows the "Already Active"
					// label. It does not extend the shield.
					case "Shield":
						notPickPosition = false;
						//Last position
            			lastPosTrans = hit.gameObject.transform;
            			
						if(!shieldToggle)
						{
							StartCoroutine(ShieldToggleFunc(shieldTime, hit.transform));
						}
						else
						{
							StartCoroutine(DisplayAlreadyHave());
						}
						break;
						
					case "Slower":
						if(!(bool) playerStates ["Slower"])
						{
							notPickPosition = false;
							lastPosTrans = hit.gameObject.transform;
							
							stInf = new StateInfo();
					        stInf.infoName = "Slower";
					        stInf.infoDisplayTime = slowerTime;
					        stInf.infoFullDisplayTime = slowerTime;
					        stInf.infoTexture = slowerTexture;
					        stateInfoList.Add(stInf);
					        
							StartCoroutine(Slower(hit.transform));
						}
						else
						{
							StartCoroutine(DisplayAlreadyHave());
						}
						break;
						
					case "Freeze":
							// Freeze needs no shield and no freeze already running. With a shield
							// up, the tile only flashes shield2, and a second freeze shows no
							// message.
							if(!((bool) playerStates ["Freeze"]) && !shieldToggle)
							{
								notPickPosition = false;
								lastPosTrans = hit.gameObject.transform;
							
								stInf = new StateInfo();
						        stInf.infoName = "Freeze";
						        stInf.infoDisplayTime = freezeTime;
						        stInf.infoFullDisplayTime = freezeTime;
						        stInf.infoTexture = freezeTexture;
						        stateInfoList.Add(stInf);

								StartCoroutine(Freeze(hit.transform));
							}
							if(shieldToggle)
							{
									StartCoroutine(Shield2Display());
							}
							break;
					
					case "High Jump":
						notPickPosition = false;
						//Last position
            			lastPosTrans = hit.gameObject.transform;
            			
						if(!(bool) playerStates ["High Jump"])
						{
							stInf = new StateInfo();
					        stInf.infoName = "High Jump";
					        stInf.infoDisplayTime = highJumpTime;
					        stInf.infoFullDisplayTime = highJumpTime;
					        stInf.infoTexture = highJumpTexture;
					        stateInfoList.Add(stInf);
							
							StartCoroutine(HighJump(hit.transform));
						}
						else
						{
							StartCoroutine(DisplayAlreadyHave());
						}
						break;
					
					case "Low Jump":
						if(!(bool) playerStates ["Low Jump"])
						{
							notPickPosition = false;
							lastPosTrans = hit.gameObject.transform;
							
							stInf = new StateInfo();
					        stInf.infoName = "Low Jump";
					        stInf.infoDisplayTime = lowJumpTime;
					        stInf.infoFullDisplayTime = lowJumpTime;
					        stInf.infoTexture = lowJumpTexture;
					        stateInfoList.Add(stInf);
					        
							StartCoroutine(LowJump(hit.transform));
						}
						else
						{
							StartCoroutine(DisplayAlreadyHave());
						}
						break;
						
					case "Bomb":
							// Bomb follows the same shield rule as Freeze, but a repeat bomb
							// without a shield shows the "Already Active" label.
							if(!((bool) playerStates ["Bomb"]) && !shieldToggle)
							{
								notPickPosition = false;
								lastPosTrans = hit.gameObject.transform;
								
								stInf = new StateInfo();
						        stInf.infoName = "Bomb";
						        stInf.infoDisplayTime = bombTime;
						        stInf.infoFullDisplayTime = bombTime;
						        stInf.infoTexture = bombTexture;
						        stateInfoList.Add(stInf);
								
								StartCoroutine(Bomb(hit.transform));
							}
							else if((bool) playerStates ["Bomb"])
							{
								StartCoroutine(DisplayAlreadyHave());
							}
							if(shieldToggle)
							{
									StartCoroutine(Shield2Display());
							}
							break;
						
					case "Rocket":
							// A repeat rocket tile is ignored without any message.
							if(!((bool) playerStates ["Rocket"]))
							{
								notPickPosition = false;
								lastPosTrans = hit.gameObject.transform;
								
								stInf = new StateInfo();
						        stInf.infoName = "Rocket";
						        stInf.infoDisplayTime = rocketTime;
						        stInf.infoFullDisplayTime = rocketTime;
						        stInf.infoTexture = rocketTexture;
						        stateInfoList.Add(stInf);

								StartCoroutine(Rocket(hit.transform));
							}
							break;
						
					case "Glass":
							// Glass keeps notPickPosition true and is destroyed at once, so the
							// player never respawns on it.
							notPickPosition = true;
							if(!((bool) playerStates ["Glass"]))
							{
								Glass(hit.transform);	
							}
							break;
					
					case "Health":
							notPickPosition = false;
							//Last position
            				lastPosTrans = hit.gameObject.transform;
            			
							if(!((bool) playerStates ["Health"]))
							{
								Health(hit.transform);	
							}
							break;					
					case "Death":
						// With a shield up, Death tiles cost no health and stay tagged Death.
						if(!((bool) playerStates ["Death"]) && !shieldToggle)
						{
							print("icerde");
							notPickPosition = false;
							//Last position
            				lastPosTrans = hit.gameObject.transform;
            			
							Death(hit.transform);
						}
						if(shieldToggle)
						{
								StartCoroutine(Shield2Display());
						}
						break;
					
					case "Time Up":
						notPickPosition = false;
						//Last position
            			lastPosTrans = hit.gameObject.transform;
            			
						if(!((bool) playerStates ["Time Up"]))
						{	
							TimeUp(hit.transform);	
						}
						break;
					
					case "Time Down":
							if(!((bool) playerStates ["Time Down"]))
							{
								notPickPosition = false;
								//Last position
            					lastPosTrans = hit.gameObject.transform;
            			
								TimeDown(hit.transform);	
							}
							break;
					
					case "Teleport":
						notPickPosition = false;
						//Last position
            			lastPosTrans = hit.gameObject.transform;
            			
						if(!((bool) playerStates ["Teleport"]))
						{
							StartCoroutine(Teleport(hit.transform));	
						}
						break;
					
					// A teleport pad that has been switched off counts as an ordinary landing and
					// becomes the respawn point.
					case "Teleport Off":
						notPickPosition = false;
						//Last position
            			lastPosTrans = hit.gameObject.transform;
						break;
					
					// Any other tag, including untagged objects, leaves notPickPosition true.
					default :		
						break;
				}
			}
		}
	}

    public virtual void OnGUI()
    {
		// While an ad is on screen, the menu buttons are disabled.
		GUI.enabled = !Chartboost.CBBinding.isImpressionVisible();

    	GUI.skin = inGameGUI;
		
		//When play is death
    	if(playerFailed)
        {
        	GameStop();

            GUI.Box(new Rect(pausedBoxX, pausedBoxY, pausedBoxWidth, pausedBoxHeight), "");
            GUI.DrawTexture(new Rect(pausedLabelX, pausedLabelY, pausedLabelWidth, pausedLabelHeight), levelFailedTxtr);

            GUI.DrawTexture(new Rect(pausedButtonX, pausedButtonY, pausedButtonWidth, pausedButtonHeight), replayTxtr);
            if(GUI.Button(new Rect(pausedButtonX, pausedButtonY, pausedButtonWidth, pausedButtonHeight), ""))
            {                      
                GameRestart();
            }
            
            GUI.DrawTexture(new Rect(pausedButtonX, pausedButtonY + pausedButtonHeight * 1.5f, pausedButtonWidth, pausedButtonHeight), mainMenuTxtr);
            if(GUI.Button(new Rect(pausedButtonX, pausedButtonY + pausedButtonHeight * 1.5f, pausedButtonWidth, pausedButtonHeight), ""))
			{				
				// Scenes load through "Loading Scene", which is given the target under the
				// "ToLoad" pref.
				SafePlayerPrefsX.SetString("ToLoad", "Main Menu");		
                Application.LoadLevel("Loading Scene");
			}
        }
        
        else if(playerCleared)
        {
        	GameStop();
			
			GUI.Box(new Rect(pausedBoxX, pausedBoxY, pausedBoxWidth, pausedBoxHeight), "");
            GUI.DrawTexture(new Rect(pausedLabelX, pausedLabelY, pausedLabelWidth, pausedLabelHeight), levelClearedTxtr);
            
      		GUI.DrawTexture(new Rect(pausedButtonX, pausedButtonY, pausedButtonWidth, pausedButtonHeight), nextLevelTxtr);
            if(GUI.Button(new Rect(pausedButtonX, pausedButtonY, pausedButtonWidth, pausedButtonHeight), ""))
			{				
        		// Levels 15 and 30 go back to section select, level 50 goes to the end story, and
        		// any other level N loads "Level N+1".
        		string[] cl = currentLevel.Split(" "[0]);
				int clInt = int.Parse(cl[1]);
				
				if(clInt == 15 || clInt == 30)
				{
					SafePlayerPrefsX.SetString("ToLoad", "Section Select Menu");							
                	Application.LoadLevel("Loading Scene");
				}
				else if(clInt == 50)
				{
					SafePlayerPrefsX.SetString("ToLoad", "End Story Scene");							
                	Application.LoadLevel("Loading Scene");
				}
				else
				{
        			//Level xx is called
					SafePlayerPrefsX.SetString("ToLoad", "Level " + (clInt + 1));	
        			Application.LoadLevel("Loading Scene");
				}
			}
			
			GUI.DrawTexture(new Rect(pausedButtonX, pausedButtonY + pausedButtonHeight * 1.4f, pausedButtonWidth, pausedButtonHeight), replayTxtr);
            if(GUI.Button(new Rect(pausedButtonX, pausedButtonY + pausedButtonHeight * 1.4f, pausedButtonWidth, pausedButtonHeight), ""))
            {                      
                SafePlayerPrefsX.SetString("ToLoad", Application.loadedLevelName);		
                Application.LoadLevel("Loading Scene");
            }

            
            GUI.DrawTexture(new Rect(pausedButtonX, pausedButtonY + pausedButtonHeight * 2.8f, pausedButtonWidth, pausedButtonHeight), mainMenuTxtr);
            if(GUI.Button(new Rect(pausedButtonX, pausedButtonY + pausedButtonHeight * 2.8f, pausedButtonWidth, pausedButtonHeight), ""))
			{				
				SafePlayerPrefsX.SetString("ToLoad", "Main Menu");		
                Application.LoadLevel("Loading Scene");
			}
        }
        
        // The HUD is drawn only on Repaint, so the effect timers below count down once per frame
        // rather than once per GUI event. After GameStop sets timeScale to 0, deltaTime is 0 and
        // the bars freeze.
        if(Event.current.type == EventType.Repaint)
        {
        	//Progress Bara Images Back
        	GUI.DrawTexture(progressRect, progBarIconBack);
        	// The icon's top is the bar bottom minus one icon height minus progress: 142 - 51 +
        	// 480 - 120 = 451 in the earlier example.
        	GUI.Label(new Rect(progBarX + progBarWidth/6, progBarY - progBarWidth + progBarHeight - barProgress, 
					progBarWidth, progBarWidth), progBarIcon);

            		if(alreadyHaveBool)
            			GUI.Label(alreadyHaveRect, "Already Active");
            	
        			
        	GUI.DrawTexture(healthRect, healthGuiTexture);
        	
        		if(playerHealth == 5)
        			GUI.Label(healthMaxRect, "max");
        		
        	GUI.Label(healthRectLabel, " x " + playerHealth, gameScreenGUI);
        	
        	GUI.DrawTexture(timeRect, timeGuiTexture);
        	GUI.Label(timeRectLabel, " " + Mathf.Floor(gameTime), gameScreenGUI);
        	
        	//Player health and effects
 			if(stateInfoList.Count > 0)
        	{
        		// ProgressInfo reads stateShowBarX directly, so the loop moves it 1.3 icon widths
        		// per entry (to the right on the left layout, to the left on the right layout) and
        		// puts it back afterwards.
        		int infoX = stateShowBarX;
        		
        		foreach(StateInfo each in stateInfoList)
        		{
	 	       		ProgressInfo(each);
        			each.infoDisplayTime -= Time.deltaTime;
        			
        			if(joystickPos)
			    		stateShowBarX = (int) (stateShowBarX + stateShowImageWidth * 1.3f);
			    	else
			    		stateShowBarX = (int) (stateShowBarX - stateShowImageWidth * 1.3f);
			    }
			    
        		stateShowBarX = infoX;
        		
        		stateInfoList.RemoveAll(sti => sti.infoDisplayTime <= 0);	
       	    }
       	    
       	    if(playerIsDeath)
        	{
        		// On death, all HUD entries are dropped, while each effect coroutine ends on its
        		// own through the death flag.
        		stateInfoList.RemoveAll(sti => true);
        	}
        }
    }
    
    /// <summary>
    /// Adds the active push to this frame's move vector. It runs only from Update's controllable
    /// branch.
    /// </summary>
    public virtual void AccelEffect()
    {
        moveDirection.x += accelValues[0];
        moveDirection.z += accelValues[1];
    }
    
    public virtual void BombEffect()
    {
        moveDirection.x += bombValues[0];
        moveDirection.y += bombValues[1];
        moveDirection.z += bombValues[2];
    }

	/// <summary>
	/// Freezes the scene: timeScale 0 stops Time.time and deltaTime, so game-time coroutines and
	/// movement halt. Real-time waits such as DisplayAds still finish.
	/// </summary>
	public virtual void GameStop()
	{
		backSound.Stop();
		
		Time.timeScale = 0;
		
		playerIsControllable = false;
		
		gameTimeStop = true;
	}
	
	/// <summary>
	/// Draws the full bar, then covers its top part with the empty texture as time passes. With 5 s
	/// total and 2 s left, 1 - 2/5 = 60% of the bar is covered.
	/// </summary>
	public virtual void ProgressInfo(StateInfo eachSt)
  	{
  		GUI.DrawTexture(new Rect(stateShowBarX , stateShowBarY, stateShowImageWidth, stateShowImageHeight), eachSt.infoTexture);
		GUI.DrawTexture(new Rect(stateShowBarX + stateShowImageWidth/2 - stateShowBarWidth/2,
								stateShowBarY + stateShowImageHeight, stateShowBarWidth, stateShowBarHeight), progressBarFull);
		GUI.DrawTexture(new Rect(stateShowBarX + stateShowImageWidth/2 - stateShowBarWidth/2, 
								stateShowBarY + stateShowImageHeight, 
								stateShowBarWidth, stateShowBarHeight * (1 - eachSt.infoDisplayTime/eachSt.infoFullDisplayTime)), progressBarEmpty);
  	}
  	
  	/// <summary>
  	/// Turns on the shield and its HUD entry for the given duration. A non-null tile is marked
  	/// used. The shield ends early on death.
  	/// </summary>
  	public virtual IEnumerator ShieldToggleFunc(float duration, Transform hit)
  	{
  		shieldToggle = true;
  		
  		stInf = new StateInfo();
		stInf.infoName = "Shield";
		stInf.infoDisplayTime = duration;
		stInf.infoFullDisplayTime = duration;
		stInf.infoTexture = shieldTexture;
		stateInfoList.Add(stInf);
  		if(hit)
		{
			hit.renderer.materials = materials;
			hit.tag = "Destroyed";
		}
		float tmpTime = Time.time;
		shieldObject.renderer.enabled = true;
			
		// On death the loop exits within a frame while PlayerIsDeath is still waiting, so this
		// shield is already off before the respawn starts a new one.
		while(!playerIsDeath && Time.time <= tmpTime + duration)
			yield return null;
			
		shieldObject.renderer.enabled = false;
			
		shieldToggle = false;
  	}

    /// <summary>
    /// Maps the tile's mode to its flag, shows the trail, and writes the push vector every frame
    /// until the time is up or the player dies.
    /// </summary>
    public virtual IEnumerator Accel (float accelTime, int [] accelVector, int accelMode)
    {
        switch (accelMode)
        {
            case 1:
                playerStates ["Back Accel"] = true;
                break;
            case 2:
                playerStates ["Forward Accel"] = true;
                break;
            case 3:
                playerStates ["Right Accel"] = true;
                break;
            case 4:
                playerStates ["Left Accel"] = true;
                break;
            case 5:
                playerStates ["D Back Accel"] = true;
                break;
            case 6:
                playerStates ["D Forward Accel"] = true;
                break;
            case 7:
                playerStates ["D Right Accel"] = true;
                break;
            case 8:
                playerStates ["D Left Accel"] = true;
                break;
            case 9:
                playerStates ["Random Accel"] = true;
                break;
        }
        
        trail.enabled = true;
        
        float startKnockback = Time.time;

        while (Time.time <= startKnockback + accelTime && !playerIsDeath)
        {
            	accelValues = accelVector;
            	yield return null;
        }

        // All nine accel flags are cleared together, so the first accel to finish unblocks
        // every accel tile.
        accelValues = new [] {0, 0};

        playerStates ["Back Accel"] = false;
        playerStates ["Forward Accel"] = false;
        playerStates ["Right Accel"] = false;
        playerStates ["Left Accel"] = false;
        playerStates ["D Back Accel"] = false;
        playerStates ["D Forward Accel"] = false;
        playerStates ["D Right Accel"] = false;
        playerStates ["D Left Accel"] = false;
        playerStates ["Random Accel"] = false;
        
        trail.enabled = false;
    }

    /// <summary>
    /// Applies a growth and a used-tile look, and undoes the growth by subtraction. With default
    /// scale 1 and a Smaller overlapping, the scale goes 1.5, then 1.125, then 1 once both end.
    /// </summary>
    public virtual IEnumerator Bigger(Transform hit)
    {
        playerStates ["Bigger"] = true;
		
		OnRocketShadow.BiggerEffStart();
        hit.renderer.materials = materials;
        hit.tag = "Destroyed";
        
        myTransform.localScale += defScale * biggerRatio;
        
        Instantiate(biggerSmallerEffect, hit.position, hit.rotation);
        
        float tmpTime = Time.time;
        
        while(!playerIsDeath && Time.time <= tmpTime + biggerTime)
        	yield return null;
        
        myTransform.localScale -= defScale * biggerRatio;
        OnRocketShadow.BiggerEffEnd();
        
        playerStates ["Bigger"] = false;
    }

    public virtual IEnumerator Smaller(Transform hit)
    {
        playerStates ["Smaller"] = true;
        
		OnRocketShadow.SmallerEffStart();
        hit.renderer.materials = materials;
        hit.tag = "Destroyed";
        
        myTransform.localScale -= defScale * smallerRatio * 2.5f;
        Instantiate(biggerSmallerEffect, hit.position, hit.rotation);
             
        float tmpTime = Time.time;
        
        while(!playerIsDeath && Time.time <= tmpTime + smallerTime)
        	yield return null;
        
        myTransform.localScale += defScale * smallerRatio * 2.5f;
		
		OnRocketShadow.SmallerEffEnd();
        playerStates ["Smaller"] = false;
    }
    
    public virtual IEnumerator Darker(Transform hit)
    {
        playerStates ["Darker"] = true;
        
        hit.renderer.materials = materials;
        hit.tag = "Destroyed";
        
        // Darkens the scene and swaps the main light for the player's own light. The saved ambient
        // color is put back at the end.
        RenderSettings.ambientLight = Color.black;
        directionalLight.light.enabled = false;
        playerLight.light.enabled = true;
        
        float tmpTime = Time.time;
        
        while(!playerIsDeath && Time.time <= tmpTime + darkerTime)
        	yield return null;
        
        RenderSettings.ambientLight = ambientLight;
        directionalLight.light.enabled = true;
        playerLight.light.enabled = false;
        
        playerStates ["Darker"] = false;
    }
    
    /// <summary>
    /// At base values, speed goes 6 to 9, gravity 10 to 15 and jumpSpeed 8 to 9 (defJumpSpeed/2 is
    /// 2). The same amounts are taken back afterwards. A null tile is allowed.
    /// </summary>
    public virtual IEnumerator Faster(Transform hit)
    {
        playerStates ["Faster"] = true;

		if(hit)
		{
       		hit.renderer.materials = materials;
       	   	hit.tag = "Destroyed";
		}

        speed += defSpeed;
        gravity += defGravity;
        jumpSpeed += defJumpSpeed/2;
       
        float tmpTime = Time.time;
        
        while(!playerIsDeath && Time.time <= (tmpTime + fasterTime))
        	yield return null;
        
        speed -= defSpeed;
        gravity -= defGravity;
        jumpSpeed -= defJumpSpeed/2;
	        
	    
        playerStates ["Faster"] = false;
    }
    
    public virtual IEnumerator Slower(Transform hit)
    {
        playerStates ["Slower"] = true;
        
        hit.renderer.materials = materials;
        hit.tag = "Destroyed";
        
        // Speed drops by 3/1.75 ≈ 1.71 (6 to about 4.29), gravity goes 10 to 5 and jumpSpeed 8 to
        // 6. The exact amounts are added back.
        speed -= defSpeed/1.75f;
        gravity -= defGravity;
        jumpSpeed -= defJumpSpeed/2;
        float tmpTime = Time.time;
        
        while(!playerIsDeath && Time.time <= (tmpTime + slowerTime))
        	yield return null;
        
        speed += defSpeed/1.75f;
        gravity += defGravity;
        jumpSpeed += defJumpSpeed/2;
        
        playerStates ["Slower"] = false;
    }
    
    /// <summary>
    /// Removes control for freezeTime. The tile's material changes only at the end, after checking
    /// the tile still exists. Control comes back only if the player is alive, because the death
    /// sequence restores it otherwise.
    /// </summary>
    public virtual IEnumerator Freeze(Transform hit)
    {
        playerStates ["Freeze"] = true;
        
        hit.tag = "Destroyed";
        
        playerIsControllable = false;
        
        Instantiate(freezeEffect, myTransform.position, myTransform.rotation);
        
        float tmpTime = Time.time;
        
        while(!playerIsDeath && Time.time <= (tmpTime + freezeTime))
        	yield return null;
        
        if(hit)
        	hit.renderer.materials = materials;

        if(!playerIsDeath)
        	playerIsControllable = true;
        
        playerStates ["Freeze"] = false;
    }
       
    /// <summary>
    /// Lowers jumpSpeed by lowJumpRatio for lowJumpTime and adds it back, so it stacks with the
    /// other jump changes.
    /// </summary>
    public virtual IEnumerator LowJump(Transform hit)
    {
        playerStates ["Low Jump"] = true;
        
        hit.renderer.materials = materials;
        hit.tag = "Destroyed";
        
        jumpSpeed -= lowJumpRatio;
        
        float tmpTime = Time.time;
        
        while(!playerIsDeath && Time.time <= (tmpTime + lowJumpTime))
        	yield return null;       
        
        jumpSpeed += lowJumpRatio;
        
        playerStates ["Low Jump"] = false;
    }
    
    /// <summary>
    /// Raises jumpSpeed by highJumpRatio for highJumpTime and takes it off again.
    /// </summary>
    public virtual IEnumerator HighJump(Transform hit)
    {
        playerStates ["High Jump"] = true;
        
        hit.renderer.materials = materials;
        hit.tag = "Destroyed";
        
        jumpSpeed += highJumpRatio;

        float tmpTime = Time.time;
        
        while(!playerIsDeath && Time.time <= (tmpTime + highJumpTime))
        	yield return null;
        
        jumpSpeed -= highJumpRatio;
        
        playerStates ["High Jump"] = false;
    }

    public virtual IEnumerator Bomb(Transform hit)
    {
        playerStates ["Bomb"] = true;
        
        hit.renderer.materials = materials;
        hit.tag = "Destroyed";
        
        Instantiate(bombEffect, myTransform.position, myTransform.rotation);

        float startKnockback = Time.time;

        while (Time.time <= startKnockback + bombTime && !playerIsDeath)
        {
            // A new random shove every frame: ±15 on x and z, and 0.1 to 4 upward. The float Range
            // includes both ends.
            bombValues = new [] {UnityEngine.Random.Range(-15f, 15f), UnityEngine.Random.Range(0.1f, 4f), UnityEngine.Random.Range(-15f, 15f)};
            yield return null;
        }

        bombValues = new [] {0f, 0f, 0f};

        playerStates ["Bomb"] = false;
    }
    
    /// <summary>
    /// Adds speed (defSpeed/3 = 1), switches to the rocket animation and shadow, and spawns
    /// rocketFloor where the ball is. Update supplies the lift. The clone is destroyed when time is
    /// up or on death.
    /// </summary>
    public virtual IEnumerator Rocket(Transform hit)
    {	
        playerStates ["Rocket"] = true;
        
        speed += defSpeed/3;
       	
       	GetComponent<Animation>().CrossFade("OnRocket");
       	
       	OnRocketShadow.VisibleToggle();
       	
       	if(hit)
       	{
	        hit.renderer.materials = materials;
	        hit.tag = "Destroyed";
       	}

       	Transform clone = (Transform) Instantiate(rocketFloor, myTransform.position, Quaternion.identity);

        float tmpTime = Time.time;
        
        while(!playerIsDeath && Time.time <= (tmpTime + rocketTime))
        	yield return null;

       Destroy(clone.gameObject);
       
       GetComponent<Animation>().CrossFade("Idle");
       
       OnRocketShadow.VisibleToggle();
       speed -= defSpeed/3;
        
       playerStates ["Rocket"] = false;
       
       yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Finishes instantly, so the flag is set and cleared in one call. The tile leaves the floor
    /// list so respawn can't pick it, and the break effect spawns half a unit below.
    /// </summary>
    public virtual void Glass(Transform hit)
    {
        playerStates ["Glass"] = true;
        
        Vector3 tmp = hit.position;
        tmp.y -= 0.5f;
        
        if(gmManager.enabled)
        	gmManager.mainFloorList.Remove(hit);
		Destroy(hit.gameObject);
		Instantiate(glassDestroyEffect, tmp, hit.rotation);
		
		playerStates ["Glass"] = false;
    }
    
    public virtual void TimeUp(Transform hit)
    {
        playerStates ["Time Up"] = true;
		// A plus marker at the ball, then 10 seconds added to the clock.
		Instantiate(hudPlus, myTransform.position, Quaternion.Euler(-90, -90, 0));
        hit.renderer.materials = materials;
        hit.tag = "Destroyed";

        gameTime += 10;
        
        playerStates ["Time Up"] = false;

    }
    
    public virtual void TimeDown(Transform hit)
    {
        playerStates ["Time Down"] = true;

		// A minus marker, then 10 seconds removed. This can take the clock to 0.1 or below and
		// fail the level on the next Update.
		Instantiate(hudMinus, myTransform.position, Quaternion.Euler(-90, -90, 0));
        hit.renderer.materials = materials;
        hit.tag = "Destroyed";
        
        gameTime -= 10;
        
        playerStates ["Time Down"] = false;

     }
     
     public virtual void Health(Transform hit)
    {
        playerStates ["Health"] = true;
        
        // At 5 lives, the tile is not marked used and stays available.
        if(playerHealth < 5)
        {
        	hit.renderer.materials = materials;
        	hit.tag = "Destroyed";
        	playerHealth++;
        	Instantiate(healthEffect, myTransform.position, myTransform.rotation);
        }
        	
        playerStates ["Health"] = false;
    }
	
	public virtual void Death(Transform hit)
    {
        playerStates ["Death"] = true;
        
        hit.renderer.materials = materials;
        hit.tag = "Destroyed";
        
        // From 2 lives this goes to 1. At 1 life, PlayerIsDeath takes the last life and fails the
        // level.
        if(playerHealth > 1)
        	playerHealth--;
        else
        	StartCoroutine(PlayerIsDeath());
        
        Instantiate(deathEffect, myTransform.position, myTransform.rotation);
        
        playerStates ["Death"] = false;
    }
    
    //Teleport obstacle
    public virtual IEnumerator Teleport(Transform hit)
    {
    	// The two pads are children 0 and 1 of one parent. The ball goes to whichever pad was not
    	// hit, one unit above it. Both pads are tagged off for five seconds so landing on the far
    	// pad does not send it back.
    	playerStates ["Teleport"] = true;
		
		var tmpTeleUpTr = hit.parent.GetChild(0);
		var tmpTeleDwnTr = hit.parent.GetChild(1);
		
		//If obstacle is equal up
		if(tmpTeleUpTr.transform != hit.transform)
		{
	 		tmpTeleUpTr.renderer.materials = new [] {normalMaterial, teleportOffMat};
	 		tmpTeleDwnTr.renderer.materials = new [] {normalMaterial, teleportOffMat};
	 		
	 		myTransform.position = tmpTeleUpTr.position;
	 		
	 		tmpTeleDwnTr.tag = "Teleport Off";
	 		tmpTeleUpTr.tag = "Teleport Off";
	 		
	 		var v3vec = myTransform.position;
	 		v3vec.y = myTransform.position.y + 1;
	 		myTransform.position = v3vec;
			Instantiate(teleportPostEffect, myTransform.position, myTransform.rotation);

		}
		//If not equal down
		else
		{
	 		tmpTeleUpTr.renderer.materials = new [] {normalMaterial, teleportOffMat};
	 		tmpTeleDwnTr.renderer.materials = new [] {normalMaterial, teleportOffMat};
	 		
	 		tmpTeleUpTr.tag = "Teleport Off";
	 		tmpTeleDwnTr.tag = "Teleport Off";
	 		myTransform.position = tmpTeleDwnTr.position;
	 		var v3vec = myTransform.position;
	 		v3vec.y = myTransform.position.y + 1;
	 		myTransform.position = v3vec;
			Instantiate(teleportPostEffect, myTransform.position, myTransform.rotation);
		}

		playerStates ["Teleport"] = false;
        
        float tmpTime = Time.time;
        
        while(!playerIsDeath && Time.time <= (tmpTime + 5))
        	yield return null;
        
		
		// The pads are turned back on only if pad 0 still exists after the wait.
		if(tmpTeleUpTr)
		{
			tmpTeleUpTr.renderer.materials = new [] {normalMaterial, teleportMat};
			tmpTeleDwnTr.renderer.materials = new [] {normalMaterial, teleportMat};
			
			tmpTeleDwnTr.tag = "Teleport";
			tmpTeleUpTr.tag = "Teleport";
		}
    }

    /// <summary>
    /// Costs one life and waits in real time, so the wait also works when timeScale is 0. It then
    /// either fails the level or respawns with a new shield.
    /// </summary>
    public virtual IEnumerator PlayerIsDeath()
    {
        playerIsDeath = true;
        playerHealth--;
        playerIsControllable = false;
        RenderSettings.ambientLight = Color.red;
        
        float pauseEndTime = Time.realtimeSinceStartup + 1;
        
        // A plain death or fall waits 1 second. Space and shoot deaths wait 2, then return to the
        // idle animation and clear their flag.
        if(!spaceDeath && !shootDeath)
        	while (Time.realtimeSinceStartup < pauseEndTime)
				yield return null;
		else 
		{
			if(spaceDeath)
			{
				pauseEndTime = Time.realtimeSinceStartup + 2;

	            while (Time.realtimeSinceStartup < pauseEndTime)
					yield return null;
				
				myTransform.renderer.enabled = false;
				GetComponent<Animation>().CrossFade("Idle");
				myTransform.renderer.enabled = true;
				spaceDeath = false;
			}
			else if(shootDeath)
			{
				GetComponent<Animation>().CrossFade("ShootDeath");
	            
	            pauseEndTime = Time.realtimeSinceStartup + 2;

	            while (Time.realtimeSinceStartup < pauseEndTime)
					yield return null;
	            
	            myTransform.renderer.enabled = false;
	            
				GetComponent<Animation>().CrossFade("Idle");
				myTransform.renderer.enabled = true;
				shootDeath = false;
			}
		}
			    

        // On failure the screen stays red and the player stays dead and unable to move. Only the
        // ad is scheduled.
        if(playerHealth < 1)
        	playerFailed = true;

        if(playerFailed)
	    {
	    	StartCoroutine(DisplayAds(0.1f));
	        yield break;
	    }
		
		RenderSettings.ambientLight = ambientLight;
		
        Pause pauseToPlay = (Pause) GameObject.FindWithTag("Pause Image").GetComponent("Pause");		
		StartCoroutine(pauseToPlay.PauseToPlay());

        // Respawn rules: with no tile, the start position. Without the floor manager, 3.5 above
        // the last tile. With it, the last tile if it is more than 5 units past the first listed
        // tile, else the search below.
        if(lastPosTrans == null)
			myTransform.position = startPosition;
        else if(lastPosTrans && !gmManager.enabled)
        {
        	print("1");
        	myTransform.position = lastPosTrans.position;
        	var respawnPos = myTransform.position;
        	respawnPos.y = lastPosTrans.position.y + 3.5f;
        	myTransform.position = respawnPos;
        }
        else if(gmManager.enabled)
        {
			if(lastPosTrans)
 	       		if(lastPosTrans.position.x > gmManager.mainFloorList[0].position.x + 5)
 	       		{
 	       				print("2");
		            	myTransform.position = lastPosTrans.position;
		        		var respawnPos = myTransform.position;
		        		respawnPos.y = lastPosTrans.position.y + 3.5f;
		        		myTransform.position = respawnPos;
 	       		}
 	       		else
 	       		{
 	       				string strTg;
 	       		
					 	print("3");
					 	int i = -1;
					 	while(i < gmManager.mainFloorList.Count - 1)
					 	{
					 		i++;
							
							strTg = gmManager.mainFloorList[i].tag;
							
			 	       		// Picks the first Floor, Glass or Destroyed tile more than 2 units
			 	       		// ahead of the ball in x, else the last tile. The ball is placed on its x
			 	       		// and z, 2.8 units above it.
			 	       		if(
				            		gmManager.mainFloorList[i].position.x > myTransform.position.x + 2 
				        	   		&&  (strTg == "Floor" || strTg == "Glass" || strTg == "Destroyed")
					       	   )
					       	{
					       		break;
					       	}
			       	   }
		        	var respawnPos = myTransform.position;
		        	respawnPos.x = gmManager.mainFloorList[i].position.x;
		        	myTransform.position = respawnPos;
		        	
		        	respawnPos = myTransform.position;
		        	respawnPos.y = gmManager.mainFloorList[i].position.y + 2.8f;
		        	myTransform.position = respawnPos;
		        	
		        	respawnPos = myTransform.position;
		        	respawnPos.z = gmManager.mainFloorList[i].position.z;
		        	myTransform.position = respawnPos;
		        }
        }
        
		trail.enabled = false;

        playerIsControllable = true;
        
        playerIsDeath = false;
        
        // Each respawn starts with a fresh shield lasting shieldTime.
        StartCoroutine(ShieldToggleFunc(shieldTime, null));
    }

    /// <summary>
    /// Reloads the current level through the loading scene.
    /// </summary>
    public virtual void GameRestart ()
    {
        SafePlayerPrefsX.SetString("ToLoad", Application.loadedLevelName);		
        Application.LoadLevel("Loading Scene");
    }
    
    //Changing joystick position after return gui
    public virtual void ChangeJoystickPos()
    {
    	// The layout follows MyJoystick.joyPosStatic (0 puts effects at the right and the progress
    	// bar at the left, otherwise mirrored), while joystickPos, which sets the stacking
    	// direction of the icons, is read again from prefs.
    	if(MyJoystick.joyPosStatic == 0)
    	{
    		if(SafePlayerPrefsX.GetInt("JoystickPos", 1) == 0)
    		{
    			joystickPos = false;
    		}
    		else
    		{
    			joystickPos = true;
    		}
    		
    		stateShowBarX = (int) (Screen.width * 0.9f);
    		progBarX = 5;
    	}
    	else
    	{
    		if(SafePlayerPrefsX.GetInt("JoystickPos", 1) == 0)
    		{
    			joystickPos = false;
    		}
    		else
    		{
    			joystickPos = true;
    		}

    		stateShowBarX = (int) (Screen.width * 0.02f);
    		progBarX = Screen.width - progBarWidth - 5;
 	    }
    }
    
    /// <summary>
    /// Flashes the shield2 object for 0.2 s when the shield blocks a hit.
    /// </summary>
    public virtual IEnumerator Shield2Display()
    {
    	shield2.SetActive(true);
    	float tmpTime = Time.time;
    	while(!playerIsDeath && Time.time <= (tmpTime + 0.2f))
        	yield return null;
        	
    	shield2.SetActive(false);
    }
    
    /// <summary>
    /// With overlapping calls, the first to finish hides the label.
    /// </summary>
    public virtual IEnumerator DisplayAlreadyHave()
    {
    	alreadyHaveBool = true;
    	float tmpTime = Time.time;
    	
    	while(!playerIsDeath && Time.time <= (tmpTime + 1))
        	yield return null;
        	
    	alreadyHaveBool = false;
    }
    
    /// <summary>
    /// Waits in real time because GameStop has set timeScale to 0 by then, then shows the cached
    /// interstitial.
    /// </summary>
    public virtual IEnumerator DisplayAds(float val)
	{
        float pauseEndTime = Time.realtimeSinceStartup + val;
        while (Time.realtimeSinceStartup < pauseEndTime) yield return null;
        
        Chartboost.CBBinding.showInterstitial(null);
	}
}
