/*
 * Shows and hides the pop-up the shop opens when a purchase lacks money.
 */
using UnityEngine;

public class Menu_PopUpSystem : MonoBehaviour {

	public GameObject NotEnoughMoney;

	public void NotEnoughMoneyPopUp(){
		NotEnoughMoney.SetActive(true);
	}

	public void CloseNotEnoughMoneyPopUp(){
		NotEnoughMoney.SetActive(false);
	}
}
