/*
 * Loads the test room, checks its room and first variation became current, then places the player
 * near an enemy and checks both taking fire and firing back.
 */
using UnityEngine;
using Xunit;

public class TestRoomTests
{
    [Fact]
    public void TestRoomPlaysItsRoomOnTheFirstVariationAndItsEnemiesFire()
    {
        Play.TestRoom();
        TestRoom testRoom = Play.Find<TestRoom>();
        Assert.Same(testRoom.roomToPlay, LevelManager.instance.currentRoom);
        Assert.Same(testRoom.roomToPlay.Variations[0], testRoom.roomToPlay.currentVariation);
        Assert.True(GameManager.instance.GameStarted);
        Assert.Contains("enemy 2: at (-6.0, 0.0, 24.0)", Play.Show());

        // Puts the player three units along z from enemy 2 at (-6, 0, 24), so the three-second
        // wait can bring an alert and hits.
        Play.Player.transform.position = new Vector3(-6, 1.6f, 27);
        Play.Run("seconds 3");
        Assert.True(Play.Enemy(1).Alerted);
        Assert.True(Play.Player.myCharacter.Health < Play.Player.myCharacter.MaxHealth);

        // Holding fire for ten frames must spend at least one round from the clip.
        Play.Run("call UIManager.PressFire", "frames 10", "call UIManager.ReleaseFire");
        Assert.Contains("text HUD/WeaponName: Pistol", Play.Show());
        Assert.True(Play.Player.myWeapon.CurrentClip < Play.Player.myWeapon.ClipSize);
    }
}
