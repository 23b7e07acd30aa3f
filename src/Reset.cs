using UnityEngine;

//called by smallInVolume once every crate has fallen out of the truck
public class Reset : MonoBehaviour {

	public void resetLevel () {
		//statics outlive a level load, so put the crate count back as a level starts
		smallInVolume.numberOfCrates = 0;
		smallInVolume.canReset = false;
		
		Application.LoadLevel(Application.loadedLevelName);
	}
}
