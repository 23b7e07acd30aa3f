/*
 * Counts crates inside this trigger volume. On entry it flips a tag from the missing name to the
 * present name and adds one; on exit it flips the tag back and subtracts one. The total lives in a
 * static counter. After any crate has entered, an empty volume shows a failure message and nearly
 * freezes time. After alarm1 frames, it restores time and calls the level reset.
 */
using UnityEngine;

public class smallInVolume : MonoBehaviour {
	
	public Reset failed;
	
	//a public variable to be returned in the scoreKeeper scripts
	public static int numberOfCrates = 0;
	
	public UILabel youFailed;
	
	public static bool canReset = false;
	
	public int alarm1 = 120;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		//reset if the number is 0
		if (numberOfCrates <1 && canReset == true){
			raiseVolume.isUp = true;
			youFailed.text = "You Lost your Crates!";
			// alarm1 counts frames rather than seconds, because Update still runs every frame
			// while timeScale is tiny.
			alarm1--;
			Time.timeScale = .000001f;
			if (alarm1 <1){
				raiseVolume.isUp = false;
				alarm1 = 0;
				youFailed.text = string.Empty;
				Time.timeScale = 1;
				failed.resetLevel();
			}
		}
		
	}
	
	void OnTriggerEnter(Collider other){
		if (other.tag == "sMissing"){
			other.tag = "smallCrate";
			print("small crates are great!");
		
			numberOfCrates = numberOfCrates +1;
			canReset = true;
		}
		
		if (other.tag == "largeMissing"){
			other.tag = "largeCrate";
			print("large crates ROCK!");
			
			numberOfCrates = numberOfCrates +1;
			canReset = true;
		}
	}
	
	void OnTriggerExit (Collider other){
		if (other.tag == "smallCrate"){
				print("LOST A small CRATE!");
				other.tag = "sMissing";
			
				numberOfCrates = numberOfCrates -1;
		}

		if (other.tag == "largeCrate"){
			print("LOST A LARGE CRATE!");
			other.tag = "largeMissing";
			
			numberOfCrates = numberOfCrates -1;
		}
	}
	
}
