using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Balls
{
	public Transform[] ballTypes; //the types of balls
	public int[] eachBallCount; //each ball's count which will be instantiated in the level
}

[System.Serializable]
public class Sounds
{
	public AudioClip[] swipeSounds;
	public AudioClip[] blastSounds;
	public AudioClip[] explosionSounds;
}

[System.Serializable]
public class BallBlastParticles
{
	public Transform[] particleType;
	public int[] eachParticleCount;
}

[System.Serializable]
public class ExplosionParticles
{
	public Transform[] particleType;
	public int[] eachParticleCount;
}

[System.Serializable]
public class BallInstantiator : MonoBehaviour
{
	public bool forTouchDevice; //is this a touch device?
	public bool inMenu; //are we in the menu
	
	public Transform ballInstantiator; //the instantiator component that instantiates the balls
	
	public List<LeadDestroyer> LeadDestroyers; //list of destroyers, can be increased for multiplayer support
	
	public Balls balls; //we elements of Balls struct we can give values from the inspector, we don't know how many balls will we have in the level at that time, but we will know
	public BallBlastParticles ballBlastParticles; //we elements of BallBlastParticles struct we can give values from the inspector, we don't know how many blast particles will we have in the level at that time, but we will know
	public ExplosionParticles explosionParticles; //we elements of ExplosionParticles struct we can give values from the inspector, we don't know how many explosion particles will we have in the level at that time, but we will know
	public Sounds sounds; //we elements of Sounds struct we can give values from the inspector, we don't know how many swipe,blast and explosion sounds will we have in the level at that time, but we will know
	
	public float particleLifeTime = 0.5f; //particles' lifetime to be destroyed from pool
	public float instantiateInterval = 1; //ball instantiate interval
	
	public float upForceMin = 9f; //balls will be shoot with random up force from this variable to maximum up force variable
	public float upForceMax = 11f; //balls will be shoot with random up force from minimum up force variable to this variable
	public float minAngle = 0.2f; //balls will be shoot with random angle from this variable to maximum angle variable
	public float maxAngle = 0.2f; //balls will be shoot with random angle from minimum angle variable to this variable
	public float rotationSpeed = 10f; //rotation Speed of balls
	public float swipeDistance = 50f; //minimum distance between the last sound and the current destroyer position
	
	public GUIText gameOverText; //GUI text to be shown when the game is over
	
	public AudioClip gameOverSound; //audio clip to be played when the game is over
	
	public GameObject play; //to-be-played button
	public GameObject retry; //to-be-retried button
	public GameObject quit; //to-be-quitted button
	
	private Vector3 lastSlicePosition = Vector3.zero; //last destroyer position
	private float timer = 0.0f; //variable we use to calculate time elapsed since the last ball instantiation
	private AudioSource swipeAudioSource; //audio source used to play swipe clips
	private AudioSource blastAudioSource; //audio source used to play blast clips
	private RaycastHit hit; //variable to hold raycast hit infos
	private LeadDestroyer destroyer; //variable used in the update to set destroyers' ids
	
	[System.NonSerialized]
	public PoolingManager ballsPool = new PoolingManager(); //balls' pool
	private PoolingManager ballBlastParticlesPool = new PoolingManager(); //blast particles' pool
	private PoolingManager explosionParticlesPool = new PoolingManager(); //explosion particles' pool
	
	[System.NonSerialized]
	public bool gameOver;//is the game over
	
	private Camera cam;//main camera variable
	private Ray ray;//ray variable to hold destroyers' screen/mouse0 positions
	private bool soundPlayed = false; //if we play gameover sound this bool is made true
	
    public void Start ()
    {
		swipeAudioSource = gameObject.AddComponent<AudioSource>();
		blastAudioSource = gameObject.AddComponent<AudioSource>();
		
		if(!inMenu)//we add objects to the pool only if we are in the level, so it doesn't waste memory in menu
		{
			ballsPool.AddObjects(balls.ballTypes,balls.eachBallCount);
			ballBlastParticlesPool.AddObjects(ballBlastParticles.particleType,ballBlastParticles.eachParticleCount);
			explosionParticlesPool.AddObjects(explosionParticles.particleType,explosionParticles.eachParticleCount);
		}
		
		cam = Camera.main;
    }
    
    public void Update ()
    {
		if(forTouchDevice)
		{
			int i;
			int j;
			Touch touch;
			
			for(i = 0; i < Input.touchCount; i++)
			{
				touch = Input.GetTouch(i);//we get the touch
				
				for(j = 0; j < LeadDestroyers.Count; j++)
				{
					if(LeadDestroyers[j].lastFingerID == touch.fingerId)
						destroyer = LeadDestroyers[j];//we match the current leaddestroyer and touch finger ID to make decisions in the execution for the activation and deactivation of the lead destroyers
				}
				
				ray = cam.ScreenPointToRay(touch.position);//we save touch position to the ray object
				
				//since touch began we check if the first touched lead destroyer is also logged before,
				//if the last touch's finger id doesn't match with the current touch's finger id,
				//we activate it and change its finger id
				//if LeadDestroyers doesn't contains current finger id(happens when two destroyers instantiated) we log the current finger ID for the new lead destroyer
				//logging the finger ID means logging it as a property of the LeadDestroyer script instance
				if(touch.phase == TouchPhase.Began)
				{
					if(i < LeadDestroyers.Count)
					{
						if(LeadDestroyers[i].lastFingerID == -1 || LeadDestroyers[i].lastFingerID != touch.fingerId)
						{
							LeadDestroyers[i].lastFingerID = touch.fingerId;//log the finger ID
							
							if(Physics.Raycast(ray,out hit,1000))//raycast with the parameters of ray, hit, and distance
							{
								LeadDestroyers[i].position = new Vector3(hit.point.x,hit.point.y,0);
								LeadDestroyers[i].ResetPosition(new Vector3(hit.point.x,hit.point.y,0));
							}
							
							LeadDestroyers[i].gameObject.GetComponent<TrailRenderer>().enabled = true;
							
							break;
						}
					}
					
					if(i >= LeadDestroyers.Count)//happens when two destroyers instantiated
						LeadDestroyers[LeadDestroyers.Count - 1].lastFingerID = touch.fingerId;//log the finger ID for the new lead destroyer
				}
				
				//if the touch position changed and the touch score matches with current lead destroyer
				//we check if it is activated, if it isn't we activate it
				//we save position of the new lead destroyer
				//we calculate distance between last lead destroyer position and the current touch position
				if(touch.phase == TouchPhase.Moved && destroyer.lastFingerID == touch.fingerId)
				{
					if(!destroyer.isActive)
						destroyer.Activate();
					
					if(Vector3.Distance(touch.position,lastSlicePosition) > swipeDistance)
					{
						PlaySwipe();//we play swipe
						
						lastSlicePosition = touch.position;
					}
					
					if(Physics.Raycast(ray,out hit,1000))//we raycast for each hit until hit point become parallel with the touch position
						destroyer.position = new Vector3(hit.point.x,hit.point.y,0);
				}
				
				//if touch phase changed to stationary we deactivate the destroyer, since we use the same destroyer for stationary touch
				if(touch.phase == TouchPhase.Stationary && destroyer.lastFingerID == touch.fingerId && destroyer.isActive)
					destroyer.Deactivate();
				
				//if touch phase changed to ended or canceled(user drag touch beyond limits) we look for the other touches to set our destroyer's finger ID
				//we use Input.touchCount-2 , since touch count data won't refresh in the same frame
				if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					if(destroyer.lastFingerID == touch.fingerId)
					{
						if(Input.touchCount > LeadDestroyers.Count)
							LeadDestroyers[LeadDestroyers.Count - 1].lastFingerID = Input.GetTouch(Input.touchCount-2).fingerId;
						else
						{
							destroyer.lastFingerID = -1;
							destroyer.Deactivate();
							destroyer.gameObject.GetComponent<TrailRenderer>().enabled = false;
							
						}
					}
				}
			}
		}
		else//we have same cases in the touch device but without futher details, so I won't comment this part
		{
			ray = cam.ScreenPointToRay(Input.mousePosition);
			
			if(Input.GetMouseButtonDown(0))
			{
				LeadDestroyers[0].Activate();
    	    	
				if(Physics.Raycast(ray,out hit,1000))
					LeadDestroyers[0].ResetPosition(new Vector3(hit.point.x,hit.point.y,0));
				
				LeadDestroyers[0].gameObject.GetComponent<TrailRenderer>().enabled = true;
			}
		
			if(Input.GetMouseButton(0))
			{
				if(Vector3.Distance(Input.mousePosition,lastSlicePosition) > swipeDistance)
    	        {
    	        	PlaySwipe();//we play swipe
    	        	
					lastSlicePosition = Input.mousePosition;
				}
				
				if(Physics.Raycast(ray,out hit,1000))
					LeadDestroyers[0].position = new Vector3(hit.point.x,hit.point.y,0);
    	    }
			
			if(Input.GetMouseButtonUp(0))
			{
				LeadDestroyers[0].gameObject.GetComponent<TrailRenderer>().enabled = false;
				LeadDestroyers[0].Deactivate();
			}
		}
		
		//================================
		
		int rotationDirection;
		
		if(!gameOver && !inMenu)
		{
			timer += Time.deltaTime;
			
			//if elapsed time is bigger than the time we set as interval, then we we instantiate a ball from one of the pools random type
			if(timer >= instantiateInterval)
			{
				Transform ball = ballsPool.Instantiate(balls.ballTypes[Random.Range(0,balls.ballTypes.Length)]);//we instantiate the ball
				
				ball.GetComponent<Rigidbody>().velocity = Vector3.zero;//we we set the velocity to zero just to make sure our torque rotates smoothly
				
				ball.position =  new Vector3(Random.Range(ballInstantiator.GetComponent<Collider>().bounds.min.x,ballInstantiator.GetComponent<Collider>().bounds.max.x),ballInstantiator.position.y,ballInstantiator.position.z);//we instantiate the ball in random position through the defined boundaries
				ball.GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(-minAngle,maxAngle),1f,0) * Random.Range(upForceMin,upForceMax),ForceMode.Impulse);//we shoot the ball up with some random up force and random angle
				rotationDirection = Random.Range(-1,1);
				
				if(rotationDirection==0) // we use -1 rotation to make rotate ccw possible
					rotationDirection = 1;
				
				ball.GetComponent<Rigidbody>().AddTorque(Vector3.forward * rotationSpeed * rotationDirection,ForceMode.Impulse);//we rotate the ball with a constant rotation speed
				timer=0;//since we instantiated the ball, we reset the timer
			}
		}
		else //in case of game over in the level, we show game over text, and activate the retry and quit buttons
		{
			if(!inMenu && soundPlayed == false)
			{
				gameOverText.enabled = true;//gameover text
				blastAudioSource.PlayOneShot(gameOverSound);
				retry.SetActiveRecursively(true);
				quit.SetActiveRecursively(true);
				soundPlayed = true;
			}
		}
    }
    
    public virtual void PlaySwipe ()
    {
		if(swipeAudioSource.isPlaying == false)//we play the audio source only when it finishes its last play job
		{
			swipeAudioSource.clip = sounds.swipeSounds[Random.Range(0,sounds.swipeSounds.Length)];//we change the clip to sound from an array of clips
			
			swipeAudioSource.Play();
		}
    }
    
    public virtual IEnumerator Blast ( string blastType ,   Vector3 objectPosition)
    {
        switch (blastType) {
        case "ball":
            blastAudioSource.PlayOneShot(sounds.blastSounds[Random.Range(0,sounds.blastSounds.Length)]);//we play one shot from the random array of blast sounds
            Transform ballBlastParticle = ballBlastParticlesPool.Instantiate(ballBlastParticles.particleType[Random.Range(0,ballBlastParticles.particleType.Length)]);//we instantiate a random particle from the blast particles sytem pool
            ballBlastParticle.position = objectPosition;//we set the position of the blast particle to the object position that we give as an argument
           
		    yield return new WaitForSeconds(particleLifeTime);//we wait for the particle lifetime which will be destroyed in that interval
           
		    ballBlastParticlesPool.Destroy(ballBlastParticle);//we destroy the particle
        break;
		case "grenade":
            blastAudioSource.PlayOneShot(sounds.explosionSounds[Random.Range(0,sounds.explosionSounds.Length)]);//we play one shot from the random array of explosion sounds
            Transform particle = explosionParticlesPool.Instantiate(explosionParticles.particleType[Random.Range(0,explosionParticles.particleType.Length)]);//we instantiate a random particle from the blast particles sytem pool
            particle.position = objectPosition;//we set the position of the explosion particle to the object position that we give as an argument
           
		    yield return new WaitForSeconds(particleLifeTime);//we wait for the particle lifetime which will be destroyed in that interval
           
		    explosionParticlesPool.Destroy(particle);//we destroy the particle
        break;
        }
    }
}
