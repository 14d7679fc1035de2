/*
 * Controls one campaign button on the level selection screen. UpdateButton shows the 1-based level
 * number and lights one star per completed challenge. The Set* methods swap the button sprite and
 * the locked flag, and ButtonClick forwards the campaign index to the owning menu only while the
 * button is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu_LevelSelectionButton : MonoBehaviour {

	#region Variables
	public Menu_LevelSelectionMenu ML;

	public int CampaignNumber;
	public Text CampaignNumberText;
	public Sprite Selected;
	public Sprite Played;
	public Sprite Locked;
	public Sprite Unlocked; 

	public GameObject Star_1;
	public GameObject Star_2;
	public GameObject Star_3;

	public bool locked = false;

	#endregion

	#region Start
	// Use this for initialization
	void Start () {
		if(ML == null)
		{
			Debug.LogError("Level Selection Menu not assigned! | " + gameObject.name);
		}
	}
	#endregion

	#region Button Stuff
	public void UpdateButton(){
		// Campaign indices are 0-based but shown 1-based, so index 0 reads "1".
		CampaignNumberText.text = (CampaignNumber + 1).ToString();

		if (LevelManager.instance.Campaign [CampaignNumber] != null) {
			//Campaign Level Exists!
			int starsEarned = 0;
			if (LevelManager.instance.Campaign [CampaignNumber].GunsBlazingCompleted == true)
				starsEarned += 1;
			if (LevelManager.instance.Campaign [CampaignNumber].StealthCompleted == true)
				starsEarned += 1;
			if (LevelManager.instance.Campaign [CampaignNumber].SpeedCompleted == true)
				starsEarned += 1;

			// All stars start grey, then one star is whitened per completed challenge; stealth
			// plus speed lights stars 1 and 2, whichever challenges they are.
			Star_1.GetComponent<Image> ().color = new Color (0.6f, 0.6f, 0.6f);
			Star_2.GetComponent<Image> ().color = new Color (0.6f, 0.6f, 0.6f);
			Star_3.GetComponent<Image> ().color = new Color (0.6f, 0.6f, 0.6f);

			if (starsEarned >= 1) {
				Star_1.GetComponent<Image> ().color = new Color (1, 1, 1);
			}
			if (starsEarned >= 2) {
				Star_2.GetComponent<Image> ().color = new Color (1, 1, 1);
			}
			if (starsEarned >= 3) {
				Star_3.GetComponent<Image> ().color = new Color (1, 1, 1);
			}
		}
	}

	public void ButtonClick(){
		// Locked buttons ignore clicks entirely, so the menu is not told about them.
		if (locked == true)
			return;
		
		ML.SelectedCampaign(CampaignNumber);
		ML.UpdateLevelSelectionMenu();
	}

	public void SetUnlocked(){
		GetComponent<Image>().sprite = Unlocked;
		CampaignNumberText.text = (CampaignNumber + 1).ToString();
		locked = false;
	}

	public void SetLocked(){
		GetComponent<Image>().sprite = Locked;
		// A locked button shows no number; SetUnlocked restores it, while SetPlayed clears the
		// lock without touching the text.
		CampaignNumberText.text = "";
		locked = true;
	}

	public void SetSelected(){
		// Changes only the sprite; the locked flag is left as it was.
		GetComponent<Image>().sprite = Selected;
	}

	public void SetPlayed(){
		GetComponent<Image>().sprite = Played;
		locked = false;
	}
	#endregion
}
