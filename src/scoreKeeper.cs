/*
 * Builds the end-of-level score display. Start picks three target times in seconds from the loaded
 * scene name. Each frame, Update reads the static crate counts and turns them into points at 500
 * per small crate and 1000 per large crate. It writes the three targets as m:ss labels and picks a
 * time bonus by comparing freezeTimer.capTime against the targets. The total goes to a label. The
 * crate counts are static, so every instance shares them, and this class never resets them.
 */
using UnityEngine;

//called when you finish the level
//keeps score and time and other variables stored and calculated
//displays, or is displayed by the victory screen
public class scoreKeeper : MonoBehaviour {

	public newTimer myCurrentTime;
	/// <summary>
	/// When this is null, the compared time is 0. Every target is 0 or more, so a null freezeTimer
	/// always earns the 2000 bonus.
	/// </summary>
	public SmallCrateDropOff freezeTimer;
	
	//total amount for small crates picked up and large
	public static int smallCrateNumber = 0;
	public int smallScore;
	public static int largeCrateNumber;
	public int largeScore;
	public int timeBonus;
	
	public UILabel labelSmallCrate;
	public UILabel labelLargeCrate;
	public UILabel labelTimePoints;
	public UILabel labelTotalPoints;
	
	//2d display for how many crates were picked up
	public UILabel labelSmallCount;
	public UILabel labelLargeCount;
	
	public UILabel labelTimerCount;
	
	/// <summary>
	/// Target times in seconds, in ascending order for each level. They stay at 0 for any scene
	/// that Start does not list.
	/// </summary>
	private float firstTimer;
	private float secondTimer;
	private float thirdTimer;
	
	//target times for each level
	public UILabel targetTimeOne;
	public UILabel targetTimeTwo;
	public UILabel targetTimeThree;

	// Use this for initialization
	void Start () {
		
		// For an unlisted scene all three targets stay 0, so a capTime of 0 earns 2000 and any
		// positive capTime earns 0.
		if (Application.loadedLevelName == "final_level_01"){
			firstTimer = 20;
			secondTimer = 22;
			thirdTimer = 24;
		}
		else if (Application.loadedLevelName == "final_level_02"){
			firstTimer = 22;
			secondTimer = 25;
			thirdTimer = 28;
		}
		else if (Application.loadedLevelName == "final_level_03"){
			firstTimer = 25;
			secondTimer = 29;
			thirdTimer = 33;
		}
		else if (Application.loadedLevelName == "final_level_04"){
			firstTimer = 34;
			secondTimer = 40;
			thirdTimer = 46;
		}
		else if (Application.loadedLevelName == "final_level_05"){
			firstTimer = 45;
			secondTimer = 51;
			thirdTimer = 57;
		}
		else if (Application.loadedLevelName == "final_level_06"){
			firstTimer = 54;
			secondTimer = 62;
			thirdTimer = 70;
		}
		else if (Application.loadedLevelName == "final_level_07"){
			firstTimer = 59;
			secondTimer = 66;
			thirdTimer = 73;
		}
		else if (Application.loadedLevelName == "final_level_08"){
			firstTimer = 69;
			secondTimer = 78;
			thirdTimer = 87;
		}
		else if (Application.loadedLevelName == "final_level_09"){
			firstTimer = 73;
			secondTimer = 82;
			thirdTimer = 91;
		}
		else if (Application.loadedLevelName == "final_level_10"){
			firstTimer = 110;
			secondTimer = 120;
			thirdTimer = 130;
		}
	}
	
	// Update is called once per frame
	void Update () {		
		//fancy display for # of crates (' x')
		labelSmallCount.text = "Small Crates x " + smallCrateNumber;
		labelLargeCount.text = "Large Crates x " + largeCrateNumber;
		
		//number of small crates (500)
		smallScore = smallCrateNumber * 500;
		// Points are recomputed from the static counts every frame, so the labels follow any
		// change made to those counts elsewhere.
		labelSmallCrate.text = smallScore.ToString();
		
		//# of large crates (1000)
		largeScore = largeCrateNumber * 1000;
		labelLargeCrate.text = largeScore.ToString();
		
		//target time
		//time codes
		int totalSecondsOne = Mathf.RoundToInt(firstTimer);
		// Splits whole seconds into minutes and seconds. For example, 73 gives 1 and 13, shown as
		// 1:13, and 130 gives 2:10. Minutes wrap after 59 because of the % 60.
		int secondsRemOne = totalSecondsOne % 60;
		int minutesRemOne = (totalSecondsOne/60) % 60;
		string textTimeOne = minutesRemOne.ToString() + ":";
		// Seconds below 10 get a leading zero, so 65 shows as 1:05 rather than 1:5.
		if (secondsRemOne >9){
			textTimeOne = textTimeOne + secondsRemOne.ToString();
		}
		else {
			textTimeOne = textTimeOne + "0" + secondsRemOne.ToString();
		}
		
		targetTimeOne.text = "1st - " + textTimeOne;
		
		int totalSecondsTwo = Mathf.RoundToInt(secondTimer);
		int secondsRemTwo = totalSecondsTwo % 60;
		int minutesRemTwo = (totalSecondsTwo/60) % 60;
		string textTimeTwo = minutesRemTwo.ToString() + ":";
		if (secondsRemTwo >9){
			textTimeTwo = textTimeTwo + secondsRemTwo.ToString();
		}
		else {
			textTimeTwo = textTimeTwo + "0" + secondsRemTwo.ToString();
		}
		
		targetTimeTwo.text = "2nd - " + textTimeTwo;
		
		int totalSecondsThird = Mathf.RoundToInt(thirdTimer);
		int secondsRemThird = totalSecondsThird % 60;
		int minutesRemThird = (totalSecondsThird/60) % 60;
		string textTimeThird = minutesRemThird.ToString() + ":";
		if (secondsRemThird >9){
			textTimeThird = textTimeThird + secondsRemThird.ToString();
		}
		else {
			textTimeThird = textTimeThird + "0" + secondsRemThird.ToString();
		}
		
		targetTimeThree.text = "3rd - " + textTimeThird;
		
		//bonus based on time
		timeBonus = 0;
		
		int freeze = 0;
		if (freezeTimer != null){
			freeze = freezeTimer.capTime ;
		}
		int targetTime = Mathf.RoundToInt(firstTimer);
		int targetTimeTwoFinal = Mathf.RoundToInt(secondTimer);
		int targetTimeThreeFinal = Mathf.RoundToInt(thirdTimer);
		
		// Tiers are tested fastest first, and a time equal to a target meets it. On level 2 (22,
		// 25, 28), a capTime of 25 fails the first test and earns 1500, while 29 earns 0.
		if (freeze <= targetTime){
			timeBonus = 2000;
		}
		
		else if (freeze <= targetTimeTwoFinal){
			timeBonus = 1500;
		}
		else if (freeze <= targetTimeThreeFinal){
			timeBonus = 1000;
		}
		else {
			timeBonus = 0;
		}
		
		labelTimePoints.text = timeBonus.ToString();
		
		//display total score
		int totalScore = smallScore + largeScore + timeBonus;
		
		// Example on level 1 with 3 small crates, 1 large crate and a capTime of 21: 1500 + 1000 +
		// 1500 = 4000.
		labelTotalPoints.text = totalScore.ToString();
	}
	
	public static void scoreReadout(){
	}
}
