/*
 * Flashes the muzzle object for 0.075 seconds per shot, and does nothing when there is no muzzle.
 * WaitForSeconds uses scaled time, so a pause holds the flash on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponModel : MonoBehaviour {

	public Transform Muzzle;

	public void FireWeapon () {
        if(Muzzle == null) {
            return;
        }
        StartCoroutine("fire");
    }

    IEnumerator fire() {
        Muzzle.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.075f);
        Muzzle.gameObject.SetActive(false);
        yield return 0;
    }
}
