using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds the master item lists and ammo pools, and saves unlocks and ammo by list position.
/// </summary>
public class Database : MonoBehaviour {
	public static Database instance;

    public CharacterStats PlayerStats;  // Players stats, object only has one instance 
    
    public List<AmmoPool> ammoPool = new List<AmmoPool>();
    /// <summary>
    /// Players hold copies made with the copy constructor; entries here are meant to stay
    /// unchanged.
    /// </summary>
    public List<Weapon> Weapons = new List<Weapon>();  // Master weapon list that players refer to when a new weapon is picked up, do not ever change or use, use their own copy[List of all weapons available] 
    public List<CustomizeItem> Clothing = new List<CustomizeItem>();  // Each of these items have this class :)
    public List<CustomizeItem> Hats = new List<CustomizeItem>();
    public List<CustomizeItem> Glasses = new List<CustomizeItem>();

    public List<CharacterStats> Enemies = new List<CharacterStats>();

    [System.Serializable]
    public class AmmoPool {
        public string Name;
        public string shopName;
        public AmmoType ammoType;
        public int Amount;
        public int StartAmount;
    }

    [System.Serializable]
    public class Weapon
    {
        public string Name;         // Name of our weapons
        public float DPS;
        public float Damage;        // Damage per bullet
        public Sprite Icon;         // Weapon icon
        public WeaponType WeaponType;
        public GameObject WeaponObject;
        [NonSerialized]
        public GameObject thisWeaponObject;
        public int myIndex;

        // Firing related stuff
        public float Speed;              // How fast the weapon shoots [shots per second] 
        public int AmmoPerShot;          // Ammount of bullets gone thru in each shot, same weapon might shoot more bullets per trigger click, example: shotgun
        public int ClipSize;             // How many bullets can we fit in the gun
        public int CurrentClip;          // Mostly for player weapons, how many bullets has the guy left in his gun?
        public AmmoType ammoType;
        public int Ammo;                 // How many bullets can we carry around? 
        public int ammoLimit;
        public float ReloadSpeed;     // Seconds to reload ammo
        public int hitChance;         // In percent, probability of landing exactly on target, critical hit
        public AudioSource audio;  //Sound effect played when shooting using this weapon
        public AnimationClip animation;

        // Store related stuff
        public bool Unlocked;	//Determines if player has unlocked this.
		public int SoftPrice;
		public int HardPrice;
		public float DropChance;

        public float Weight;  // Only in store, CURRENTLY NOT IN USE
        // Values before any upgrades
        public float DamageStart;
        public int DamageUpgrade;
        public float ClipSizeStart;
        public int ClipSizeUpgrade;
        public float SpeedStart;
        public int SpeedUpgrade;
        public float ReloadTimeStart;
        public int ReloadTimeUpgrade;

        // This constructor is called when we set each player entity to its own weapon
        public Weapon(Weapon original) {
            Name = original.Name;
            DPS = original.DPS;
            Damage = original.Damage;
            Icon = original.Icon;
            WeaponType = original.WeaponType;
            WeaponObject = original.WeaponObject;
            myIndex = original.myIndex;
            Speed = original.Speed;
            AmmoPerShot = original.AmmoPerShot;
            ClipSize = original.ClipSize;
            // The copy starts with a full clip, whatever the original's CurrentClip was.
            CurrentClip = original.ClipSize;
            ammoType = original.ammoType;
            Ammo = original.ammoLimit;  // THIS is intentional, it is the max ammount of ammo you can have. CURRENT is found in what weaponpickup sends
            ammoLimit = original.ammoLimit;
            ReloadSpeed = original.ReloadSpeed;
            hitChance = original.hitChance;
            audio = original.audio;
            animation = original.animation;

            DamageStart = original.DamageStart;
            DamageUpgrade = original.DamageUpgrade;
            ClipSizeStart = original.ClipSizeStart;
            ClipSizeUpgrade = original.ClipSizeUpgrade;
            SpeedStart = original.SpeedStart;
            SpeedUpgrade = original.SpeedUpgrade;
            ReloadTimeStart = original.ReloadTimeStart;
            ReloadTimeUpgrade = original.ReloadTimeUpgrade;
        }

        /// <summary>
        /// Sets the upgraded stats from the values before any upgrades, as the customization
        /// menu's sliders show them.
        /// </summary>
        public void ApplyUpgrades()
        {
            Damage = DamageStart + (DamageStart * 2f / 5f) * DamageUpgrade / 2f;
            ClipSize = Mathf.RoundToInt(ClipSizeStart + (ClipSizeStart * 2f / 5f) * ClipSizeUpgrade / 2f);
            Speed = SpeedStart - (SpeedStart * 2f / 5f) * SpeedUpgrade / 2f;
            ReloadSpeed = ReloadTimeStart - (ReloadTimeStart / 2 / 5f) * ReloadTimeUpgrade;
        }
    }
    // Store related stuff
    [System.Serializable]
    public class CustomizeItem
    {
        // Electable classes
        public string Name;//Name of weapon/clothing
        public bool Unlocked;//If its unlocked is true
        public int SoftPrice;//Soft price to unlock/buy this item
        public int HardPrice;//Hard price to unlock/buy this item
    }
    [System.Serializable]
    public class CharacterStats
    {
        // Character stats for player and AI enemies
        public string Name;
        public float Health;
        public float MaxHealth;
        public float MoveSpeed;
    }

    // Use this as a reference, too little weapons to have a list right now(to use as a key)
    public enum WeaponType{
        Pistol = 0,
        Machinegun = 1,
        Rifle = 2,
        Bazooka = 3,
    }

    public enum AmmoType
    {
        mm10_9 = 0,
        mm7_7 =1,
        gauge10 = 2,
        mm5_56 = 3,
        mm50 = 4,
        mm40 = 5,
        mm80 = 6,
        mm72 = 7,
        mm66 = 8,
    }

	// Called from UIManager once. Sets and Gets all saved weapons and game parts
	public void Init(){
		instance = this;
		Load ();
	}

    // Returns an original weapon from the database
    public Weapon GetWeapon(int index)
    {
        return Weapons[index];
    }

	public Weapon GetWeapon (string name){
		for (int i = 0; i < Weapons.Count; i++) {
			if(Weapons[i].Name == name)
				return Weapons[i];
		}
		return null;
	}

    public CharacterStats GetEnemy(int index)
    {
        return Enemies[index];
    }

    public CharacterStats GetPlayerStats()
    {
        return PlayerStats;
    }

    /// <summary>
    /// Returns the shared pool object, so changes made by callers go straight to the database; null
    /// if no pool has the type.
    /// </summary>
    public AmmoPool GetAmmo(AmmoType type)
    {
        foreach (AmmoPool ap in ammoPool)
        {
            if (ap.ammoType == type)
                return ap;
        }

        return null;
    }

    // Stores the unlock status of all items, the weapon upgrades and the ammo amounts in PlayerPrefs
    public void Save()
    {
        for (int i = 0; i < Weapons.Count; i++) {
            // Keys depend on list position, so reordering a list moves the saved unlocks to other
            // items.
            PlayerPrefs.SetInt("Weapons" + i + "Unlocked", Convert.ToInt32(Weapons[i].Unlocked));
            PlayerPrefs.SetInt("Weapons" + i + "DamageUpgrade", Weapons[i].DamageUpgrade);
            PlayerPrefs.SetInt("Weapons" + i + "ClipSizeUpgrade", Weapons[i].ClipSizeUpgrade);
            PlayerPrefs.SetInt("Weapons" + i + "SpeedUpgrade", Weapons[i].SpeedUpgrade);
            PlayerPrefs.SetInt("Weapons" + i + "ReloadTimeUpgrade", Weapons[i].ReloadTimeUpgrade);
        }
        for (int i = 0; i < Clothing.Count; i++)
        {
            PlayerPrefs.SetInt("Clothing" + i + "Unlocked", Convert.ToInt32(Clothing[i].Unlocked));
        }
        for (int i = 0; i < Hats.Count; i++) {
            PlayerPrefs.SetInt("Hats" + i + "Unlocked", Convert.ToInt32(Hats[i].Unlocked));
        }
        for (int i = 0; i < Glasses.Count; i++)
        {
            PlayerPrefs.SetInt("Glasses" + i + "Unlocked", Convert.ToInt32(Glasses[i].Unlocked));
        }
        for (int i = 0; i < ammoPool.Count; i++) {
            // StartAmount is saved here before SaveAmmo copies Amount over it, so in-session ammo
            // is not written to PlayerPrefs.
            PlayerPrefs.SetInt("ammoPool" + i + "Amount", ammoPool[i].StartAmount);
        }

        SaveAmmo();
    }

    /// <summary>
    /// Called from CampaignManager when a new game is started
    /// </summary>
    public void ResetAmmo() {
        for (int i = 0; i < ammoPool.Count; i++) {
            // Drops everything gained or spent since the last SaveAmmo.
            ammoPool[i].Amount = ammoPool[i].StartAmount;
        }
    }

    /// <summary>
    /// Called from CampaignManager exit button and on level exit
    /// </summary>
    public void SaveAmmo() {
        for (int i = 0; i < ammoPool.Count; i++) {
            ammoPool[i].StartAmount = ammoPool[i].Amount;
        }
    }

    /// <summary>
    /// Called from itempickup to pickup ammo
    /// </summary>
    public void GiveAmmo(AmmoType ammo, int amount) {
        for (int i = 0; i < ammoPool.Count; i++) {
            if (ammoPool[i].ammoType == ammo) {                
                // Makes the pickup the new baseline at once, so a later death reset keeps it. An
                // unknown type is ignored.
                ammoPool[i].Amount += amount;
                SaveAmmo();
                return;
            }
        }
    }

    /// <summary>
    /// Called on ready in Init to set the saved settings when the game starts
    /// </summary>
	public void Load()
    {
        for (int i = 0; i < Weapons.Count; i++)
        {
            Weapons[i].Unlocked = Convert.ToBoolean(PlayerPrefs.GetInt("Weapons" + i + "Unlocked", 0)); //0 = false 1 = true, set weapon unlock to the saved unlock status.
            Weapons[i].DamageUpgrade = PlayerPrefs.GetInt("Weapons" + i + "DamageUpgrade", 0);
            Weapons[i].ClipSizeUpgrade = PlayerPrefs.GetInt("Weapons" + i + "ClipSizeUpgrade", 0);
            Weapons[i].SpeedUpgrade = PlayerPrefs.GetInt("Weapons" + i + "SpeedUpgrade", 0);
            Weapons[i].ReloadTimeUpgrade = PlayerPrefs.GetInt("Weapons" + i + "ReloadTimeUpgrade", 0);
            Weapons[i].ApplyUpgrades();
        }

        // Item 0 in each list is always unlocked; every list must be non-empty or this throws.
        Weapons[0].Unlocked = true;  // Always have starting weapon equipped
        for (int i = 0; i < Clothing.Count; i++)
        {
            Clothing[i].Unlocked = Convert.ToBoolean(PlayerPrefs.GetInt("Clothing" + i + "Unlocked", 0)); //0 = false 1 = true, set weapon unlock to the saved unlock status.
        }

        Clothing[0].Unlocked = true;  // Always have starting clothing
        for (int i = 0; i < Hats.Count; i++) {
            Hats[i].Unlocked = Convert.ToBoolean(PlayerPrefs.GetInt("Hats" + i + "Unlocked", 0)); //0 = false 1 = true, set weapon unlock to the saved unlock status.
        }

        Hats[0].Unlocked = true;  // Always have starting clothing
        for (int i = 0; i < Glasses.Count; i++)
        {
            Glasses[i].Unlocked = Convert.ToBoolean(PlayerPrefs.GetInt("Glasses" + i + "Unlocked", 0)); //0 = false 1 = true, set weapon unlock to the saved unlock status.
        }
        Glasses[0].Unlocked = true;  // Always have starting clothing

        for (int i = 0; i < ammoPool.Count; i++) {
            ammoPool[i].StartAmount = PlayerPrefs.GetInt("ammoPool" + i + "Amount", 0);
        }
        // The first pool always starts with 50 rounds, whatever was saved.
        ammoPool[0].StartAmount = 50; // Always have starting weapon ammo
        ResetAmmo();
    }
}
