/*
 * Runs championship mode inside the game scene for one GameScript2. The constructor sets the flags
 * and selection highlight, points opCountry at the opponent for the stored game number, and builds
 * one DifficultyData per game slot, scaled from easiest to hardest. startClick resets the scores
 * and starts a match. processGameWin scores each game of a best-of-three match, and on a match win
 * it awards trophies, unlocks the next game, saves both files and switches to the next opponent.
 * Game number N always faces selectedCountries[numOppCountries-1-N].
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChampionshipScript {
	private Vector3 accelLimits=new Vector3(3.0f,0,0);

	private const float enAccelValueEasy=1.0f;
	private const float enAccelValueMedium=3.0f;
	private const float enAccelValueHard=5.0f;

	private const string stringMatch = "Match ";

	private PaddleWrapper enPadWrap;
	private GameScript2 gS2;
	private float velMagLimit;
	const string stringChampionship="championship_";

	public bool oppCountryPanelShowing = true;
	bool firstEntry = true;
	/// <summary>
	/// Sized when the class is first used, so ChampionshipData.persistData must already exist by
	/// then.
	/// </summary>
	public static DifficultyData[] diffDatas=new DifficultyData[ChampionshipData.persistData.numOppCountries];
	public ChampionshipScript(GameScript2 gameScript2)
	{
		firstEntry = true;
		oppCountryPanelShowing = true;
		gS2 = gameScript2;
		enPadWrap = gameScript2.enemyPaddleGWrap;
		gS2.plFlagButton.GetComponent<Image> ().sprite = gS2.chmpData.flagIcons [ChampionshipData.persistData.plCountry.id].sprite;
		int gameNumber = ChampionshipData.persistData.chmpGameNumber;
		int numCountries = ChampionshipData.persistData.numOppCountries;
		// Game 0 faces the last entry of selectedCountries, the lowest-ranked opponent.
		gS2.opFlagButton.GetComponent<Image> ().sprite = gS2.chmpData.flagIcons [ChampionshipData.persistData.selectedCountries[numCountries-1-gameNumber].id].sprite;
		gS2.highlightButton.transform.position = gS2.oppCountryButs [gameNumber].transform.position;
		ChampionshipData.persistData.opCountry.set (ChampionshipData.persistData.selectedCountries[ChampionshipData.persistData.numOppCountries-ChampionshipData.persistData.chmpGameNumber-1]);
		// ratio runs from 0 for game 0 to 1 for the final game. With 20 slots, game 10 gives a
		// ratio of about 0.526 and a velMagLimit of about 0.75+0.87*0.526≈1.21. Game 19 gives 1.62
		// and a skillPercent of 170.
		for (int i = 0, max = ChampionshipData.persistData.numOppCountries; i < max; i++) {			
			float ratio = (float)i / (float)(max - 1);
			Vector3 enAccelLimit=new Vector3(Mathf.Lerp(10,12,ratio),0,0);
			Vector3 enSpinObjAccel=new Vector3(Mathf.Lerp(15,30,ratio),0,0);
			diffDatas [i] = new DifficultyData(Mathf.Lerp(0.75f,1.62f,ratio),
				Mathf.Lerp(0.5f,0.64f,ratio),
				enAccelLimit,
				Mathf.Lerp(2.0f,5.0f,ratio), 
				Mathf.Lerp(0.15f,0.17f,ratio),
				0.45f,
				Mathf.Lerp(20.0f,170.0f,ratio),
				enSpinObjAccel,
				gS2);
		}

		Vector3 plAccelLimit=new Vector3(15,0,0);
		Vector3 plSpinObjAccel=new Vector3(50,0,0);
		// Lerp(2,5,1) is 5, so the player has the top energy until startClick recomputes it for
		// the current game.
		DifficultyData ddta = new DifficultyData (2.3f, 2.0f,plAccelLimit, Mathf.Lerp (2.0f, 5.0f, 1.0f), 0.17f, 0.45f, 100,plSpinObjAccel, gameScript2);
		gS2.playerPaddleGWrap.setDifficultyData (ddta);
		// The enemy's difficulty is indexed by game number, not by the selectedCountries slot.
		gS2.enemyPaddleGWrap.setDifficultyData (diffDatas [ChampionshipData.persistData.chmpGameNumber]);
		if (GameScript2.GAMESTATE == GameScript2.GAMESTATE_CHAMPIONSHIP) {
			gS2.plFlagImageSmall.sprite = gS2.chmpData.flagIcons [ChampionshipData.persistData.plCountry.id].sprite;
			gS2.plFlagImageMedium.sprite = gS2.chmpData.flagIcons [ChampionshipData.persistData.plCountry.id].sprite;
			gS2.opFlagImageSmall.sprite = gS2.chmpData.flagIcons [ChampionshipData.persistData.opCountry.id].sprite;
			gS2.opFlagImageMedium.sprite = gS2.chmpData.flagIcons [ChampionshipData.persistData.opCountry.id].sprite;
		}
	}
	public void processGameWin()
	{
		// The match goes on while fewer than 3 rounds are done and this game's winner had no
		// earlier game win. Example: the player wins game 1 and play goes to round 2. If the
		// player also wins game 2, the match ends 2-0. If the opponent wins game 2 instead, play
		// goes to round 3, and that game ends the match whoever wins it.
		if (gS2.round < 3 && (gS2.playerScoreGame < 1 || gS2.playerScore<gS2.opponentScore) && (gS2.opponentScoreGame<1|| gS2.playerScore>gS2.opponentScore)) {
			gS2.round++;
			gS2.gameNumberAnimPending = true;
			gS2.gameNumPanelGameNumText.text=gS2.round.ToString();
			if (gS2.playerScore > gS2.opponentScore){
				gS2.gameWonLoseText.text = GameScript2.stringGameWon;
				gS2.playerScoreGame++;
				gS2.playerScoreGameText.text = gS2.playerScoreGame.ToString();
			}else{
				gS2.gameWonLoseText.text = GameScript2.stringGameLost;
				gS2.opponentScoreGame++;
				gS2.opponentScoreGameText.text = gS2.opponentScoreGame.ToString();
			}
			gS2.scoreUpPanel.SetActive(true);					
			gS2.scoreUpAnimScript.trigAnim ();
			gS2.gameWonPanel.SetActive (true);
			gS2.gameWonLostAnimScript.trigAnim ();
			gS2.scoreUpAnimPlaying = true;
		} else {
			// The event label combines the game number with True or False for a player win.
			gS2.analyticsV3.LogEvent ("GameCheckPoint", "GameCompleted", stringChampionship + ChampionshipData.persistData.chmpGameNumber.ToString () + "plWon" + (gS2.playerScoreGame>gS2.opponentScoreGame).ToString (), 1);
			if (GameScript2.GAMESTATE != GameScript2.GAMESTATE_MULTIPLAYER) {
				gS2.adLoadScript.bannerView.Show ();
			}
			if (gS2.playerScore > gS2.opponentScore) {			
				gS2.audioSourceClap.PlayOneShot (gS2.clapSoundFinal);
				gS2.playerScoreGame++;			
				gS2.playerScoreGameText.text = gS2.playerScoreGame.ToString ();			
				gS2.gameWonLoseText.text = GameScript2.stringGameWon;
			} else {
				gS2.gameWonLoseText.text = GameScript2.stringGameLost;
				gS2.opponentScoreGame++;			
				gS2.opponentScoreGameText.text = gS2.opponentScoreGame.ToString ();
			}
			gS2.scoreUpPanel.SetActive (true);					
			gS2.scoreUpAnimScript.trigAnim ();
			gS2.gameWonPanel.SetActive (true);
			gS2.gameWonLostAnimScript.trigAnim ();
			gS2.scoreUpAnimPlaying = true;

			// Winning the final game (trophyGameNumber 0, the rank-1 opponent) always gives gold.
			// Winning the game before it gives silver unless gold is held, and the one before that
			// gives bronze only when no trophy is held, so a trophy is never lowered.
			if (gS2.playerScoreGame > gS2.opponentScoreGame) {
				
				int trophyGameNumber=ChampionshipData.persistData.numOppCountries-1-ChampionshipData.persistData.chmpGameNumber;
				ChampionshipData.PersistDataTrophy.Trophy unlockedTrophy=ChampionshipData.PersistDataTrophy.Trophy.none;
				if (ChampionshipData.persistDataTrophy != null) {
					unlockedTrophy = ChampionshipData.persistDataTrophy.unlockedTrophy;
				} else {
					ChampionshipData.persistDataTrophy = new ChampionshipData.PersistDataTrophy ();
					unlockedTrophy = ChampionshipData.persistDataTrophy.unlockedTrophy;
				}

				if (trophyGameNumber == 0) {
					ChampionshipData.persistDataTrophy.unlockedTrophy = ChampionshipData.PersistDataTrophy.Trophy.gold;
				} else if (trophyGameNumber == 1) {
					if ( unlockedTrophy != ChampionshipData.PersistDataTrophy.Trophy.gold) {
						ChampionshipData.persistDataTrophy.unlockedTrophy = ChampionshipData.PersistDataTrophy.Trophy.silver;
					}
				} else if (trophyGameNumber == 2) {
					if ( unlockedTrophy != ChampionshipData.PersistDataTrophy.Trophy.gold && 
						unlockedTrophy != ChampionshipData.PersistDataTrophy.Trophy.silver) {
						ChampionshipData.persistDataTrophy.unlockedTrophy = ChampionshipData.PersistDataTrophy.Trophy.bronze;
					}
				}

				gS2.matchWonLostText.text = GameScript2.stringMatchWon;
				// chmpGameNumber stops at the final game, and winning there replays the same
				// opponent.
				if (ChampionshipData.persistData.chmpGameNumber < ChampionshipData.persistData.numOppCountries - 1) {
					ChampionshipData.persistData.chmpGameNumber++;
					ChampionshipData.persistData.opCountry.set (ChampionshipData.persistData.selectedCountries [ChampionshipData.persistData.numOppCountries - 1 - ChampionshipData.persistData.chmpGameNumber]);
				}
				// Every game up to and including the new current one is unlocked, then the buttons
				// are redrawn.
				for (int i = 0; i <= ChampionshipData.persistData.chmpGameNumber; i++) {
					ChampionshipData.persistData.lockStatus [i] = false;
				}
				gS2.chmpData.initOpCountryButs (gS2.oppCountryButs, gS2.lockImages);
				ChampionshipData.persistData.opCountry.set (ChampionshipData.persistData.selectedCountries [ChampionshipData.persistData.numOppCountries - ChampionshipData.persistData.chmpGameNumber-1]);
				// saveTrophyData needs persistDataTrophy, which the branch above makes sure
				// exists.
				ChampionshipData.saveData ();
				ChampionshipData.saveTrophyData ();
				gS2.highlightButton.transform.position = gS2.oppCountryButs [ChampionshipData.persistData.chmpGameNumber].transform.position;
				gS2.opFlagImageSmall.sprite = gS2.chmpData.flagIcons [ChampionshipData.persistData.opCountry.id].sprite;
				gS2.opFlagImageMedium.sprite = gS2.chmpData.flagIcons [ChampionshipData.persistData.opCountry.id].sprite;
				gS2.enemyPaddleGWrap.setDifficultyData (diffDatas [ChampionshipData.persistData.chmpGameNumber]);
				gS2.opFlagButton.GetComponent<Image> ().sprite = gS2.chmpData.flagIcons [ChampionshipData.persistData.opCountry.id].sprite;
				gS2.matchWonAnimPending = true;
			} else {
				// A lost match leaves the game number, unlocks and trophies unchanged.
				gS2.matchWonLostText.text = GameScript2.stringMatchLost;			
				gS2.matchWonAnimPending = true;
			}
		}} 

	private void changeTableAndBackground()
	{
		// Integer arithmetic: gameCount 0, 1, 2, 3 gives r 0, 25, 50, 75, then 4 gives 0 again, so
		// the four table and ground sets take turns.
		float r = GameScript2.gameCount * 25 % 100;
		if(r<25){
			gS2.activateLeg(gS2.leg1);
			gS2.deactivateLeg(gS2.leg2);
			gS2.deactivateLeg(gS2.leg3);
			gS2.deactivateLeg(gS2.leg4);
			gS2.ground.GetComponent<MeshRenderer>().material.mainTexture = gS2.groundTextures[0];
			gS2.table.GetComponent<MeshRenderer>().material.mainTexture = gS2.tableTextures[0];
		}else if(r<50){
			gS2.deactivateLeg(gS2.leg1);
			gS2.activateLeg(gS2.leg2);
			gS2.deactivateLeg(gS2.leg3);
			gS2.deactivateLeg(gS2.leg4);
			gS2.ground.GetComponent<MeshRenderer>().material.mainTexture = gS2.groundTextures[1];
			gS2.table.GetComponent<MeshRenderer>().material.mainTexture = gS2.tableTextures[1];
		}else if(r<75){
			gS2.deactivateLeg(gS2.leg1);
			gS2.deactivateLeg(gS2.leg2);
			gS2.activateLeg(gS2.leg3);
			gS2.deactivateLeg(gS2.leg4);
			gS2.ground.GetComponent<MeshRenderer>().material.mainTexture = gS2.groundTextures[2];
			gS2.table.GetComponent<MeshRenderer>().material.mainTexture = gS2.tableTextures[2];
		}else{
			gS2.deactivateLeg(gS2.leg1);
			gS2.deactivateLeg(gS2.leg2);
			gS2.deactivateLeg(gS2.leg3);
			gS2.activateLeg(gS2.leg4);
			gS2.ground.GetComponent<MeshRenderer>().material.mainTexture = gS2.groundTextures[3];
			gS2.table.GetComponent<MeshRenderer>().material.mainTexture = gS2.tableTextures[3];
		}
	}
	public void startClick()
	{	
		// After the first start, a loaded interstitial on a mobile platform is shown and the
		// method returns, leaving the match unstarted and the scores as they were.
		if (!firstEntry) {
			if (gS2.adLoadScript.interstitial.IsLoaded () && Application.isMobilePlatform) {
				gS2.analyticsV3.LogEvent ("Interstitial","Shown", "championshipStart",1);
				gS2.adLoadScript.interstitial.Show ();				
				return;
			}
		} else {
			firstEntry = false;
		}
		gS2.adLoadScript.bannerView.Hide ();
		// Resets the scores and round, gives the player the serve and prepares it.
		gS2.round = 1;
		gS2.playerScore = 0;
		gS2.playerScoreGame = 0;
		gS2.opponentScore = 0;
		gS2.opponentScoreGame=0;
		gS2.playerServ = true;
		gS2.servCount=0;
		gS2.serv = false;
		gS2.prepareServ ();
		changeTableAndBackground ();
		Vector3 plAccelLimit=new Vector3(15,0,0);
		Vector3 plSpinObjAccel=new Vector3(50,0,0);
		// The player's maximum energy grows with the game number. With 20 slots, game 10 gives
		// 2+3*0.526≈3.58.
		float ratio = (float)ChampionshipData.persistData.chmpGameNumber / (float)(ChampionshipData.persistData.numOppCountries - 1);
		DifficultyData ddta = new DifficultyData (2.3f, 2.0f,plAccelLimit, Mathf.Lerp (2.0f, 5.0f, ratio), 0.17f, 0.45f, 100,plSpinObjAccel, gS2);
		gS2.playerPaddleGWrap.setDifficultyData (ddta);

		gS2.championshipOppCountryPanael.SetActive(true);
		gS2.chmpOpCountryPanelAnimScript.trigAnimOutToRight();
		// The share panel appears on every third game (3, 6, 9 and so on), but only while it has
		// not been dismissed for good, shared or rated.
		if (GameScript2.gameCount > 0 && GameScript2.gameCount % 3 == 0 && 
			!ChampionshipData.persistData.neverShowRatePanel && !ChampionshipData.persistData.shared && !ChampionshipData.persistData.rated) {
			gS2.sharePanel.SetActive (true);					
			gS2.sharePanelAnimScript.trigAnimInToLeft ();
		}
		gS2.unPause (true);
	}
	/// <summary>
	/// id is the button index, which is also the game number. Button 0 maps to
	/// selectedCountries[numCountries-1].
	/// </summary>
	public void opCountryButtonClick(int id)
	{
		int numCountries = ChampionshipData.persistData.numOppCountries;
		ChampionshipData.persistData.opCountry.set (ChampionshipData.persistData.selectedCountries[numCountries-1-id]);
		ChampionshipData.GameCountry country = ChampionshipData.persistData.selectedCountries[numCountries-1-id];
		gS2.opFlagImageSmall.sprite = gS2.chmpData.flagIcons[country.id].sprite;
		gS2.opFlagImageMedium.sprite =gS2.chmpData.flagIcons [country.id].sprite;
		gS2.enemyPaddleGWrap.setDifficultyData (diffDatas [id]);
		gS2.opFlagButton.GetComponent<Image> ().sprite = gS2.chmpData.flagIcons [country.id].sprite;
		gS2.highlightButton.transform.position = gS2.oppCountryButs [id].transform.position;
		// Storing id here makes a later match win move on from the chosen game, and the value is
		// saved right away.
		ChampionshipData.persistData.chmpGameNumber = id;
		ChampionshipData.saveData ();
		Debug.Log( "opcountrybut "+ ChampionshipData.persistData.chmpGameNumber+" "+(ChampionshipData.persistData.numOppCountries-1));
	}
	public void update()
	{
		// The shared game update runs only when the opponent panel is hidden and no game-number or
		// score animation is playing.
		if (!oppCountryPanelShowing && 
			!gS2.gameNumberAnimPlaying && !gS2.scoreUpAnimPlaying) {
			gS2.qGS.update ();
		}
	}
}
