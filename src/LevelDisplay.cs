using UnityEngine;

//a hack to display a readout without a lot of fuss
public class LevelDisplay : MonoBehaviour {

	public GameObject level1;
	public UILabel levelReadout;
	
	private bool levelDisplay = true;
	
	private int timerOff;
	
	private string currentLevel = " ";
	
	// Use this for initialization
	void Start () {
		
		// The label stays up for 120 frames, so on-screen time depends on frame rate.
		timerOff = 120;
		//Set the level display to come up for 120 frames or so - then turn it off
		
		if (Application.loadedLevelName == "final_level_Title"){
			// Not part of the else-if chain below, so the title scene also falls into the final
			// else and its timer is set to 0.
			currentLevel = " ";
		}
		
		if (Application.loadedLevelName == "final_level_01"){
			currentLevel = "Level 1";
		}
		else if (Application.loadedLevelName == "final_level_02"){
			currentLevel = "Level 2";
		}
		else if (Application.loadedLevelName == "final_level_03"){
			currentLevel = "Level 3";
		}
		else if (Application.loadedLevelName == "final_level_04"){
			currentLevel = "Level 4";
		}
		else if (Application.loadedLevelName == "final_level_05"){
			currentLevel = "Level 5";
		}
		else if (Application.loadedLevelName == "final_level_06"){
			currentLevel = "Level 6";
		}
		else if (Application.loadedLevelName == "final_level_07"){
			currentLevel = "Level 7";
		}
		else if (Application.loadedLevelName == "final_level_08"){
			currentLevel = "Level 8";
		}
		else if (Application.loadedLevelName == "final_level_09"){
			currentLevel = "Level 9";
		}
		else if (Application.loadedLevelName == "final_level_10"){
			currentLevel = "Level 10";
		}
		else if (Application.loadedLevelName == "final_level_open"){
			currentLevel = "Congratulations!\nFree Play Unlocked!";
		}
		else {
			// currentLevel keeps its blank for unlisted scenes.
			timerOff = 0;
			//no label, turn it off
		}
		//assign the text readout to the 2d label
		levelReadout.text = currentLevel;
		
		// Always switched on first; Update hides it once timerOff has counted down to 0.
		NGUITools.SetActive(level1, true);
		levelDisplay = true;
	}
	
	// Update is called once per frame
	void Update () {
	
		if (timerOff > 0){
			timerOff = timerOff -1;
		}
		else 
		{
			NGUITools.SetActive(level1, false);
		}
	}
}
