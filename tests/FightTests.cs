using System;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using Object = UnityEngine.Object;
using State = Player.playerState;

public class FightTests
{
    // a round on that level with that clan, the tutorial's move made (the player stands at x 1)
    static void round(int level, int clan)
    {
        Play.start("ninja " + clan + " 0 0 0 0", "selectedNinja " + clan, "level " + level, "selectedLevel " + level);
        Play.type("tap 900 400", "stick 80 0", "release");
    }

    static Enemy enemy(int i) { return Play.gm.NinjasInMap[i]; }
    static Transform put(int i, float x, float z)
    {
        Transform root = enemy(i).transform.parent;
        root.position = new Vector3(x, 0, z);
        return root;
    }

    static Player player { get { return Play.player; } }
    static Clan clan { get { return player.GetComponent<Clan>(); } }

    // n kills, not by the special, the next wave coming when one is done
    static void kill(int n)
    {
        for (; n > 0; n--)
        {
            Play.gm.NinjasInMap.Find(e => e.health > 0).getHit(9, false);
            Play.type("wait 4");
        }
    }

    static int count<T>(string name) where T : Component { return Array.FindAll(Object.FindObjectsOfType<T>(), c => c.name == name).Length; }

    // only in a round, the stick moves the player the way it points at its run speed; no attack slides it in the menu
    [Fact]
    public void stickMovesAndTurnsThePlayer()
    {
        Play.start();
        Play.type("stick 0 80", "wait 9", "release", "key A", "click btnAttack", "wait 9");
        Assert.Equal(new Vector3(0, 0.5f, 0), player.transform.position);
        Play.type("tap 900 400", "stick 0 80", "wait 9"); // 10 frames at 0.8 of 40 a second
        Assert.Equal(0, player.transform.position.x, 3);
        Assert.Equal(32f / 3, player.transform.position.z, 3);
        Assert.Equal(1, player.transform.right.z, 3);
    }

    // an invincible_wall 5 in front stops the stick's run
    [Fact]
    public void wallStopsTheStick()
    {
        round(0, 0);
        player.transform.position = new Vector3(50, 0, 0);
        Play.type("stick 80 0", "wait 20");
        Assert.InRange(player.transform.position.x, 54, 55.1);
    }

    // a tap waits for the tutorial's move, then slides into the enemy in front: it bleeds, is slashed, dies
    [Fact]
    public void tapSlidesIntoTheEnemyInFrontAndKillsIt()
    {
        Play.start("ninja 0 0 0 0 0", "level 2", "selectedLevel 2");
        Play.type("tap 900 400", "wait 1");
        put(0, 10, 8);
        put(1, -30, 0);
        Play.type("tap 900 400", "wait 15");
        Assert.Equal(State.normal, player.state);
        Play.type("stick 80 0", "release");
        Play.until(() => enemy(0).health <= 0);
        Assert.Equal(1, count<ParticleSystem>("blood"));
        Assert.Equal(1, count<MeshRenderer>("slash"));
        Play.type("wait 2");
        Assert.True(enemy(0).dieded);
    }

    // key A slides attackDist and stops; the attack button's slide stops at a wall, and so does the next one there
    [Fact]
    public void slideEndsAfterAttackDistOrAtAWall()
    {
        round(2, 0);
        put(0, -40, 0);
        put(1, -40, 10);
        Play.type("key A");
        Play.until(() => player.state == State.normal);
        Assert.InRange(player.transform.position.x, 26, 27.5);
        player.transform.position = new Vector3(45, 0, 0);
        Play.type("click btnAttack");
        Play.until(() => player.state == State.normal);
        Assert.InRange(player.transform.position.x, 56, 59);
        Play.type("key A");
        Play.until(() => player.state == State.normal);
        Assert.InRange(player.transform.position.x, 56, 59);
    }

    // six kills make the special ready in the clan's colour; a double tap bursts it and flashes the overlay
    [Theory]
    [InlineData(1, "iceShards")]
    [InlineData(2, "fireBreath")]
    public void killsReadyTheSpecialAndADoubleTapBurstsIt(int id, string burst)
    {
        Color colour = id == 1 ? Color.blue : Color.red;
        round(2, id);
        kill(5);
        Assert.False(player.specialReady);
        kill(1);
        Assert.True(clan.specialIndicator.isPlaying);
        Assert.Equal(colour, clan.specialIndicator.startColor);
        Assert.True(Play.gm.txtPowerUp.gameObject.activeSelf);
        Play.type("tap 900 400", "tap 900 400", "wait 1");
        Assert.Equal(50, player.transform.Find(burst).GetComponent<ParticleSystem>().particleCount);
        Assert.False(clan.specialIndicator.gameObject.activeSelf);
        UnityEngine.UI.Image overlay = Play.gm.overlay.GetComponent<UnityEngine.UI.Image>();
        Assert.True(overlay.enabled);
        Assert.Equal((colour.r, colour.g, colour.b), (overlay.color.r, overlay.color.g, overlay.color.b));
        Assert.False(player.specialReady);
    }

    // lightning strikes 3 + burst of five living enemies; its kills don't count toward the next; bolts hide after a second
    [Fact]
    public void lightningStrikesItsCapAndItsKillsDoNotCount()
    {
        round(2, 3);
        kill(9); // ready after six; wave 4 brings five
        Play.type("key S", "wait 3");
        Assert.Single(Play.gm.NinjasInMap.FindAll(e => e.health > 0));
        Assert.Equal(4, count<LightningSprite>("lightning"));
        Play.type("wait 25");
        Assert.Equal(0, player.specialCompo);
        Assert.Equal(4, count<LightningSprite>("lightning"));
        Play.type("wait 5");
        Assert.Equal(0, count<LightningSprite>("lightning"));
    }

    // the Sora clan has no special
    [Fact]
    public void soraClanHasNoSpecial()
    {
        round(2, 0);
        kill(6);
        Play.type("key S");
        Assert.False(player.specialReady);
        Assert.False(clan.specialIndicator.gameObject.activeSelf);
        Assert.Equal(State.normal, player.state);
    }

    // a ninja climbs in, runs to the player and hurts it; killed, it plays a death clip, sinks, shows "+15"
    [Fact]
    public void ninjaClimbsInHurtsThePlayerAndDies()
    {
        Play.start();
        Play.type("tap 900 400", "wait 2");
        Enemy ninja = enemy(0);
        enemy(1).getHit(9, false); // the bowman
        Assert.True(ninja.myAnimation.IsPlaying("climb"));
        Play.until(() => player.curHealth < 3);
        Assert.Equal(Enemy.enemyState.idle, ninja.state);
        ninja.getHit(9, false);
        Play.type("wait 2");
        float y = ninja.transform.parent.position.y;
        Play.type("wait 30");
        Assert.True(ninja.myAnimation.IsPlaying("death_1") || ninja.myAnimation.IsPlaying("death_2"));
        Assert.True(ninja.transform.parent.position.y < y);
        Assert.Equal("+15", ninja.transform.parent.Find("scoreAmount").GetComponent<TextMesh>().text);
    }

    // an enemy fallen below -200 is back at a spawn point, and on level 2 walks straight in
    [Fact]
    public void fallenEnemyGoesBackToStart()
    {
        round(2, 0);
        Transform ninja = enemy(0).transform.parent;
        ninja.position = new Vector3(0, -250, 0);
        Play.type("wait 1");
        Assert.Equal(40, ninja.position.magnitude, 3);
        Play.type("wait 1");
        Assert.Equal(Enemy.enemyState.moveToPlayer, enemy(0).state);
    }

    // the bowman draws, aims and shoots an arrow that hurts the player once; its arrows go when it dies
    [Fact]
    public void bowmanShootsAnArrowThatHurtsOnce()
    {
        round(2, 0);
        enemy(0).getHit(9, false); // the ninja
        Play.until(() => player.curHealth < 3);
        Play.type("wait 30");
        Assert.Equal(2, player.curHealth);
        Arrow[] arrows = Object.FindObjectsOfType<Arrow>();
        Assert.Contains(arrows, a => !a.GetComponent<MeshRenderer>().enabled); // the one that hit
        enemy(1).getHit(9, false);
        Play.type("wait 3");
        Assert.All(arrows, a => Assert.False(a));
    }

    // at game over the stick moves nothing, and a bowman that wins puts its arrows away
    [Fact]
    public void atGameOverNothingMovesAndArrowsGo()
    {
        round(2, 0);
        player.curHealth = 0;
        Play.until(() => Play.gm.gameState == GameMaster.state.gameover);
        Vector3 at = player.transform.position;
        Play.type("stick 0 80", "wait 5");
        Assert.Equal(at, player.transform.position);
        Assert.Empty(Object.FindObjectsOfType<Arrow>());
    }

    // on level 1 an enemy jumps the link in an arc, marked jumping, then runs on to the player
    [Fact]
    public void enemyJumpsTheLinkThenRunsOn()
    {
        round(1, 0);
        Transform ninja = enemy(0).transform.parent;
        Play.until(() => enemy(0).state == Enemy.enemyState.jump);
        Play.type("wait 6");
        Assert.InRange(ninja.position.y, 1, 2);
        Play.until(() => enemy(0).state == Enemy.enemyState.moveToPlayer);
        Play.until(() => Vector3.Distance(ninja.position, player.transform.position) < 10);
    }

    // a link walked at NormalSpeed is crossed on the ground, not marked jumping
    [Fact]
    public void linkWalkedAtNormalSpeedStaysOnTheGround()
    {
        round(1, 0);
        Transform ninja = enemy(0).transform.parent;
        ninja.GetComponent<AgentLinkMover>().method = OffMeshLinkMoveMethod.NormalSpeed;
        Play.until(() => ninja.GetComponent<NavMeshAgent>().isOnOffMeshLink);
        Play.type("wait 3");
        Assert.InRange(ninja.position.y, 0, 0.5f);
        Assert.Equal(Enemy.enemyState.moveToPlayer, enemy(0).state);
        Play.until(() => Vector3.Distance(ninja.position, player.transform.position) < 10);
    }

    // the throw button spends a surikan on the enemy in front, then the player is back to normal; the next round gives them again
    [Fact]
    public void throwHitsTheEnemyInFront()
    {
        round(2, 0);
        put(0, 15, 0);
        Play.type("click btnThrow");
        Assert.Equal(2, player.surikanAmount);
        Assert.Equal(0, enemy(0).health);
        Assert.Equal(State.normal, player.state);
        player.curHealth = 0;
        Play.until(() => Play.gm.gameState == GameMaster.state.gameover);
        Play.type("tap 900 400", "tap 900 400");
        Assert.Equal(3, player.surikanAmount);
        put(0, 15, 0);
        Play.type("click btnThrow");
        Assert.Equal(0, enemy(0).health);
    }

    // an enemy behind is no target, one in front is; with none left a throw hits nothing
    [Fact]
    public void throwTakesOnlyAnEnemyInFrontAndNeedsASurikan()
    {
        round(2, 0);
        put(0, -6, 0);
        Play.type("click btnThrow");
        Assert.Equal(1, enemy(0).health);
        put(1, 15, 0);
        Play.type("click btnThrow");
        Assert.Equal(0, enemy(1).health);
        player.surikanAmount = 0;
        put(0, 15, 0);
        Play.type("click btnThrow");
        Assert.Equal(1, enemy(0).health);
        Assert.Equal(0, player.surikanAmount);
        Assert.Equal(State.normal, player.state);
    }
}
