/*
 * Starts the Animation clip named by anim when the object starts.
 */
using UnityEngine;

public class SaveTestScrip : MonoBehaviour
{
	public string anim = string.Empty;
	// Use this for initialization
	void Start ()
	{
		GetComponent<Animation>().Play(anim);

	}
}
