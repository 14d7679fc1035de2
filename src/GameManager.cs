using UnityEngine;

/// <summary>
/// Holds the player and camera of the scene and whether a game is running, and ends a game on
/// the player's death or on the way back to the menu.
/// </summary>
public class GameManager : MonoBehaviour {

    public static GameManager instance;

    public Player player;

    public Camera mainCam;

    public bool GameStarted;

    public bool GameIsTutorial;

    public void Init() {
        instance = this;
    }

    /// <summary>
    /// The game stops and the death screen offers a retry of the room or the way to the menu.
    /// </summary>
    public void PlayerKilled() {
        GameStarted = false;
        player.animationCharacter.Death();
        UIManager.instance.DeathScreen.SetActive(true);
    }

    /// <summary>
    /// Called once the loading screen of QuitToMenu is over.
    /// </summary>
    public void StopGame() {
        GameStarted = false;
        GameIsTutorial = false;

        LevelManager.instance.LeaveRoom();

        UIManager.instance.InterfaceScreen.SetActive(false);
        UIManager.instance.DeathScreen.SetActive(false);
        UIManager.instance.PauseScreen.SetActive(false);
        UIManager.instance.ContinueCampaignScreen.SetActive(false);
        UIManager.instance.HideEndScreen();
    }
}
