using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Switches the visible weapon, hat, glasses and skin models, and keeps the chosen indices in
/// PlayerPrefs.
/// </summary>
public class PlayerCustomization : MonoBehaviour {
    public Material playerMaterial;
    public WeaponModel curWeapon;
    public GameObject curHat;
    public GameObject curGlasses;

	//Default options to load if no customization is stored in playerPrefs
	public int EquippedClothing = 1;
	public int EquippedHat = 1;
	public int EquippedGlasses = 1;
	public int EquippedWeapon = 1;

    // Need a list of objects that can be stored from the unity editor
    public List<Texture2D> Skins = new List<Texture2D>();
    public List<WeaponModel> Weapons = new List<WeaponModel>();
    public List<GameObject> Hats = new List<GameObject>();
    public List<GameObject> Glasses = new List<GameObject>();

	public void SetCharacter(){
		// Load overwrites the inspector defaults; any key missing from PlayerPrefs becomes 0, not
		// 1.
		Load ();
		// Set current wearable
		CustomizeCharacter (EquippedClothing, EquippedHat, EquippedGlasses, EquippedWeapon);
	}

	// Takes in 4D argument of int values. Will customize all charactests aspects at once.
	public void CustomizeCharacter(int Clothing, int Hat, int Glasses, int Weapon){
		SetWeapon (Weapon);
		SetHat (Hat);
		SetGlasses (Glasses);
		// Every index here goes straight into a list, so an out-of-range saved value throws.
		SetClothing (Clothing);
	}

	// Set the current texture of the player.
	public void SetClothing(int Clothing){
		playerMaterial.mainTexture = Skins[Clothing];
	}

	// Set the weapon currently being held by the player.
	public void SetWeapon(int Weapon){
        if (curWeapon != null) {
            curWeapon.gameObject.SetActive(false);
        }

        curWeapon = Weapons[Weapon];
        curWeapon.gameObject.SetActive(true);
		// The model list and Database.Weapons are read with the same index, so both lists must
		// share one order.
		GameManager.instance.player.animationCharacter.SetWeapon ((int)Database.instance.Weapons[Weapon].WeaponType);
	}

	// Set currently equipped hat.
	public void SetHat(int Hat){

        if (curHat != null) {
            curHat.gameObject.SetActive(false);
        }

        curHat = Hats[Hat];
        curHat.gameObject.SetActive(true);
	}

	// Set currently equipped glasses
	public void SetGlasses(int _Glasses){

        if (curGlasses != null) {
            curGlasses.gameObject.SetActive(false);
        }

        curGlasses = Glasses[_Glasses];
        curGlasses.gameObject.SetActive(true);
	}

	// Save the players current settings.
	public void Save(){
		PlayerPrefs.SetInt ("EquippedClothing", EquippedClothing);
		PlayerPrefs.SetInt ("EquippedHat", EquippedHat);
		PlayerPrefs.SetInt ("EquippedGlasses", EquippedGlasses);
		PlayerPrefs.SetInt ("EquippedWeapon", EquippedWeapon);
	}

	// Load the current playerPrefs settings
	public void Load(){
		EquippedClothing = PlayerPrefs.GetInt ("EquippedClothing", 0);
		EquippedHat = PlayerPrefs.GetInt ("EquippedHat", 0);
		EquippedGlasses = PlayerPrefs.GetInt ("EquippedGlasses", 0);
		EquippedWeapon = PlayerPrefs.GetInt ("EquippedWeapon", 0);
	}
}
