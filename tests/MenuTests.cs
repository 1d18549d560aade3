using Xunit;

public class MenuTests
{
    // J1: each button opens its window and closes the other; a second click closes it
    [Fact]
    public void menuButtonsToggleTheirWindows()
    {
        Play.start();
        Play.type("click btnClans");
        Assert.True(Play.menu.Find("clanWindow").gameObject.activeSelf);
        Assert.True(MenuButtonsClicked.soundClick.isPlaying);
        Play.type("click btnLevels");
        Assert.True(Play.menu.Find("levelWindow").gameObject.activeSelf);
        Assert.False(Play.menu.Find("clanWindow").gameObject.activeSelf);
        Play.type("click btnHint", "click btnUpgrade");
        Assert.True(Play.menu.Find("upgradeWindow").gameObject.activeSelf);
        Assert.False(Play.menu.Find("hintPanel").gameObject.activeSelf);
        Assert.False(Play.menu.Find("levelWindow").gameObject.activeSelf);
        Play.type("click btnUpgrade");
        Assert.False(Play.menu.Find("upgradeWindow").gameObject.activeSelf);
    }
}
