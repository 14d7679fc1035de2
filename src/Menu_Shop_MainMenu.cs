using UnityEngine;
using System.Collections.Generic;

public class Menu_Shop_MainMenu : MonoBehaviour {

	#region Variables
	public Menu_Manager MM;

	public GameObject ShopAmmunition;

	//Packs on sale, each with its soft price at the same position
	public List<AmmoPack> AmmoPacks = new List<AmmoPack>();
	public List<int> AmmoPackSoftPrices = new List<int>();

	//Rounds in one pack
	public int AmmoPackAmount = 30;
	#endregion

	/// <summary>
	/// Opens the ammunition shop over what is shown. A pack's hard price is its soft price
	/// converted as the account converts currencies.
	/// </summary>
	public void ShowShopAmmunition(){
		gameObject.SetActive(true);
		ShopAmmunition.SetActive(true);
		for(int i = 0; i < AmmoPacks.Count; i++){
			AmmoPacks[i].SetPrices(AmmoPackSoftPrices[i], GetHardPrice(i));
		}
	}

	public void CloseShopAmmunition(){
		ShopAmmunition.SetActive(false);
	}

	public void BuyAmmoWithSoftCurrency(int Pack){
		int Price = AmmoPackSoftPrices[Pack];
		if(Account.instance.SoftCurrency >= Price){
			Account.instance.DecreaseSoftCurrency(Price);
			GiveAmmo(Pack);
		}else{
			MM.PopUpSystem.NotEnoughMoneyPopUp();
		}
	}

	public void BuyAmmoWithHardCurrency(int Pack){
		int Price = GetHardPrice(Pack);
		if(Account.instance.HardCurrency >= Price){
			Account.instance.DecreaseHardCurrency(Price);
			GiveAmmo(Pack);
		}else{
			MM.PopUpSystem.NotEnoughMoneyPopUp();
		}
	}

	private int GetHardPrice(int Pack){
		return Account.instance.ConvertSoftToHardCurrency(AmmoPackSoftPrices[Pack]);
	}

	private void GiveAmmo(int Pack){
		Database.instance.GiveAmmo(AmmoPacks[Pack].myType, AmmoPackAmount);
		Account.instance.Save();
		Database.instance.Save();
		MM.UpdateTopbar();
		// The weapon information of the customize menu shows the ammo of the selected weapon.
		MM.CustomizeMenu.GetComponent<Menu_Customization>().UpdateCustomizationMenu();
	}
}
