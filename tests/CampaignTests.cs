/*
 * Drives the campaign flow end to end through Play: each test writes a preferences file of key,
 * tab and value lines, runs command strings that call menu and manager methods or advance time,
 * then checks the text dump from Play.Show or fields on the singletons. Level selection, room
 * start, exits with the end and continue screens, death and retry, pause and quit, and the
 * first-start tutorial are covered. Every test opens with Play.Menu or Play.Level, because the
 * singletons and the preferences path are static and shared; Play.Restart later reloads that same
 * file to check what was saved.
 */
using UnityEngine;
using Xunit;

public class CampaignTests
{
    [Fact]
    public void LevelButtonsShowNumbersStarsAndLocksAndALockedLevelIgnoresClicks()
    {
        // Level 0 in the preferences appears as Level1 in the menu; it is completed with two stars
        // earned, and with no Campaign1Unlocked key the second level stays locked.
        Play.Menu("NewGame\t1; Campaign0Completed\t1; Campaign0Speed\t1; Campaign0Stealth\t1");
        // The same button index selects Level2 when it is unlocked (next test); here Level1 is
        // expected to stay selected because Level2 is locked.
        Play.Run("call Menu_MainMenu.ShowLevelSelectionMenu", "call Menu_LevelSelectionButton[2].ButtonClick");

        string show = Play.Show();
        Assert.Contains("image LevelSelectionMenu/Level1: Selected", show);
        Assert.Contains("text LevelSelectionMenu/Level1/Number: 1", show);
        // An earned star is left out of the dump, while an unearned one is listed as grey.
        Assert.DoesNotContain("Level1/Star2", show);
        Assert.Contains("image LevelSelectionMenu/Level1/Star3: grey", show);
        Assert.Contains("image LevelSelectionMenu/Level2: Locked", show);
        // A locked button shows no number at all, not an empty one.
        Assert.DoesNotContain("Level2/Number", show);
    }

    [Fact]
    public void PlayStartsTheSelectedLevel()
    {
        // CampaignLevel is not set, so Level1 starts selected; once Level2 is selected, Level1
        // shows as Played because of Campaign0Completed.
        Play.Menu("NewGame\t1; Campaign1Unlocked\t1; Campaign0Completed\t1");
        Play.Run("call Menu_MainMenu.ShowLevelSelectionMenu", "call Menu_LevelSelectionButton[2].ButtonClick");
        Assert.Contains("image LevelSelectionMenu/Level1: Played", Play.Show());
        Assert.Contains("image LevelSelectionMenu/Level2: Selected", Play.Show());

        Play.Run("call Menu_LevelSelectionMenu.PlayButton");
        // Campaign is zero-based: the selected Level2 is Campaign[1], and the account stores that
        // index, 1, as CampaignLevel.
        Assert.Same(LevelManager.instance.Campaign[1], LevelManager.instance.currentCampaignLevel);
        Assert.Equal("Level 2 Room 1", LevelManager.instance.currentRoom.gameObject.name);
        Assert.Equal(1, Account.instance.CampaignLevel);
    }

    [Fact]
    public void ARoomStartsWithThePlayerAtTheSpawnEnemiesBlipsHealthAndHud()
    {
        // The pool key in the preferences is 7, yet the HUD is expected to show a clip of 10 and a
        // reserve of 50 at the start of the room.
        Play.Level("NewGame\t1; ammoPool0Amount\t7");

        string show = Play.Show();
        Assert.Contains("screens: HUD, Radar1\n", show);
        Assert.Contains("player: at (0.0, 1.6, 0.0) facing 0 pitch 0, Normal, health 200/200", show);
        Assert.Contains("enemy 2: at (-6.0, 0.0, 24.0)", show);
        Assert.Contains("text HUD/EnemiesLeft: 2/2", show);
        Assert.Contains("text HUD/Ammo: 10", show);
        Assert.Contains("text HUD/MaxAmmo: 50", show);
        Assert.Contains("text HUD/WeaponName: Pistol", show);
        Assert.True(UIManager.instance.PistolIcon.activeSelf);
        Assert.Contains("music: SneakMusic", show);
        Assert.Equal("Pistol", Play.Enemy(1).myWeapon.Name);
        // Each of the two radars holds a single blip, although the room has two enemies.
        Assert.Single(UIManager.instance.firstRadar.Blips);
        Assert.Single(UIManager.instance.secondRadar.Blips);
    }

    [Fact]
    public void TheLastExitShowsTheEndScreenPaysTheRewardAndUnlocksTheNextLevel()
    {
        Play.Level("NewGame\t1; SoftCurrency\t100");
        // MoveTo is relative to the current room, so (0, 40) is the exit point used throughout;
        // this level has one room (Rooms: 1/1), so this exit is the last one.
        Play.MoveTo(0, 40);

        string show = Play.Show();
        Assert.Contains("screens: EndScreen\n", show);
        Assert.Contains("text EndScreen/Rooms: 1/1", show);
        Assert.Contains("text EndScreen/Kills: 0", show);
        // MoveTo runs a single frame, so no time has passed; the target of 01:30 is 90 seconds,
        // which the next test goes past by waiting 91.
        Assert.Contains("text EndScreen/CompletionTime: 00:00", show);
        Assert.Contains("text EndScreen/TargetTime: 01:30", show);
        Assert.Contains("text EndScreen/Reward: 500", show);
        // With no kills the guns-blazing star is listed as hidden; the earned speed and stealth
        // stars do not appear under their names.
        Assert.Contains("image EndScreen/GunsBlazingStar: hidden", show);
        Assert.DoesNotContain("SpeedStar", show);
        Assert.DoesNotContain("StealthStar", show);
        // 100 in the preferences plus the reward of 500 gives 600.
        Assert.Equal(600, Account.instance.SoftCurrency);

        // The pause test shows the loading screen still up after 0.5 seconds, so 1.1 seconds is
        // enough to reach the menu.
        Play.Run("call UIManager.QuitToMenu", "seconds 1.1");
        Assert.Contains("screens: MainMenu, TopBar\n", Play.Show());
        // Restart rereads the same preferences file, so the unlock and the star marks below must
        // have been saved when the level ended.
        Play.Restart();
        Play.Run("call Menu_MainMenu.ShowLevelSelectionMenu");
        Assert.Contains("image LevelSelectionMenu/Level2: Unlocked", Play.Show());
        Assert.Contains("image LevelSelectionMenu/Level1/Star3: grey", Play.Show());
        Assert.DoesNotContain("Level1/Star2", Play.Show());
    }

    [Fact]
    public void GunsBlazingNeedsEveryKillWhileBeingSeenOrSlowLosesTheOtherStars()
    {
        Play.Level();
        // One press and release of fire comes before both enemies are killed; the expected result
        // is that the guns-blazing star is earned, with Kills 2 and Pistol as the favourite
        // weapon.
        Play.Run("call UIManager.PressFire", "call UIManager.ReleaseFire");
        Play.Enemy(0).GetDamage(1000);
        Play.Enemy(1).GetDamage(1000);
        Play.Player.transform.position = new Vector3(0, 1.6f, -50);
        // 91 seconds is past the 01:30 target time, and the speed star is expected to be hidden.
        Play.Run("seconds 91");
        Play.MoveTo(0, 40);

        string show = Play.Show();
        Assert.Contains("text EndScreen/Kills: 2", show);
        Assert.Contains("text EndScreen/FavoriteWeapon: Pistol", show);
        Assert.Contains("image EndScreen/SpeedStar: hidden", show);
        Assert.Contains("image EndScreen/StealthStar: hidden", show);
        Assert.DoesNotContain("GunsBlazingStar", show);
    }

    [Fact]
    public void AnExitBeforeTheLastLeadsThroughTheContinueScreenToTheNextRoom()
    {
        // CampaignLevel 1 preselects the second level, so PlayButton starts it without any button
        // click.
        Play.Menu("NewGame\t1; Campaign1Unlocked\t1; CampaignLevel\t1");
        Play.Run("call Menu_MainMenu.ShowLevelSelectionMenu", "call Menu_LevelSelectionMenu.PlayButton");
        // The clip pool is changed just before the exit, and the exit is expected to copy that
        // amount into StartAmount.
        Database.instance.GetAmmo(Database.AmmoType.mm10_9).Amount = 20;
        Play.MoveTo(0, 40);
        Assert.Contains("text ContinueCampaign/RoomCount: 1 of 2", Play.Show());
        Assert.Equal(20, Database.instance.GetAmmo(Database.AmmoType.mm10_9).StartAmount);

        Play.Run("call LevelManager.NextRoom");
        Assert.DoesNotContain("ContinueCampaign", Play.Show());
        Assert.Equal("Level 2 Room 2", LevelManager.instance.currentRoom.gameObject.name);
        // The finished room is switched off, and the player is placed at the next room's spawn,
        // 200 units along x, because positions are relative to each room.
        Assert.False(LevelManager.instance.Campaign[1].Rooms[0].gameObject.activeSelf);
        Assert.Contains("player: at (200.0, 1.6, 0.0)", Play.Show());
        Assert.Equal("Shotgun", Play.Enemy(1).myWeapon.Name);
    }

    [Fact]
    public void DeathShowsTheDeathScreenAndRetryRestartsTheRoom()
    {
        // Firing, a wait and a weapon switch leave the ammo and the weapon changed; killing one
        // enemy and standing at (-12, 24), the danger spot from the room tests, sets more state
        // for retry to undo; holding P kills the player.
        Play.Level("NewGame\t1; Weapons1Unlocked\t1");
        Play.Run("call UIManager.PressFire", "seconds 5", "call UIManager.ReleaseFire", "seconds 2", "call UIManager.PressNextWeapon");
        Play.Enemy(0).GetDamage(1000);
        Play.MoveTo(-12, 24);
        Play.Run("hold P", "frames 1", "release P");
        Assert.Contains("DeathScreen", Play.Show());
        Assert.Contains("image HUD/AlertDanger", Play.Show());
        Assert.False(GameManager.instance.GameStarted);
        // The player's animator records the Death trigger by its hash.
        Assert.Contains(Animator.StringToHash("Death"), Play.Player.animationCharacter.animator.Triggers);

        Play.Run("call LevelManager.RetryRoom");
        string show = Play.Show();
        // Retry is expected to restore full health, the pistol's clip and reserve, both enemies
        // alive, a clear danger pulse, and a started game.
        Assert.DoesNotContain("DeathScreen", show);
        Assert.DoesNotContain("AlertDanger", show);
        Assert.Contains("health 200/200", show);
        Assert.Contains("text HUD/Ammo: 10", show);
        Assert.Contains("text HUD/MaxAmmo: 50", show);
        Assert.Contains("text HUD/EnemiesLeft: 2/2", show);
        Assert.False(Play.Enemy(0).Dead);
        Assert.True(GameManager.instance.GameStarted);
    }

    [Fact]
    public void PauseStopsTimeAndQuitGoesThroughTheLoadingScreenToTheMenu()
    {
        Play.Level();
        Vector3 enemyAt = Play.Enemy(0).transform.position;
        // During the paused second, enemy 0 must not move; once the pause closes, one second of
        // patrol moves it.
        Play.Run("call UIManager.ShowPauseScreen", "seconds 1", "call UIManager.OpenPauseOptions");
        Assert.Contains("screens: PauseScreen, TopBar, SettingsMenu\n", Play.Show());
        Assert.Equal(enemyAt, Play.Enemy(0).transform.position);

        Play.Run("call UIManager.ClosePauseScreen", "seconds 1");
        Assert.Contains("screens: HUD, Radar1\n", Play.Show());
        Assert.NotEqual(enemyAt, Play.Enemy(0).transform.position);

        // Half a second after quitting, the loading screen is still showing; by 1.1 seconds in
        // total the menu is back, time scale is 1 again and the room is off.
        Play.Run("call UIManager.QuitToMenu", "seconds 0.5");
        Assert.Contains("LoadingScreen", Play.Show());
        Play.Run("seconds 0.6");
        Assert.Contains("screens: MainMenu, TopBar\n", Play.Show());
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GameManager.instance.GameStarted);
        Assert.False(LevelManager.instance.currentRoom.gameObject.activeSelf);
    }

    [Fact]
    public void AFirstStartPlaysTheTutorialWithLockOnHeldBackAtItsStart()
    {
        // Empty preferences have no NewGame key, so a single frame starts the tutorial room.
        Play.Menu("");
        Play.Run("frames 1");
        Assert.True(GameManager.instance.GameIsTutorial);
        Assert.Equal("Tutorial Room", LevelManager.instance.currentRoom.gameObject.name);
        // At the tutorial's start, lock-on finds no target even when called directly.
        Play.Player.CheckLockOn();
        Assert.Null(Play.Player.targetEnemy);

        // Reaching (0, 3) clears cantLockon, and lock-on then finds an enemy.
        Play.MoveTo(0, 3);
        Assert.False(Tutorial.instance.cantLockon);
        Play.Player.CheckLockOn();
        Assert.NotNull(Play.Player.targetEnemy);

        Play.MoveTo(0, 40);
        Play.Run("seconds 1.1");
        Assert.Contains("screens: MainMenu, TopBar\n", Play.Show());
        Assert.False(GameManager.instance.GameIsTutorial);
        // After a restart the game still opens on the main menu, so finishing the tutorial was
        // saved to the preferences.
        Play.Restart();
        Assert.Contains("screens: MainMenu, TopBar\n", Play.Show());
    }
}
