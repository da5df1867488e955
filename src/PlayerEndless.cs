using UnityEngine;
using System.Globalization;

[System.Serializable]
public class PlayerEndless : MonoBehaviour
{
	
	//Variables
	
	public float speed = 6.0F;
	public float jumpSpeed = 8.0F;
	public float gravity = 10.0F;

	[System.NonSerialized]
    public static bool soundSituation;
	[System.NonSerialized]
    public static Transform playerStaticTransform;
	[System.NonSerialized]
    public static PlayerEndless instance;
    
    // The pooled enemies read these each time they are placed.
	[System.NonSerialized]
    public static float soldierCallTime = 4f;
	[System.NonSerialized]
    public static float turretTweenTime = 2f;
	[System.NonSerialized]
    public static float spaceTweenTime = 3f;

    public MyJoystickEndless moveJoystick;
    public AudioSource jumpSound;
    public Transform coinEffect;
    
    //Pools, filled from the prefabs at start
    public GameObject soldierPrefab;
    public GameObject turretPrefab;
    public GameObject spacePrefab;
    public int poolSize = 5;
    public ObjectPool soldierPool;
    public ObjectPool turretPool;
    public ObjectPool spacePool;
    
    // An enemy is placed every spawnGap units, spawnAhead in front of the player.
    public float spawnAhead = 40f;
    public float spawnGap = 10f;
    float nextSpawnX;

    public int coinCount;

    Transform myTransform;
    CharacterController controller;
    Vector3 moveDirection = Vector3.zero;
    float vertVel;
    Vector3 startPosition;
    
    //GUI Variables
    public GUISkin inGameGUI;
    bool joystickPos;
    Rect scoreRect;
    Rect coinRect;

    public virtual void Awake ()
    {
    	instance = this;
    	playerStaticTransform = transform;
    	
		//Sound Situation
    	if(SafePlayerPrefsX.GetInt("Sound", 1) == 0)
    	{
	    	soundSituation = false;
    	}
    	else
    	{
	    	soundSituation = true;
    	}
    }

    public virtual void Start ()
    {
	 	myTransform = transform;
	    controller = (CharacterController) GetComponent(typeof(CharacterController));
		startPosition = myTransform.position;
		nextSpawnX = startPosition.x + spawnGap;
		
		coinCount = SafePlayerPrefsX.GetInt("Coin Count", 0);
		
		soldierPool = new ObjectPool(soldierPrefab, poolSize);
		turretPool = new ObjectPool(turretPrefab, poolSize);
		spacePool = new ObjectPool(spacePrefab, poolSize);
		
		ChangeJoystickPos();
		
        Pause pauseToPlay = (Pause) GameObject.FindWithTag("Pause Image").GetComponent("Pause");
        StartCoroutine (pauseToPlay.PauseToPlay());
    }

    public virtual void Update ()
    {
		//GAME MOVE
        moveDirection = new Vector3(moveJoystick.position.x , 0, moveJoystick.position.y);
        moveDirection = myTransform.TransformDirection(moveDirection);
        moveDirection *= speed;

        // Every landing resets vertical speed to jumpSpeed, so the ball bounces without any input.
        if (controller.isGrounded)
        {
			if(soundSituation)
				jumpSound.Play();
			
            vertVel = jumpSpeed;
        }

        vertVel -= gravity * Time.deltaTime;
        moveDirection.y = vertVel;
        controller.Move(moveDirection * Time.deltaTime);
        
        while(nextSpawnX < myTransform.position.x + spawnAhead)
        {
        	PlaceEnemy(nextSpawnX);
        	nextSpawnX += spawnGap;
        }
    }
    
    /// <summary>
    /// Takes a soldier, a turret or a space ship from its pool and places it at x, at its prefab's
    /// height. A ship's z lies on both sides of -4, so both sway directions occur.
    /// </summary>
    public virtual void PlaceEnemy(float x)
    {
    	int kind = UnityEngine.Random.Range(0, 3);
    	
    	if(kind == 0)
    		soldierPool.GetElement(new Vector3(x, soldierPrefab.transform.position.y, UnityEngine.Random.Range(-6f, 6f)));
    	else if(kind == 1)
    		turretPool.GetElement(new Vector3(x, turretPrefab.transform.position.y, UnityEngine.Random.Range(-6f, 6f)));
    	else
    		spacePool.GetElement(new Vector3(x, spacePrefab.transform.position.y, UnityEngine.Random.Range(-8f, 0f)));
    }
    
    public virtual void OnTriggerEnter(Collider other)
    {
    	if(other.gameObject.tag == "Coin")
		{
			coinCount++;
			Instantiate(coinEffect, other.transform.position, Quaternion.identity);
			Destroy(other.gameObject);
		}
    }
    
    /// <summary>
    /// This run's score: the distance run along x.
    /// </summary>
    public virtual float Score()
    {
    	return myTransform.position.x - startPosition.x;
    }

    public virtual void OnGUI()
    {
    	GUI.skin = inGameGUI;
    	
        if(Event.current.type == EventType.Repaint)
        {
        	GUI.Label(scoreRect, Score().ToString("F1"));
        	GUI.Label(coinRect, " x " + coinCount);
        }
    }
    
    /// <summary>
    /// Puts score (-1 means this run's) into the nine rows of "Scores" and "Scores Name", highest
    /// first, under the name "Player"; the rows below move down and the last drops off.
    /// </summary>
    public virtual void NewHighScore(int score)
    {
    	float newScore = (score == -1) ? Score() : score;
    	string[] scoreArray = SafePlayerPrefsX.GetStringArray("Scores", "0", 9);
    	string[] scoreNameArray = SafePlayerPrefsX.GetStringArray("Scores Name", "--", 9);
    	
    	for(int i = 0; i < 9; i++)
    	{
    		if(newScore > UnityScript.Lang.UnityBuiltins.parseFloat(scoreArray[i]))
    		{
    			for(int j = 8; j > i; j--)
    			{
    				scoreArray[j] = scoreArray[j - 1];
    				scoreNameArray[j] = scoreNameArray[j - 1];
    			}
    			scoreArray[i] = newScore.ToString("F1", CultureInfo.InvariantCulture);
    			scoreNameArray[i] = "Player";
    			
    			SafePlayerPrefsX.SetStringArray("Scores", scoreArray);
    			SafePlayerPrefsX.SetStringArray("Scores Name", scoreNameArray);
    			return;
    		}
    	}
    }

    public virtual void GameRestart ()
    {
        SafePlayerPrefsX.SetString("ToLoad", Application.loadedLevelName);		
        Application.LoadLevel("Loading Scene");
    }
    
    /// <summary>
    /// The score and coins go on the side away from the joystick.
    /// </summary>
    public virtual void ChangeJoystickPos()
    {
		if(SafePlayerPrefsX.GetInt("JoystickPos", 1) == 0)
		{
			joystickPos = false;
		}
		else
		{
			joystickPos = true;
		}
		
		int labelWidth = Screen.width / 6;
		int labelHeight = Screen.height / 12;
		float labelX = joystickPos ? 10 : Screen.width - labelWidth - 10;
		
		scoreRect = new Rect(labelX, 10, labelWidth, labelHeight);
		coinRect = new Rect(labelX, 10 + labelHeight, labelWidth, labelHeight);
    }
}
