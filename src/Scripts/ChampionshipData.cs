using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class ChampionshipData : MonoBehaviour
{
	private const int CID_AUSTRALIA = 0;
	private const int CID_AUSTRIA = 1;
	private const int CID_BRAZIL = 2;
	private const int CID_CHINA = 3;
	private const int CID_CROATIA = 4;
	private const int CID_CZECHREP = 5;
	private const int CID_DENMARK = 6;
	private const int CID_FRANCE = 7;
	private const int CID_GERMANY = 8;
	private const int CID_HONGKONG = 9;
	private const int CID_INDIA = 10;
	private const int CID_ISRAEL = 11;
	private const int CID_JAPAN = 12;
	private const int CID_KOREAREP = 13;
	private const int CID_NETHERLANDS = 14;
	private const int CID_NORWAY = 15;
	private const int CID_POLAND = 16;
	private const int CID_PORTUGAL = 17;
	private const int CID_ROMANIA = 18;
	private const int CID_RUSSIA = 19;
	private const int CID_SINGAPORE = 20;
	private const int CID_SWEDEN = 21;
	private const int CID_UK = 22;
	private const int CID_USA = 23;
	private const int MAX_RANK = 60;
	private const string stringSelected = "Selected: ";

	private int[] countryRanksActual=new int[24];
	[HideInInspector]
	public static string[] countryNames = new string[]{
		"Australia", "Austria", "Brazil", "China", "Croatia", "Czech Republic",
		"Denmark", "France", "Germany", "Hong Kong","India",
		"Israel", "Japan", "Korea Republic", "Netherlands", "Norway",
		"Poland", "Portugal", "Romania", "Russia", "Singapore", "Sweden",
		"United Kingdom", "USA"};
	[HideInInspector]
	public static int[] countryRanksLocal=new int[24];
	public SpriteRenderer[] flagIcons=new SpriteRenderer[25];
	private int[] selectedCs = new int[24];


	public Button[] plCountryButs;
	public Button selectSRButton;

	public Button[] oppCountryButtons;

	public static void createOppCountryList()
	{
		int index = 0;
		int i = 0;
		while (index<persistData.numOppCountries) {		
			if (countryRanksLocal [i] == index + 1) {				
				persistData.selectedCountries [index] = new GameCountry (i,index+1);
				index++;
				i = -1;
			}
			i++;
		}
		persistData.opCountry.set (persistData.selectedCountries[persistData.numOppCountries-1]);
	}
	public void initOpCountryButs(Button[] buts, Image[] lockImages)
	{
		for (int i=0; i<persistData.numOppCountries; i++)
		{
			buts [persistData.numOppCountries - 1 - i].GetComponent<Image> ().sprite = flagIcons [persistData.selectedCountries [i].id].sprite;
			if (persistData.lockStatus[i]) {
				buts [i].interactable = false;
				lockImages [i].transform.position = buts [i].transform.position;
			} else {
				buts [i].interactable = true;
				lockImages [i].transform.position = buts [i].transform.position;
				lockImages [i].transform.position = lockImages [i].transform.parent.transform.position;
			}
		}
	}

	public Text selectedText;
	 
	[Serializable()]
	public class PersistData
	{
		public int gameType;
		public GameCountry plCountry;
		public GameCountry opCountry;
		public GameCountry qgPlCountry;
		public GameCountry qgOpCountry;
		public GameCountry mpPlCountry;
		public GameCountry mpOpCountry;
		public string mpPlName;
		public string mpOpName;

		public GameCountry[] selectedCountries;
		public int numOppCountries;
		public bool saveDataFound;

		public int chmpGameNumber;
		public int quickGameDifficulty;

		public bool[] lockStatus;

		public bool neverShowRatePanel;
		public bool shared;
		public bool rated;
		public bool soundOn;
		public bool tutorialCompleted;

		public bool swapControlsPl;
		public bool swapControlsOp;

		public PersistData(int numOppCountries)
		{
			quickGameDifficulty = 0;
			chmpGameNumber = 0;
			saveDataFound=false;
			plCountry=new GameCountry(0,21);
			opCountry=new GameCountry(0,21);
			qgPlCountry=new GameCountry(0,21);
			qgOpCountry=new GameCountry(0,21);
			mpPlCountry=new GameCountry(0,21);
			mpOpCountry=new GameCountry(0,21);
			mpPlName = "Player1";
			mpOpName = "Player2";
			this.numOppCountries = numOppCountries;
			selectedCountries=new GameCountry[numOppCountries];
			lockStatus=new bool[numOppCountries];
			lockStatus [0] = false;
			neverShowRatePanel = false;
			shared = false;
			rated = false;
			soundOn = true;
			tutorialCompleted = false;
			swapControlsPl = false;
			swapControlsOp = false;
			for (int i = 1; i < numOppCountries; i++) {
				lockStatus [i] = true;
			}
		}
	}
	[Serializable()]
	public class GameCountry
	{
		public int id;
		int rank;
		public GameCountry(int id,int rank)
		{
			this.id=id;
			this.rank=rank;
		}
		public void set(int id,int rank)
		{
			this.id=id;
			this.rank=rank;
		}
		public void set(int id)
		{
			this.id=id;
			this.rank=ChampionshipData.countryRanksLocal[id];
		}
		public void set(GameCountry country)
		{
			this.id=country.id;
			this.rank=country.rank;
		}
	}
	[Serializable()]
	public class PersistDataTrophy 
	{
		public enum Trophy
		{
			none=0,
			bronze=1,
			silver=2,
			gold=3
		}
		public Trophy unlockedTrophy;
		public PersistDataTrophy()
		{
			unlockedTrophy=Trophy.none;
		}
	}


	//-----------------

	public static PersistData persistData;

	//To make data persistant between sessions, we
	//set the file name to the game's persistent data
	//path
	static string fileName;
	public static PersistDataTrophy persistDataTrophy;
	static string fileNameTrophy;

	//Awake is called before Start, thus allowing
	//us to call the Load function in Start, and
	//know we'll have data to use in all other
	//Start functions.
	void Awake ()
	{			
		persistData=new PersistData(20);
		fileName = Application.persistentDataPath + Path.DirectorySeparatorChar + "data";
		fileNameTrophy = Application.persistentDataPath + Path.DirectorySeparatorChar + "data0";

		Debug.Log (fileName);

		Environment.SetEnvironmentVariable ("MONO_REFLECTION_SERIALIZER", "yes");

		if (File.Exists (fileName)) {
			FileStream file = File.Open (fileName, FileMode.Open); 
			BinaryFormatter bf = new BinaryFormatter ();
			persistData = (PersistData)bf.Deserialize (file);
			persistData.saveDataFound = true;
			file.Close ();
		} 
		if (File.Exists (fileNameTrophy)) {
			FileStream file = File.Open (fileNameTrophy, FileMode.Open); 
			BinaryFormatter bf = new BinaryFormatter ();
			persistDataTrophy = (PersistDataTrophy)bf.Deserialize (file);
			file.Close ();
		}
	}

	//Using bf.Serialize we can write the persistantData to file
	public static void saveData ()
	{
		string fileName = Application.persistentDataPath + Path.DirectorySeparatorChar + "data";
		string fileNameTrophy = Application.persistentDataPath + Path.DirectorySeparatorChar + "data0";
		FileStream file = File.Create (fileName);
		if (persistData == null) {			
			persistData = new PersistData (20);
		}
		BinaryFormatter bf = new BinaryFormatter ();
		bf.Serialize (file, persistData);
		file.Close ();
	}

	//Using bf.Serialize we can write the persistantData to file
	public static void saveTrophyData ()
	{
		FileStream file = File.Create (fileNameTrophy);
		BinaryFormatter bf = new BinaryFormatter ();
		bf.Serialize (file, persistDataTrophy);
		file.Close ();
	}

	public void chmpStartButClick()
	{
		if (!persistData.saveDataFound) {			
			persistData.opCountry.set (persistData.selectedCountries [persistData.numOppCountries - 1]);
			persistData.chmpGameNumber = 0;
		}
		saveData ();
		SceneManager.LoadScene ("game");
	}
	public void chmpContinueButClick()
	{
		saveData ();
		SceneManager.LoadScene ("game");
	}
	public void plCountryClickProc(int id)
	{
		selectSRButton.transform.position = plCountryButs [id].transform.position;
		persistData.plCountry.set (id,countryRanksLocal[id]);
		selectedText.text = stringSelected+countryNames [id];
	}

	// Use this for initialization
	void Start ()
	{
		selectedText.text = stringSelected + countryNames[persistData.plCountry.id];
		selectSRButton.transform.position = plCountryButs[persistData.plCountry.id].transform.position;

		countryRanksActual [0] = 38;//australia
		countryRanksActual [1] = 7;//austria
		countryRanksActual [2] = 19;//brazil
		countryRanksActual [3] = 1;//china
		countryRanksActual [4] = 11;//croatia
		countryRanksActual [5] = 18;//czech
		countryRanksActual [6] = 17;//denmark
		countryRanksActual [7] = 8;//france
		countryRanksActual [8] = 2;//germany
		countryRanksActual [9] = 6;//hong kong

		countryRanksActual [10] = 24;//india
		countryRanksActual [11] = 36;//israel
		countryRanksActual [12] = 3;//japan
		countryRanksActual [14] = 41;//netherlands
		countryRanksActual [15] = 60;//norway
		countryRanksActual [16] = 13;//poland
		countryRanksActual [17] = 5;//portugal
		countryRanksActual [18] = 20;//romania
		countryRanksActual [19] = 12;//russia
		countryRanksActual [20] = 29;//singapore

		countryRanksActual [13] = 4;//korea rep
		countryRanksActual [21] = 9;//sweden
		countryRanksActual [22] = 16;//uk
		countryRanksActual [23] = 49;//usa

		countryRanksLocal [0] = 21;//australia
		countryRanksLocal [1] = 7;//austria
		countryRanksLocal [2] = 16;//brazil
		countryRanksLocal [3] = 1;//china
		countryRanksLocal [4] = 10;//croatia
		countryRanksLocal [5] = 15;//czech
		countryRanksLocal [6] = 14;//denmark
		countryRanksLocal [7] = 8;//france
		countryRanksLocal [8] = 2;//germany
		countryRanksLocal [9] = 6;//hong kong

		countryRanksLocal [10] = 18;//india
		countryRanksLocal [11] = 20;//israel
		countryRanksLocal [12] = 3;//japan
		countryRanksLocal [14] = 22;//netherlands
		countryRanksLocal [15] = 24;//norway
		countryRanksLocal [16] = 12;//poland
		countryRanksLocal [17] = 5;//portugal
		countryRanksLocal [18] = 17;//romania
		countryRanksLocal [19] = 11;//russia
		countryRanksLocal [20] = 19;//singapore

		countryRanksLocal [13] = 4;//korea rep
		countryRanksLocal [21] = 9;//sweden
		countryRanksLocal [22] = 13;//uk
		countryRanksLocal [23] = 23;//usa
	}
	//-----------------
	public void setCountryOpponent(int countryID)
	{
		persistData.opCountry = new GameCountry (countryID, countryRanksLocal[countryID]);
	}
	public void setPlayerCountry(int countryID)
	{
		persistData.plCountry = new GameCountry (countryID, countryRanksLocal[countryID]);
	}
	void selectCountries()
	{
		int selected = 0;
		int rand;
		float maxRand =300;
		float y;
		int[] selectedCs = new int[24];
		while (selected<CID_POLAND)
		{
			rand=UnityEngine.Random.Range (1,(int)maxRand);
			y=maxRand-rand+1.0f;
			float x = Mathf.Ceil(Mathf.Sqrt(1.0f + 8.0f * y));
			int quotient=(int)Mathf.Ceil((-1.0f+x)/2.0f);
			int index=24-quotient+1;
			if (selectedCs [index] == 1)
				continue;
			selectedCs [index] = 1;
			persistData.selectedCountries [selected] = new GameCountry(index,countryRanksLocal[index]);
			selected++;
		}
	}
}
