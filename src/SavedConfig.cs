using UnityEngine;
using System.Collections;

/// <summary>
/// Persistent player data: upgrade levels, the equipped outfit and item unlock flags, kept in
/// PlayerPrefs.
/// </summary>
public class SavedConfig : MonoBehaviour {
	#region Encapsulation
	public static SavedConfig instance { get; private set; }
	#endregion

	#region Tech Upgrades
	public int magnetLevel = 1;
	public int skiLevel = 1;
	public int cloakLevel = 1;
	#endregion

	#region Public Variables
	public string headSlot;
	public string neckSlot;
	public string jacketSlot;
	public string sleeveRightSlot;
	public string sleeveLeftSlot;
	/// <summary>
	/// Maps item name to a bool; each key is saved as its own PlayerPrefs int (1 = unlocked).
	/// </summary>
	public Hashtable unlockedStatus;
	#endregion

	#region Base Behavior
	void Awake () {
		instance = this;
		unlockedStatus = new Hashtable ();
		LoadPersonalData ();
	}

	/* Player prefs structure:
	 * 
	 * key = "magnet_level"
	 * stores magnet upgrade
	 * 
	 * key = "ski_level"
	 * stores ski upgrade
	 * 
	 * key = "cloak_level"
	 * stores cloak upgrade
	 * 
	 * key = "head"
	 * stores head slot value
	 * 
	 * key = "neck"
	 * stores neck slot value
	 * 
	 * key = "jacket"
	 * stores jacket slot value
	 * 
	 * key = "sleeve_front"
	 * stores a slot value for right slot
	 * 
	 * key = "sleeve_back"
	 * stores a slot value for left slot
	 * 
	 * key = "%any_other%"
	 * stores a boolean for slot value, true = unlocked; false = locked
	 */

	public void LoadPersonalData() {
		magnetLevel = PlayerPrefs.GetInt ("magnet_level", 1);
		skiLevel = PlayerPrefs.GetInt ("ski_level", 1);
		cloakLevel = PlayerPrefs.GetInt ("cloak_level", 1);
		// The fallback applies only when a key is missing; a stored empty string is replaced just
		// below.
		headSlot = PlayerPrefs.GetString ("head", "ski_0004_hat_default");
		neckSlot = PlayerPrefs.GetString ("neck", "ski_0024_fular_default");
		jacketSlot = PlayerPrefs.GetString ("jacket", "ski_0029_corp_default");
		sleeveRightSlot = PlayerPrefs.GetString ("sleeve_front", "ski_0042_brat_DR_default");
		sleeveLeftSlot = PlayerPrefs.GetString ("sleeve_back", "ski_0038_brat_ST_default");
		if (headSlot == string.Empty)
			headSlot = "ski_0004_hat_default";
		if (neckSlot == string.Empty)
			neckSlot = "ski_0024_fular_default";
		if (jacketSlot == string.Empty)
			jacketSlot = "ski_0029_corp_default";
		if (sleeveRightSlot == string.Empty)
			sleeveRightSlot = "ski_0042_brat_DR_default";
		if (sleeveLeftSlot == string.Empty)
			sleeveLeftSlot = "ski_0038_brat_ST_default";
	}

	public void SavePersonalData() {
		string[] ks = new string[unlockedStatus.Keys.Count];
		unlockedStatus.Keys.CopyTo (ks, 0);
		for (int i = 0; i < ks.Length; ++i) {
			// Every value must be a bool, or the cast throws.
			PlayerPrefs.SetInt (ks [i], ((bool)unlockedStatus [ks [i]]) ? 1 : 0);
		}
		PlayerPrefs.SetInt ("magnet_level", magnetLevel);
		PlayerPrefs.SetInt ("ski_level", skiLevel);
		PlayerPrefs.SetInt ("cloak_level", cloakLevel);
		if (headSlot == string.Empty)
			headSlot = "ski_0004_hat_default";
		if (neckSlot == string.Empty)
			neckSlot = "ski_0024_fular_default";
		if (jacketSlot == string.Empty)
			jacketSlot = "ski_0029_corp_default";
		if (sleeveRightSlot == string.Empty)
			sleeveRightSlot = "ski_0042_brat_DR_default";
		if (sleeveLeftSlot == string.Empty)
			sleeveLeftSlot = "ski_0038_brat_ST_default";
		PlayerPrefs.SetString ("head", headSlot);
		PlayerPrefs.SetString ("neck", neckSlot);
		PlayerPrefs.SetString ("jacket", jacketSlot);
		PlayerPrefs.SetString ("sleeve_front", sleeveRightSlot);
		PlayerPrefs.SetString ("sleeve_back", sleeveLeftSlot);
	}

	/// <summary>
	/// Free items are always unlocked. Other items read their flag from PlayerPrefs, which defaults
	/// to locked.
	/// </summary>
	public void CheckIfUnlocked (string itemName, bool free = false)
	{
		if (!free) {
			if (unlockedStatus.Contains (itemName))
				unlockedStatus [itemName] = (PlayerPrefs.GetInt (itemName, 0) == 1) ? true : false;
			else
				unlockedStatus.Add (itemName, (PlayerPrefs.GetInt (itemName, 0) == 1) ? true : false);
		} else {
			if (unlockedStatus.Contains (itemName))
				unlockedStatus [itemName] = true;
			else
				unlockedStatus.Add (itemName, true);
		}
	}
	#endregion

	#region Tech Upgraedes
	/// <summary>
	/// Checks the magnet upgrade.
	/// </summary>
	/// <returns>0 - locked, it is on a higher level than possessed
	/// 1 - unlocked, smaller level than the possessed
	/// 2 - buyable, is the next level from the possessed</returns>
	/// <param name="level">Level.</param>
	public int CheckMagnetUpgrade (int level)
	{
		// Level 1 is always owned.
		if (level == 1)
			return 1;
		if (magnetLevel + 1 == level)
			return 2;
		else if (magnetLevel >= level)
			return 1;
		else
			return 0;
	}
	
	public int CheckSkiLevel (int level)
	{
		if (level == 1)
			return 1;
		if (skiLevel + 1 == level)
			return 2;
		else if (skiLevel >= level)
			return 1;
		else
			return 0;
	}

	public int CheckCloakLevel (int level)
	{
		if (level == 1)
			return 1;
		if (cloakLevel + 1 == level)
			return 2;
		else if (cloakLevel >= level)
			return 1;
		else
			return 0;
	}
	#endregion

	/// <summary>
	/// Saves on quit; coins are saved separately by ScoreSystem.
	/// </summary>
	void OnApplicationQuit ()
	{
		SavePersonalData ();
	}
}
