using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//runs the round: the menu, the waves of enemies, game over, and the gold
public class GameMaster : MonoBehaviour {

	public enum state {init, playing, gameover}
	public enum tutorialState {init, movement, done}
	public enum enemyEnterMode {none, climb, jump}

	//what the menu shows besides its windows
	private static string[] MENU_ITEMS = {"panelGold", "btnUpgrade", "btnLevels", "btnClans", "btnHint"};

	public state gameState = state.init;
	public tutorialState tutState = tutorialState.init;
	public enemyEnterMode mapEnterMode = enemyEnterMode.none;
	public AudioSource soundWildCard;
	public List<Enemy> NinjasInMap = new List<Enemy>();
	public int waveCount = 0;
	public bool showPowerUpTxt = false;
	public int comboStreak = 0;

	//set in inspector
	public GameObject[] maps;					//one for each level, with a child "spawnPoints"
	public enemyEnterMode[] mapEnterModes;		//how the enemies come into each map
	public GameObject[] enemyPrefabs;
	public Transform swordSprite;
	public Text txtPowerUp;
	public OverlayColorEffecter overlay;
	public int goldPerWave = 5;
	public float powerUpTxtTime = 2f;
	public float swordSpriteTime = .3f;

	private Settings settings;
	private Player player;
	private Transform menu;
	private MenuButtonsClicked menuButtons;
	private Text txtPlayersGold;
	private Transform playerStartPoint;
	private Transform spawnPoints;
	private ClanSelect clanSelect;
	private LevelSelect levelSelect;
	private float curPowerUpTxtTime;
	private int surikans;

	void Start(){
		settings = GetComponent<Settings>();
		settings.loadGame();
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
		surikans = player.surikanAmount;
		playerStartPoint = GameObject.FindGameObjectWithTag("player_start_point").transform;
		menu = GameObject.FindGameObjectWithTag("ui_menu").transform;
		menuButtons = menu.GetComponent<MenuButtonsClicked>();
		txtPlayersGold = menu.Find("panelGold/playersGold").GetComponent<Text>();
		txtPlayersGold.text = "" + settings.getPlayerGold();

		//show the selected level's map
		int level = settings.getSelectedLevelID();
		for(int i = 0; i < maps.Length; i++){
			maps[i].SetActive(i == level);
		}
		mapEnterMode = mapEnterModes[level];
		spawnPoints = maps[level].transform.Find("spawnPoints");

		Clan clan = player.GetComponent<Clan>();
		clan.setup(settings.getSelectedNinjaID());
		clan.overlayEffect = overlay;

		gameState = state.init;
		showMenu(true);
	}

	void Update(){
		switch(gameState){
			case state.init:
				init();
			break;

			case state.playing:
				playing();
			break;

			case state.gameover:
				gameover();
			break;
		}
	}

	#region STATES
	//a tap starts the round
	private void init(){
		if(!Input.GetMouseButtonDown(0)){
			return;
		}
		menuButtons.closeOpenWindows();
		showMenu(false);

		Ninja ninja = settings.getUnlockedNinjas().Find(aNinja => aNinja.getID() == settings.getSelectedNinjaID());
		player.initializePlayer(ninja.getHealthLvl(), ninja.getStrengthLvl(), ninja.getSpecialLvl(), surikans, ninja.getSpeedLvl());

		waveCount = 0;
		comboStreak = 0;
		spawnWave();

		//the hint shows at each round's start until the player has moved
		if(tutState != tutorialState.done){
			tutState = tutorialState.movement;
			menuButtons.windowHint.SetActive(true);
		}
		gameState = state.playing;
	}

	private void playing(){
		if(tutState == tutorialState.movement && player.controls.isMoving() > 0){
			tutState = tutorialState.done;
			menuButtons.windowHint.SetActive(false);
		}

		if(showPowerUpTxt){
			showPowerUpTxt = false;
			txtPowerUp.gameObject.SetActive(true);
			curPowerUpTxtTime = powerUpTxtTime;
		}
		else if(curPowerUpTxtTime > 0){
			curPowerUpTxtTime -= Time.deltaTime;
			if(curPowerUpTxtTime <= 0){
				txtPowerUp.gameObject.SetActive(false);
			}
		}

		//the next wave waits until each dead enemy has dropped its gold by this wave (and let its body go)
		if(NinjasInMap.TrueForAll(enemy => enemy.dieded && !enemy.myRigid)){
			spawnWave();
		}

		if(player.state == Player.playerState.end){
			gameState = state.gameover;
		}
	}

	//a tap goes back to the menu
	private void gameover(){
		if(!Input.GetMouseButtonDown(0)){
			return;
		}
		foreach(Enemy enemy in NinjasInMap){
			if(enemy != null){
				Destroy(enemy.transform.parent.gameObject);
			}
		}
		NinjasInMap.Clear();
		player.transform.position = playerStartPoint.position;
		showMenu(true);
		gameState = state.init;
	}
	#endregion

	//wave n brings n + 1 enemies, the prefabs taken in turn
	private void spawnWave(){
		waveCount++;
		NinjasInMap.Clear();
		for(int i = 0; i <= waveCount; i++){
			Transform point = spawnPoints.GetChild(i % spawnPoints.childCount);
			GameObject enemy = Instantiate(enemyPrefabs[i % enemyPrefabs.Length], point.position, point.rotation);
			NinjasInMap.Add(enemy.transform.Find("model").GetComponent<Enemy>());
		}
	}

	private void showMenu(bool show){
		foreach(string item in MENU_ITEMS){
			menu.Find(item).gameObject.SetActive(show);
		}
	}

	public void resetEnemyToStartState(Enemy enemy){
		Transform point = spawnPoints.GetChild(Random.Range(0, spawnPoints.childCount));
		enemy.transform.parent.GetComponent<UnityEngine.AI.NavMeshAgent>().Warp(point.position);
		enemy.state = Enemy.enemyState.enterMap;
	}

	public void aNinjaDieded(Enemy enemy){
		comboStreak++;
		//kills by the special don't fill it again
		if(!enemy.hitBySpecial){
			player.specialCompo++;
		}
	}

	public void showSwordSprite(Vector3 position, Transform facing){
		Transform sprite = Instantiate(swordSprite, position, Quaternion.identity);
		sprite.LookAt(facing.position);
		Destroy(sprite.gameObject, swordSpriteTime);
	}

	//what a gold drop is worth now
	public int getCurrentGoldCurrentcy(){
		return goldPerWave * waveCount;
	}

	public void giveGoldToPlayer(int gold){
		settings.setPlayerGold(settings.getPlayerGold() + gold);
		settings.saveGame(false);
		txtPlayersGold.text = "" + settings.getPlayerGold();
	}

	public void singleBloodPulse(){
		overlay.doEffect(new Color(1, 0, 0, .5f), .3f);
	}

	public void setRefClanSelect(ClanSelect clanSelect){
		this.clanSelect = clanSelect;
	}

	public void setRefLevelSelect(LevelSelect levelSelect){
		this.levelSelect = levelSelect;
	}
}
