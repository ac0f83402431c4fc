/*
 * Runs the magnet power-up button: Activate starts a cooldown taken from the saved level's table
 * entry, disables the button and calls CoinMagnet with that level's duration and range. Update
 * counts the cooldown down while the game isn't paused and re-enables the button once it runs out.
 */
using UnityEngine;

public class MagnetController : MonoBehaviour 
{
	public static MagnetController instance { get; private set;}
	
	public UISprite cooldownMask;
	public UIButton actButon;

	private int level;
	private float maxCooldownTime;
	private float cooldownTimeLeft;

	private float range;
	private bool onCooldown;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		if(!GameController.GamePaused && onCooldown)
		{
			if(cooldownTimeLeft>0)
			{
				cooldownTimeLeft -= Time.deltaTime;
				// E.g. 3 s left of a 12 s cooldown sets the mask to 0.25.
				cooldownMask.fillAmount = cooldownTimeLeft / maxCooldownTime;
			}
			else
			{
				onCooldown = false;
				actButon.isEnabled = true;
			}
		}
	}

	public void Activate()
	{
		onCooldown = true;
		
		level = SavedConfig.instance.magnetLevel;
		// The tables start at entry 0 for level 1.
		maxCooldownTime = cooldownTimeLeft = TeckUpgrades.MagnetCooldown[level-1];
		actButon.isEnabled = false;
		
		CoinMagnet.instance.ActivateMagnet( TeckUpgrades.MagnetDuration[level-1], TeckUpgrades.MagnetRange[level-1] );
	}

	public void ResetFields()
	{
		onCooldown = false;
		actButon.isEnabled = true;
		cooldownMask.fillAmount = 0;
		cooldownTimeLeft = 0;
		maxCooldownTime = 0;
	}

}
