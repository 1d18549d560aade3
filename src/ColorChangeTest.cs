/*
 * Tints two materials from white toward red as curhealth falls below health, setting green and
 * blue to curhealth/health each frame; for example, 2.5 out of 5 gives (1, 0.5, 0.5).
 */
using UnityEngine;

public class ColorChangeTest : MonoBehaviour {

    public float health = 5;
    public float curhealth;

    public Material[] healthIndicators;

	// Use this for initialization
	void Start () {
        curhealth = health;
	}
	
	// Update is called once per frame
	void Update () {
        Debug.Log(curhealth / health);
        float newColor = curhealth / health;
        Debug.Log(newColor);
        healthIndicators[0].color = new Color(1, newColor, newColor);
        healthIndicators[1].color = new Color(1, newColor, newColor);
    }
}
