/*
 * Runs the level-picker panel. Start loads saved progress through the Settings component on the
 * GameMaster-tagged object, builds a fixed four-entry LevelData table, marks the saved unlocked
 * IDs, wires the four buttons, registers with GameMaster and then hides its own GameObject. While
 * the panel is active, Update matches the texts, images, arrows, unlock and select buttons and
 * price panel to currentShowingIndex every frame. The arrow clicks only move that index. Unlock
 * spends gold and saves, and select stores the chosen ID, saves and reloads scene 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelSelect : MonoBehaviour {
	
	private GameMaster gm;

	[SerializeField]
	private Text txtLevelName, txtDesc, txtPrice;
	
	[SerializeField]
	private Text txtPlayersGold;
	
	[SerializeField]
	private GameObject pricePanel;
	
	[SerializeField]
	private Image[] levelImages;
	
	[SerializeField]
	private Button btnLeft, btnRight, btnUnlock, btnSelect;
	
	/// <summary>
	/// The array index is the level ID that Settings stores, both in the unlocked list and as the
	/// selected level.
	/// </summary>
	private LevelData[] levels;
	
	[SerializeField]
	private int currentShowingIndex;
	
	/// <summary>
	/// currentSelectedIndex is the saved choice, while currentShowingIndex is the entry being
	/// browsed.
	/// </summary>
	private int currentSelectedIndex, playersGold;
	
	private Settings settings;
	
	List<int> unlockedLevels;
	
	void Start () {
	
		gm = GameObject.FindGameObjectWithTag("GameMaster").GetComponent<GameMaster>();
		
		txtPlayersGold = GameObject.FindGameObjectWithTag("ui_menu").transform.Find("panelGold").Find("playersGold").GetComponent<Text>();
		
		settings = GameObject.FindGameObjectWithTag("GameMaster").GetComponent<Settings>();
		// loadGame is called before the getters below read the unlocked list, the selected ID and
		// the gold.
		settings.loadGame();
		
		unlockedLevels = settings.getUnlockedLevels();
		// Browsing starts on the saved selection, so both indices are equal and Update at first
		// disables the select button.
		currentShowingIndex = currentSelectedIndex = settings.getSelectedLevelID();
		
		
		playersGold = settings.getPlayerGold();
		
		// Entry 0 is free and always unlocked. The last entry is a placeholder with price -1, and
		// adjustShownHiddenViews never offers unlock or select for it.
		levels = new LevelData[4];
		
		LevelData hilltopTemple = new LevelData();
		hilltopTemple.setName("Hilltop Temple");
		hilltopTemple.setDesc("This ancient Shinto Temple is said to be the birthplace of the first "
						+ "Great Ninja Master Hattario. Since then it has been a holy place for "
						+ "all known Ninja Clans. It is believed that whoever prays at this "
						+ "temple receives the powers of all Ninja.");
		hilltopTemple.setPrice(0);
		hilltopTemple.setUnlocked(true);
		levels[0] = hilltopTemple;
		
		LevelData bambooForest = new LevelData();
		bambooForest.setName("Bamboo Forest");
		bambooForest.setDesc("Inside the dense forest of Chikurin lies a secret. A secret"
						+ " that have had many adventurers seek out, but never "
						+ "returned to tell.");
		bambooForest.setPrice(500);
		levels[1] = bambooForest;
		
		LevelData fujiWithin = new LevelData();
		fujiWithin.setName("Fuji Within");
		fujiWithin.setDesc("Deep within Mount Fuji lies the lair of the Kasai Clan. The heat of the"
						+ " burning sea makes it impossible for crop to grow.\nThe large open"
						+ " grounds makes it easy to react quickly to incoming enemies, but this"
						+ " also means you'll never know which side they will come from.");
		fujiWithin.setPrice(1000);
		levels[2] = fujiWithin;
		
		LevelData comingSoon = new LevelData();
		comingSoon.setName("New locations on the way!");
		comingSoon.setDesc("As other clans join the fight, the battle for the throne"
						+ " will expand all over japan!");
		comingSoon.setPrice(-1);
		levels[3] = comingSoon;
		
		// Each saved ID indexes levels directly, so an ID outside 0 to 3 throws
		// IndexOutOfRangeException here.
		foreach(int id in unlockedLevels){
			levels[id].setUnlocked(true);
		}
		
		btnLeft.onClick.AddListener(()=>{btnLeftClicked();});
		btnRight.onClick.AddListener(()=>{btnRightClicked();});
		btnUnlock.onClick.AddListener(()=>{btnUnlockClicked();});
		btnSelect.onClick.AddListener(()=>{btnSelectClicked();});
		
		gm.setRefLevelSelect(this);
		// Unity calls Update only while the object is active, so nothing below runs until
		// something reactivates the panel.
		this.gameObject.SetActive(false);
	}
	
	void Update () {
		
		adjustLevelInfo ();
		
		adjustDirectionBtns ();
		
		adjustShownHiddenViews ();
		
		
	}
	
	/// <summary>
	/// Returns the live array, so callers can read and change the unlock state.
	/// </summary>
	public LevelData[] getLevels(){
		return levels;
	}
	
	//changing text, active imagefor selected level
	private void adjustLevelInfo(){
		// Each text is assigned only when it differs from the shown entry.
		if (!txtLevelName.text.Equals(levels [currentShowingIndex].getName ())) {
			txtLevelName.text = levels [currentShowingIndex].getName ();
		}
		if (!txtDesc.text.Equals (levels [currentShowingIndex].getDesc ())) {
			txtDesc.text = levels [currentShowingIndex].getDesc ();
		}
		if (!txtPrice.text.Equals (levels [currentShowingIndex].getPrice ())) {
			// The price is an int, and prefixing string.Empty turns it into text.
			txtPrice.text = string.Empty + levels [currentShowingIndex].getPrice ();
		}
		// For any index except the last image, once the shown image is not fully opaque, it
		// becomes opaque and all the others transparent. For example, moving to index 1 gives
		// image 1 alpha 1 and images 0, 2 and 3 alpha 0.
		if (currentShowingIndex != levelImages.Length - 1) {
			if (levelImages [currentShowingIndex].color.a < 1) {
				foreach (Image o in levelImages) {
					if (o == levelImages [currentShowingIndex]) {
						o.color = new Color (1, 1, 1, 1);
					} else {
						o.color = new Color (1, 1, 1, 0);
					}
				}
			}
		}
		// On the last image index, only the previous image is faded out, and the last image's own
		// alpha is left as it is.
		if (currentShowingIndex == levelImages.Length - 1) {
			if (levelImages [currentShowingIndex - 1].color.a > 0) {
				levelImages [currentShowingIndex - 1].color = new Color (1, 1, 1, 0);
			} 
		}
	}
	
	//handling arrow-visibility
	private void adjustDirectionBtns(){
		
		// The left arrow is hidden at index 0 and the right arrow at the last index. SetActive is
		// called only when the state must change.
		if (btnLeft.gameObject.activeSelf && currentShowingIndex == 0) {
			btnLeft.gameObject.SetActive (false);
		} 
		else if (!btnLeft.gameObject.activeSelf && currentShowingIndex > 0) {
			btnLeft.gameObject.SetActive (true);
		}
		if (btnRight.gameObject.activeSelf && currentShowingIndex == levels.Length - 1) {
			btnRight.gameObject.SetActive (false);		
		} 
		else if (!btnRight.gameObject.activeSelf && currentShowingIndex < levels.Length - 1) {
			btnRight.gameObject.SetActive (true);
		} 
	}
	
	//showing/hiding other information as buy, select, pricetag..
	private void adjustShownHiddenViews(){
		
		// && binds tighter than ||, so at index 0 or the last index the unlock button is hidden
		// whatever its state. It is shown only for a locked middle entry.
		if (btnUnlock.gameObject.activeSelf && levels [currentShowingIndex].isUnlocked () || currentShowingIndex == 0 || currentShowingIndex == levels.Length - 1) {
			btnUnlock.gameObject.SetActive (false);		
		} 
		else if (!btnUnlock.gameObject.activeSelf && !levels [currentShowingIndex].isUnlocked () && currentShowingIndex > 0 && currentShowingIndex < levels.Length - 1) {
			btnUnlock.gameObject.SetActive (true);
		}
		
		// At the last index select is always hidden. Otherwise an active select is hidden for a
		// locked entry above index 0.
		if (btnSelect.gameObject.activeSelf && !levels [currentShowingIndex].isUnlocked () && currentShowingIndex > 0 || currentShowingIndex == levels.Length -1) {
			btnSelect.gameObject.SetActive (false);	
		} 
		else if (!btnSelect.gameObject.activeSelf && levels [currentShowingIndex].isUnlocked () || currentShowingIndex == 0) {
			if(currentShowingIndex < levels.Length - 1)
				btnSelect.gameObject.SetActive (true);
		}
		
		// The price panel appears only for a locked entry between the first and the last.
		if (currentShowingIndex == 0 || currentShowingIndex == levels.Length - 1 || levels [currentShowingIndex].isUnlocked ()) {
			if(pricePanel.activeSelf)
				pricePanel.SetActive (false);
		} else if (currentShowingIndex > 0 && currentShowingIndex < levels.Length - 1 && !levels [currentShowingIndex].isUnlocked () && !pricePanel.activeSelf) {
			pricePanel.SetActive (true);
		}
		
		// When browsing the already selected level, the select button is disabled and its Image
		// and first child are hidden. Browsing elsewhere restores them. This needs at least one
		// child under the button.
		if (currentShowingIndex == currentSelectedIndex && btnSelect.IsInteractable ()) {
			btnSelect.interactable = false;
			btnSelect.GetComponent<Image> ().enabled = false;
			if(btnSelect.transform.GetChild(0).gameObject.activeSelf)
				btnSelect.transform.GetChild(0).gameObject.SetActive(false);
		} else if (currentShowingIndex != currentSelectedIndex && !btnSelect.IsInteractable ()) {
			btnSelect.interactable = true;
			btnSelect.GetComponent<Image> ().enabled = true;
			if(!btnSelect.transform.GetChild(0).gameObject.activeSelf)
				btnSelect.transform.GetChild(0).gameObject.SetActive(true);
		}
	}
	
	void btnLeftClicked(){
		// The click sound is the static AudioSource that MenuButtonsClicked assigns in its Start.
		MenuButtonsClicked.soundClick.Play ();
		// The index is kept within 0 to levels.Length - 1.
		if (currentShowingIndex > 0) {
			currentShowingIndex--;
		}
	}
	void btnRightClicked(){
		MenuButtonsClicked.soundClick.Play ();
		if (currentShowingIndex < levels.Length - 1) {
			currentShowingIndex++;
		}
	}
	void btnUnlockClicked(){
		MenuButtonsClicked.soundClick.Play ();
		 // Gold is re-read from settings, so the check uses the stored amount. For example, 700
		 // gold unlocks Bamboo Forest at 500 and leaves 200 saved.
		 playersGold = settings.getPlayerGold();
		if (!levels [currentShowingIndex].isUnlocked () && playersGold >= levels [currentShowingIndex].getPrice ()) {
			levels [currentShowingIndex].setUnlocked (true);
			
			// The unlocked list is reloaded from settings, extended with this ID and written back
			// before saving.
			unlockedLevels = settings.getUnlockedLevels();
			unlockedLevels.Add(currentShowingIndex);
			settings.setUnlockedLevels(unlockedLevels);
			playersGold = playersGold - levels [currentShowingIndex].getPrice ();
			settings.setPlayerGold(playersGold);
			settings.saveGame(false);
			if (!txtPlayersGold.text.Equals (settings.getPlayerGold () + string.Empty)) {
				txtPlayersGold.text = settings.getPlayerGold () + string.Empty;
			}
		}
	}
	
	void btnSelectClicked(){
		MenuButtonsClicked.soundClick.Play ();
		// Only an unlocked level that differs from the current selection is saved.
		// Application.LoadLevel(0) then reloads the scene with build index 0.
		if (levels [currentShowingIndex].isUnlocked () && currentSelectedIndex != currentShowingIndex) {
			currentSelectedIndex = currentShowingIndex;
			settings.setSelectedLevelID(currentSelectedIndex);
			settings.saveGame(false);
			
			Application.LoadLevel(0);
		}
	}
}
