/*
 * Plain record for one level's name, description, price and unlock flag, read and written only
 * through getter and setter pairs; fields that are never set stay null, 0 or false.
 */
using UnityEngine;

public class LevelData {

	private string name;
	private string desc;
	private int price;
	private bool unlocked;

	public string getName() {
		return name;
	}

	public string getDesc() {
		return desc;
	}

	public int getPrice() {
		return price;
	}

	public bool isUnlocked() {
		return unlocked;
	}

	public void setName(string name) {
		this.name = name;
	}

	public void setDesc(string desc) {
		this.desc = desc;
	}

	public void setPrice(int price) {
		this.price = price;
	}

	public void setUnlocked(bool unlocked) {
		this.unlocked = unlocked;
	}


}
