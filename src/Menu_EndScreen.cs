/*
 * Fills the end-of-run panel from a CampaignStats value and shows it. The room progress, the three
 * challenge images and the reward text also read from LevelManager.instance and
 * Menu_Manager.instance, so both must exist when ShowEndScreen is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu_EndScreen : MonoBehaviour {

	public GameObject EndScreen;
	public Text RoomLength;
	public Text Kills;
	public Text FavoriteWeapon;
	public Text CompletionTime;
	public Image SpeedCompletedImage;
	public Image StealthCompletedImage;
	public Image KillsCompletedImage;
	public Text SpeedTargetAmount;
	public Text Reward;

	public MonoBehaviour blur;

	public void ShowEndScreen(LevelManager.CampaignStats stats){
		// Rooms reached come from LevelManager's current room index, not from the stats, e.g.
		// "3/5".
		RoomLength.text = LevelManager.instance.roomIndex + "/" + stats.RoomLength;
		Kills.text = stats.Kills.ToString();
		FavoriteWeapon.text = stats.favoriteWeapon.ToString();
		CompletionTime.text = getTime (stats.CompletionTime);
		SpeedTargetAmount.text = getTime (stats.TargetCompletionTime);

		// Each challenge image shows only if the current campaign level has that challenge flagged
		// complete.
		SpeedCompletedImage.enabled = LevelManager.instance.currentCampaignLevel.SpeedCompleted;
		StealthCompletedImage.enabled = LevelManager.instance.currentCampaignLevel.StealthCompleted;
		KillsCompletedImage.enabled = LevelManager.instance.currentCampaignLevel.GunsBlazingCompleted;

		Reward.text = Menu_Manager.instance.ConvertToSortedString (stats.Reward);

		EndScreen.gameObject.SetActive(true);
	}

	private string getTime(float time){
		// Seconds are truncated, not rounded: 125.7 gives minutes 2 and seconds 5, formatted as
		// "02:05".
		float seconds = Mathf.Floor(time % 60);
		float minutes = Mathf.Floor(time / 60);
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.AppendFormat("{0:00}:{1:00}", minutes,seconds);
		return sb.ToString();
	}

	public void HideEndScreen(){
		EndScreen.gameObject.SetActive(false);
	}
}
