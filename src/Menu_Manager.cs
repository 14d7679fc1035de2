using UnityEngine;
using UnityEngine.UI;

public class Menu_Manager : MonoBehaviour {

	#region Variables
	public static Menu_Manager instance;

	public PlayerCustomization PlayerCustomization;
	public Menu_PopUpSystem PopUpSystem;

	//Screens
	public GameObject MainMenu;
	public GameObject TopBar;
	public GameObject SettingsMenu;
	public GameObject ShopMainMenu;
	public GameObject LevelSelectionMenu;
	public GameObject CustomizeMenu;

	//Top Bar
	public Text SoftCurrencyText;
	public Text HardCurrencyText;
	#endregion

	public void Init(){
		instance = this;
	}

	/// <summary>
	/// Shows the main menu with the top bar and the menu music. Back buttons call this too.
	/// </summary>
	public void ShowMenu(){
		CloseAllMenus();
		MainMenu.SetActive(true);
		TopBar.SetActive(true);
		UpdateTopbar();
		SoundManager.instance.PlayMenu();
	}

	/// <summary>
	/// Closes every menu screen; the top bar stays as it is.
	/// </summary>
	public void CloseAllMenus(){
		MainMenu.SetActive(false);
		SettingsMenu.SetActive(false);
		ShopMainMenu.SetActive(false);
		LevelSelectionMenu.SetActive(false);
		CustomizeMenu.SetActive(false);
	}

	public void UpdateTopbar(){
		SoftCurrencyText.text = ConvertToSortedString(Account.instance.SoftCurrency);
		HardCurrencyText.text = ConvertToSortedString(Account.instance.HardCurrency);
	}

	/// <summary>
	/// Groups the digits by threes, e.g. 1234567 gives "1,234,567".
	/// </summary>
	public string ConvertToSortedString(int number){
		return number.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
	}
}
