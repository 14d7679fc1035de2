/*
 * Displays the soft and hard currency prices of one ammo pack type on two text labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmmoPack : MonoBehaviour {
    public Database.AmmoType myType;

    public Text Soft;
    public Text Hard;

    public void SetPrices(int soft, int hard) {
        Soft.text = soft.ToString();
        Hard.text = hard.ToString();
    }
}
