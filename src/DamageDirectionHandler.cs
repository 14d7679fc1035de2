using UnityEngine;

/// <summary>
/// Shows for a moment an indicator turned toward where the damage came from, relative to where
/// the player faces.
/// </summary>
public class DamageDirectionHandler : MonoBehaviour {

    public RectTransform Indicator;

    public float ShowTime = 1f;

    private float hideTime;

    public void GetDamage(Transform player, Transform source) {
        Vector3 dir = source.position - player.position;
        // 0 is straight ahead, 90 to the right.
        float angle = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg - player.eulerAngles.y;
        Indicator.localEulerAngles = new Vector3(0, 0, -angle);
        Indicator.gameObject.SetActive(true);
        hideTime = Time.time + ShowTime;
    }

    void Update() {
        if (Indicator.gameObject.activeSelf && Time.time >= hideTime) {
            Indicator.gameObject.SetActive(false);
        }
    }
}
