/*
 * Every frame, this replays the run clip and moves the object along its local right axis at 50
 * units per second.
 */
using UnityEngine;

public class AnimationTest : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		GetComponent<Animation>().Play("run");
		transform.Translate(Vector3.right * 50*Time.deltaTime);
	}
}
