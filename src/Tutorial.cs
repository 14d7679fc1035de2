using UnityEngine;

/// <summary>
/// Plays the tutorial room on a first start, until its exit sets the "NewGame" preference.
/// Sits on a trigger in that room: reaching it ends the starting part, where lock-on is held back.
/// </summary>
public class Tutorial : MonoBehaviour {

    public static Tutorial instance;

    public bool cantLockon;

    public Room TutorialRoom;

    void Start() {
        instance = this;

        if (PlayerPrefs.GetInt("NewGame", 0) == 0) {
            GameManager.instance.GameIsTutorial = true;
            cantLockon = true;
            LevelManager.instance.StartGame(TutorialRoom);
        }
    }

    void OnTriggerEnter() {
        cantLockon = false;
    }
}
