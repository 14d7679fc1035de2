using UnityEngine;

/// <summary>
/// Shows the loading screen for a moment of unscaled time, since callers may have stopped time.
/// </summary>
public class LoadingScreen : MonoBehaviour {

    public static LoadingScreen Instance;

    public GameObject LoadingScreenObject;

    public float LoadTime = 1f;

    private System.Action onLoaded;
    private float loadStart;

    void Awake() {
        Instance = this;
    }

    public void LoadFake(System.Action callback) {
        onLoaded = callback;
        loadStart = Time.unscaledTime;
        LoadingScreenObject.SetActive(true);
    }

    void Update() {
        if (onLoaded != null && Time.unscaledTime >= loadStart + LoadTime) {
            System.Action callback = onLoaded;
            onLoaded = null;
            LoadingScreenObject.SetActive(false);
            callback();
        }
    }
}
