using UnityEngine;

/// <summary>
/// Trigger around a cover object: the player is in cover while inside it.
/// </summary>
public class Cover : MonoBehaviour {

    void OnTriggerEnter() {
        CoverManager.instance.SetCover(this);
    }

    void OnTriggerExit() {
        CoverManager.instance.RemoveCover(this);
    }
}
