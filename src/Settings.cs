using UnityEngine;
using System.Collections.Generic;
using System.IO;

//the saved game: one plain file under Application.persistentDataPath
public class Settings : MonoBehaviour {

	private int playerGold;
	private List<Ninja> unlockedNinjas;
	private int selectedNinjaID;
	private List<int> unlockedLevels;
	private int selectedLevelID;

	private string savePath(){
		return Path.Combine(Application.persistentDataPath, "savegame.txt");
	}

	//a new game: no gold, the first clan and the first level
	private void newGame(){
		playerGold = 0;
		unlockedNinjas = new List<Ninja>{new Ninja(0, 0, 0, 0, 0)};
		selectedNinjaID = 0;
		unlockedLevels = new List<int>{0};
		selectedLevelID = 0;
	}

	public void loadGame(){
		newGame();
		if(!File.Exists(savePath())){
			return;
		}
		unlockedNinjas.Clear();
		unlockedLevels.Clear();
		foreach(string line in File.ReadAllLines(savePath())){
			string[] parts = line.Split(' ');
			switch(parts[0]){
				case "gold": playerGold = int.Parse(parts[1]); break;
				case "ninja": unlockedNinjas.Add(new Ninja(int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3]), int.Parse(parts[4]), int.Parse(parts[5]))); break;
				case "selectedNinja": selectedNinjaID = int.Parse(parts[1]); break;
				case "level": unlockedLevels.Add(int.Parse(parts[1])); break;
				case "selectedLevel": selectedLevelID = int.Parse(parts[1]); break;
			}
		}
	}

	//newGame: start the save over before writing it
	public void saveGame(bool newGame){
		if(newGame){
			this.newGame();
		}
		List<string> lines = new List<string>{"gold " + playerGold, "selectedNinja " + selectedNinjaID, "selectedLevel " + selectedLevelID};
		foreach(Ninja aNinja in unlockedNinjas){
			lines.Add("ninja " + aNinja.getID() + " " + aNinja.getHealthLvl() + " " + aNinja.getStrengthLvl() + " " + aNinja.getSpeedLvl() + " " + aNinja.getSpecialLvl());
		}
		foreach(int id in unlockedLevels){
			lines.Add("level " + id);
		}
		File.WriteAllLines(savePath(), lines);
	}

	public int getPlayerGold(){
		return playerGold;
	}
	public void setPlayerGold(int gold){
		playerGold = gold;
	}
	public List<Ninja> getUnlockedNinjas(){
		return unlockedNinjas;
	}
	public void setUnlockedNinjas(List<Ninja> ninjas){
		unlockedNinjas = ninjas;
	}
	public int getSelectedNinjaID(){
		return selectedNinjaID;
	}
	public void setSelectedNinjaID(int id){
		selectedNinjaID = id;
	}
	public List<int> getUnlockedLevels(){
		return unlockedLevels;
	}
	public void setUnlockedLevels(List<int> levels){
		unlockedLevels = levels;
	}
	public int getSelectedLevelID(){
		return selectedLevelID;
	}
	public void setSelectedLevelID(int id){
		selectedLevelID = id;
	}
}
