/*
 * Drives the main menu and its two shops through clicks, then checks both what is shown and what
 * reaches the save file. Each test starts from given save lines through Play.start and clicks
 * buttons by name. ShopTests reads savegame.txt under Play.saveDir to see that gold, unlocks and
 * selections were written. The clan and level shops share one layout (btnLeft, btnRight,
 * btnUnlock, btnSelect, pricePanel), so one theory checks both.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    // each button opens its window and closes the other; a second click closes it
    [Fact]
    public void menuButtonsToggleTheirWindows()
    {
        Play.start();
        Play.type("click btnClans");
        Assert.True(Play.menu.Find("clanWindow").gameObject.activeSelf);
        // The click sound is a static AudioSource, and the stub keeps it playing for its clip's
        // length, so this check holds right after the click.
        Assert.True(MenuButtonsClicked.soundClick.isPlaying);
        Play.type("click btnLevels");
        Assert.True(Play.menu.Find("levelWindow").gameObject.activeSelf);
        Assert.False(Play.menu.Find("clanWindow").gameObject.activeSelf);
        Play.type("click btnHint", "click btnUpgrade");
        Assert.True(Play.menu.Find("upgradeWindow").gameObject.activeSelf);
        // Opening upgradeWindow also hides the hint panel opened just before, not only the other
        // windows.
        Assert.False(Play.menu.Find("hintPanel").gameObject.activeSelf);
        Assert.False(Play.menu.Find("levelWindow").gameObject.activeSelf);
        Play.type("click btnUpgrade");
        Assert.False(Play.menu.Find("upgradeWindow").gameObject.activeSelf);
    }
}

public class ShopTests
{
    static Transform window(string name) { return Play.menu.Find(name); }
    static string text(Transform parent, string path) { return parent.Find(path).GetComponent<Text>().text; }
    static bool shown(Transform parent, string path) { return parent.Find(path).gameObject.activeSelf; }
    /// <summary>
    /// Each saved line holds a key and its values, as in the start lines, so the checks below match
    /// whole lines such as gold 50.
    /// </summary>
    static string[] savedLines() { return File.ReadAllLines(Path.Combine(Play.saveDir, "savegame.txt")); }

    // unlock takes the price from the saved gold; select saves and gives the player the clan
    [Fact]
    public void clanShopUnlocksAndSelects()
    {
        Play.start("gold 500", "ninja 0 0 0 0 0", "selectedNinja 0", "level 0", "selectedLevel 0");
        Play.type("click btnClans", "click btnRight");
        Transform clans = window("clanWindow");
        Assert.Equal("Aisu Clan", text(clans, "txtName"));
        // One right click shows the second clan; its price of 450 against 500 gold leaves the 50
        // checked below.
        Assert.Equal("450", text(clans, "pricePanel/txtPrice"));
        Assert.Equal(1f, clans.Find("picture1").GetComponent<Image>().color.a);
        Assert.Equal(0f, clans.Find("picture0").GetComponent<Image>().color.a);
        Play.type("click btnUnlock");
        Assert.Equal("50", text(Play.menu, "panelGold/playersGold"));
        Assert.Contains("gold 50", savedLines());
        Assert.False(shown(clans, "pricePanel"));
        Play.type("click btnSelect");
        Clan clan = Play.player.GetComponent<Clan>();
        Assert.Equal(Clan.clans.blue, clan.selectedClan);
        Assert.True(clan.hasSpecial);
        // Selecting the Aisu clan gives the player the blue material and a special, which the
        // first clan lacks.
        Assert.Equal("blue", clan.myRenderer.material.name);
        Assert.Contains("selectedNinja 1", savedLines());
        // too little gold for the next one: nothing is unlocked
        Play.type("click btnRight", "click btnUnlock");
        Assert.Equal("Kasai Clan", text(clans, "txtName"));
        Assert.True(shown(clans, "btnUnlock"));
        // The failed unlock writes nothing: gold stays 50 and no line lists the third clan as
        // owned.
        Assert.Contains("gold 50", savedLines());
        Assert.DoesNotContain("ninja 2 0 0 0 0", savedLines());
    }

    // a level bought and selected is saved, the scene reloads and the round plays on its map
    [Fact]
    public void levelShopUnlocksSelectsAndReloads()
    {
        Play.start("gold 600", "ninja 0 0 0 0 0", "selectedNinja 0", "level 0", "selectedLevel 0");
        // Two right clicks show Fuji Within; the unlock there takes no gold from the 600, and its
        // price panel stays up, so it is still locked.
        Play.type("click btnLevels", "click btnRight", "click btnRight", "click btnUnlock");
        Transform levels = window("levelWindow");
        Assert.Equal("Fuji Within", text(levels, "txtName"));
        Assert.True(shown(levels, "pricePanel"));
        Assert.Equal("600", text(Play.menu, "panelGold/playersGold"));
        // One step left, the second level is bought for 500 (600 down to 100) and selected, which
        // saves selectedLevel 1 and reloads the scene into its init state.
        Play.type("click btnLeft", "click btnUnlock", "click btnSelect");
        Assert.Contains("selectedLevel 1", savedLines());
        Assert.Contains("gold 100", savedLines());
        GameMaster gm = Play.gm;
        Assert.Equal(GameMaster.state.init, gm.gameState);
        Assert.False(window("levelWindow").gameObject.activeSelf);
        Assert.True(gm.maps[1].activeSelf);
        Assert.False(gm.maps[0].activeSelf);
        Play.type("tap 900 400", "wait 2");
        // Enemies on the second level's map come in by jumping, as on level 1 in the fight tests.
        Assert.Equal(Enemy.enterMode.jump, gm.NinjasInMap[0].wayToEnter);
    }

    // the list's ends, a locked entry's price panel and the selected entry's select button
    [Theory]
    [InlineData("btnClans", "clanWindow", 5)]
    [InlineData("btnLevels", "levelWindow", 4)]
    public void shopButtonsFollowTheShownEntry(string button, string name, int entries)
    {
        Play.start("gold 0", "ninja 0 0 0 0 0", "selectedNinja 0", "level 0", "selectedLevel 0");
        Play.type("click " + button);
        Transform shop = window(name);
        Assert.False(shown(shop, "btnLeft"));
        Assert.True(shown(shop, "btnRight"));
        Assert.False(shown(shop, "pricePanel"));
        // On the selected entry, btnSelect stays active but cannot be clicked, and its image and
        // label are hidden.
        Assert.False(shop.Find("btnSelect").GetComponent<Button>().IsInteractable());
        Assert.False(shop.Find("btnSelect").GetComponent<Image>().enabled);
        Assert.False(shown(shop, "btnSelect/label"));
        Play.type("click btnRight");
        Assert.True(shown(shop, "btnLeft"));
        Assert.True(shown(shop, "pricePanel"));
        Assert.True(shown(shop, "btnUnlock"));
        Assert.False(shown(shop, "btnSelect"));
        // The loop starts at 2 because one right click is already made, so it ends on index
        // entries-1, the last entry.
        for (int i = 2; i < entries; i++) Play.type("click btnRight");
        // On the last entry the right arrow, unlock, select and price panel are all hidden, even
        // though nothing past the first entry was bought.
        Assert.False(shown(shop, "btnRight"));
        Assert.False(shown(shop, "btnUnlock"));
        Assert.False(shown(shop, "btnSelect"));
        Assert.False(shown(shop, "pricePanel"));
        Play.type("click btnRight");
        Assert.False(shown(shop, "btnRight"));
    }

    // what was bought and chosen is there after the program starts again
    [Fact]
    public void savedGameIsThereAfterARestart()
    {
        Play.start("gold 2000", "ninja 0 2 1 0 1", "selectedNinja 0", "level 0", "selectedLevel 0");
        // Three right clicks reach the fourth clan, which is bought and selected; the final
        // btnClans click closes the clan window again.
        Play.type("click btnClans", "click btnRight", "click btnRight", "click btnRight", "click btnUnlock", "click btnSelect", "click btnClans");
        Play.type("click btnLevels", "click btnRight", "click btnRight", "click btnUnlock", "click btnSelect");
        // The scene is loaded again and one frame is run, so the checks below see what was read
        // back rather than what the last scene held.
        Scene.load();
        Engine.frame();
        Settings settings = Play.get<Settings>("GameMaster");
        // The two purchases together take 1700 of the 2000 gold.
        Assert.Equal(2000 - 700 - 1000, settings.getPlayerGold());
        Assert.Equal("300", text(Play.menu, "panelGold/playersGold"));
        Assert.Equal(3, settings.getSelectedNinjaID());
        Assert.Equal(2, settings.getSelectedLevelID());
        Assert.Equal(new[] { 0, 2 }, settings.getUnlockedLevels());
        Ninja first = settings.getUnlockedNinjas()[0];
        // The first ninja keeps the values from its start line, read as id, health, strength,
        // speed and special.
        Assert.Equal(new[] { 0, 2, 1, 0, 1 }, new[] { first.getID(), first.getHealthLvl(), first.getStrengthLvl(), first.getSpeedLvl(), first.getSpecialLvl() });
        Assert.Equal(3, settings.getUnlockedNinjas()[1].getID());
        Assert.Equal(Clan.clans.yellow, Play.player.GetComponent<Clan>().selectedClan);
        Assert.True(Play.gm.maps[2].activeSelf);
    }

    // with no save file yet, a new game: no gold, the first clan and level
    [Fact]
    public void noSaveFileIsANewGame()
    {
        Play.start();
        Settings settings = Play.get<Settings>("GameMaster");
        Assert.Equal(0, settings.getPlayerGold());
        Assert.Equal("0", text(Play.menu, "panelGold/playersGold"));
        Assert.Equal(0, settings.getUnlockedNinjas()[0].getID());
        Assert.Single(settings.getUnlockedNinjas());
        Assert.Equal(new[] { 0 }, settings.getUnlockedLevels());
        Assert.Equal(0, settings.getSelectedNinjaID() + settings.getSelectedLevelID());
        Assert.False(Play.player.GetComponent<Clan>().hasSpecial);
        // Starting with no save file does not write one.
        Assert.False(File.Exists(Path.Combine(Play.saveDir, "savegame.txt")));
    }
}
