/*
 * Holds a ninja's ID and four upgrade levels as plain ints with get and set pairs. No ranges are
 * checked.
 */
using UnityEngine;

public class Ninja{
	
	private int ID, curHealthLvl, curStrengthLvl, curSpeedLvl, curSpecialPowerLvl;
	
	/// <summary>
	/// All arguments are ints, so callers must keep the order id, health, strength, speed, special,
	/// because swapped values still compile.
	/// </summary>
	public Ninja(int id, int health, int strength, int speed, int special)
	{
		ID						= id;
		curHealthLvl 			= health;
		curStrengthLvl 			= strength;
		curSpeedLvl 			= speed;
		curSpecialPowerLvl  	= special;
	}
	
	public int getID(){
		return ID;
	}
	public int getHealthLvl(){
		return curHealthLvl;
	}
	public int getStrengthLvl(){
		return curStrengthLvl;
	}
	public int getSpeedLvl(){
		return curSpeedLvl;
	}
	public int getSpecialLvl(){
		return curSpecialPowerLvl;
	}

	public void setID(int id){		
		this.ID = id;
	}
	public void setHealthLvl(int health){
		this.curHealthLvl = health;
	}
	public void setStrengthLvl(int strength){
		this.curStrengthLvl = strength;
	}
	public void setSpeedLvl(int speed){
		this.curSpeedLvl = speed;
	}
	public void setSpecialLvl(int special){
		this.curSpecialPowerLvl = special;
	}
}
