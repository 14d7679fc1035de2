/*
 * Exercises play inside a room: movement and aiming, lock-on, firing and reloading, weapon
 * switching, enemy patrol, detection circles, enemy fire and hit chance, loot, cover, the radars,
 * the P kill key and camera culling. Most tests start the first level, place the player with
 * Play.MoveTo or axis commands relative to the current room, advance frames or seconds, and then
 * read the dump or fields on the player and enemies. Random is seeded with 1 for each new
 * preferences file, so enemy rolls repeat from one run to the next.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RoomTests
{
    [Fact]
    public void MovementAxesWalkAndLookAxesTurnScaledBySensitivity()
    {
        Play.Level("NewGame\t1; AimingSensitivity\t2");
        // With LockOnLayers at 0, lock-on never turns the aim, so only the axes move the player.
        Play.Player.LockOnLayers = 0;
        Play.Run("axis Vertical 1", "seconds 1", "axis Vertical 0", "axis Mouse X 1", "seconds 0.5", "axis Mouse X 0", "axis Horizontal 1", "seconds 1");

        // The pose gives the rates the code uses: one second forward ends at z 2.0, and half a
        // second of Mouse X at sensitivity 2 leaves the player facing 30 degrees.
        Assert.Contains("player: at (3.5, 1.6, 2.0) facing 30 pitch 0", Play.Show());
    }

    [Fact]
    public void TheAimLocksOnToAVisibleEnemyShowsItsHealthBarAndAWallDropsTheLock()
    {
        Play.Level();
        // Six frames of walking forward are enough for lock-on to pick enemy 0.
        Play.Run("axis Vertical 1", "frames 6");
        Enemy enemy = Play.Enemy(0);
        Assert.Same(enemy, Play.Player.targetEnemy);
        // The target is marked by replacing its material, and losing the lock swaps the original
        // material back.
        Assert.Same(enemy.targettedMat, enemy.mySkinnedRender.material);
        Assert.Contains("EnemyHealthBar", Play.Show());

        Play.Run("axis Vertical 0");
        Play.MoveTo(4, 12);
        // At (4, 12), with the rotation reset, lock-on is checked directly and is expected to find
        // nothing, the case the test name calls a wall.
        Play.Player.playerController.AdjustRotation(Quaternion.identity, Vector3.zero);
        Play.Player.CheckLockOn();
        Assert.Null(Play.Player.targetEnemy);
        Assert.Same(enemy.mat, enemy.mySkinnedRender.material);
        // The health bar is hidden one frame after the lock is lost, not at once.
        Play.Run("frames 1");
        Assert.DoesNotContain("EnemyHealthBar", Play.Show());

        Play.MoveTo(0, 0);
        // The lock is taken again, then the game is left and the level started anew, so lock-on
        // must still work after a reload; the health bar is then full at 100 wide.
        Play.Run("axis Vertical 1", "frames 6", "call UIManager.QuitToMenu", "seconds 1.2", "call Menu_MainMenu.ShowLevelSelectionMenu", "call Menu_LevelSelectionMenu.PlayButton");
        Play.MoveTo(0, 10);
        Play.Run("frames 6");
        Assert.Same(Play.Enemy(0), Play.Player.targetEnemy);
        Assert.Equal(100, UIManager.instance.healthBar.sizeDelta.x);
    }

    [Fact]
    public void FiringMissesHitsOrDoublesCountsAmmoDownAndReloadsWhenEmpty()
    {
        Play.Level();
        Play.Run("axis Vertical 1", "frames 5", "axis Vertical 0");
        Enemy enemy = Play.Enemy(0);
        // The huge health keeps the enemy alive for all 350 frames of fire.
        enemy.Health = 100000;
        HashSet<float> damages = new HashSet<float>();
        Play.Run("call UIManager.PressFire");
        for (int frame = 0; frame < 350; frame++)
        {
            float before = enemy.Health;
            Play.Run("frames 1");
            // A frame counts once the clip has left 10 or the health has changed, so a miss is
            // recorded as 0 only after firing starts; the damage set {0, 20, 40} means a miss, a
            // hit or a double hit.
            if (Play.Player.myWeapon.CurrentClip != 10 || before != enemy.Health) damages.Add(before - enemy.Health);
        }
        Play.Run("call UIManager.ReleaseFire");
        Assert.Equal(new HashSet<float> { 0, 20, 40 }, damages);
        // The reloads have taken rounds from the pool of 50, and the HUD reserve shows that pool.
        Assert.True(Play.Player.myAmmo.Amount < 50);
        Assert.Contains("text HUD/MaxAmmo: " + Play.Player.myAmmo.Amount, Play.Show());

        Play.Run("call UIManager.PressFire", "frames 1", "call UIManager.ReleaseFire", "call UIManager.PressReload");
        int clip = Play.Player.myWeapon.CurrentClip;
        // After one more shot and a reload, 1.6 seconds is long enough for the clip to be full
        // again.
        Play.Run("seconds 1.6");
        Assert.Equal(10, Play.Player.myWeapon.CurrentClip);
        Assert.Contains("text HUD/Ammo: 10", Play.Show());
        Assert.True(clip < 10);
    }

    [Fact]
    public void AReloadFromAShortPoolTakesWhatIsLeft()
    {
        Play.Level();
        Play.Player.myWeapon.CurrentClip = 2;
        Play.Player.myAmmo.Amount = 3;
        // Filling the clip from 2 would need 8 rounds, but only 3 remain, so the clip ends at 5
        // and the pool at 0.
        Play.Player.ReloadComplete();
        Assert.Equal(5, Play.Player.myWeapon.CurrentClip);
        Assert.Equal(0, Play.Player.myAmmo.Amount);
    }

    [Fact]
    public void WeaponsSwitchAndWrapAroundAndUnlimitedAmmoShows999()
    {
        Play.Level("NewGame\t1; Weapons1Unlocked\t1; UnlimitedAmmo\t1");
        Play.Run("call UIManager.PressNextWeapon");
        Assert.Contains("text HUD/WeaponName: Machinegun", Play.Show());
        Assert.True(UIManager.instance.MachinegunIcon.activeSelf && !UIManager.instance.PistolIcon.activeSelf);
        // Next from the machinegun wraps back to the pistol, and Previous goes back again.
        Play.Run("call UIManager.PressNextWeapon");
        Assert.Contains("text HUD/WeaponName: Pistol", Play.Show());
        Play.Run("call UIManager.PressPreviousWeapon");
        Assert.Contains("text HUD/WeaponName: Machinegun", Play.Show());

        Play.Run("call UIManager.PressFire", "seconds 1", "call UIManager.ReleaseFire");
        // With unlimited ammo the HUD shows 999, while the real mm5_56 pool reads 0.
        Assert.Contains("text HUD/MaxAmmo: 999", Play.Show());
        Assert.Equal(0, Database.instance.GetAmmo(Database.AmmoType.mm5_56).Amount);
    }

    [Fact]
    public void EnemiesPatrolTheirChainAndTurnBackAtItsEnd()
    {
        Play.Level();
        Enemy enemy = Play.Enemy(0);
        List<string> route = new List<string>();
        for (int frame = 0; frame < 900; frame++)
        {
            Play.Run("frames 1");
            string to = enemy.toPoint.gameObject.name;
            // Only changes of target are recorded, so the route lists each waypoint once per leg;
            // P3 and P1 are the chain's ends, where the enemy turns back.
            if (route.Count == 0 || route[route.Count - 1] != to) route.Add(to);
        }
        Assert.Equal(new[] { "P2", "P3", "P2", "P1", "P2" }, route);
        Assert.False(enemy.Alerted);

        // The wait time of enemy 0's spawn waypoint is shortened to 0.5 seconds; after the retry,
        // enemy 0 is heading for P2 again within a second.
        LevelManager.instance.currentRoom.currentVariation.EnemySpawns[0].Waypoint.WaitTime = 0.5f;
        Play.Run("call LevelManager.RetryRoom", "seconds 1");
        Assert.Equal("P2", Play.Enemy(0).toPoint.gameObject.name);
    }

    [Fact]
    public void TheOuterCircleRaisesTheDangerPulseAndTheInnerCircleInFrontAlertsAll()
    {
        Play.Level();
        // (-12, 24) lies in the outer circle and raises the danger pulse; (-30, 24) lies outside
        // it and clears the pulse.
        Play.MoveTo(-12, 24);
        Assert.Contains("image HUD/AlertDanger", Play.Show());
        Play.MoveTo(-30, 24);
        Assert.DoesNotContain("AlertDanger", Play.Show());

        // Set directly to 4.7 high, 3.1 above MoveTo's 1.6, over the enemy's spot; two frames
        // there neither raise the pulse nor alert enemy 1.
        Play.Player.transform.position = new Vector3(-6, 4.7f, 27);
        Play.Run("frames 2");
        Assert.DoesNotContain("AlertDanger", Play.Show());
        Assert.False(Play.Enemy(1).Alerted);

        // Three units on one side of enemy 1, at (-6, 24), leave it calm; three units on the other
        // side alert every enemy and switch to the action music.
        Play.MoveTo(-6, 21);
        Assert.False(Play.Enemy(1).Alerted);
        Play.MoveTo(-6, 27);
        Assert.True(Play.Enemy(0).Alerted && Play.Enemy(1).Alerted);
        Assert.Contains("EnemiesAlerted", Play.Show());
        Assert.Contains("music: ActionMusic", Play.Show());
    }

    [Fact]
    public void AlertedEnemiesFaceAndHitThePlayerWhoSeesWhereFromAndNeverInCover()
    {
        Play.Level();
        Play.MoveTo(0, 4.5f);
        LevelManager.instance.currentRoom.AlertEnemies();
        Play.Run("seconds 3");
        // In cover at (0, 4.5), three seconds of alerted enemies do no damage.
        Assert.Equal(Player.PlayerState.InCover, Play.Player.playerState);
        Assert.Equal(200, Play.Player.myCharacter.Health);

        Play.MoveTo(-6, 14);
        Play.Run("seconds 3");
        Assert.True(Play.Player.myCharacter.Health < 200);
        // With the player at smaller z, enemy 2 turns to face 180 and its fire lands, showing the
        // health fill and the damage indicator.
        Assert.Contains("enemy 2: at (-6.0, 0.0, 24.0) facing 180", Play.Show());
        Assert.Contains("image HUD/PlayerHealth: fill", Play.Show());
        Assert.Contains("DamageIndicator", Play.Show());
    }

    [Fact]
    public void HitChanceFallsWithDistanceAndAZeroChanceNeverHits()
    {
        Play.Level();
        Enemy enemy = Play.Enemy(0);
        // hitChance is private and is called through reflection with the distance as its only
        // argument.
        MethodInfo hitChance = typeof(Enemy).GetMethod("hitChance", BindingFlags.NonPublic | BindingFlags.Instance);
        int[] hits = new int[4];
        float[] distances = { 5, 20, 35, 50 };
        enemy.myWeapon.hitChance = 100;
        for (int roll = 0; roll < 1000; roll++)
            for (int i = 0; i < distances.Length; i++)
                if ((bool)hitChance.Invoke(enemy, new object[] { distances[i] })) hits[i]++;

        // At a weapon hit chance of 100: every roll hits at 5 units, about half hit at 20 (the
        // band 420 to 580 around 500), and none hit at 35 or 50.
        Assert.Equal(1000, hits[0]);
        Assert.InRange(hits[1], 420, 580);
        Assert.Equal(0, hits[2]);
        Assert.Equal(0, hits[3]);
    }

    [Fact]
    public void KillingAnEnemyBlackensItsBlipCountsItAndDropsLootThatThePlayerTakes()
    {
        Play.Level();
        Enemy enemy = Play.Enemy(0);
        // Giving the enemy the machinegun with a drop chance of 100 makes the death always leave
        // loot.
        enemy.GiveWeapon(1);
        enemy.myWeapon.DropChance = 100;
        enemy.GetDamage(1000);

        Assert.True(enemy.Dead);
        Assert.Contains(Animator.StringToHash("Death"), enemy.animationCharacter.animator.Triggers);
        string show = Play.Show();
        // The dead enemy's blip turns black, and the count drops to 1 of 2.
        Assert.Contains("image HUD/Radar1/Blip0: black", show);
        Assert.Contains("text HUD/EnemiesLeft: 1/2", show);
        Loot loot = Play.Find<Loot>();
        Assert.NotNull(loot);

        // The loot's position is made relative to the room, because MoveTo adds the room's
        // position back.
        Vector3 at = loot.transform.position - LevelManager.instance.currentRoom.transform.position;
        Play.MoveTo(at.x, at.z);
        Assert.Null(Play.Find<Loot>());
        // Taking the loot adds 30 mm5_56 rounds and the machinegun, destroys the loot and plays
        // the pickup sound.
        Assert.Equal(30, Database.instance.GetAmmo(Database.AmmoType.mm5_56).Amount);
        Assert.Contains(Play.Player.weaponInventory, w => w.Name == "Machinegun");
        Assert.True(SoundManager.instance.lootPickup.isPlaying);
    }

    [Fact]
    public void CoverCrouchesFiringStandsUpLeavingEndsItAndSpaceJumpsAlongThePath()
    {
        Play.Level();
        Transform cam = Play.Player.mainCam.transform;
        Play.MoveTo(0, 4.5f);
        Assert.Equal(Player.PlayerState.InCover, Play.Player.playerState);
        // Entering cover at (0, 4.5) crouches the camera to -0.7; firing raises it to 0, and
        // releasing fire returns to InCover.
        Assert.Equal(-0.7f, cam.localPosition.y);

        Play.Run("call UIManager.PressFire", "frames 1");
        Assert.Equal(Player.PlayerState.FiringInCover, Play.Player.playerState);
        Assert.Equal(0f, cam.localPosition.y);
        Play.Run("call UIManager.ReleaseFire", "frames 1");
        Assert.Equal(Player.PlayerState.InCover, Play.Player.playerState);

        Play.Player.playerController.AdjustRotation(Quaternion.identity, Vector3.zero);
        // With the rotation reset, Space jumps along the cover path, and after three seconds the
        // player ends at (2.0, 1.6, 4.5), out of transition and back in Normal.
        Play.Run("key Space", "seconds 3");
        Assert.Contains("player: at (2.0, 1.6, 4.5)", Play.Show());
        Assert.False(CoverManager.instance.InTransition);
        Assert.Equal(Player.PlayerState.Normal, Play.Player.playerState);
    }

    [Fact]
    public void RadarBlipsAndExitMoveWithThePlayerAndAHeightTransitionSwapsRadars()
    {
        Play.Level();
        Play.Enemy(0).transform.position = new Vector3(10, 0, 10);
        Play.MoveTo(0, 5);
        // Enemy 0 at (10, 10) with the player at (0, 5) gives the blip (10, 5); the exit at (0,
        // 40) gives (0, 35). This assumes the first room sits at the origin, as the spawn at (0,
        // 1.6, 0) suggests.
        Assert.Contains("radar Radar1 turned 0: exit at (0.00, 35.00), blips (10.00, 5.00)", Play.Show());

        // Standing at (4, 0) counts as a height transition, and the HUD switches to the second
        // radar.
        Play.MoveTo(4, 0);
        Assert.Same(UIManager.instance.secondRadar, UIManager.instance.currentRadar);
        Assert.Contains("screens: HUD, Radar2\n", Play.Show());
    }

    [Fact]
    public void HoldingPKillsThePlayer()
    {
        Play.Level();
        // A single frame with P held is enough to bring health to 0 or below.
        Play.Run("hold P", "frames 1");
        Assert.Contains("DeathScreen", Play.Show());
        Assert.True(Play.Player.myCharacter.Health <= 0);
    }

    [Fact]
    public void TheCameraCullsCoverBoxesBeyondThirtyUnits()
    {
        Play.Menu();
        Play.Run("frames 1");
        // One frame after the menu starts, the camera's cull distance for the CoverBoxes layer is
        // set to 30.
        Assert.Equal(30f, GameManager.instance.mainCam.layerCullDistances[LayerMask.NameToLayer("CoverBoxes")]);
    }
}
