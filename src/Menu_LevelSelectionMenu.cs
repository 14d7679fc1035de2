using UnityEngine;
using System.Collections.Generic;

public class Menu_LevelSelectionMenu : MonoBehaviour {

	#region Variables
	public List<Menu_LevelSelectionButton> LevelButtons = new List<Menu_LevelSelectionButton>();

	private int SelectedLevel;
	#endregion

	/// <summary>
	/// The saved campaign level is the selection until the player picks another.
	/// </summary>
	public void Init(){
		SelectedLevel = Account.instance.CampaignLevel;
	}

	void OnEnable(){
		UpdateLevelSelectionMenu();
	}

	public void SelectedCampaign(int Level){
		SelectedLevel = Level;
	}

	public void UpdateLevelSelectionMenu(){
		for(int i = 0; i < LevelButtons.Count; i++){
			Menu_LevelSelectionButton button = LevelButtons[i];
			LevelManager.CampaignLevel level = LevelManager.instance.Campaign[button.CampaignNumber];
			button.UpdateButton();

			if(!level.Unlocked){
				button.SetLocked();
			}
			else if(button.CampaignNumber == SelectedLevel){
				button.SetUnlocked();
				button.SetSelected();
			}
			else if(level.Completed){
				button.SetPlayed();
			}
			else{
				button.SetUnlocked();
			}
		}
	}

	/// <summary>
	/// Starts the selected level and keeps it as the account's campaign level.
	/// </summary>
	public void PlayButton(){
		Account.instance.CampaignLevel = SelectedLevel;
		LevelManager.instance.StartLevel(SelectedLevel);
	}
}
