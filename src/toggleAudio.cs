using UnityEngine;

public class toggleAudio : MonoBehaviour {

	public static bool isMuted = false;

	void OnClick () {
		//check if the audio is muted or not
		//if not, mute it
		//if it's muted, unmute it

		if (AudioListener.volume == 0){
			
			isMuted = false;
			
			AudioListener.volume = 1;
		}
		else{
			isMuted = true;
			AudioListener.volume= 0;
		}
	}
}
