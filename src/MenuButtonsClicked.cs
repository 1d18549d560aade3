/*
 * Start finds four buttons and four windows by child name under this object and wires each button
 * to toggle its own window. Opening a window first closes all four through closeOpenWindows, so
 * these handlers keep at most one window open. A second click on an open window's button closes
 * it.
 */
using UnityEngine.UI;
using UnityEngine;

public class MenuButtonsClicked : MonoBehaviour {
	private Button btnUpgrade, btnLevels, btnClans, btnHint;
	private GameObject windowUpgrades, windowLevels, windowClans;
	[HideInInspector]
	public GameObject windowHint; 
	
	/// <summary>
	/// This is static and shared, so LevelSelect plays it too. It stays null until this Start runs,
	/// and if several instances run, the last one to Start wins.
	/// </summary>
	public static AudioSource soundClick;
	
	void Start () {
	
		btnUpgrade = this.gameObject.transform.Find("btnUpgrade").GetComponent<Button>();
		btnUpgrade.onClick.AddListener(()=>{btnUpgradeClicked();});
		btnLevels = this.gameObject.transform.Find("btnLevels").GetComponent<Button>();
		btnLevels.onClick.AddListener(()=>{btnLevelsClicked();});
		btnClans = this.gameObject.transform.Find("btnClans").GetComponent<Button>();
		btnClans.onClick.AddListener(()=>{btnClansClicked();});
		btnHint = this.gameObject.transform.Find("btnHint").GetComponent<Button>();
		btnHint.onClick.AddListener(()=>{btnHintClicked();});
		
		windowUpgrades = this.gameObject.transform.Find("upgradeWindow").gameObject;
		windowLevels = this.gameObject.transform.Find("levelWindow").gameObject;
		windowClans = this.gameObject.transform.Find("clanWindow").gameObject;
		windowHint = this.gameObject.transform.Find("hintPanel").gameObject;
		
		soundClick = this.GetComponent<AudioSource>();
	}
	
	void btnUpgradeClicked(){
		soundClick.Play ();
		if (!windowUpgrades.activeSelf) {
			closeOpenWindows();
			windowUpgrades.SetActive(true);	
		} 
		else {
			windowUpgrades.SetActive(false);	
		}
	}
	
	void btnLevelsClicked(){
		soundClick.Play ();
		if (!windowLevels.activeSelf) {
			closeOpenWindows();
			windowLevels.SetActive(true);	
		}
		else {
			windowLevels.SetActive(false);	
		}
	}
	
	void btnClansClicked(){
		soundClick.Play ();
		if (!windowClans.activeSelf) {
			closeOpenWindows();
			windowClans.SetActive(true);	
		}
		else {
			windowClans.SetActive(false);	
		}
	}
	
	void btnHintClicked(){
		soundClick.Play ();
		if (!windowHint.activeSelf) {
			closeOpenWindows();
			windowHint.SetActive(true);	
		}
		else {
			windowHint.SetActive(false);	
		}
	}
	
	/// <summary>
	/// Only windows that are active are deactivated. This is public, so other code can close every
	/// menu window at once.
	/// </summary>
	public void closeOpenWindows(){
		if(windowUpgrades.activeSelf){
			windowUpgrades.SetActive(false);
		}
		if(windowClans.activeSelf){
			windowClans.SetActive(false);
		}
		if(windowLevels.activeSelf){
			windowLevels.SetActive(false);
		}
		if(windowHint.activeSelf){
			windowHint.SetActive(false);
		}
	}
}
