/*
 * Draws enemies and the room exit as UI markers around the player on a minimap. SetEnemy registers
 * an enemy by taking the next image from a preset pool and returns the blip's list position for
 * later EnemyKilled calls, while ResetRadar hides the pool and restarts numbering. Each
 * FixedUpdate during a started game places every marker by its top-down offset from the player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Radar : MonoBehaviour {

	public class Blip {
		public Transform target;
		public Image image;
		public RectTransform cone;

		public Image blipAlive;
		public Image blipDeath;
	}
    public RectTransform thisRadar;
    private int index;
    public Image Exit;
	public bool rotateWithPlayer;
    public AnimationCurve radarDistance;
	public List<Blip> Blips = new List<Blip>();
	public List<Image> blipPool = new List<Image>();

    private Transform player;

	private float Radius = 100f;
	public float Zoom = 250f;

    public void SetRadar() {
        // Markers are later clamped to half of this radius.
        Radius = thisRadar.sizeDelta.x / 2;
    }

    public void ResetRadar() {
        Blips.Clear();
        index = 0;
        foreach (Image blip in blipPool) {
            blip.gameObject.SetActive(false);
        }
    }

	public void SetEnemy (Transform enemy, out int _index) {
        Blip newBlip = new Blip();
        newBlip.target = enemy;
        // Blips take pool images in order, so a level can have at most blipPool.Count enemies.
        newBlip.image = blipPool[index];
        newBlip.image.gameObject.SetActive(true);
        newBlip.cone = newBlip.image.transform.GetChild(0).GetComponent<RectTransform>();

        ResetBlip(newBlip);
		_index = index;
		index++;
        this.Blips.Add(newBlip);
    }

	/// <summary>
	/// Expects the index that SetEnemy returned; the blip stays drawn, black and without its cone.
	/// </summary>
	public void EnemyKilled(int _index) {
        Blips[_index].cone.gameObject.SetActive(false);
        Blips[_index].image.color = Color.black;
	}

	public void ResetBlip (Blip blip) {
        blip.cone.gameObject.SetActive(true);
        blip.image.color = Color.white;
	}

	void FixedUpdate () {
        if (GameManager.instance == null || !GameManager.instance.GameStarted) {
            return;
        }
        if (!gameObject.activeSelf) {
            return;
        }
        UpdateRadar();
	}

    public void UpdateRadar() {
        if (player == null) {
            player = GameManager.instance.player.transform;
        }

		// rotate
		transform.localEulerAngles = new Vector3(0, 0, player.localEulerAngles.y);

        for(int i = 0; i < Blips.Count; i++) {
            Blip blip = Blips[i];

			// Rotate
			blip.image.transform.localEulerAngles = new Vector3(0, 0, -blip.target.eulerAngles.y);

			// Translate
            Vector2 playerPos = new Vector2(player.position.x, player.position.z);
            Vector2 targetPos = new Vector2(blip.target.position.x, blip.target.position.z);

            Vector3 diff = targetPos - playerPos;
            // The offset in world units is divided by Zoom and capped at Radius / 2: with Zoom 250
            // and Radius 100, a target 5000 units away sits 20 units from the centre, and one
            // 15000 away is capped at 50.
            float mag = diff.magnitude / Zoom;

            diff.Normalize();
            diff *= mag > Radius / 2 ? Radius / 2 : mag;

			blip.image.transform.localPosition = diff;
        }

        if(LevelManager.instance.currentRoom != null && LevelManager.instance.currentRoom.currentVariation != null) {
            var pos = LevelManager.instance.currentRoom.currentVariation.Exit;
            Vector2 playerPos = new Vector2(player.position.x, player.position.z);
            Vector2 exitPos = new Vector2(pos.position.x, pos.position.z);

            Vector3 diff = exitPos - playerPos;
            float mag = diff.magnitude / Zoom;

            diff.Normalize();
            diff *= mag > Radius / 2 ? Radius / 2 : mag;
            Exit.transform.localPosition = diff;
        }
    }
}
