/*
 * Trails a chain of trigger spheres behind this object and turns each ball it triggers into score,
 * a blast and a return to the shared pool. Start builds the sphere array, so it must run before
 * Update, Activate, Deactivate or ResetPosition. Each frame the object is placed at the position
 * field, and isActive gates all trigger handling. Hits on tagged menu objects play a blast and
 * then load the next level, reload the current one, or quit or return to level 0.
 */
using UnityEngine;
using System.Collections;

public class LeadDestroyer : MonoBehaviour
{
	public bool showDestroyerSpheres;
	public int destroyerSphereCount = 3;
	public float destroyerSpheresRadius = 0.5f;
	public float destroyerSpheresSpeed = 25f;
	[System.NonSerialized]
	public int score;
	[System.NonSerialized]
	public string lastID;
	[System.NonSerialized]
	public int lastFingerID = -1;
	[System.NonSerialized]
	public bool isActive;
	[System.NonSerialized]
	public Vector3 position;

	private GUIText scoreText;
	private GameObject[] spheres;
	private Transform destroyerTR;
	private BallInstantiator ballInstantiator;
	private PoolingManager ballsPool;


	public void Start () //get score text and balls pool; also make the component spheres that trail the destroyer
	{
		ballInstantiator = GameObject.Find( "Ball Instantiator").GetComponent<BallInstantiator>();
		ballsPool = ballInstantiator.ballsPool;
		scoreText = GameObject.Find ( "ScoreText").GetComponent<GUIText>();
		// Each sphere gets a Destroyer component on the Destroyer layer, which Activate and
		// Deactivate switch together with this object.
		spheres = new GameObject[ destroyerSphereCount ];
		for ( var x = 0; x < destroyerSphereCount; x ++ )
		{
			spheres[x] = GameObject.CreatePrimitive ( PrimitiveType.Sphere );
			spheres[x].transform.position = transform.position;
			spheres[x].layer = LayerMask.NameToLayer( "Destroyer" );
			spheres[x].AddComponent<Destroyer>();
			spheres[x].GetComponent<Collider>().isTrigger = true;
			spheres[x].transform.localScale = new Vector3( destroyerSpheresRadius, destroyerSpheresRadius, destroyerSpheresRadius);
			if ( !showDestroyerSpheres )
				spheres[x].GetComponent<Renderer>().enabled = false;
		}
		if ( !showDestroyerSpheres )
			GetComponent<Renderer>().enabled = false;
		destroyerTR = GetComponent<Transform>();
		destroyerTR.localScale = new Vector3( destroyerSpheresRadius, destroyerSpheresRadius, destroyerSpheresRadius);
		position = destroyerTR.position;
	}



	public IEnumerator OnTriggerEnter ( Collider col ) //when triggered by a ball
	{
		// Pooled objects are named by a number, so name equality filters repeat hits from one
		// ball.
		if ( isActive && col.name != lastID )
		{
			// lastID is still recorded below even when scoring is skipped.
			if ( ! ballInstantiator.gameOver && ! ballInstantiator.inMenu )
			{
				//increment points on the basis of which ball is destroyed
				if ( col.tag == "Football" )
					score += 10;
				if ( col.tag == "Basketball" )
					score += 10;
				if ( col.tag == "Rugbyball" )
					score += 15;
				if ( col.tag == "Tennisball" )
					score += 20;
				if ( col.tag == "Beachball" )
					score += 5;
				if ( col.tag == "Grenade" )
				{
					StartCoroutine ( ballInstantiator.Blast ( "grenade", col.transform.position ));
					ballInstantiator.gameOver = true;
					JCBridge.LaunchAdInterstitial();
					print("GM leddes js ads");
				}
				else
					StartCoroutine ( ballInstantiator.Blast ( "ball", col.transform.position ));
				// Every scored object, grenade included, goes back to the pool inactive.
				ballsPool.Destroy ( col.gameObject.transform );
				scoreText.text = "SCORE: " + score;
			}
			lastID = col.name;

			if ( col.tag == "Play" )
			{
				ballInstantiator.play.SetActiveRecursively ( false );
				yield return StartCoroutine ( ballInstantiator.Blast ( "ball", col.transform.position ) );
				Application.LoadLevel ( Application.loadedLevel +1 );
			}

			else if  ( col.tag == "Retry" )
			{
				ballInstantiator.retry.SetActiveRecursively ( false );
				yield return StartCoroutine ( ballInstantiator.Blast ( "ball", col.transform.position ) );
				Application.LoadLevel ( Application.loadedLevel );
			}

			else if  ( col.tag == "Quit" )
			{
				ballInstantiator.quit.SetActiveRecursively ( false );
				yield return StartCoroutine ( ballInstantiator.Blast ( "grenade", col.transform.position ) );
				if ( ballInstantiator.inMenu )
					Application.Quit();
				else
					Application.LoadLevel ( 0 );
			}

			else
			{
				// After half a second the numeric name is raised by one so it no longer matches
				// lastID and the object can be hit again; int.Parse throws if the name is not a
				// number.
				yield return new WaitForSeconds ( 0.5f );
				col.name = string.Empty + ( int.Parse( col.name ) + 1 );
			}
		}
	}


	public void Update() //make destroyable sphere follow DestroyerSphere object with delay effect on each object
	{
		destroyerTR.position = position;

		// Vector3.Lerp clamps its factor to 1; at speed 25 and 60 frames per second each sphere
		// closes about 42% of its gap per frame, so lag builds along the chain.
		spheres[0].transform.position = Vector3.Lerp ( spheres[0].transform.position, destroyerTR.position, destroyerSpheresSpeed * Time.deltaTime );
		for ( var x = 1; x < destroyerSphereCount; x ++ )
			spheres[x].transform.position = Vector3.Lerp ( spheres[x].transform.position, spheres[x-1].transform.position, destroyerSpheresSpeed * Time.deltaTime );
	}


	/// <summary>
	/// Collapses the chain onto one point; the position field is left unchanged, so the next Update
	/// moves the destroyer back to it.
	/// </summary>
	public void ResetPosition( Vector3 position ) //if the objects get too spread out, reset them by making them close to each other again, using this functions
	{
		destroyerTR.position = position;
		for ( var x = 0; x < destroyerSphereCount; x ++ )
			spheres[x].transform.position = destroyerTR.position;
	}


	public void Activate ()
	{
		isActive = true;
		for ( var x = 0; x < destroyerSphereCount; x ++ )
			spheres[x].GetComponent<Destroyer>().isActive = true;
	}


	public void Deactivate ()
	{
		isActive = false;
		for ( var x = 0; x < destroyerSphereCount; x ++ )
			spheres[x].GetComponent<Destroyer>().isActive = false;
	}
}
