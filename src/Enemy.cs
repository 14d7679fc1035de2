/*
 * Runs one enemy: until alerted it walks between waypoints, pausing at each for its wait time and
 * then picking a random onward connection; once alerted it stands, faces the player while within
 * range and fires on a timer while on screen. SetData has to run first, since it loads weapon and
 * stats, fills the clip, sets health and caches the player, and GiveWeapon picks the mesh and
 * sound that firing and death use. Hits rolled by hitChance damage the player, and the current
 * room is told when health reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy : MonoBehaviour
{
    public Database.Weapon myWeapon;
    public Database.CharacterStats myCharacter;
    public Character animationCharacter;
    public List<GameObject> WeaponMeshes = new List<GameObject>();
    public List<AudioSource> WeaponSounds = new List<AudioSource>();

    public float Health;
    public float maxHealth;
    /// <summary>
    /// Set only by GiveWeapon; FireLogic and GetDamage both use it, so a weapon has to be given
    /// before the enemy fires or dies.
    /// </summary>
    private WeaponModel curWeapon;
    private AudioSource curSound;
    public Transform healthBarPoint;
    public Transform lockOnPoint;
    public Transform lootPoint;
    private int updateCounter;

    public SkinnedMeshRenderer mySkinnedRender;
    public Material mat;
    public Material targettedMat;

    private Player player;
    public bool Alerted = false;

    private bool firing = false;
    private int currentClip = 0;
    private float fireStart = 0;

    public GameObject AlertCircle;

    public LayerMask LockOnLayers;
    public LayerMask IgnoreLayers;
    private LayerMask LayerGround;

    public Waypoint fromPoint;
    public Waypoint toPoint;
    private float startTime;
    private float journeyLength;

    private Quaternion targetRotation;
    public bool visible = true;
    private bool inWaitTime = false;
    private float waitStart = 0;
    private bool reverse;

    /// <summary>
    /// Range band for hitChance: 5 units or closer counts in full and 35 or farther counts nothing;
    /// 35 is also the distance inside which the enemy fires.
    /// </summary>
    private float maxHitDistance = 35f;
    private float minHitDistance = 5f;


    /// <summary>
    /// Ends of the current patrol leg; while they are equal Update treats the enemy as between legs
    /// and keeps polling UpdatePoint.
    /// </summary>
    private Vector3 startPos = Vector3.zero;
    private Vector3 endPos = Vector3.zero;

    private float smooth = 5.0f;
    private float rotateSpeed = 3;

    public bool Dead = false;

    public int radarIndex;

    public BoxCollider myBox;


    public void SetData(Waypoint waypoint)
    {
        myWeapon = Database.instance.GetWeapon(0);
        myCharacter = Database.instance.GetEnemy(0);
        currentClip = myWeapon.ClipSize;
        animationCharacter.SetCrouch(false);
        // Health is half of one full clip's damage, e.g. a clip of 12 at 10 damage gives 60.
        Health = (myWeapon.ClipSize * myWeapon.Damage) * 0.5f;
        maxHealth = Health;
        player = GameManager.instance.player;
        if (waypoint != null)
        {
            toPoint = waypoint;
            // Starts a wait at the given waypoint; the first leg is chosen once its wait time has
            // passed.
            UpdatePoint(waypoint);
        }
        LayerGround = LayerMask.NameToLayer("Default");

    }


    public void GiveWeapon(int index)
    {
        myWeapon = Database.instance.GetWeapon(index);

        // Meshes and sounds are indexed by weapon index divided by two, so indices 0 and 1 share
        // slot 0, and 2 and 3 share slot 1.
        WeaponMeshes[(index/2)].SetActive(true);
        curWeapon = WeaponMeshes[(index/2)].GetComponent<WeaponModel>();
        animationCharacter.SetWeapon((int)myWeapon.WeaponType);

        curSound = WeaponSounds[(index/2)];
    }

    void Update()
    {
        if (Dead || !GameManager.instance.GameStarted)
        {return;}

        // Walking happens only while not alerted, with a leg set and no wait running; when there
        // is no leg yet or a wait is running, UpdatePoint is polled each frame until the wait
        // expires and a leg is chosen.
        if (!Alerted && toPoint != null && endPos != startPos && !inWaitTime)
        {
            MoveNPC();
        }
        else if(toPoint != null)
        {
            if (endPos == startPos || inWaitTime)
            {
                UpdatePoint();
            }
        }
    }

    void FixedUpdate()
    {
        if (Dead || !GameManager.instance.GameStarted)
        { return; }

        if (Alerted)
        {
            // This is the distance, and it is what FireLogic and hitChance receive.
            float dist = (transform.position - player.transform.position).magnitude;
            // Firing is decided by distance alone; line of sight is checked later by the raycast
            // in FireLogic.
            if (dist < maxHitDistance)
                firing = true;
            else
                firing = false;

            // Shots are only attempted while the renderer is seen by any camera, as tracked by
            // OnBecameVisible and OnBecameInvisible.
            if (visible)
            {
                FireLogic(dist);
            }
            if (firing)
            {
                transform.LookAt(player.transform.position);
                animationCharacter.Lockon(true);
            }
            else 
            {
                animationCharacter.Lockon(false);
            }

        }

        if (Alerted || inWaitTime)
        {
            // Zero input is sent only while Forward is still above 0.01, so the damped value
            // settles and is then left alone.
            if (animationCharacter.animator.GetFloat("Forward") > 0.01f)
            {
                Vector3 move = new Vector3(0, 0, 0);
                animationCharacter.SetWalking(move);
            }
        }
    }

    void SetWeapon()
    {
        myWeapon.thisWeaponObject = Instantiate(myWeapon.WeaponObject, animationCharacter.WeaponSocket.position, animationCharacter.WeaponSocket.rotation) as GameObject;
        myWeapon.thisWeaponObject.transform.parent = animationCharacter.WeaponSocket;
        myWeapon.thisWeaponObject.SetActive(true);
        animationCharacter.SetWeapon((int)myWeapon.WeaponType);
    }

    void MoveNPC()
    {
        // Position is a lerp by elapsed time times speed over leg length: at speed 2 on a 10-unit
        // leg the enemy is halfway after 2.5 seconds, and Vector3.Lerp clamps past 1 so it stops
        // at endPos.
        float distCovered = (Time.time - startTime) * myCharacter.MoveSpeed;
        float fracJourney = distCovered / journeyLength;
        transform.position = Vector3.Lerp(startPos, endPos, fracJourney);
        Vector3 move = new Vector3(0, 0, 1);
        animationCharacter.SetWalking(move);

        // Within 0.1 units of the end the leg is over, and UpdatePoint opens the wait at toPoint,
        // which halts MoveNPC.
        if ((transform.position-endPos).sqrMagnitude < 0.1f * 0.1f)
        {
            UpdatePoint();
        }

        if (transform.position != endPos)
        {
            targetRotation = Quaternion.LookRotation(endPos - transform.position);
            // The per-frame turn fraction is rotateSpeed times deltaTime, capped at 1, so the
            // enemy eases round toward the leg direction.
            float str = Mathf.Min(rotateSpeed * Time.deltaTime, 1);
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, str);
        }
    }

    void UpdatePoint(Waypoint _startPoint = null)
    {
        if (_startPoint == null && toPoint == null)
        { return; }
        Waypoint startPoint = _startPoint == null ? toPoint : _startPoint;
        // The first call opens the wait; later calls pass only once WaitTime seconds have elapsed
        // since then.
        if (!inWaitTime)
        {
            waitStart = Time.time;
            inWaitTime = true;
        }
        if (inWaitTime && Time.time >= waitStart + startPoint.WaitTime)
        {
            // A waypoint with no connections either way ends the patrol: the wait stays open and
            // every later call returns here.
            if (startPoint.WaypointConnections.Count == 0 && startPoint.ReverseWaypointConnections.Count == 0)
            {
                return;
            }

            List<Waypoint> Connections;
            if (reverse)
            {
                Connections = new List<Waypoint>(startPoint.ReverseWaypointConnections);
            }
            else
            {
                Connections = new List<Waypoint>(startPoint.WaypointConnections);
            }

            // When the current direction has no connections the direction flips, so a forward dead
            // end sends the enemy back along the reverse connections and vice versa.
            if (startPoint.WaypointConnections.Count == 0 && !reverse)
            {
                reverse = true;
                Connections = new List<Waypoint>(startPoint.ReverseWaypointConnections);
            }
            else if (startPoint.ReverseWaypointConnections.Count == 0 && reverse)
            {
                reverse = false;
                Connections = new List<Waypoint>(startPoint.WaypointConnections);
            }

            fromPoint = startPoint;
            // Random.Range with integer arguments excludes the maximum, so any index from 0 to
            // Count-1 can be picked.
            toPoint = Connections[Random.Range(0, Connections.Count)];

            if (toPoint == null)
            { return; }

            startPos = fromPoint.transform.position;
            endPos = toPoint.transform.position;
            startTime = Time.time;

            journeyLength = Vector3.Distance(startPos, endPos);

            inWaitTime = false;

        }
    }

    void FireLogic(float dist)
    {
        // After a reload is scheduled the clip stays short of one shot until Reload runs, so no
        // shots go out in between.
        if (firing && currentClip >= myWeapon.AmmoPerShot)
        {
            RaycastHit hit;

            LayerMask lay = LockOnLayers | IgnoreLayers;
            Vector3 dir = player.transform.position - transform.position;
            // The ray stops at the nearest collider on the lock-on or ignore layers; if that
            // collider is on the Default layer the shot is skipped.
            if (Physics.Raycast(transform.position, dir, out hit,Mathf.Infinity, lay.value))
            {
                if (hit.transform.gameObject.layer == LayerGround)
                {
                    return;
                }
                if (Time.time > fireStart + myWeapon.Speed)
                {
                    curWeapon.FireWeapon();
                    if (SoundManager.instance.SoundMuted==false)
                    {
                        curSound.Play();
                    }

                    if (hitChance(dist))
                    {
                        GameManager.instance.player.GetDamage(myWeapon.Damage, transform);
                    }

                    currentClip -= myWeapon.AmmoPerShot;
                    // Once the remaining clip can't cover another shot, the reload animation plays
                    // and Reload refills the clip ReloadSpeed seconds later.
                    if (currentClip < myWeapon.AmmoPerShot)
                    {
                        animationCharacter.SetReload(myWeapon.ReloadSpeed);
                        Invoke("Reload", myWeapon.ReloadSpeed);
                    }
                    animationCharacter.ShootPistol(myWeapon.Speed, 1);
                    fireStart = Time.time;
                }
            }
        }
    }

    bool hitChance(float dist)
    {
        if (GameManager.instance.player.playerState == Player.PlayerState.InCover)
        { return false; }

        // Viability falls linearly from 100 at 5 units to 0 at 35: at 20 units it is 100 −
        // (100/30)×15 = 50, so a weapon hitChance of 80 becomes 40, and 20 if the player fires
        // from cover.
        float distViable = Mathf.Clamp(100 - (100f / (maxHitDistance - minHitDistance)) * (dist - minHitDistance), 0, 100);

        float chance = myWeapon.hitChance * (distViable / 100f);

        chance *= GameManager.instance.player.playerState == Player.PlayerState.FiringInCover ? 0.5f : 1.0f;

        // The roll is 0–99 and the test uses <, so a chance of 0 never hits.
        return Random.Range(0, 100) < chance;
    }

    public void Reload()
    {
        currentClip = myWeapon.ClipSize;
    }

    public void SetAlerted()
    {
        Alerted = true;
        // While alerted, Update no longer calls MoveNPC, so zeroing the walk input here leaves the
        // enemy standing.
        AlertCircle.SetActive(false);
        Vector3 move = new Vector3(0, 0, 0);
        animationCharacter.SetWalking(move);
    }

    public void GetDamage(float damage)
    {
        Health -= damage;

        // Reports the kill to the current room and hides the weapon mesh.
        if (Health <= 0)
        {
            LevelManager.instance.currentRoom.EnemyKilled(this);
            curWeapon.gameObject.SetActive(false);
        }
    }


    void OnBecameVisible()
    {
        visible = true;
    }

    void OnBecameInvisible()
    {
        visible = false;
    }

}
