using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates enemies by cloning the first pooled transform rather than taking one from the pool.
/// </summary>
public class SpawnManager : MonoBehaviour {

    public static SpawnManager instance;

    public List<Transform> EnemiesPool = new List<Transform>();

    public void Init() {
        instance = this;
    }

    /// <summary>
    /// Throws when EnemiesPool is empty; the clone spawns at the world origin and must be placed by
    /// the caller.
    /// </summary>
    public void SpawnEnemy(out Transform enemy) {
        // instantiate a new clone of the first pooled enemy
        enemy = Instantiate(EnemiesPool[0], Vector3.zero, Quaternion.identity) as Transform;
    }
}
