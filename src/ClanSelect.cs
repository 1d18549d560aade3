/*
 * Runs the clan selection screen. It pages through five clan entries, showing each one's name,
 * description, price and special-power text, and lets the player buy a clan with gold or make it
 * the active one. Start loads the save through Settings, builds the clan array, marks saved clans
 * as unlocked, wires the four buttons, registers itself with GameMaster and then hides its own
 * GameObject. While the object is active, Update keeps the labels, image, buttons and price panel
 * in step with currentShowingIndex. Entry 0 is always unlocked and free; the last entry is a
 * placeholder that can never be bought or selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClanSelect : MonoBehaviour {

    private GameMaster gm;

    [SerializeField]
    private Text txtClanName;
    [SerializeField]
    private Text txtDesc;
    [SerializeField]
    private Text txtPrice;
    [SerializeField]
    private Text txtSpecial;
    [SerializeField]
    private Text txtPlayersGold;

    [SerializeField]
    private GameObject pricePanel;

    [SerializeField]
    private Image[] clanImages;

    [SerializeField]
    private Button btnLeft;
    [SerializeField]
    private Button btnRight;
    [SerializeField]
    private Button btnUnlock;
    [SerializeField]
    private Button btnSelect;

    [SerializeField]
    private Scrollbar infoScroller;

    private ClanData[] clans;
    [SerializeField]
    private int currentShowingIndex;
    private int currentSelectedIndex;
    private int playersGold;

    private Settings settings;
    private List<Ninja> unlockedNinjas;

    private Clan clanSpecials;

    // Use this for initialization
    void Start()
    {
        // Start needs objects tagged GameMaster, ui_menu and Player in the scene; if any is
        // absent, these lookups throw.
        gm = GameObject.FindGameObjectWithTag("GameMaster").GetComponent<GameMaster>();

        // Replaces whatever label was assigned in the inspector with the one found at
        // panelGold/playersGold under the menu.
        txtPlayersGold = GameObject.FindGameObjectWithTag("ui_menu").transform.Find("panelGold").Find("playersGold").GetComponent<Text>();
        clanSpecials = GameObject.FindGameObjectWithTag("Player").GetComponent<Clan>();

        settings = GameObject.FindGameObjectWithTag("GameMaster").GetComponent<Settings>();
        // loadGame runs first so the getters below return saved values.
        settings.loadGame();
        unlockedNinjas = settings.getUnlockedNinjas();
        // The saved selected ID is also the first entry shown, so the screen opens on the chosen
        // clan; it is used directly as an array index and must lie in 0..4.
        currentShowingIndex = currentSelectedIndex = settings.getSelectedNinjaID();
        playersGold = settings.getPlayerGold();

        // A clan's position in this array is its ID: it matches Ninja.getID(), the ID saved as
        // selected, and the value passed to Clan.setup.
        clans = new ClanData[5];

        ClanData aClan = new ClanData();
        aClan.setClanName("Sora Clan");
        aClan.setDesc("Being strongly against the way of Onmyodo, the Sora Clan decided to live a life excluded from any kind of magic and sorcery. The word about a clan using the traditional way of the sword quickly spread throughout Japan, and Shoguns began hiring the Sora Clan, because of their way of taking peoples lives.");
        aClan.setPrice(1);
        aClan.setSpecialPower("- None");
        // This clan is unlocked no matter what the save holds; its price of 1 is never displayed
        // because Update hides the price panel at index 0.
        aClan.isUnlocked(true);
        clans[0] = aClan;

        ClanData bClan = new ClanData();
        bClan.setClanName("Aisu Clan");
        bClan.setDesc("Living in the harsh weathers of Mount Fuji made the Aisu Clan one with the cold. They learned to turn water into ice by controlling wind. Abducting kids from nearby villages and showing them the secret of bending water quickly made the Aisu Clan a great threat to other nearby clans.");
        bClan.setPrice(450);
        bClan.setSpecialPower("- Send out a shockwave of ice around you.\n\nTraining your Special skill increases the number of Ice Shards");
        clans[1] = bClan;

        ClanData cClan = new ClanData();
        cClan.setClanName("Kasai Clan");
        cClan.setDesc("Ancient tales of creatures being born from within the burning volcano of Mount Fuji is well known throughout Japan. No one really knows if the Kasai Clan is the true descendants of these creatures or if they are just trying to imitate the legends. The Kasai Clan breathes fire as if their blood was made out of lava and they have been using this power in the fight against the Aisu Clan for decades.");
        cClan.setPrice(550);
        cClan.setSpecialPower("- Blasts fire around you towards the enemy.\n\nTraining your Special skill increases the amount of Fire");
        clans[2] = cClan;

        ClanData dClan = new ClanData();
        dClan.setClanName("Kiiro Clan");
        dClan.setDesc("Learning the secrets of controlling the clouds, the Kiiro Clan was able to call in skies and cast lightnings as they please.\nUsing this new found power they were able to make their assassinations look like it was caused by mother nature and thereby making the bodyguards of the victim think that their boss was curses, causing them to not seek out a killer");
        dClan.setPrice(700);
        dClan.setSpecialPower("- Strikes nearby enemies with lightning.\n\nTraining your Special skill increases the number of Lightnings");
        clans[3] = dClan;

        ClanData comingSoonClan = new ClanData();
        comingSoonClan.setClanName("New Clans will join soon");
        comingSoonClan.setDesc("As the battle for the throne expands over japan, other clans would want to have a piece of the cake. New clans with exotic powers are on their way to the throne!");
        // Update hides unlock, select and price for the last index, so this -1 price is never
        // shown or charged.
        comingSoonClan.setPrice(-1);
        comingSoonClan.setSpecialPower("- ???");
        clans[4] = comingSoonClan;

        // Each saved ninja's ID indexes clans directly, so an ID outside 0..4 throws here.
        foreach (Ninja aNinja in unlockedNinjas)
        {
            clans[aNinja.getID()].isUnlocked(true);
        }

        btnLeft.onClick.AddListener(() => btnLeftClicked());
        btnRight.onClick.AddListener(() => btnRightClicked());
        btnUnlock.onClick.AddListener(() => btnUnlockClicked());
        btnSelect.onClick.AddListener(() => btnSelectClicked());

        // The reference is handed over before the object deactivates itself, because Update stops
        // running until the object is active again.
        gm.setRefClanSelect(this);
        gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
        //Name
        if (!txtClanName.text.Equals(clans[currentShowingIndex].getClanName()))
        {
            // Each label is written only when its text differs from the current entry's value, so
            // nothing is reassigned every frame.
            txtClanName.text = clans[currentShowingIndex].getClanName();
        }

        //Desc
        if (!txtDesc.text.Equals(clans[currentShowingIndex].getDesc()))
        {
            txtDesc.text = clans[currentShowingIndex].getDesc();
        }

        //Price
        if (!txtPrice.text.Equals(clans[currentShowingIndex].getPrice()))
        {
            // Concatenating with an empty string turns the integer price into display text.
            txtPrice.text = "" + clans[currentShowingIndex].getPrice();
        }

        //Special
        if (!txtSpecial.text.Equals(clans[currentShowingIndex].getSpecialPower()))
        {
            txtSpecial.text = clans[currentShowingIndex].getSpecialPower();
        }

        //CurrentMember Image Visibility
        if (clanImages[currentShowingIndex].color.a < 1.0f)
        {
            // This loop runs only when the shown clan's image is not fully opaque, which is the
            // case after paging. It makes that image opaque and every other image transparent.
            // clanImages must hold at least clans.Length images, in the same order as clans.
            foreach (Image aClanImage in clanImages)
            {
                if (aClanImage == clanImages[currentShowingIndex])
                {
                    aClanImage.color = new Color(1f, 1f, 1f, 1f);
                }
                else
                {
                    aClanImage.color = new Color(1f, 1f, 1f, 0f);
                }
            }
        }

        //Btn Left
        if (btnLeft.gameObject.activeSelf && (currentShowingIndex == 0))
        {
            // The left arrow is hidden on the first entry and the right arrow on the last, so
            // paging never goes past either end.
            btnLeft.gameObject.SetActive(false);
        }
        else if (!btnLeft.gameObject.activeSelf && currentShowingIndex > 0)
        {
            btnLeft.gameObject.SetActive(true);
        }

        //Btn Right
        if (btnRight.gameObject.activeSelf && (currentShowingIndex == clans.Length - 1))
        {
            btnRight.gameObject.SetActive(false);
        }
        else if (!btnRight.gameObject.activeSelf && currentShowingIndex < clans.Length - 1)
        {
            btnRight.gameObject.SetActive(true);
        }

        //Btn Unlock
        if ((btnUnlock.gameObject.activeSelf && clans[currentShowingIndex].isUnlocked()) || (currentShowingIndex == 0 || (currentShowingIndex == clans.Length - 1)))
        {
            // Unlock is hidden on the first and last entries, and also on an unlocked clan while
            // it is showing. It appears only for a locked middle entry. For example, index 2 while
            // locked shows the button, and the frame after a purchase hides it.
            btnUnlock.gameObject.SetActive(false);
        }
        else if (!btnUnlock.gameObject.activeSelf && !clans[currentShowingIndex].isUnlocked() && currentShowingIndex > 0 && currentShowingIndex < clans.Length - 1)
        {
            btnUnlock.gameObject.SetActive(true);
        }

        //Btn Select
        if ((btnSelect.gameObject.activeSelf && !clans[currentShowingIndex].isUnlocked() && currentShowingIndex > 0) || currentShowingIndex == clans.Length - 1)
        {
            // Select is hidden for a locked clan past index 0 and always on the placeholder entry.
            btnSelect.gameObject.SetActive(false);
        }
        else if ((!btnSelect.gameObject.activeSelf && clans[currentShowingIndex].isUnlocked()) || currentShowingIndex == 0)
        {
            // The else-if above is true whenever index 0 is shown, and this check keeps that
            // branch from ever showing Select on the last entry.
            if (currentShowingIndex < clans.Length - 1)
            {
                btnSelect.gameObject.SetActive(true);
            }
        }

        //Price
        if (currentShowingIndex == 0 || currentShowingIndex == clans.Length - 1 || clans[currentShowingIndex].isUnlocked())
        {
            // The price panel shows only for a locked middle entry, following the same rule as the
            // Unlock button.
            if (pricePanel.activeSelf)
            {
                pricePanel.SetActive(false);
            }
        }
        else if (currentShowingIndex > 0 && currentShowingIndex < clans.Length - 1 && !clans[currentShowingIndex].isUnlocked() && !pricePanel.activeSelf)
        {
            pricePanel.SetActive(true);
        }

        //CurrentlySelected
        if (currentShowingIndex == currentSelectedIndex && btnSelect.IsInteractable())
        {
            // When the clan being shown is the one already selected, Select becomes non-clickable
            // and its background image and first child are hidden. The button therefore needs a
            // child at index 0. IsInteractable serves as the record of which look is currently
            // applied.
            btnSelect.interactable = false;
            btnSelect.GetComponent<Image>().enabled = false;

            if (btnSelect.transform.GetChild(0).gameObject.activeSelf)
            {
                btnSelect.transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        else if (currentShowingIndex != currentSelectedIndex && !btnSelect.IsInteractable())
        {
            btnSelect.interactable = true;
            btnSelect.GetComponent<Image>().enabled = true;

            if (!btnSelect.transform.GetChild(0).gameObject.activeSelf)
            {
                btnSelect.transform.GetChild(0).gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Returns the same array this component changes, so callers see unlocks as they happen.
    /// </summary>
    public ClanData[] getClans()
    {
        return clans;
    }

    private void btnLeftClicked()
    {
        // soundClick is a static AudioSource reached through MenuButtonsClicked.
        MenuButtonsClicked.soundClick.Play();
        if (currentShowingIndex > 0)
        {
            currentShowingIndex -= 1;
        }
        // The info scrollbar is reset to 1 so every entry starts at the same scroll position.
        infoScroller.value = 1f;
    }
    private void btnRightClicked()
    {
        MenuButtonsClicked.soundClick.Play();
        if (currentShowingIndex < clans.Length - 1)
        {
            currentShowingIndex += 1;
        }
        infoScroller.value = 1f;
    }
    private void btnUnlockClicked()
    {
        MenuButtonsClicked.soundClick.Play();
        // Gold is read again from Settings instead of using the cached field, so the check uses
        // the stored amount.
        playersGold = settings.getPlayerGold();
        // Worked example: with 500 gold, the clan at index 1 (450) unlocks and leaves 50 gold; at
        // index 2 (550) nothing happens and nothing is saved.
        if (!clans[currentShowingIndex].isUnlocked() && playersGold >= clans[currentShowingIndex].getPrice())
        {
            clans[currentShowingIndex].isUnlocked(true);
            // The new Ninja's ID equals the entry's index, matching how Start maps saved ninjas
            // onto clans.
            Ninja newNinja = new Ninja(currentShowingIndex, 0, 0, 0, 0);
            // The list is fetched again, extended and written back, so Settings holds the new
            // entry before saveGame runs.
            unlockedNinjas = settings.getUnlockedNinjas();
            unlockedNinjas.Add(newNinja);
            settings.setUnlockedNinjas(unlockedNinjas);
            playersGold = playersGold - clans[currentShowingIndex].getPrice();
            settings.setPlayerGold(playersGold);
            settings.saveGame(false);
            // Updates the gold label in the menu header so it shows the deducted amount.
            if(!txtPlayersGold.text.Equals(settings.getPlayerGold() + "")){
                txtPlayersGold.text = settings.getPlayerGold() + "";
            }
        }
    }
    private void btnSelectClicked()
    {
        MenuButtonsClicked.soundClick.Play();
        // Selecting the clan that is already selected does nothing. A new selection is saved, and
        // the player's Clan component is set up for that index.
        if (clans[currentShowingIndex].isUnlocked() && currentSelectedIndex != currentShowingIndex)
        {
            currentSelectedIndex = currentShowingIndex;
            settings.setSelectedNinjaID(currentSelectedIndex);
            settings.saveGame(false);
            clanSpecials.setup(currentSelectedIndex);
        }
    }
}
