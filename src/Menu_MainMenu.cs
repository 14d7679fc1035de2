/*
 * Main menu buttons that open other menus through the Menu_Manager. The static instance is set in
 * Start, so it stays null until this object's Start has run.
 */
using UnityEngine;

public class Menu_MainMenu : MonoBehaviour {

	#region Variables
	public static Menu_MainMenu instance;
	//Main Menu
	public Menu_Manager MM;
	#endregion

	#region Start
	void Start () {
		if(MM == null)
		{
			Debug.LogError("Menu Manager not assigned! | " + gameObject.name);
		}
		instance = this;
	}
	#endregion

	#region Buttons
	//Show Settings Menu
	public void ShowSettingsMenu(){
		MM.SettingsMenu.SetActive(true);
	}

	//Show Shop Menu
	public void ShowShopMenu(){
		MM.ShopMainMenu.SetActive(true);
	}

	//Show Campaign/LevelSelect Menu
	public void ShowLevelSelectionMenu(){
		MM.LevelSelectionMenu.SetActive(true);
	}

	//Show Customize MEnu
	public void ShowCustomizeMenu(){
		// Unlike the other buttons, this one closes every open menu before showing customization.
		MM.CloseAllMenus();
		MM.CustomizeMenu.SetActive(true);
	}
	#endregion

}
