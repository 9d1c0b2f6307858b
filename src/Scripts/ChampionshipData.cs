/*
 * Stores championship setup and progress in the static persistData and persistDataTrophy objects,
 * which other scripts also read, and writes each one with BinaryFormatter to its own file under
 * Application.persistentDataPath. Awake first builds a default PersistData with 20 opponent slots
 * and replaces it with the saved one if the file exists. Start then fills the country rank tables.
 * createOppCountryList and GameCountry.set(int) read those tables, so they only give correct ranks
 * after Start has run. The menu handlers change persistData, call saveData and then load the
 * "game" scene.
 */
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
	/// <summary>
	/// Sprites are looked up by country id here and in ChampionshipScript, so their inspector order
	/// must follow the CID constants.
	/// </summary>
	public SpriteRenderer[] flagIcons=new SpriteRenderer[25];
	private int[] selectedCs = new int[24];


	public Button[] plCountryButs;
	public Button selectSRButton;

	public Button[] oppCountryButtons;

	/// <summary>
	/// Fills selectedCountries so that slot k holds the country whose local rank is k+1. For each
	/// rank it scans the countries from id 0. With the ranks set in Start, rank 1 is found at China
	/// (id 3), so slot 0 becomes GameCountry(3,1). The loop never ends unless every rank up to
	/// numOppCountries exists in countryRanksLocal.
	/// </summary>
	public static void createOppCountryList()
	{
		int index = 0;
		int i = 0;
		while (index<persistData.numOppCountries) {		
			if (countryRanksLocal [i] == index + 1) {				
				persistData.selectedCountries [index] = new GameCountry (i,index+1);
				index++;
				// Setting i to -1 lets the i++ below restart the scan at country 0 for the next
				// rank.
				i = -1;
			}
			i++;
		}
		// The opponent starts as the last slot, the lowest-ranked country chosen. With 20 slots
		// that is rank 20, Israel (id 11). set copies the fields into the existing opCountry
		// object.
		persistData.opCountry.set (persistData.selectedCountries[persistData.numOppCountries-1]);
	}
	/// <summary>
	/// Flags are drawn in reverse order, while locks are read in button order. Button i stands for
	/// championship game i, and lockStatus[i] tells whether that game can be chosen.
	/// </summary>
	public void initOpCountryButs(Button[] buts, Image[] lockImages)
	{
		for (int i=0; i<persistData.numOppCountries; i++)
		{
			// Button numOppCountries-1-i shows selectedCountries[i], so button 0 shows the weakest
			// country, selectedCountries[numOppCountries-1].
			buts [persistData.numOppCountries - 1 - i].GetComponent<Image> ().sprite = flagIcons [persistData.selectedCountries [i].id].sprite;
			if (persistData.lockStatus[i]) {
				buts [i].interactable = false;
				lockImages [i].transform.position = buts [i].transform.position;
			} else {
				buts [i].interactable = true;
				lockImages [i].transform.position = buts [i].transform.position;
				// For an unlocked game, the lock image is moved to its parent's position, away
				// from the button.
				lockImages [i].transform.position = lockImages [i].transform.parent.transform.position;
			}
		}
	}

	public Text selectedText;
	 
	/// <summary>
	/// The whole object is written and read back by BinaryFormatter, so changing its fields changes
	/// what Awake expects to find in an existing save file.
	/// </summary>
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

		/// <summary>
		/// Every country starts as id 0 with rank 21, which is Australia's local rank. Only game 0
		/// starts unlocked, so numOppCountries must be at least 1. The selectedCountries entries
		/// stay null until they are filled.
		/// </summary>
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
	/// <summary>
	/// rank has no getter. Another object can only copy it through set(GameCountry).
	/// </summary>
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
		/// <summary>
		/// Takes the rank from countryRanksLocal, which holds zeros until ChampionshipData.Start
		/// has filled it.
		/// </summary>
		public void set(int id)
		{
			this.id=id;
			this.rank=ChampionshipData.countryRanksLocal[id];
		}
		/// <summary>
		/// Changes this instance in place, so every holder of a reference to it sees the new
		/// country.
		/// </summary>
		public void set(GameCountry country)
		{
			this.id=country.id;
			this.rank=country.rank;
		}
	}
	[Serializable()]
	public class PersistDataTrophy 
	{
		/// <summary>
		/// The values rise from none to gold. ChampionshipScript uses this order so that a trophy
		/// is never replaced by a lower one.
		/// </summary>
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
		// These defaults stay in use when no save file exists, and saveDataFound then stays false.
		persistData=new PersistData(20);
		fileName = Application.persistentDataPath + Path.DirectorySeparatorChar + "data";
		fileNameTrophy = Application.persistentDataPath + Path.DirectorySeparatorChar + "data0";

		Debug.Log (fileName);

		// This is set before any BinaryFormatter below is created, so both reads run with the
		// setting in place.
		Environment.SetEnvironmentVariable ("MONO_REFLECTION_SERIALIZER", "yes");

		if (File.Exists (fileName)) {
			FileStream file = File.Open (fileName, FileMode.Open); 
			BinaryFormatter bf = new BinaryFormatter ();
			persistData = (PersistData)bf.Deserialize (file);
			// Marking the loaded data makes chmpStartButClick keep the stored opponent and game
			// number.
			persistData.saveDataFound = true;
			file.Close ();
		} 
		// If there is no trophy file, persistDataTrophy stays null. ChampionshipScript creates it
		// on the first match win.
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
		// The paths are rebuilt here, so saving works even if Awake never ran. The file is created
		// or truncated before the null check, and a null persistData is replaced with defaults and
		// then written.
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
		// Uses the fileNameTrophy field, which only Awake sets, so Awake must have run first.
		// persistDataTrophy must already exist.
		FileStream file = File.Create (fileNameTrophy);
		BinaryFormatter bf = new BinaryFormatter ();
		bf.Serialize (file, persistDataTrophy);
		file.Close ();
	}

	public void chmpStartButClick()
	{
		// On fresh data, the championship starts at game 0 against the last selected country.
		// selectedCountries must already be filled by createOppCountryList.
		if (!persistData.saveDataFound) {			
			persistData.opCountry.set (persistData.selectedCountries [persistData.numOppCountries - 1]);
			persistData.chmpGameNumber = 0;
		}
		// Writes the save file before switching scenes.
		saveData ();
		SceneManager.LoadScene ("game");
	}
	public void chmpContinueButClick()
	{
		// Keeps the stored game number and opponent as they are.
		saveData ();
		SceneManager.LoadScene ("game");
	}
	public void plCountryClickProc(int id)
	{
		// plCountryButs is indexed by country id. The selection marker moves onto the chosen flag.
		selectSRButton.transform.position = plCountryButs [id].transform.position;
		persistData.plCountry.set (id,countryRanksLocal[id]);
		selectedText.text = stringSelected+countryNames [id];
	}

	// Use this for initialization
	void Start ()
	{
		// Reads persistData, which Awake has already loaded or built.
		selectedText.text = stringSelected + countryNames[persistData.plCountry.id];
		selectSRButton.transform.position = plCountryButs[persistData.plCountry.id].transform.position;

		countryRanksActual [CID_AUSTRALIA] = 38;
		countryRanksActual [CID_AUSTRIA] = 7;
		countryRanksActual [CID_BRAZIL] = 19;
		countryRanksActual [CID_CHINA] = 1;
		countryRanksActual [CID_CROATIA] = 11;
		countryRanksActual [CID_CZECHREP] = 18;
		countryRanksActual [CID_DENMARK] = 17;
		countryRanksActual [CID_FRANCE] = 8;
		countryRanksActual [CID_GERMANY] = 2;
		countryRanksActual [CID_HONGKONG] = 6;

		countryRanksActual [CID_INDIA] = 24;
		countryRanksActual [CID_ISRAEL] = 36;
		countryRanksActual [CID_JAPAN] = 3;
		countryRanksActual [CID_NETHERLANDS] = 41;
		countryRanksActual [CID_NORWAY] = 60;
		countryRanksActual [CID_POLAND] = 13;
		countryRanksActual [CID_PORTUGAL] = 5;
		countryRanksActual [CID_ROMANIA] = 20;
		countryRanksActual [CID_RUSSIA] = 12;
		countryRanksActual [CID_SINGAPORE] = 29;

		countryRanksActual [CID_KOREAREP] = 4;
		countryRanksActual [CID_SWEDEN] = 9;
		countryRanksActual [CID_UK] = 16;
		countryRanksActual [CID_USA] = 49;

		// Each country gets a rank from 1 to 24 with none repeated. createOppCountryList and
		// GameCountry.set(int) depend on these values.
		countryRanksLocal [CID_AUSTRALIA] = 21;
		countryRanksLocal [CID_AUSTRIA] = 7;
		countryRanksLocal [CID_BRAZIL] = 16;
		countryRanksLocal [CID_CHINA] = 1;
		countryRanksLocal [CID_CROATIA] = 10;
		countryRanksLocal [CID_CZECHREP] = 15;
		countryRanksLocal [CID_DENMARK] = 14;
		countryRanksLocal [CID_FRANCE] = 8;
		countryRanksLocal [CID_GERMANY] = 2;
		countryRanksLocal [CID_HONGKONG] = 6;

		countryRanksLocal [CID_INDIA] = 18;
		countryRanksLocal [CID_ISRAEL] = 20;
		countryRanksLocal [CID_JAPAN] = 3;
		countryRanksLocal [CID_NETHERLANDS] = 22;
		countryRanksLocal [CID_NORWAY] = 24;
		countryRanksLocal [CID_POLAND] = 12;
		countryRanksLocal [CID_PORTUGAL] = 5;
		countryRanksLocal [CID_ROMANIA] = 17;
		countryRanksLocal [CID_RUSSIA] = 11;
		countryRanksLocal [CID_SINGAPORE] = 19;

		countryRanksLocal [CID_KOREAREP] = 4;
		countryRanksLocal [CID_SWEDEN] = 9;
		countryRanksLocal [CID_UK] = 13;
		countryRanksLocal [CID_USA] = 23;
	}
	//-----------------
	public void setCountryOpponent(int countryID)
	{
		// Replaces the object instead of calling set, so references to the old opCountry do not
		// see the change.
		persistData.opCountry = new GameCountry (countryID, countryRanksLocal[countryID]);
	}
	public void setPlayerCountry(int countryID)
	{
		persistData.plCountry = new GameCountry (countryID, countryRanksLocal[countryID]);
	}
	/// <summary>
	/// Picks 16 distinct countries at random with a triangular weighting and writes them to
	/// selectedCountries[0..15], so it needs at least 16 slots. Lower indices cover wider bands of
	/// the random range, so they are chosen more often.
	/// </summary>
	void selectCountries()
	{
		int selected = 0;
		int rand;
		float maxRand =300;
		float y;
		int[] selectedCs = new int[24];
		// CID_POLAND equals 16, so the loop stops after 16 picks.
		while (selected<CID_POLAND)
		{
			rand=UnityEngine.Random.Range (1,(int)maxRand);
			y=maxRand-rand+1.0f;
			// Example: rand 150 gives y 151, sqrt(1209) is about 34.77, so x is 35, quotient is 17
			// and index is 8 (Germany).
			float x = Mathf.Ceil(Mathf.Sqrt(1.0f + 8.0f * y));
			int quotient=(int)Mathf.Ceil((-1.0f+x)/2.0f);
			int index=24-quotient+1;
			// An index that was already picked is skipped and a new number is drawn.
			if (selectedCs [index] == 1)
				continue;
			selectedCs [index] = 1;
			persistData.selectedCountries [selected] = new GameCountry(index,countryRanksLocal[index]);
			selected++;
		}
	}
}
