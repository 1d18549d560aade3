using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

//reads the stick's virtual axes and the taps outside the stick for the player
public class PlayerControls : MonoBehaviour {

	public enum tapType {none, singleTap, doubleTap}
	public tapType tap = tapType.none;

	public RectTransform joystickArea;	//set in inspector
	public float doubleTapTime = .3f;

	private GameMaster gamemaster;
	private bool tapWaiting = false;
	private float firstTapTime;

	void Start(){
		gamemaster = GameObject.FindGameObjectWithTag("GameMaster").GetComponent<GameMaster>();
	}

	void Update(){
		if(gamemaster.gameState != GameMaster.state.playing){
			tap = tapType.none;
			tapWaiting = false;
			return;
		}

		//a second tap in time makes a double tap, else the first one counts alone
		if(Input.GetMouseButtonDown(0) && !RectTransformUtility.RectangleContainsScreenPoint(joystickArea, Input.mousePosition)){
			if(tapWaiting){
				tap = tapType.doubleTap;
				tapWaiting = false;
			}
			else{
				tapWaiting = true;
				firstTapTime = Time.time;
			}
		}
		else if(tapWaiting && Time.time - firstTapTime > doubleTapTime){
			tap = tapType.singleTap;
			tapWaiting = false;
		}
	}

	//how far the stick is pushed, 0..1; the player turns to face the way it points
	public float isMoving(){
		float x = CrossPlatformInputManager.GetAxis("Horizontal");
		float y = CrossPlatformInputManager.GetAxis("Vertical");
		float pushed = Mathf.Min(1, new Vector2(x, y).magnitude);
		if(pushed > 0){
			transform.rotation = Quaternion.Euler(0, Mathf.Atan2(-y, x) * Mathf.Rad2Deg, 0);
		}
		return pushed;
	}

	public bool isAttacking(){
		return tap != tapType.none;
	}

	public bool isSpecialAttacking(){
		return tap == tapType.doubleTap;
	}
}
