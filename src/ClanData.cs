/*
 * Plain data record for one clan's marketplace entry: name, description, special power text,
 * picture string, price and unlock flag. Each value is set and read through paired methods with no
 * validation.
 */
using UnityEngine;

public class ClanData
{
    //store private variables about the clan
    private string clanName, desc, specialPower, picture;
    private int price;
    private bool unlocked;

    //MUTATORS
    public void setClanName(string value)
    {
        clanName = value;
    }

    public void setDesc(string value)
    {
        desc = value;
    }

    public void setPrice(int value)
    {
        price = value;
    }

    public void setSpecialPower(string value)
    {
        specialPower = value;
    }

    public void setPicture(string value)
    {
        picture = value;
    }

    /// <summary>
    /// isUnlocked is overloaded: the version taking a bool sets the flag and the parameterless one
    /// reads it, and the flag starts false.
    /// </summary>
    public void isUnlocked(bool unlocked)
    {
        this.unlocked = unlocked;
    }

    //ACCESSOR
    public string getClanName()
    {
        return clanName;
    }

    public string getDesc()
    {
        return desc;
    }

    public int getPrice()
    {
        return price;
    }

    public string getSpecialPower()
    {
        return specialPower;
    }

    public string getPicture()
    {
        return picture;
    }

    public bool isUnlocked()
    {
        return unlocked;
    }
}
