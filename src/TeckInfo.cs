/*
 * Fills one info panel with an upgrade's icon, description and stats, then shows it. Start hides
 * the panel and Close hides it again. Each Set method takes a level starting at 1, reads that
 * level's stats at level-1, and adds a cost line for the next level. That line reads "At Max
 * Level" past the max, "Unlocked" when SavedConfig returns 1 for that level, and the coin cost
 * otherwise.
 */
using UnityEngine;

public class TeckInfo : MonoBehaviour {
    private const string magnetDescription = "Magnets allow you to atract any coin within a specified range, for a limited time";
	private const string skiDescription = "Ski upgrades descrease the overall friction force, reducing the acceleration time and increasing the deceleration time";
	private const string cloakDescription = "When the cloak is active, you gain a 2x multiplier to your score and coins";

	public static TeckInfo instance { get; private set; }

	public GameObject container;
	public UILabel descriptionLabel;
	public UILabel infoLabel;
	public UISprite mainIcon;
	public UISprite secondIcon;

	void Awake() {
		instance = this;
	}

	void Start() {
		Close();
	}

	/// <summary>
	/// level must be 1 to 6 so that level-1 indexes the six-entry magnet tables. For example, level
	/// 2 shows 6 seconds and 3 meters, and its cost line reads MagnetUpgradeCost[2] = 250.
	/// </summary>
	public void SetMagnetInfo(int level) {
		mainIcon.spriteName = "magnet";
		// Magnet uses only the main icon, so the second sprite name is cleared.
		secondIcon.spriteName = string.Empty;
		mainIcon.SetDimensions(80, 82);
		mainIcon.transform.localPosition = new Vector2(-79, 60);

		descriptionLabel.text = magnetDescription;
		infoLabel.text = "Level " + level + ":\n";
		infoLabel.text += "Duration: " + TeckUpgrades.MagnetDuration[level-1].ToString("F0") + " seconds\n";
		infoLabel.text += "Range: " + TeckUpgrades.MagnetRange[level-1].ToString("F0") + " meters\n\n";
		level++;
		// With magnetMaxLevel 6, the next level counts as max once it passes 6.
		if(level > TeckUpgrades.magnetMaxLevel)
			infoLabel.text += "Upgrade Cost: At Max Level";
		else
			infoLabel.text += "Upgrade Cost: " + (SavedConfig.instance.CheckMagnetUpgrade(level) == 1 ? "Unlocked": TeckUpgrades.MagnetUpgradeCost[level-1] + " coins");

		container.SetActive(true);
	}

	public void SetSkiInfo(int level) {
		mainIcon.spriteName = "ski_0031_ski_DR";
		secondIcon.spriteName = "ski_0033_ski_ST";
		mainIcon.SetDimensions(57, 10);
		secondIcon.SetDimensions(57, 10);
		mainIcon.transform.localPosition = new Vector2(-79, 60);

		descriptionLabel.text = skiDescription;
		infoLabel.text = "Level " + level + ":\n";
		// Level 1 reads SkyFrictionPrc[0] and shows 0%, and level 4 shows 15%.
		infoLabel.text += "Reduction Value: " + TeckUpgrades.GetReductionPercent(level-1).ToString("F0") + "%\n\n";
		level++;
		// A level-11 item passes this check after the increment and shows max. Level 10 instead
		// shows the cost of level 11, SkiUpgradeCost[10] = 500.
		if(level > TeckUpgrades.skiMaxLevel)
			infoLabel.text += "Upgrade Cost: At Max Level";
		else
			infoLabel.text += "Upgrade Cost: " + (SavedConfig.instance.CheckSkiLevel(level) == 1 ? "Unlocked": TeckUpgrades.SkiUpgradeCost[level-1] + " coins");
		
		container.SetActive(true);
	}

	public void SetCloakInfo(int level) {
		mainIcon.spriteName = "pelerina";
		secondIcon.spriteName = string.Empty;
		mainIcon.SetDimensions(56, 16);

		descriptionLabel.text = cloakDescription;


		infoLabel.text = "Level " + level + ":\n";
		// The cooldown text is fixed at 45 for every level and is not read from a table.
		infoLabel.text += "Cooldown: " + 45f.ToString("F0") + "\n";
		// Level 3 shows CloakDuration[2] = 7, and the next-level cost is CloakUpgradeCost[3] = 300
		// unless that level is already unlocked.
		infoLabel.text += "Duration: " + TeckUpgrades.CloakDuration[level-1].ToString("F0") + "\n\n";
		level++;
		if(level > TeckUpgrades.cloakMaxLevel)
			infoLabel.text += "Upgrade Cost: At Max Level";
		else
			infoLabel.text += "Upgrade Cost: " + (SavedConfig.instance.CheckCloakLevel(level) == 1 ? "Unlocked": TeckUpgrades.CloakUpgradeCost[level-1] + " coins");
		
		container.SetActive(true);
	}



	public void Close() {
		container.SetActive(false);
	}
}
