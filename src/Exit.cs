using UnityEngine;

/// <summary>
/// Ends the tutorial to the menu, or moves the campaign on to the next level.
/// </summary>
public class Exit : MonoBehaviour {
	public bool isTutorial;

	/// <summary>
	/// Any collider entering the trigger sets this off, since the method takes no collider to
	/// check.
	/// </summary>
	void OnTriggerEnter(){
		if (isTutorial) {
			PlayerPrefs.SetInt("NewGame", 1); // Player will be shown menu before the campaign starts to go straight to campaign
			UIManager.instance.QuitToMenu();
		}
		else {
			LevelManager.instance.ContinueCampaign();
		}
	}
}
