/*
 * LevelManager starts each run of a room through ResetRoom. It removes what the previous run
 * spawned, shows only the current variation's exit, places the player, resets both radars and
 * spawns one enemy for each EnemySpawn. Enemies is filled in the same order as
 * currentVariation.EnemySpawns, and EnemyKilled relies on that order to find an enemy's radar.
 * Kills grows through EnemyKilled and LevelManager reads it at the exit; dropped loot goes into
 * the same spawned list, so the next reset removes it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One room of a level: its variations of spawn, exit and enemies, the enemies spawned in it and
/// its kills.
/// </summary>
public class Room : MonoBehaviour {

    public List<Variation> Variations = new List<Variation>();

    public Variation currentVariation;

    public GameObject LootPrefab;

    public List<Enemy> Enemies = new List<Enemy>();

    public int Kills;

    private List<GameObject> spawned = new List<GameObject>();

    [System.Serializable]
    public class Variation {
        public Transform Spawn;
        public Transform Exit;
        public List<EnemySpawn> EnemySpawns = new List<EnemySpawn>();
    }

    [System.Serializable]
    public class EnemySpawn {
        public Waypoint Waypoint;
        public int Weapon;
    }

    /// <summary>
    /// Starts the room on its current variation: the player at the spawn, fresh enemies with
    /// their radar blips, and the player's health set for them.
    /// </summary>
    public void ResetRoom() {
        foreach (GameObject go in spawned) {
            Destroy(go);
        }
        spawned.Clear();
        Enemies.Clear();
        Kills = 0;

        foreach (Variation variation in Variations) {
            // Every variation's exit is toggled, so an exit left on from another variation cannot
            // end the room.
            variation.Exit.gameObject.SetActive(variation == currentVariation);
        }

        Player player = GameManager.instance.player;
        player.transform.position = currentVariation.Spawn.position;
        player.AdjustSpawnRotation(currentVariation.Spawn);

        UIManager.instance.firstRadar.SetRadar();
        UIManager.instance.secondRadar.SetRadar();
        UIManager.instance.firstRadar.ResetRadar();
        UIManager.instance.secondRadar.ResetRadar();
        UIManager.instance.SetCurrentRadar(0);
        UIManager.instance.EnemiesAlerted.SetActive(false);
        UIManager.instance.StopAlertDanger();

        // Tracks the highest-DPS weapon among the spawned enemies; with no spawns it stays null
        // and the player's health is left unchanged.
        Database.Weapon largestWeapon = null;
        foreach (EnemySpawn enemySpawn in currentVariation.EnemySpawns) {
            Transform t;
            // SpawnEnemy returns the enemy's transform through out; parenting it to the room hides
            // it when the room is turned off.
            SpawnManager.instance.SpawnEnemy(out t);
            t.position = enemySpawn.Waypoint.transform.position;
            t.parent = transform;
            spawned.Add(t.gameObject);

            Enemy enemy = t.GetComponent<Enemy>();
            enemy.SetData(enemySpawn.Waypoint);
            enemy.GiveWeapon(enemySpawn.Weapon);
            // The waypoint's radarLevel picks the radar, 0 for the first and any other value for
            // the second, and SetEnemy returns the blip index the enemy keeps.
            GetRadar(enemySpawn).SetEnemy(t, out enemy.radarIndex);
            Enemies.Add(enemy);

            if (largestWeapon == null || enemy.myWeapon.DPS > largestWeapon.DPS) {
                largestWeapon = enemy.myWeapon;
            }
        }
        if (largestWeapon != null) {
            player.SetHealth(largestWeapon, Enemies.Count);
        }

        UIManager.instance.UpdateEnemiesLeft(Enemies.Count, Enemies.Count);
        SoundManager.instance.PlaySneak();
    }

    Radar GetRadar(EnemySpawn enemySpawn) {
        return enemySpawn.Waypoint.radarLevel == 0 ? UIManager.instance.firstRadar : UIManager.instance.secondRadar;
    }

    public void AlertEnemies() {
        foreach (Enemy enemy in Enemies) {
            if (!enemy.Dead) {
                enemy.SetAlerted();
            }
        }
        UIManager.instance.EnemiesAlerted.SetActive(true);
        SoundManager.instance.PlayAction();
        LevelManager.instance.RoomAlerted();
    }

    public void AlertDanger() {
        UIManager.instance.AlertDanger();
    }

    public void StopAlertDanger() {
        UIManager.instance.StopAlertDanger();
    }

    /// <summary>
    /// Called from the enemy once its health runs out.
    /// </summary>
    public void EnemyKilled(Enemy enemy) {
        enemy.Dead = true;
        enemy.animationCharacter.Death();
        // The enemy's position in Enemies matches its EnemySpawn because both lists follow the
        // same spawn loop, so this finds the same radar SetEnemy used.
        GetRadar(currentVariation.EnemySpawns[Enemies.IndexOf(enemy)]).EnemyKilled(enemy.radarIndex);

        Player player = GameManager.instance.player;
        if (player.targetEnemy == enemy) {
            player.ResetTarget();
        }
        Kills++;
        // The kill is credited by name to the weapon the player holds at that moment.
        LevelManager.instance.CountKill(player.myWeapon.Name);
        // With 5 enemies, the second kill shows 3 left of 5.
        UIManager.instance.UpdateEnemiesLeft(Enemies.Count - Kills, Enemies.Count);

        // Random.Range(0, 100) gives 0 to 99, so a DropChance of 25 drops loot in 25 of 100 cases,
        // 0 never drops and 100 or more always drops.
        if (Random.Range(0, 100) < enemy.myWeapon.DropChance) {
            GameObject loot = Instantiate(LootPrefab, enemy.lootPoint.position, Quaternion.identity) as GameObject;
            loot.transform.parent = transform;
            loot.GetComponent<Loot>().SetLoot(enemy.myWeapon);
            spawned.Add(loot);
        }
    }
}
