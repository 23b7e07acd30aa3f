/*
 * On click, records an analytics milestone and then asks the hosting web page to run a script call
 * that opens a partner page.
 */
using UnityEngine;
using System;
using PlaynomicsPlugin;
public class goToURLBaller : MonoBehaviour {

    private long GetTimeInTicks()
    	{
 		return System.DateTime.Now.Ticks;    	
	}

	void OnClick(){
		// The current local time in ticks serves as the player id.
		long playerId = GetTimeInTicks();
		PlaynomicsInternal.instance.milestone(playerId, "Clicked URL - Partner Site Icon");
		Application.ExternalEval("wn('http://www.partner-games.example/truck-games?isparkimp=1&isparksrc=PARTNER&isparkch=TRUCK.RUN&isparkdp=referral');");
	}
	void Update () {
	}
}
