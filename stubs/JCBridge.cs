// A stand-in for the Java bridge plug-in (interstitial ads and the play service): no network, no account.
// An ad is a line on the console, counted; the play service answers a connect at once.
using UnityEngine;

public class JCBridge : MonoBehaviour
{
	public static int adsShown;

	public static void LaunchAdInterstitial ()
	{
		adsShown++;
		Debug.Log("ad: interstitial");
	}

	public void ConnectToPlaySertivce ()
	{
		gameObject.SendMessage("PlayerConnectd");
	}
}
