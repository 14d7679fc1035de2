/*
 * Drives the character customization screen for clothing, hats, glasses and weapons.
 * CurrentItemList picks the tab (1 clothing, 2 hats, 3 glasses, 4 weapons), and that choice
 * decides which Database list every lookup indexes with CurrentItemSelected. Browsing fills the
 * CharacterSelected* preview fields and pushes them to PlayerCustomization.CustomizeCharacter,
 * while the equipped indices on PlayerCustomization only change through EquipCurrentItem. A
 * purchase or stat upgrade first fills the price texts and opens the payment menu;
 * BuyWithSoftCurrency or BuyWithHardCurrency then charges, applies, saves and closes it. The
 * private UpgradingWeaponStats flag carries the upgrade-or-buy mode from opening that menu to
 * paying, and closing either submenu clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Menu_Customization : MonoBehaviour{

	#region Variables

	//Main Menu
	public Menu_Manager MM;

	//Wepaons Upgrade MENU
	public Text Text_BuyEquipLabel;
	/// <summary>
	/// Set by SetSelectedItem to the soft price of the previewed item, then overwritten with "-" by
	/// UpdateCustomizationMenu once the item is owned; the hard-price label below follows the same
	/// path.
	/// </summary>
	public Text Text_SC_PriceLabel;
	public Text Text_HC_PriceLabel;

	//Buy with which currency MENU
	public GameObject BuyWithSoftOrHardCurrencyMenu;

	//Weapon Information MENU
	public GameObject WeaponInformationMenu;

	//Weapon Stat Sliders
	public Slider DamageSlider;
	/// <summary>
	/// Each stat slider's maximum is twice the weapon's starting value, so the bar shows how far
	/// five upgrades have moved the stat.
	/// </summary>
	public Slider ClipSizeSlider;
	public Slider SpeedSlider;
	public Slider ReloadTimeSlider;

	//Ammo Amunt Text
	public Text AmmoAmount;

	//SoftCurrency Price Text
	public Text SoftCurrencyPrice;

	//HardCurrency Price Text
	public Text HardCurrencyPrice;

	//Current Selected Item In Customization
	public int CurrentItemSelected;

	//Used For Player Costumization
	public int CharacterSelectedWeapon;
	/// <summary>
	/// Preview indices shown on the character while browsing; ResetCharacterBackToOriginal copies
	/// the equipped indices back over them.
	/// </summary>
	public int CharacterSelectedHat;
	public int CharacterSelectedGlasses;
	public int CharacterSelectedClothing;

	//Current Item Equipped
	public int CurrentItemEquipped;

	//Is Player Upgrading Weapon Stats?
	private bool UpgradingWeaponStats = false;

	//Static int Tells currently selected tab
	public int CurrentItemList = 1;

	//Current Items in list
	public int MaxItemsInList = 1;

	//Tabs
	public List<Outline> TabSelections = new List<Outline>();

	//Current Selected Stat to Upgrade
	private int CurrentSelectedStat = 1;

	#endregion

	#region Main

	private void Start () {
		// Only logs; nearly every other method dereferences MM, so a missing reference still fails
		// later.
		if(MM == null)
		{
			Debug.LogError("Menu Manager not assigned! | " + gameObject.name);
		}
	}

	void OnEnable()
	{
		// Runs against whatever tab was last open; SelectClothing below then switches to the
		// clothing tab on the equipped item, and both submenus are closed so the screen always
		// opens without a pending payment.
		UpdateCustomizationMenu ();
		ResetCharacterBackToOriginal ();
		SelectClothing ();
		ClosePaymentMethodMenu ();
		CloseWeaponInformationMenu ();
	}

	void OnDisable()
	{
		// Dropping the preview on close means the character leaves this screen wearing only what
		// is really equipped.
		UpdateCustomizationMenu ();
		ResetCharacterBackToOriginal ();
	}

	#endregion

	#region Update Customization Menu 

	public void UpdateCustomizationMenu()
	{
		//Update BuyEquipLabel
		if(CurrentItemSelected == CurrentItemEquipped){
			Text_BuyEquipLabel.text = "Equipped";
		}
		else if(CheckIfOwningItem(CurrentItemSelected) == true){
			Text_BuyEquipLabel.text = "Equip";
		}else{
			Text_BuyEquipLabel.text = "Buy";
		}

		// Owned items show "-" for both prices; for unowned items this method leaves the price
		// labels as SetSelectedItem set them.
		if(CheckIfOwningItem(CurrentItemSelected) == true){
			Text_SC_PriceLabel.text = "-";
			Text_HC_PriceLabel.text = "-";
		}

		if (CurrentItemList == 4) {
			Database.Weapon wep = Database.instance.Weapons [CurrentItemSelected];
			float damageStart = wep.DamageStart;
			int damageAmount = wep.DamageUpgrade;
			float clipStart = wep.ClipSizeStart;
			int clipAmount = wep.ClipSizeUpgrade;
			float speedStart = wep.SpeedStart;
			int speedAmount = wep.SpeedUpgrade;
			float reloadStart = wep.ReloadTimeStart;
			int reloadAmount = wep.ReloadTimeUpgrade;

			// Worked numbers with damage start 10 and 2 upgrades: max 20, value 10 + (10*2/5)*2/2
			// = 14; each upgrade adds a fifth of the start, so 5 upgrades reach the max.
			DamageSlider.maxValue = damageStart * 2f;
			ClipSizeSlider.maxValue = clipStart * 2f;
			SpeedSlider.maxValue = speedStart * 2f;
			ReloadTimeSlider.maxValue = reloadStart * 2f;

			DamageSlider.value = (damageStart) + ((damageStart * 2f / 5f) * damageAmount / 2f);
			ClipSizeSlider.value = (clipStart) + ((clipStart * 2f / 5f) * clipAmount / 2f);
			// Speed falls by a fifth of its start per upgrade (start 10, 2 upgrades gives 6),
			// while reload falls by a tenth of its start per upgrade (start 2.0, 3 upgrades gives
			// 1.4), so 5 reload upgrades halve it.
			SpeedSlider.value = (speedStart) - ((speedStart * 2f / 5f) * speedAmount / 2f);
			ReloadTimeSlider.value = (reloadStart) - ((reloadStart / 2/5f) * reloadAmount);

			DamageSlider.transform.Find ("Text_SliderInfo").GetComponent<Text> ().text = DamageSlider.value.ToString("F1");
			ClipSizeSlider.transform.Find ("Text_SliderInfo").GetComponent<Text> ().text = ClipSizeSlider.value.ToString("F1");
			SpeedSlider.transform.Find ("Text_SliderInfo").GetComponent<Text> ().text = SpeedSlider.value.ToString("F1");
			ReloadTimeSlider.transform.Find ("Text_SliderInfo").GetComponent<Text> ().text = ReloadTimeSlider.value.ToString("F1");

			Database.AmmoPool pool = Database.instance.GetAmmo(wep.ammoType);

			string ammoText = pool.shopName + " x <color=yellow>"+pool.Amount+"</color>";
			// Unlimited ammo on the account replaces the pool count with a plain "Unlimited"
			// label.
			if (Account.instance.UnlimitedAmmo) {
				ammoText = "<color=yellow>Unlimited</color>";
			}
			AmmoAmount.text = ammoText;
		}
	}

	#endregion

	#region BUY / EQUIP /Monetization
	public void BuyAmmo(){
		Menu_Manager.instance.ShopMainMenu.GetComponent<Menu_Shop_MainMenu> ().ShowShopAmmunition ();
	}

	/// <summary>
	/// Stat selects which upgrade to buy: 1 damage, 2 clip size, 3 speed, 4 reload time.
	/// CanUpgrade becomes true only while that stat has fewer than 5 upgrades. Only then does the
	/// payment menu open in upgrade mode, which caps every stat at 5 levels.
	/// </summary>
	public void UpgradeStatsButton(int Stat){
		// Upgrades need an owned weapon; CurrentSelectedStat is stored before the cap checks and
		// later read by the payment handlers, and a Stat outside 1 to 4 leaves CanUpgrade false.
		if(CheckIfOwningItem(CurrentItemSelected) == true){
			bool CanUpgrade = false;
			CurrentSelectedStat = Stat;

			if (Stat == 1) {
				//Damage

				if(Database.instance.Weapons[CurrentItemSelected].DamageUpgrade < 5){
					CanUpgrade = true;
				}

			}
			if (Stat == 2) {
				//ClipSize

				if(Database.instance.Weapons[CurrentItemSelected].ClipSizeUpgrade < 5){
					CanUpgrade = true;
				}

			}
			if (Stat == 3) {
				//Speed

				if(Database.instance.Weapons[CurrentItemSelected].SpeedUpgrade < 5){
					CanUpgrade = true;
				}

			}
			if (Stat == 4) {
				//ReloadTime
				if(Database.instance.Weapons[CurrentItemSelected].ReloadTimeUpgrade < 5){
					CanUpgrade = true;
				}

			}
			if (CanUpgrade == true) {
				UpgradingWeaponStats = true;
				// Payment methods 3 and 4 make GetPrice return the per-upgrade cost rather than
				// the purchase price.
				SoftCurrencyPrice.text = GetPrice(3).ToString ();
				HardCurrencyPrice.text = GetPrice (4).ToString ();
				ShowPaymentMethodMenu ();
			}
		}

	}

	public void BuyButton(){
		// Branches on the label text that UpdateCustomizationMenu and the browse methods write; an
		// "Equipped" label makes the button do nothing.
		if(Text_BuyEquipLabel.text == "Buy"){
			SoftCurrencyPrice.text = GetPrice(1).ToString ();
			HardCurrencyPrice.text = GetPrice(2).ToString ();
			ShowPaymentMethodMenu ();
		}
		else if(Text_BuyEquipLabel.text == "Equip"){
			EquipCurrentItem();
			UpdateCustomizationMenu();
		}
	}

	public void BuyWithSoftCurrency(){
		int SoftCurrency = Account.instance.SoftCurrency;
		int Price = 0;

		// The mode flag set by UpgradeStatsButton picks between the upgrade price (method 3) and
		// the item price (method 1).
		if (UpgradingWeaponStats) {
			Price = GetPrice (3);
		} else {
			Price = GetPrice (1);
		}

		// A balance exactly equal to the price is enough, since the test is >=.
		if(SoftCurrency >= Price){
			//Have enough soft currency to buy Item!
			Account.instance.DecreaseSoftCurrency(Price);

			if (UpgradingWeaponStats) {
				UpgradeWeaponStats (CurrentSelectedStat);
			} else {
				// Equipping is also what grants ownership, because EquipCurrentItem sets the
				// item's Unlocked flag.
				EquipCurrentItem ();

				if (CurrentItemList == 4) {
					// A newly bought weapon on this path is also given one clip's worth of its
					// ammo type.
					GiveAmmo ();
				}


				string itemName = string.Empty;
				if (CurrentItemList == 1) {
					itemName = "Clothing";
				}
				if (CurrentItemList == 2) {
					itemName = "Hats";
				}
				if (CurrentItemList == 3) {
					itemName = "Glasses";
				}
				if (CurrentItemList == 4) {
					itemName = "Weapons";
				}
				// The event label joins the tab name and index, e.g. "Hats 3" for hat index 3.
				Analytics.gua.sendEventHit("Bought Item with Soft Currency", itemName + " " + CurrentItemSelected.ToString (), null, -1);
			}
		}
		else{
			Debug.Log("Not Enough currency for item: "+CurrentItemSelected);
			MM.PopUpSystem.NotEnoughMoneyPopUp ();
		}
		// Runs on success and on failure alike, so the menu always closes and UpgradingWeaponStats
		// is always reset.
		ClosePaymentMethodMenu();
		UpdateCustomizationMenu ();
	}


	public void BuyWithHardCurrency(){
		int HardCurrency = Account.instance.HardCurrency;
		int Price = 0;

		// Same flow as the soft-currency purchase, with methods 4 and 2 giving the hard prices.
		if (UpgradingWeaponStats) {
			Price = GetPrice (4);
		} else {
			Price = GetPrice (2);
		}

		if(HardCurrency >= Price){
			//Have enough hard currency to buy Item!
			Account.instance.DecreaseHardCurrency(Price);

			if (UpgradingWeaponStats) {
				UpgradeWeaponStats (CurrentSelectedStat);
			} else {
				EquipCurrentItem ();

				string itemName = string.Empty;
				if (CurrentItemList == 1) {
					itemName = "Clothing";
				}
				if (CurrentItemList == 2) {
					itemName = "Hats";
				}
				if (CurrentItemList == 3) {
					itemName = "Glasses";
				}
				if (CurrentItemList == 4) {
					itemName = "Weapons";
				}
				Analytics.gua.sendEventHit("Bought Item with Hard Currency", itemName + " " + CurrentItemSelected.ToString (), null, -1);
			}
		}
		else{
			Debug.Log("Not Enough currency for item: "+CurrentItemSelected);
			MM.PopUpSystem.NotEnoughMoneyPopUp ();
		}
		ClosePaymentMethodMenu();
		UpdateCustomizationMenu ();
	}

	#endregion

	#region Item Handling

	public void NextItem(){
		// Wraps around the list: with 5 items, index 4 goes to 0; PreviousItem does the reverse, 0
		// to 4.
		if(CurrentItemSelected == MaxItemsInList - 1){
			CurrentItemSelected = 0;
		}
		else{
			CurrentItemSelected ++;
		}
		SetSelectedItem();
		CustomizeCharacter();

		if(CheckIfOwningItem(CurrentItemSelected) == true){
			Text_BuyEquipLabel.text = "Equip";
		}

		else if(CurrentItemSelected == CurrentItemEquipped){
			Text_BuyEquipLabel.text = "Equipped";
		}
		else{
			Text_BuyEquipLabel.text = "Buy";
		}
		// The label set above is written again here, with the equipped check done first.
		UpdateCustomizationMenu ();
	}

	public void PreviousItem(){
		if(CurrentItemSelected == 0){
			CurrentItemSelected = MaxItemsInList - 1;
		}
		else{
			CurrentItemSelected --;
		}
		SetSelectedItem();
		CustomizeCharacter();

		if(CheckIfOwningItem(CurrentItemSelected) == true){
			Text_BuyEquipLabel.text = "Equip";
		}
		else if(CurrentItemSelected == CurrentItemEquipped){
			Text_BuyEquipLabel.text = "Equipped";
		}
		else{
			Text_BuyEquipLabel.text = "Buy";
		}
		UpdateCustomizationMenu ();
	}

	//Select Tabs
	public void SetOutline(int active){
		// Tab numbers are 1-based and outline indices 0-based: tab 4 enables only TabSelections[3]
		// and disables the rest.
		for(int i = 0; i < TabSelections.Count; i++){
			TabSelections [i].enabled = i == active - 1;
		}
	}

	public void SelectWeapons(){
		MaxItemsInList = Database.instance.Weapons.Count;
		// The cursor starts on the equipped weapon, and CurrentItemEquipped is set before the
		// refresh so the label reads "Equipped"; the other tab selectors follow the same order.
		CurrentItemSelected = MM.PlayerCustomization.EquippedWeapon;
		CurrentItemList = 4;
		SetOutline (CurrentItemList);
		SetSelectedItem ();
		ResetCharacterBackToOriginal();
		CurrentItemEquipped = MM.PlayerCustomization.EquippedWeapon;
		UpdateCustomizationMenu ();
		// Only the weapons tab shows the stat panel; the other tabs close it, which also clears
		// the upgrade mode.
		ShowWeaponInformationMenu ();
	}

	public void SelectHats(){
		MaxItemsInList = Database.instance.Hats.Count;
		CurrentItemSelected = MM.PlayerCustomization.EquippedHat;
		CurrentItemList = 2;
		SetOutline (CurrentItemList);
		SetSelectedItem ();
		ResetCharacterBackToOriginal();
		CurrentItemEquipped = MM.PlayerCustomization.EquippedHat;
		UpdateCustomizationMenu ();
		CloseWeaponInformationMenu ();
	}

	public void SelectGlasses(){
		MaxItemsInList = Database.instance.Glasses.Count;
		CurrentItemSelected = MM.PlayerCustomization.EquippedGlasses;
		CurrentItemList = 3;
		SetOutline (CurrentItemList);
		SetSelectedItem ();
		ResetCharacterBackToOriginal();
		CurrentItemEquipped = MM.PlayerCustomization.EquippedGlasses;
		UpdateCustomizationMenu ();
		CloseWeaponInformationMenu ();
	}

	public void SelectClothing(){
		MaxItemsInList = Database.instance.Clothing.Count;
		CurrentItemSelected = MM.PlayerCustomization.EquippedClothing;
		CurrentItemList = 1;
		SetOutline (CurrentItemList);
		SetSelectedItem ();
		ResetCharacterBackToOriginal();
		CurrentItemEquipped = MM.PlayerCustomization.EquippedClothing;
		UpdateCustomizationMenu ();
		CloseWeaponInformationMenu ();
	}

	/// <summary>
	/// Copies the cursor into the preview field of the active tab only, then shows that item's
	/// purchase prices (methods 1 and 2).
	/// </summary>
	public void SetSelectedItem(){
		if(CurrentItemList == 1){
			CharacterSelectedClothing = CurrentItemSelected;
		}
		if(CurrentItemList == 2){
			CharacterSelectedHat = CurrentItemSelected;
		}
		if(CurrentItemList == 3){
			CharacterSelectedGlasses = CurrentItemSelected;
		}
		if(CurrentItemList == 4){
			CharacterSelectedWeapon = CurrentItemSelected;
		}


		Text_SC_PriceLabel.text = GetPrice(1).ToString ();
		Text_HC_PriceLabel.text = GetPrice(2).ToString ();

	}

	/// <summary>
	/// Adds one level to the chosen stat with no cap check of its own; the five-level limit is
	/// checked only in UpgradeStatsButton. ApplyUpgrades recomputes the weapon, then both stores
	/// are saved so the deducted currency and the new level persist together.
	/// </summary>
	public void UpgradeWeaponStats(int Stat){

		if(Stat == 1){
			//Damage
			Database.instance.Weapons[CurrentItemSelected].DamageUpgrade += 1;
		}

		if(Stat == 2){
			//ClipSize
			Database.instance.Weapons[CurrentItemSelected].ClipSizeUpgrade += 1;
		}

		if(Stat == 3){
			//Speed
			Database.instance.Weapons[CurrentItemSelected].SpeedUpgrade += 1;
		}

		if(Stat == 4){
			//ReloadTime
			Database.instance.Weapons[CurrentItemSelected].ReloadTimeUpgrade += 1;
		}

		Database.instance.Weapons[CurrentItemSelected].ApplyUpgrades();

		Account.instance.Save();
		Database.instance.Save();
		MM.UpdateTopbar();
	}

	public void EquipCurrentItem(){
		// Records the equip both locally and on PlayerCustomization, and marking the item Unlocked
		// is what makes CheckIfOwningItem true from then on.
		CurrentItemEquipped = CurrentItemSelected;
		if(CurrentItemList == 1){
			MM.PlayerCustomization.EquippedClothing = CurrentItemSelected;
			Database.instance.Clothing[CurrentItemSelected].Unlocked = true;
		}
		if(CurrentItemList == 2){
			MM.PlayerCustomization.EquippedHat = CurrentItemSelected;
			Database.instance.Hats[CurrentItemSelected].Unlocked = true;
		}
		if(CurrentItemList == 3){
			MM.PlayerCustomization.EquippedGlasses = CurrentItemSelected;
			Database.instance.Glasses[CurrentItemSelected].Unlocked = true;
		}
		if(CurrentItemList == 4){
			MM.PlayerCustomization.EquippedWeapon = CurrentItemSelected;
			Database.instance.Weapons[CurrentItemSelected].Unlocked = true;
		}

		CustomizeCharacter();
		UpdateCustomizationMenu ();
		// The weapon inventory is rebuilt and both stores saved after every equip, including
		// re-equipping an already owned item.
		Account.instance.SetWeaponInventory ();
		Debug.Log("Item Equipped and Character customized");

		Account.instance.Save ();
		Database.instance.Save ();

		MM.UpdateTopbar();
	}
	#endregion

	public void GiveAmmo(){
		Database.Weapon wep = Database.instance.Weapons [CurrentItemSelected];
		// Adds an amount equal to the weapon's clip size to its ammo type's pool.
		Database.instance.GiveAmmo (wep.ammoType, wep.ClipSize);
	}

	#region Character Customization
	public void ResetCharacterBackToOriginal(){
		// Resets the preview of every slot, not just the active tab, and redraws the character.
		CharacterSelectedWeapon = MM.PlayerCustomization.EquippedWeapon;
		CharacterSelectedHat = MM.PlayerCustomization.EquippedHat;
		CharacterSelectedGlasses = MM.PlayerCustomization.EquippedGlasses;
		CharacterSelectedClothing = MM.PlayerCustomization.EquippedClothing;
		CustomizeCharacter ();
	}

	public void CustomizeCharacter(){
		MM.PlayerCustomization.CustomizeCharacter(CharacterSelectedClothing, CharacterSelectedHat, CharacterSelectedGlasses, CharacterSelectedWeapon);
	}

	#endregion

	#region Go To Map Selection
	public void PlayButton(){
		// All menus are closed before the level selection menu is shown, so only it remains open.
		MM.CloseAllMenus();
		MM.LevelSelectionMenu.SetActive(true);
	}
	#endregion


	#region Helper Functions

	//Is Player Owning Item?
	private bool CheckIfOwningItem(int ID){
		// Reads the Unlocked flag of the item at CurrentItemSelected in the active tab's list; a
		// tab outside 1 to 4 gives false.
		bool Owning = false;

		if(CurrentItemList == 1){
			if(Database.instance.Clothing[CurrentItemSelected].Unlocked == true){
				Owning = true;
			}
		}

		if(CurrentItemList == 2){
			if(Database.instance.Hats[CurrentItemSelected].Unlocked == true){
				Owning = true;
			}
		}

		if(CurrentItemList == 3){
			if(Database.instance.Glasses[CurrentItemSelected].Unlocked == true){
				Owning = true;
			}
		}

		if(CurrentItemList == 4){
			if(Database.instance.Weapons[CurrentItemSelected].Unlocked == true){
				Owning = true;
			}
		}
		return Owning;
	}

	//Return item price based on payment method
	private int GetPrice(int PaymentMethod){
		// Non-weapon tabs return their plain soft or hard price for every method, including 3 and
		// 4.
		int SoftPrice = 0;
		int HardPrice = 0;
		int Price = 0;
		if(CurrentItemList == 1){
			SoftPrice = Database.instance.Clothing[CurrentItemSelected].SoftPrice;
			HardPrice = Database.instance.Clothing[CurrentItemSelected].HardPrice;
		}
		if(CurrentItemList == 2){
			SoftPrice = Database.instance.Hats[CurrentItemSelected].SoftPrice;
			HardPrice = Database.instance.Hats[CurrentItemSelected].HardPrice;
		}
		if(CurrentItemList == 3){
			SoftPrice = Database.instance.Glasses[CurrentItemSelected].SoftPrice;
			HardPrice = Database.instance.Glasses[CurrentItemSelected].HardPrice;
		}
		if(CurrentItemList == 4){
			if (PaymentMethod == 1 || PaymentMethod == 2) {
				SoftPrice = Database.instance.Weapons [CurrentItemSelected].SoftPrice;
				HardPrice = Database.instance.Weapons [CurrentItemSelected].HardPrice;
			} else if (PaymentMethod == 3 || PaymentMethod == 4) {
				// An upgrade costs a fifth of the weapon's soft price with integer division: 1000
				// gives 200, 12 gives 2; the hard upgrade price converts the full soft price
				// first, then divides by 5.
				SoftPrice = Database.instance.Weapons[CurrentItemSelected].SoftPrice / 5;
				HardPrice = (Account.instance.ConvertSoftToHardCurrency(Database.instance.Weapons[CurrentItemSelected].SoftPrice)) / 5;
			}
		}


		//PaymentMethods: 1 = Soft, 2 = Hard, 3 = Upgrades Soft, 4 = Upgrades Hard
		if(PaymentMethod == 1 || PaymentMethod == 3){
			Price = SoftPrice;
		}
		if(PaymentMethod == 2 || PaymentMethod == 4){
			Price = HardPrice;
		}

		// A payment method outside 1 to 4 returns 0.
		return Price;
	}
	#endregion
	#region Weapon Information
	public void CloseWeaponInformationMenu (){
		UpgradingWeaponStats = false;
		WeaponInformationMenu.SetActive(false);
	}
	public void ShowWeaponInformationMenu (){
		WeaponInformationMenu.SetActive(true);
	}
	#endregion

	#region Payment Method
	public void ClosePaymentMethodMenu(){
		// Clearing the mode here means any later payment is treated as an item purchase unless
		// UpgradeStatsButton sets it again.
		UpgradingWeaponStats = false;
		BuyWithSoftOrHardCurrencyMenu.SetActive(false);
	}

	public void ShowPaymentMethodMenu(){
		Debug.Log ("Show Payment");
		BuyWithSoftOrHardCurrencyMenu.SetActive(true);
	}
	#endregion
}
