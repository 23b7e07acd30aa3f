/*
 * On click, runs page script that sends the browser to a partner page, unless the page already
 * defines a function named sn.
 */
using UnityEngine;
public class isOnURL : MonoBehaviour {

	void OnClick(){
		Application.ExternalEval("if(typeof sn == 'function'){ null; }else{ window.location = 'http://www.partner-games.example/truck-games?isparkimp=1&isparksrc=PARTNER&isparkch=TRUCK.RUN&isparkdp=referral'; }");
	}
}
