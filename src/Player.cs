using UnityEngine;
using System;
using System.Collections.Generic;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// Holds the equipped weapon, ammo pool, health and lock-on target, and drives firing, reloading
/// and cover states each frame.
/// </summary>
public class Player : MonoBehaviour {
    public FirstPersonController playerController;
    public Camera mainCam;
    public PlayerState playerState;

    public int weaponID;
    public Database.Weapon myWeapon;
    public Database.AmmoPool myAmmo;
    public Database.CharacterStats myCharacter;
    public Character animationCharacter;
    public PlayerCustomization myCustomization;
    public List<Database.Weapon> weaponInventory = new List<Database.Weapon>();

    public enum PlayerState {
        Normal, InCover, FiringInCover
    }
    
    void Start(){
        // If playerController is broken, get them back
        if (playerController == null) {
            playerController = GetComponent<FirstPersonController>();
        }
    }

    /// <summary>
    /// Called from the CampaignManager when a new game is started
    /// </summary>
    public void SetData() {
        myWeapon = null;
        weaponInventory.Clear();
        weaponID = 0;

        // Each inventory entry is a fresh copy of the master weapon, so clip changes here never
        // reach Database.Weapons.
        for (int i = 0; i < Account.instance.WeaponInventory.Count; i++) {
            weaponInventory.Add(new Database.Weapon(Database.instance.Weapons[Account.instance.WeaponInventory[i]]));
        }

        SetWeapon();  // Get first weapon equipped

        // PlayerStats is returned as the shared object, so health changes made here are seen by
        // every holder of it.
        myCharacter = Database.instance.GetPlayerStats();
        myCharacter.Health = myCharacter.MaxHealth;  // Something strange happened with value referencing so this is necessary
        UIManager.instance.PlayerHealthBar(myCharacter);
        animationCharacter.GameReset();

        // NameToLayer returns a layer index, not a mask bit, so CheckLockOn compares it to
        // gameObject.layer directly.
        LayerGround = LayerMask.NameToLayer("Default");  // Defined here because it needs to be earlier than Start()
    }

    public void SetHealth(Database.Weapon largestWeapon, int enemyCount) {
        // Health scales with the strongest weapon and enemy count, e.g. DPS 12 and 5 enemies gives
        // 60.
        myCharacter.MaxHealth = largestWeapon.DPS * enemyCount;
        myCharacter.Health = myCharacter.MaxHealth;
		UIManager.instance.PlayerHealthBar (myCharacter);
    }

    /// <summary>
    /// Called from the CampaignManager when player dies to reset things that have changed
    /// </summary>
    public void ResetData() {
        myWeapon = null;
        weaponInventory.Clear();
        weaponID = 0;

        for (int i = 0; i < Account.instance.WeaponInventory.Count; i++) {
            weaponInventory.Add(new Database.Weapon(Database.instance.Weapons[Account.instance.WeaponInventory[i]]));
            weaponInventory[i].CurrentClip = weaponInventory[i].ClipSize;
            // Each inventory weapon's pool goes back to its amount when that weapon was last
            // equipped.
            Database.AmmoPool pool = Database.instance.GetAmmo(weaponInventory[i].ammoType);
            pool.Amount = pool.StartAmount;
        }

        weaponID = 0;  // We want first weapon equipped
        myCharacter.Health = myCharacter.MaxHealth;
		UIManager.instance.PlayerHealthBar(myCharacter);
        SetWeapon();
        animationCharacter.GameReset();
    }

    /// <summary>
    /// Set myWeapon using the weaponID. This also sets the model
    /// </summary>
    public void SetWeapon() {
        // weaponID must already be inside 0..Count-1; an empty inventory throws here.
        myWeapon = weaponInventory[weaponID];
        // Setting fireStart to -1 lets the new weapon fire on the first frame instead of waiting
        // out the old weapon's delay.
        fireStart = -1;
        myAmmo = Database.instance.GetAmmo(myWeapon.ammoType);
        // Snapshotting the pool when switching gives the death reset a value to go back to for
        // this pool.
        myAmmo.StartAmount = myAmmo.Amount;  // Needed to not get the different weapons messing with each others data

        UIManager.instance.SetAmmo(myWeapon.CurrentClip, myAmmo.Amount);
        UIManager.instance.SetWeaponLabel(myWeapon);

        myCustomization.SetWeapon(myWeapon.myIndex);
    }

    public void NextWeapon() {
        weaponID++;

        // Wraps from the last weapon back to the first.
        if (weaponID == weaponInventory.Count) {
            weaponID = 0;
        }

        SetWeapon();
    }

    public void PreviousWeapon() {
        weaponID--;

        // Wraps from the first weapon to the last.
        if (weaponID < 0) {
            weaponID = weaponInventory.Count - 1;
        }

        SetWeapon();
    }

    /// <summary>
    /// pickedUp is true only when a pool for the weapon's ammo type exists; the clip size is added
    /// as ammo even if the weapon is already held.
    /// </summary>
    public void PickupWeapon(Database.Weapon weapon, out bool pickedUp) {
        // If the same weapon exists in the inventory, add the ammo
        for (int i = 0; i < Database.instance.ammoPool.Count; i++) {
            if (weapon.ammoType == Database.instance.ammoPool[i].ammoType) {
                Database.instance.ammoPool[i].Amount += weapon.ClipSize;

                // Shows myAmmo, which is the equipped pool, so the total shown changes only when
                // the picked-up ammo matches it.
                UIManager.instance.SetAmmo(myWeapon.CurrentClip, myAmmo.Amount);
                pickedUp = true;
                SoundManager.instance.PlayLootpickup();

                // If the found weapon is not in inventory, add it
                for (int e = 0; e < weaponInventory.Count; e++) {
                    // Weapons are matched by Name, so two entries with the same name count as one.
                    if (weaponInventory[e].Name == weapon.Name) {
                        return;
                    }
                }

                weaponInventory.Add(new Database.Weapon(weapon));
                return; 
            }
        }

        pickedUp = false;  
    }

    /// <summary>
    /// Called every frame. In cover calls FireInCover and StopFireInCover
    /// </summary>
    void Update() {
        FireLogic();

        // Space - Jump out of cover
        if (Input.GetKeyDown(KeyCode.Space) && this.playerState != PlayerState.Normal) {
            CoverManager.instance.JumpCover();
        }
    }

    void FireLogic() {
        if (firing) {
            // The check is >= AmmoPerShot rather than > 0, so a multi-round weapon never fires
            // with a partial clip.
            if (Account.instance.UnlimitedAmmo || myWeapon.CurrentClip >= myWeapon.AmmoPerShot)  // < needed for shotgun
            {
                // If it is time to fire
                if (Time.time > fireStart + myWeapon.Speed) {
                    int shownAmmo = Account.instance.UnlimitedAmmo ? 999 : myAmmo.Amount;   // Fake infinite ammo by just not removing it and then displaying with 999
                    myWeapon.CurrentClip -= myWeapon.AmmoPerShot;

                    // Call reload
                    UIManager.instance.SetAmmo(myWeapon.CurrentClip, shownAmmo);
                    // The reload request goes out right after the last usable shot, while the shot
                    // itself still plays.
                    if (myWeapon.CurrentClip < (myWeapon.AmmoPerShot) && shownAmmo > 0) {
                        Reload();
                    }

                    myWeapon.audio.Play();
                    myCustomization.curWeapon.FireWeapon();

                    // Hit or miss 
                    if (targetEnemy != null) {
                        // With hitChance 60, a roll from 0 to 99 misses on 0-20 (missChance 20),
                        // crits for double on 21-50 (hitChance 30) and does normal damage on
                        // 51-99.
                        int missChance = (100 - myWeapon.hitChance) / 2;
                        int hitChance = (myWeapon.hitChance) / 2;
                        int chance = UnityEngine.Random.Range(0, 100);

                        float damage = myWeapon.Damage;
                        if (chance <= missChance) {
                            damage = 0;
                        } else if (chance > missChance && chance <= missChance + hitChance) {
                            damage *= 2;
                        }

                        targetEnemy.GetDamage(damage);
                    }

                    fireStart = Time.time;
                    LevelManager.instance.currentRoom.AlertEnemies();

                    // Animate shooting
                    animationCharacter.ShootPistol(myWeapon.Speed, myWeapon.animation.length);
                }
            }
        }

        // Only fire in cover if the player is in cover
        if (firing && playerState == PlayerState.InCover)
        {
            FireInCover();
        } else if (!firing && playerState == PlayerState.FiringInCover) {
            StopFireInCover();
        }
    }

    void FixedUpdate() {
        if (targetEnemy != null) {  // Follow if we are locked on
            AdjustRotation();
        }

        // Check what we are looking at. Because enemies can now end up behind obstacles, doing this every frame is no longer needed
        // However this should still be done from time to time
        if ((playerController.isMoving || isRotating) && (targetEnemy == null) || (targetEnemy != null && (playerController.isMoving || isRotating || !targetEnemy.Alerted))) {
            if (lockOnCounter > 2) {
                lockOnCounter = 0;
                CheckLockOn();
            } else {
                lockOnCounter++;
            }
        }
    }

    /// <summary>
    /// Called from CoverManager
    /// </summary>
    public void ForceQuitMovement() {
        playerController.ForceQuitMovement();
    }

    public void GetDamage(float amount, Transform source) {
        myCharacter.Health -= amount;
        // At zero or less health only PlayerKilled runs, and the damage indicator and health bar
        // are not updated.
        if (myCharacter.Health <= 0) {
            GameManager.instance.PlayerKilled();
        } else {
            UIManager.instance.GetDamage(this.transform, source);
			UIManager.instance.PlayerHealthBar (myCharacter);
        }
    }

    #region Camera/Movement
    // Camera stuff. Doesn't randomly belong, it needs stuff from the player to work

    /// <summary>
    /// Enter cover state.
    /// </summary>
    public void EnterCover() {
        playerState = PlayerState.InCover;
        playerController.CoverLogic(playerState);
        animationCharacter.SetPlayerState((int)playerState);
        // Stamps the time cover was entered for the controller's jump timing.
        playerController.jumpTimer = Time.time;
    }

    /// <summary>
    /// Enter Firing state.
    /// </summary>
    public void FireInCover() {
        playerState = PlayerState.FiringInCover;
        playerController.CoverLogic(playerState);
        animationCharacter.SetPlayerState((int)playerState);
    }

    /// <summary>
    /// Stop firing, but remain in cover.
    /// </summary>
    public void StopFireInCover() {
        playerState = PlayerState.InCover;
        playerController.CoverLogic(playerState);
        animationCharacter.SetPlayerState((int)playerState);
    }

    /// <summary>
    /// Exit cover state.
    /// </summary>
    public void ExitCover() {
        playerState = PlayerState.Normal;
        playerController.CoverLogic(playerState);
        animationCharacter.SetPlayerState((int)playerState);
    }
    #endregion

    #region Reload
    /// <summary>
    /// First stage of reloading. Called from update
    /// </summary>
    public void Reload() {
        // A full clip skips the reload, so no animation or UI timer starts.
        if (myWeapon.CurrentClip == myWeapon.ClipSize) {
            return;
        }

        UIManager.instance.Reload(myWeapon.ReloadSpeed);
        animationCharacter.SetReload(myWeapon.ReloadSpeed);
    }

    /// <summary>
    /// Called once reload time is over
    /// </summary>
    public void ReloadComplete() {
        // Missing 5 bullets gives diff 5.
        int diff = myWeapon.ClipSize - myWeapon.CurrentClip;  // If the player is missing 5 bullets in its clip, diff would become 5
        // If the pool holds less than the missing count, the whole pool goes in: 6 left and 7
        // missing gives 6.
        diff = myAmmo.Amount - diff >= 0 ? diff : myAmmo.Amount;  // There are 6 bullets left and the player is missing 7, this line would make diff become 6
        myAmmo.Amount -= diff;  // Use the diff to remove from backup ammo
        myWeapon.CurrentClip += diff;  // Add to the clip

        UIManager.instance.SetAmmo(myWeapon.CurrentClip, myAmmo.Amount);

        CheckLockOn();  // This was moved into here because we no longer do things every frame. The sight does lock back on after reload is complete
    }
    #endregion

    #region Fire
    private bool firing;
    private float fireStart;

    public void StartFiring() {
        firing = true;
    }

    public void StopFiring() {
        firing = false;
    }

    #endregion

    #region CameraLockOn

    public LayerMask LockOnLayers;
    public LayerMask IgnoreLayers;
    LayerMask LayerGround;

    public Enemy targetEnemy;
    public bool isRotating;
    int lockOnCounter;  // Legacy: Lock on updates used to be called in update, now we only do it from time to time

    public void CheckLockOn() {
        RaycastHit hit;
        int x = Screen.width / 2;
        int y = Screen.height / 2;
        Ray ray = mainCam.ScreenPointToRay(new Vector3(x, y));
        // Ignore layers are part of the raycast so the objects on them block the ray to enemies
        // behind.
        LayerMask combine = (LockOnLayers | IgnoreLayers);

		// Make sure nothing can be locked on during the starting part of the tutorial
        if(GameManager.instance.GameIsTutorial && Tutorial.instance.cantLockon)
            return;

        if (Physics.Raycast(ray.origin, ray.direction, out hit, 50f, combine.value)) {
            // A hit on the Default layer counts as an obstacle and drops the target; any other hit
            // is read as an enemy.
            bool IsNotDefaultLayer = hit.transform.gameObject.layer != LayerGround;

            if (IsNotDefaultLayer) {
                // Any non-Default layer in the mask must carry an Enemy component, or the next
                // line throws.
                Enemy en = hit.collider.gameObject.GetComponent<Enemy>();
                if (en.visible && !en.Dead) {
                    SetTarget(hit.collider.gameObject);
                }
            } else {
                ResetTarget();
            }
        } else {
            ResetTarget();
        }
    }

    public void ResetTarget() {
        if (targetEnemy == null) {
            return;
        }

        targetEnemy.mySkinnedRender.material = targetEnemy.mat;
        animationCharacter.Lockon(false);
        targetEnemy = null;
    }

    public void SetTarget(GameObject target) {
        // If we lock on to a guy behind the current lock on
        if (targetEnemy != null && targetEnemy.gameObject.GetInstanceID() != target.GetInstanceID()) {
            ResetTarget();
        }

        targetEnemy = target.GetComponent<Enemy>();
        targetEnemy.mySkinnedRender.material = targetEnemy.targettedMat;
        animationCharacter.Lockon(true);

        AdjustRotation();  // We locked onto a new target so snap to it instantly
    }

    public void AdjustSpawnRotation(Transform spawn) {
        // Aims one unit ahead of the spawn point along its forward axis, so the view faces the
        // spawn's direction.
        Vector3 relativePos = spawn.position + spawn.transform.forward - mainCam.transform.position;
        Quaternion rotation = Quaternion.LookRotation(relativePos);

        Vector3 targetAngles = new Vector3(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z);
        playerController.AdjustRotation(rotation, targetAngles);
    }

    void AdjustRotation() {
        // Aims at lockOnPoint instead of the enemy root, so the camera points at the intended spot
        // on the model.
        Vector3 relativePos = targetEnemy.lockOnPoint.position - mainCam.transform.position;
        Quaternion rotation = Quaternion.LookRotation(relativePos);
        Debug.DrawRay(this.mainCam.transform.position, relativePos);

        Vector3 targetAngles = new Vector3(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z);
        playerController.AdjustRotation(rotation, targetAngles);
    }

    #endregion
}
