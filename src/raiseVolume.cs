using UnityEngine;

public class raiseVolume : MonoBehaviour {
	/// <summary>
	/// Static so a loss can be flagged from elsewhere; true fades out, false fades in.
	/// </summary>
	public static bool isUp;
	// Use this for initialization
	void Start () 
	{
		isUp = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		/// If loss has not occured, then raising volume back up
		if (!isUp && AudioListener.volume < 1.0f && !toggleAudio.isMuted)
		{//If not yet lost and volume can be raised and is not muted, then crank the volume back up
			// Steps are per frame; at 60 fps a fade-in from silence takes about 1.7s and a
			// fade-out about 0.6s.
			AudioListener.volume += 0.01f; //Updates in increments of .01 per frame
		}
		/// If Crate has fallen and loss occured
		if(isUp && AudioListener.volume >0.0f && !toggleAudio.isMuted)
		{//once lost, but still have volume, keep going until 0
			AudioListener.volume -= 0.03f; //Update in increments of .03 to lower quicker than raised
		}
	}
}
