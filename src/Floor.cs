using UnityEngine;

//Floor Script
//every ball that hits the floor is sent back to the pool, and when maxFallCount normal balls have fallen the game is over

[System.Serializable]
public class Floor : MonoBehaviour
{
	BallInstantiator ballInstantiator;
	PoolingManager ballsPool;
	
	public int maxFallCount;
	
	int fallenBallCount;
	
	public Floor ()
	{
		maxFallCount = 3;
	}
	
	public void Start ()
	{
		ballInstantiator = GameObject.Find("Ball Instantiator").GetComponent<BallInstantiator>();
		ballsPool = ballInstantiator.ballsPool;
	}
	
	public void OnTriggerEnter ( Collider col )
	{
        if(col.tag != "Grenade")
        {
            fallenBallCount++;
			
            if(fallenBallCount >= maxFallCount)
            {
				ballInstantiator.gameOver = true;
                print("gameover ");
                JCBridge.LaunchAdInterstitial();
                fallenBallCount = 0;
            }
        }
		
       	ballsPool.Destroy(col.gameObject.transform);	
	}
}
