using UnityEngine;
using UnityEngine.UI;

//a full-screen image that shows a colour and fades it out
public class OverlayColorEffecter : MonoBehaviour {

	private Image overlay;
	private Color effectColor;
	private float effectTime, curEffectTime;

	void Awake(){
		overlay = GetComponent<Image>();
	}

	public void doEffect(Color color, float time){
		effectColor = color;
		effectTime = curEffectTime = time;
		overlay.color = color;
		overlay.enabled = true;
	}

	void Update(){
		if(curEffectTime > 0){
			curEffectTime -= Time.deltaTime;
			overlay.color = new Color(effectColor.r, effectColor.g, effectColor.b, effectColor.a * Mathf.Max(0, curEffectTime) / effectTime);
			if(curEffectTime <= 0){
				overlay.enabled = false;
			}
		}
	}
}
