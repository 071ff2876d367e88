using UnityEngine;
using System.Collections;

[System.Serializable]
public class Destroyer : MonoBehaviour
{
	[System.NonSerialized]
	public bool isActive;//is destroyer active
	
	private GUIText scoreText; //score GUItext
	
	private BallInstantiator ballInstantiator;
	private PoolingManager ballsPool;
	private LeadDestroyer leadDestroyer;
	
	public void Start ()
    {
		ballInstantiator = GameObject.Find("Ball Instantiator").GetComponent<BallInstantiator>();
		leadDestroyer = GameObject.Find("Lead Destroyer").GetComponent<LeadDestroyer>();
		ballsPool = ballInstantiator.ballsPool;
		scoreText = GameObject.Find("ScoreText").GetComponent<GUIText>();
    }
    
    public IEnumerator OnTriggerEnter ( Collider col )
    {
		//if destroyer is active and the last collided object's ID doesn't match hit object's ID
		if(isActive == true && col.name != leadDestroyer.lastID)// I implemented this kind of system because some objects can collide with each other just like the TriggerStay, but real we need is trigger enter, so then I decided to use an ID system
		{
			if(ballInstantiator.gameOver == false && !ballInstantiator.inMenu) //if it is not the end of the game and not in the menu
        	{
        	 	//we increment the score according to hit ball's type
        	 	//this section is a little bit repetitive, but this is the optimum way to assign different score values to different ball types, instead of Destroyer.cs we could assign these values to the "Ball" script, but it wouldn't be efficient
        		if(col.tag == "Football")
        			leadDestroyer.score += 10;
			
				if(col.tag == "Basketball")
        			leadDestroyer.score += 10;
        	 	
				if(col.tag == "Rugbyball")
        			leadDestroyer.score += 15;
        	 	
				if(col.tag == "Tennisball")
        			leadDestroyer.score += 20;
        	 	
				if(col.tag == "Beachball")
        			leadDestroyer.score += 5;
        	 	
        	 	if(col.tag == "Grenade")
        	 	{
					StartCoroutine(ballInstantiator.Blast("grenade",col.transform.position));//we play explosion effect for grenade
					ballInstantiator.gameOver = true;//since we hit grenade it is the end of the game
					print("GM des js");
        	 	}
        	 	else //if it weren't grenade
        	 	{
					StartCoroutine(ballInstantiator.Blast("ball",col.transform.position));//we play blast particle
        	 	}
			
				ballsPool.Destroy(col.gameObject.transform);//we destroy the destroyed ball
        		
				scoreText.text = "SCORE: " + leadDestroyer.score;//refresh the score text
			}
			
			leadDestroyer.lastID = col.name;//we save destroyer's last object id to make sure with isActive bool that the OnTriggerEnter will only work once per destroyer
			
			//if we touch the tag name of touched button, we play blast, then set the button inactive, send the touched ball to pool, then hit the button if we defined one
        	if(col.tag == "Play")
        	{
            	ballInstantiator.play.SetActiveRecursively(false);//we set the play button passive
        	 	yield return StartCoroutine( ballInstantiator.Blast("ball",col.transform.position));//we play the blast particle
				
				Application.LoadLevel(Application.loadedLevel+1);//then work we want to execute
        	}
			else if(col.tag == "Retry")
        	{
        	 	ballInstantiator.retry.SetActiveRecursively(false);
        	 	yield return StartCoroutine(ballInstantiator.Blast("ball",col.transform.position));
				
				Application.LoadLevel(Application.loadedLevel);
			}
			else if(col.tag == "Quit")
        	{
				ballInstantiator.quit.SetActiveRecursively(false);
        	  	yield return StartCoroutine(ballInstantiator.Blast("grenade",col.transform.position));
				
				if(ballInstantiator.inMenu)
					Application.Quit();
				else
					Application.LoadLevel(0);
			}
			else
			{
				yield return new WaitForSeconds(0.5f);//here we are waiting for the possible touch restrictors to be refreshed, since the destroy function of pool waits for 1 frame
				
				col.name = string.Empty + (int.Parse(col.name)+1);//increment col.name numerically as a string for avoiding further slicings or other returns per destroyer
			}
        }
    }
}
