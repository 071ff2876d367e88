using UnityEngine;

public class LiveObject : MonoBehaviour 
{
    
    /// <summary>
    /// Being static, the flag survives scene loads. The first instance is kept and later copies
    /// destroy themselves.
    /// </summary>
    public static bool isCreated =false;
    
	// Use this for initialization
	void Start () 
    {
        if(isCreated == true)
        {
            Destroy(this.gameObject);
        }else
        {
            DontDestroyOnLoad(this.gameObject);    
            isCreated = true;
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	    
	}
}
