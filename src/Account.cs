/*
 * Holds the player's saved profile (currencies, campaign progress, audio and aiming settings,
 * unlocked weapon indices) and, on Awake, starts the scene by calling Init on each manager it
 * finds. Values are read from PlayerPrefs in Load and written back in Save, which also passes on
 * to the player customization and Database saves. Other classes here, such as SoundManager and
 * UIManager, read the profile through the static instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class Account : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; every other class reads the profile through this field.
    /// </summary>
    public static Account instance;

    public string PackageName;

    public string AdmobID;

    public string UnibillID;

    public string AnalyticsID;

    public string PushNotificationKey;

    public int HighestLevelUnlocked;

    public int CampaignLevel;

    public int SoftCurrency;

    public int HardCurrency;

    public bool MuteMusic;
    
    public bool MuteSound;

    public bool UnlimitedAmmo;

    /// <summary>
    /// Indices into Database.instance.Weapons of the weapons that are unlocked, rebuilt by
    /// SetWeaponInventory.
    /// </summary>
    public List<int> WeaponInventory = new List<int>();

    public float AimingSensitivity = 1f;

    void Awake()
    {
        instance = this;

        // Database is initialised before Load, since Load ends in SetWeaponInventory, which reads
        // Database.instance.Weapons.
        if ((FindObjectOfType(typeof(Database)) as Database) != null)
            (FindObjectOfType(typeof(Database))as Database).Init();

        // Load saved values
        Load();

        if ((FindObjectOfType(typeof(UIManager)) as UIManager) != null)
            (FindObjectOfType(typeof(UIManager))as UIManager).Init();

        if ((FindObjectOfType(typeof(GameManager)) as GameManager) != null)
            (FindObjectOfType(typeof(GameManager))as GameManager).Init();

        if ((FindObjectOfType(typeof(Menu_LevelSelectionMenu)) as Menu_LevelSelectionMenu) != null)
            (FindObjectOfType(typeof(Menu_LevelSelectionMenu))as Menu_LevelSelectionMenu).Init();

        if ((FindObjectOfType(typeof(CoverManager)) as CoverManager) != null)
            (FindObjectOfType(typeof(CoverManager))as CoverManager).Init();
		
        if ((FindObjectOfType(typeof(SpawnManager)) as SpawnManager) != null)
            (FindObjectOfType(typeof(SpawnManager))as SpawnManager).Init();
		
        // SoundManager is initialised after Load so that its SetMusic picks up the loaded mute
        // flags.
        if ((FindObjectOfType(typeof(SoundManager)) as SoundManager) != null)
            (FindObjectOfType(typeof(SoundManager))as SoundManager).Init();

        if ((FindObjectOfType(typeof(LevelManager)) as LevelManager) != null)
            (FindObjectOfType(typeof(LevelManager))as LevelManager).Init();

        if ((FindObjectOfType(typeof(UIManager)) as UIManager) != null)
            (FindObjectOfType(typeof(UIManager))as UIManager).Init();

        if ((FindObjectOfType(typeof(Menu_Manager)) as Menu_Manager) != null)
            (FindObjectOfType(typeof(Menu_Manager)) as Menu_Manager).Init();

		if ((FindObjectOfType(typeof(PlayerCustomization)) as PlayerCustomization) != null)
			(FindObjectOfType(typeof(PlayerCustomization))as PlayerCustomization).SetCharacter();

		// Runs after the Init calls because it reads LevelManager.instance. It stores the index of
		// the first locked campaign level: with levels 0 and 1 unlocked and 2 locked,
		// HighestLevelUnlocked becomes 2. If no level is locked, the field keeps its current
		// value.
		for(int l = 0; l < LevelManager.instance.Campaign.Count; l++){
			if(!LevelManager.instance.Campaign[l].Unlocked){
				HighestLevelUnlocked = l;
				break;
			}
		}
		
		// show our menu
		Menu_Manager.instance.ShowMenu();
    }

	/// <summary>
	/// Booleans are stored as 0 or 1 ints. GameManager.instance.player must exist, because the
	/// customization save goes through it.
	/// </summary>
	public void Save () {

		// Campaign Level
        PlayerPrefs.SetInt("CampaignLevel", CampaignLevel);

		// currencies
        PlayerPrefs.SetInt("SoftCurrency", SoftCurrency);
        PlayerPrefs.SetInt("HardCurrency", HardCurrency);

		// settings
        PlayerPrefs.SetFloat("AimingSensitivity", AimingSensitivity);

		// audio
        PlayerPrefs.SetInt("MuteMusic", System.Convert.ToInt32(MuteMusic));
        PlayerPrefs.SetInt("MuteSound", System.Convert.ToInt32(MuteSound));
        PlayerPrefs.SetInt("UnlimitedAmmo", System.Convert.ToInt32(UnlimitedAmmo));

		// Character Customization
        GameManager.instance.player.myCustomization.Save();
		
		// Database -> weapons info / unlocks / levels
        Database.instance.Save();
	}
	 
	/// <summary>
	/// Each key falls back to a default when it is absent, so a first run gives zero currency,
	/// sensitivity 1 and nothing muted.
	/// </summary>
	public void Load () {

		// Campaign Level
		CampaignLevel = PlayerPrefs.GetInt("CampaignLevel", 0);

		// currencies
        SoftCurrency = PlayerPrefs.GetInt("SoftCurrency", 0);
		HardCurrency = PlayerPrefs.GetInt("HardCurrency", 0);

		// settings
		AimingSensitivity = PlayerPrefs.GetFloat("AimingSensitivity", 1f);

		// audio
		MuteMusic = System.Convert.ToBoolean(PlayerPrefs.GetInt("MuteMusic", 0));
		MuteSound = System.Convert.ToBoolean(PlayerPrefs.GetInt("MuteSound", 0));
		UnlimitedAmmo = System.Convert.ToBoolean(PlayerPrefs.GetInt("UnlimitedAmmo", 0));

		// Character Customization -> loaded in "PlayerCustomization.cs"
		// Database -> weapons info / unlocks / levels  -> loaded in "Database.cs"

        SetWeaponInventory();
	}

    /// <summary>
    /// Clears and refills the list in weapon order, so a weapon unlocked later appears at its
    /// Database position, not at the end.
    /// </summary>
    public void SetWeaponInventory() {
        WeaponInventory.Clear();

        for (int i = 0; i < Database.instance.Weapons.Count; i++) {
            if (Database.instance.Weapons[i].Unlocked == true) {
                WeaponInventory.Add(i);
            }
        }
    }

    public void IncreaseHardCurrency(int Amount) {
        HardCurrency += Amount;
    }

    /// <summary>
    /// Subtracts Amount as given and plays the buy sound, which SoundManager skips while sound is
    /// muted.
    /// </summary>
    public void DecreaseHardCurrency(int Amount) {
        HardCurrency -= Amount;
        SoundManager.instance.PlayBuySound();
    }

    public void IncreaseSoftCurrency(int Amount) {
        SoftCurrency += Amount;
    }

    public void DecreaseSoftCurrency(int Amount) {
        SoftCurrency -= Amount;
        SoundManager.instance.PlayBuySound();
    }

    /// <summary>
    /// Uses the parameter, not the field of the same name, with integer division: 10 gives 3, 2
    /// gives 0.
    /// </summary>
    public int ConvertSoftToHardCurrency(int SoftCurrency) {
        return SoftCurrency / 3;
    }
}
