/*
 * Boots one chosen room for testing: initializes the scene's managers, hands the room to
 * LevelManager, then starts it on its first spawn/exit variation.
 */
using UnityEngine;

public class TestRoom : MonoBehaviour {

	public Room roomToPlay;
	
	private void Awake()
	{
		//populate static references
		(FindObjectOfType(typeof(GameManager)) as GameManager).Init();
		(FindObjectOfType(typeof(UIManager)) as UIManager).Init();
		(FindObjectOfType(typeof(SoundManager)) as SoundManager).Init();
		(FindObjectOfType(typeof(SpawnManager)) as SpawnManager).Init();
		(FindObjectOfType(typeof(Database)) as Database).Init();
		(FindObjectOfType(typeof(CoverManager)) as CoverManager).Init();
		SetRoom();

		// An empty variation list only logs an error and leaves the game unstarted.
		if (roomToPlay.Variations.Count == 0)
		{
			Debug.LogError("At least set 1 spawn/exit variation");
		}
		else
		{
			// Only the first variation is played; player data is set before the room resets, and
			// GameStarted is raised last.
			roomToPlay.currentVariation = roomToPlay.Variations[0];
			GameManager.instance.player.SetData();
		  	roomToPlay.ResetRoom();
			GameManager.instance.GameStarted = true;
		}
	}

	/// <summary>
	/// Detection, Player, Radar and Exit read the room from LevelManager.
	/// </summary>
	private void SetRoom()
	{
		(FindObjectOfType(typeof(LevelManager)) as LevelManager).Init();
		LevelManager.instance.currentRoom = roomToPlay;
	}


}
