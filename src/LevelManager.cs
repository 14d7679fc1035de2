/*
 * Level play starts at StartLevel, which resets the per-level stats and plays the first room
 * through StartGame. ContinueCampaign runs at each room's exit: it adds the room's kills and enemy
 * count, then either shows the continue screen, whose NextRoom plays the room at roomIndex, or
 * calls EndLevel once the last room is passed. PlayRoom turns the previous room off before turning
 * the new one on and picking a random variation. EndLevel sets the goal flags, unlocks the next
 * level, pays the reward and saves to PlayerPrefs, and Load at Init reads the same keys back.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the campaign: starts a level's rooms one after the other, keeps the level's stats and
/// saves which levels are unlocked and which goals were met.
/// </summary>
public class LevelManager : MonoBehaviour {

    public static LevelManager instance;

    /// <summary>
    /// Order matters: an entry's index is the level number used by StartLevel, the level buttons
    /// and the PlayerPrefs keys, and EndLevel unlocks the entry after the one finished.
    /// </summary>
    public List<CampaignLevel> Campaign = new List<CampaignLevel>();

    public CampaignLevel currentCampaignLevel;

    public Room currentRoom;

    /// <summary>
    /// Index into the current level's Rooms; ContinueCampaign raises it before the continue screen,
    /// so NextRoom plays the already raised index.
    /// </summary>
    public int roomIndex;

    private CampaignStats stats;
    /// <summary>
    /// Time.time at StartLevel; RetryRoom leaves it alone, so the completion time includes retries.
    /// </summary>
    private float levelStart;
    /// <summary>
    /// Sum of the enemy counts of the rooms passed, compared with the kills for the guns-blazing
    /// goal.
    /// </summary>
    private int levelEnemies;
    /// <summary>
    /// Set by any room alert in the level and not cleared by RetryRoom, so an alert before a retry
    /// still counts against the stealth goal.
    /// </summary>
    private bool levelAlerted;
    /// <summary>
    /// Kills per weapon name across the level; RetryRoom does not clear it, so kills from an
    /// attempt that ended in death still count toward the favourite weapon.
    /// </summary>
    private Dictionary<string, int> weaponKills = new Dictionary<string, int>();

    [System.Serializable]
    public class CampaignLevel {
        public bool Unlocked;
        public bool Completed;
        public bool GunsBlazingCompleted;
        public bool StealthCompleted;
        public bool SpeedCompleted;
        public List<Room> Rooms = new List<Room>();
        public float TargetCompletionTime;
        public int Reward;
    }

    /// <summary>
    /// Built fresh by StartLevel and handed to the end screen by EndLevel; it is not saved.
    /// </summary>
    public class CampaignStats {
        public int RoomLength;
        public int Kills;
        /// <summary>
        /// Stays "-" when no kill was recorded in the level.
        /// </summary>
        public string favoriteWeapon = "-";
        public float CompletionTime;
        public float TargetCompletionTime;
        public int Reward;
    }

    public void Init() {
        instance = this;
        Load();
    }

    public void StartLevel(int level) {
        currentCampaignLevel = Campaign[level];
        roomIndex = 0;
        stats = new CampaignStats();
        stats.RoomLength = currentCampaignLevel.Rooms.Count;
        stats.TargetCompletionTime = currentCampaignLevel.TargetCompletionTime;
        stats.Reward = currentCampaignLevel.Reward;
        levelStart = Time.time;
        levelEnemies = 0;
        levelAlerted = false;
        weaponKills.Clear();

        // A level needs at least one room, because Rooms[0] throws on an empty list.
        StartGame(currentCampaignLevel.Rooms[0]);
    }

    /// <summary>
    /// Leaves the menu for a game in the given room, with the ammo and the player as last saved.
    /// </summary>
    public void StartGame(Room room) {
        Database.instance.ResetAmmo();
        GameManager.instance.player.SetData();

        Menu_Manager.instance.CloseAllMenus();
        Menu_Manager.instance.TopBar.SetActive(false);
        UIManager.instance.ResetUI();

        PlayRoom(room);
    }

    void PlayRoom(Room room) {
        // If room is already currentRoom, it is turned off here and straight back on below.
        LeaveRoom();
        currentRoom = room;
        currentRoom.gameObject.SetActive(true);
        // The int overload of Random.Range excludes its maximum, so any variation can be picked;
        // an empty Variations list gives index 0, which is out of range.
        currentRoom.currentVariation = currentRoom.Variations[Random.Range(0, currentRoom.Variations.Count)];
        // ResetRoom reads currentVariation, so the variation has to be set first.
        currentRoom.ResetRoom();
        GameManager.instance.GameStarted = true;
    }

    public void LeaveRoom() {
        if (currentRoom != null) {
            currentRoom.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Death screen's retry: the room starts again with the player as it entered it.
    /// </summary>
    public void RetryRoom() {
        UIManager.instance.DeathScreen.SetActive(false);
        GameManager.instance.player.ResetData();
        // The room keeps its current variation, so a retry replays the same layout.
        currentRoom.ResetRoom();
        GameManager.instance.GameStarted = true;
    }

    public void RoomAlerted() {
        levelAlerted = true;
    }

    public void CountKill(string weaponName) {
        int kills;
        // TryGetValue leaves kills at 0 for a new name, so the first kill stores 1.
        weaponKills.TryGetValue(weaponName, out kills);
        weaponKills[weaponName] = kills + 1;
    }

    /// <summary>
    /// Called from the room's exit.
    /// </summary>
    public void ContinueCampaign() {
        Database.instance.SaveAmmo();
        GameManager.instance.GameStarted = false;
        // A room's kills join the total only here; ResetRoom zeroes Kills, so a retried room
        // counts only its last attempt.
        stats.Kills += currentRoom.Kills;
        levelEnemies += currentRoom.Enemies.Count;
        roomIndex++;

        // With 3 rooms, the exits of rooms 0 and 1 raise roomIndex to 1 and 2 and show the
        // continue screen, and the third exit makes it 3 and ends the level.
        if (roomIndex < currentCampaignLevel.Rooms.Count) {
            UIManager.instance.ShowContinueCampaignScreen();
        } else {
            EndLevel();
        }
    }

    /// <summary>
    /// Continue-campaign screen's button.
    /// </summary>
    public void NextRoom() {
        UIManager.instance.ContinueCampaignScreen.SetActive(false);
        PlayRoom(currentCampaignLevel.Rooms[roomIndex]);
    }

    void EndLevel() {
        stats.CompletionTime = Time.time - levelStart;
        int mostKills = 0;
        // On a tie, the weapon met first in the enumeration stays, since only a strictly greater
        // count replaces it.
        foreach (KeyValuePair<string, int> weapon in weaponKills) {
            if (weapon.Value > mostKills) {
                mostKills = weapon.Value;
                stats.favoriteWeapon = weapon.Key;
            }
        }

        // Goals met once stay met.
        currentCampaignLevel.Completed = true;
        // Finishing exactly on the target still counts, e.g. 120 s against a target of 120.
        if (stats.CompletionTime <= stats.TargetCompletionTime)
            currentCampaignLevel.SpeedCompleted = true;
        if (!levelAlerted)
            currentCampaignLevel.StealthCompleted = true;
        // Needs every enemy of every room killed; a level with no enemies meets it too, with 0 ==
        // 0.
        if (stats.Kills == levelEnemies)
            currentCampaignLevel.GunsBlazingCompleted = true;

        // Finishing the last level unlocks nothing.
        int next = Campaign.IndexOf(currentCampaignLevel) + 1;
        if (next < Campaign.Count)
            Campaign[next].Unlocked = true;

        // The reward is paid on every finish, not only the first.
        Account.instance.IncreaseSoftCurrency(stats.Reward);
        Account.instance.Save();
        Save();

        UIManager.instance.ShowEndScreen(stats);
    }

    public void Save() {
        for (int i = 0; i < Campaign.Count; i++) {
            // Keys join the level index and a flag name, e.g. Campaign2Stealth, so reordering
            // Campaign moves saved progress to other levels.
            PlayerPrefs.SetInt("Campaign" + i + "Unlocked", System.Convert.ToInt32(Campaign[i].Unlocked));
            PlayerPrefs.SetInt("Campaign" + i + "Completed", System.Convert.ToInt32(Campaign[i].Completed));
            PlayerPrefs.SetInt("Campaign" + i + "GunsBlazing", System.Convert.ToInt32(Campaign[i].GunsBlazingCompleted));
            PlayerPrefs.SetInt("Campaign" + i + "Stealth", System.Convert.ToInt32(Campaign[i].StealthCompleted));
            PlayerPrefs.SetInt("Campaign" + i + "Speed", System.Convert.ToInt32(Campaign[i].SpeedCompleted));
        }
    }

    /// <summary>
    /// The first level is always unlocked.
    /// </summary>
    public void Load() {
        for (int i = 0; i < Campaign.Count; i++) {
            // Missing keys read as 0, so a fresh save has every flag false apart from the first
            // level's Unlocked.
            Campaign[i].Unlocked = i == 0 || System.Convert.ToBoolean(PlayerPrefs.GetInt("Campaign" + i + "Unlocked", 0));
            Campaign[i].Completed = System.Convert.ToBoolean(PlayerPrefs.GetInt("Campaign" + i + "Completed", 0));
            Campaign[i].GunsBlazingCompleted = System.Convert.ToBoolean(PlayerPrefs.GetInt("Campaign" + i + "GunsBlazing", 0));
            Campaign[i].StealthCompleted = System.Convert.ToBoolean(PlayerPrefs.GetInt("Campaign" + i + "Stealth", 0));
            Campaign[i].SpeedCompleted = System.Convert.ToBoolean(PlayerPrefs.GetInt("Campaign" + i + "Speed", 0));
        }
    }
}
