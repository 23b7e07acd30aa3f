using UnityEngine;

public class newTimer : MonoBehaviour {
	public UILabel label;
	public float myTimer;
	public int currentSeconds;
	void Awake() {
		myTimer = 0.0f;//Start playing timer at 0
	}
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		myTimer += Time.deltaTime;//Creates timer which uses the deltatime of game to guarantee it displays correctly
		// Rounds to the nearest second, so 59.6s already shows 1:00.
		currentSeconds = Mathf.RoundToInt (myTimer);//rounds the timer to the nearest int
		int seconds = currentSeconds % 60;//Everytime you reach 60, int returns to 0 (aka 60 seconds)
		// Minutes wrap at 60 and hours are not shown: 3725s shows 2:05.
		int minutes = (currentSeconds /  60) % 60; //Divides the currentseconds by 60 and then gets remainder after collected
		
		string displaySeconds = minutes.ToString() + ":";//displays in this style min:sec
		if(seconds > 9)//Only pad with a "0" if sec < 10
		{
			displaySeconds += seconds.ToString();
		}else{
			displaySeconds = displaySeconds + "0" + seconds.ToString();
		}
		//Updates the label with the timer
		label.text = "Timer: "+ displaySeconds;
	}
}
