/*
 * Any collider entering this trigger switches the UI radar to toLevel.
 */
using UnityEngine;

public class HeightTransition : MonoBehaviour {
    public int toLevel;

    void OnTriggerEnter() {
        UIManager.instance.SetCurrentRadar(toLevel);
    }
}
