/*
 * A pickup that shows one mesh for its weapon and, on any trigger contact, offers the weapon to
 * the player, destroying itself only when sameWeapon comes back true.
 */
using UnityEngine;

public class Loot : MonoBehaviour {

    private Database.Weapon myWeapon;
    public GameObject[] WeaponMeshes = new GameObject[13];// 0 1 2 3 4 5 6 7 8 9 10 11 12
    

    public void SetLoot(Database.Weapon weapon) {
        myWeapon = weapon;
        // Integer halving: weapon indices 4 and 5 both show mesh 2.
        int index = myWeapon.myIndex / 2;
        WeaponMeshes[index].SetActive(true);
    }

    void OnTriggerEnter() {
        PickupWeapon();
    }

    void PickupWeapon() {
        bool sameWeapon = false;
        GameManager.instance.player.PickupWeapon(myWeapon, out sameWeapon);
        if (sameWeapon){
			Destroy (this.gameObject);
		}
    }
}
