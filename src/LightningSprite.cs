/*
 * Hides its GameObject after it has been active for about enabledTime seconds. resetTime restarts
 * that countdown.
 */
using UnityEngine;

public class LightningSprite : MonoBehaviour {
	
	private int enabledTime = 1;
	private float curEnabledTime;
	
	void Update () {
		
		if(curEnabledTime <= 0 && this.gameObject.activeSelf){
			// The timer is refilled before hiding, so the next activation lasts a full second.
			curEnabledTime = enabledTime;
			this.gameObject.SetActive(false);
		}
		else if(this.gameObject.activeSelf){
			curEnabledTime -= 1 * Time.deltaTime;
		}
	}
	
	public void resetTime(){
		curEnabledTime = enabledTime;
	}
}
