using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests
{
    static void killWave() { foreach (Enemy enemy in Play.gm.NinjasInMap) enemy.health = 0; }
    static bool shown(string path) { return Play.menu.Find(path).gameObject.activeSelf; }
    static GoldDrop[] drops() { return UnityEngine.Object.FindObjectsOfType<GoldDrop>(); }
    static int gold() { return Play.gm.GetComponent<Settings>().getPlayerGold(); }
    static Vector3 startPoint() { return GameObject.FindGameObjectWithTag("player_start_point").transform.position; }

    // a round running, with a gold drop put down at a point
    static GoldDrop dropAt(Vector3 at)
    {
        Play.start();
        Play.type("tap 900 400");
        return UnityEngine.Object.Instantiate(Play.gm.NinjasInMap[0].goldDrop, at, Quaternion.identity).GetComponent<GoldDrop>();
    }

    // a tap starts the round, waves follow, death ends it, a tap goes back to the menu; the hint shows until the player moves
    [Fact]
    public void roundRunsFromMenuThroughWavesToGameOverAndBack()
    {
        Play.start();
        GameMaster gm = Play.gm;
        Assert.Equal(GameMaster.tutorialState.init, gm.tutState);
        Play.type("click btnClans", "tap 900 400");
        Assert.Equal(GameMaster.state.playing, gm.gameState);
        Assert.False(shown("clanWindow"));
        Assert.False(shown("btnClans"));
        Assert.Equal(3, Play.player.curHealth);
        Assert.Equal(1, gm.waveCount);
        Assert.Equal(GameMaster.tutorialState.movement, gm.tutState);
        Assert.True(shown("hintPanel"));
        killWave();
        Play.until(() => gm.waveCount == 2);
        Assert.Equal(3, gm.NinjasInMap.Count(e => !e.dieded));
        Play.player.transform.position = new Vector3(5, 0.5f, 5);
        Play.player.curHealth = 0;
        Play.until(() => gm.gameState == GameMaster.state.gameover);
        Play.type("tap 900 400");
        Assert.Equal(GameMaster.state.init, gm.gameState);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        Assert.True(Play.player.transform.position == startPoint());
        Assert.True(shown("btnClans"));
        Play.type("tap 900 400");
        Assert.True(shown("hintPanel"));
        Play.type("stick 0 -80", "release");
        Assert.Equal(GameMaster.tutorialState.done, gm.tutState);
        Assert.False(shown("hintPanel"));
    }

    // an enemy's hit hurts, bleeds, flashes red and resets the combo; death ends in the enemies' win
    [Fact]
    public void hitsHurtUntilDeathAndReviveBringsThePlayerBack()
    {
        Play.start("ninja 0 0 0 0 0", "level 2", "selectedLevel 2");
        Play.type("tap 900 400");
        Player player = Play.player;
        Play.gm.comboStreak = 4;
        player.specialCompo = 3;
        Play.until(() => player.curHealth < player.health);
        Image overlay = UnityEngine.Object.FindObjectsOfType<OverlayColorEffecter>()[0].GetComponent<Image>();
        Assert.True(overlay.enabled && overlay.color.r == 1 && overlay.color.g == 0 && overlay.color.a > 0);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "blood");
        Assert.Equal(0, Play.gm.comboStreak);
        Assert.Equal(0, player.specialCompo);
        Play.until(() => player.state == Player.playerState.die);
        Play.type("wait 1");
        Animation clips = player.GetComponent<Animation>();
        Assert.True(clips.IsPlaying("death_1") || clips.IsPlaying("death_2"));
        Play.until(() => player.state == Player.playerState.end);
        Play.type("wait 1");
        Assert.All(Play.gm.NinjasInMap, e => Assert.Equal(Enemy.enemyState.win, e.state));
        player.revivePlayer();
        Assert.Equal(player.health + 2, player.curHealth);
        Assert.Equal(Player.playerState.normal, player.state);
    }

    // the selected clan's saved levels set up the player when the round starts
    [Fact]
    public void selectedClansLevelsSetUpThePlayer()
    {
        Play.start("ninja 0 3 0 0 0", "ninja 1 0 2 3 1", "selectedNinja 1", "level 0");
        Play.type("tap 900 400");
        Player player = Play.player;
        Assert.Equal(3, player.health);
        Assert.Equal(3, player.curHealth);
        Assert.Equal(3, player.damage);
        Assert.Equal(70, player.runSpeed);
        player.specialCompo = player.specialCompoCap;
        Play.type("wait 1", "key S");
        // special level 1: a burst of 2, 50 ice shards each
        Assert.Equal(100, player.transform.Find("iceShards").GetComponent<ParticleSystem>().particleCount);
    }

    // a dead enemy drops gold; taken, its worth is saved once, shown in the menu, and floats up
    [Fact]
    public void droppedGoldIsTakenOnceAndSaved()
    {
        Play.start();
        Play.type("tap 900 400");
        Play.until(() => { killWave(); return drops().Length > 0; });
        int worth = Play.gm.getCurrentGoldCurrentcy();
        GoldDrop drop = drops()[0];
        Transform text = drop.transform.Find("txtAmount");
        Play.type("wait 25");
        Play.player.transform.position = drop.transform.position;
        Play.type("wait 1");
        Assert.Equal(worth, gold());
        Assert.Contains("gold " + worth, File.ReadAllLines(Path.Combine(Play.saveDir, "savegame.txt")));
        Assert.Equal("" + worth, Play.menu.Find("panelGold/playersGold").GetComponent<Text>().text);
        Assert.True(text.gameObject.activeSelf);
        Assert.Equal("+" + worth, text.GetComponent<TextMesh>().text);
        float y = text.position.y;
        Play.type("wait 10");
        Assert.True(text.position.y > y);
        Play.until(() => drop == null, 60);
        Assert.Equal(worth, gold());
    }

    // the pit kills the player who walks in and puts an enemy back at a spawn point
    [Fact]
    public void killZoneKillsThePlayerAndResetsAnEnemy()
    {
        Play.start("ninja 0 0 0 0 0", "level 2", "selectedLevel 2");
        Play.type("tap 900 400");
        Enemy enemy = Play.gm.NinjasInMap[0];
        enemy.transform.parent.position = new Vector3(0, 0, -30);
        Play.type("wait 1");
        Assert.Equal(Enemy.enemyState.enterMap, enemy.state);
        Transform spawns = Play.gm.maps[2].transform.Find("spawnPoints");
        Assert.Contains(Enumerable.Range(0, spawns.childCount), i => spawns.GetChild(i).position == enemy.transform.parent.position);
        Play.type("stick 0 -80");
        Play.until(() => Play.player.state == Player.playerState.die, 40);
        Assert.True(Play.player.curHealth < -1000);
    }

    // the sliding player breaks the crate; back in the menu it is whole
    [Fact]
    public void attackBreaksTheCrateAndTheMenuMendsIt()
    {
        Play.start();
        DestructableObject crate = UnityEngine.Object.FindObjectsOfType<DestructableObject>()[0];
        GameObject planks = crate.transform.Find("planks").gameObject;
        Play.type("tap 900 400", "stick 0 80", "release", "key A");
        Play.until(() => !planks.activeSelf, 30);
        Assert.True(Play.gm.soundWildCard.isPlaying);
        Assert.True(crate.transform.Find("splinters").GetComponent<ParticleSystem>().isPlaying);
        Assert.False(crate.GetComponent<BoxCollider>().enabled);
        Play.player.curHealth = 0;
        Play.until(() => Play.gm.gameState == GameMaster.state.gameover);
        Play.type("tap 900 400", "wait 1");
        Assert.True(planks.activeSelf);
        Assert.True(crate.GetComponent<BoxCollider>().enabled);
    }

    // rule: wave 1 drops no gold, not even its last enemies as wave 2 comes, in a later round too
    [Fact]
    public void firstWaveDropsNoGold()
    {
        Play.start();
        for (int round = 0; round < 8; round++)
        {
            Play.type("tap 900 400");
            killWave();
            Play.until(() => Play.gm.waveCount == 2);
            Play.type("wait 10");
            Assert.Empty(drops());
            Play.player.curHealth = 0;
            Play.until(() => Play.gm.gameState == GameMaster.state.gameover);
            Play.type("tap 900 400");
        }
    }

    // rule: a drop touched in its first frames is not taken, and one left alone goes
    [Fact]
    public void dropTouchedTooSoonStaysUntilItExpires()
    {
        GoldDrop drop = dropAt(Vector3.zero); // where the player stands
        Play.until(() => drop == null, 720);
        Assert.Equal(0, gold());
    }

    // rule: a drop pays once, however often it is touched
    [Fact]
    public void dropTouchedTwicePaysOnce()
    {
        dropAt(new Vector3(20, 0, 0));
        Play.type("wait 25");
        Play.player.transform.position = new Vector3(20, 0, 0);
        Play.type("wait 1");
        Play.player.transform.position = Vector3.zero;
        Play.type("wait 1");
        Play.player.transform.position = new Vector3(20, 0, 0);
        Play.type("wait 1");
        Assert.Equal(Play.gm.getCurrentGoldCurrentcy(), gold());
    }

    // rule: hits on a dying player don't restart the death; it ends once and stays ended
    [Fact]
    public void hitWhileDyingDoesNotRestartTheDeath()
    {
        Play.start();
        Play.type("tap 900 400");
        Player player = Play.player;
        player.curHealth = 0;
        Play.type("wait 1");
        Transform enemy = Play.gm.NinjasInMap[0].transform;
        Play.until(() => { player.getHit(1, enemy); return player.state == Player.playerState.end; }, 90);
        player.getHit(1, enemy);
        Play.type("wait 5");
        Assert.Equal(Player.playerState.end, player.state);
        Assert.Equal(GameMaster.state.gameover, Play.gm.gameState);
    }
}
