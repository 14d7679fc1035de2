/*
 * Drives the main menu, customization, shops and sound settings through Play, then checks the text
 * dump, the Account and Database singletons, and what Play.Restart reads back from the same
 * preferences file. A purchase is a command sequence: open a tab, step to an item, press Buy or an
 * upgrade, then pay with soft or hard currency. Prices are never read directly; they follow from
 * the balances before and after, and those numbers are traced in the comments below.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartShowsTheMainMenuWithCurrenciesAndTheDressedCharacter()
    {
        // Soft currency is shown with thousands separators, so 1234567 becomes 1,234,567;
        // EquippedHat 2, which is owned through Hats2Unlocked, dresses the character in the beret.
        Play.Menu("NewGame\t1; SoftCurrency\t1234567; HardCurrency\t42; EquippedHat\t2; Hats2Unlocked\t1");

        string show = Play.Show();
        Assert.Contains("screens: MainMenu, TopBar\n", show);
        Assert.Contains("text TopBar/SoftCurrency: 1,234,567", show);
        Assert.Contains("text TopBar/HardCurrency: 42", show);
        Assert.Contains("character: Suit, Beret, No glasses, Pistol", show);
        Assert.Contains("music: MenuMusic", show);
    }

    [Fact]
    public void MainMenuButtonsOpenTheirMenus()
    {
        Play.Menu();
        // Settings, shop and level selection open on top of the main menu and are listed in the
        // order they were opened.
        Play.Run("call Menu_MainMenu.ShowSettingsMenu", "call Menu_MainMenu.ShowShopMenu", "call Menu_MainMenu.ShowLevelSelectionMenu");
        Assert.Contains("screens: MainMenu, TopBar, SettingsMenu, ShopMainMenu, LevelSelectionMenu\n", Play.Show());

        // Customize replaces the main menu and keeps only the top bar.
        Play.Run("call Menu_MainMenu.ShowCustomizeMenu");
        Assert.Contains("screens: TopBar, CustomizeMenu\n", Play.Show());
    }

    [Fact]
    public void MutedSoundAndMusicAreSavedAndObeyed()
    {
        Play.Menu("NewGame\t1; SoftCurrency\t1000");
        Play.Run("call SoundManager.StopMusic", "call SoundManager.MuteSound");
        SoundManager sound = SoundManager.instance;
        Assert.True(sound.MenuMusic.mute && sound.SneakMusic.mute && sound.fx[0].mute);

        // Customize opens on clothing, and the next item costs 500 soft (1000 to 500); a purchase
        // made while muted plays no buy sound.
        Play.Run("call Menu_MainMenu.ShowCustomizeMenu", "call Menu_Customization.NextItem", "call Menu_Customization.BuyWithSoftCurrency");
        Assert.Equal(500, Account.instance.SoftCurrency);
        Assert.False(SoundManager.instance.buySound.isPlaying);

        // Both mute states survive the restart; PlayMusic and UnMuteSound then clear them again.
        Play.Restart();
        Assert.Contains("music muted: yes; sound muted: yes", Play.Show());
        Play.Run("call SoundManager.PlayMusic", "call SoundManager.UnMuteSound");
        Assert.False(SoundManager.instance.MenuMusic.mute || SoundManager.instance.SoundMuted);
    }

    [Fact]
    public void CustomizePreviewsOnTheCharacterAndUndoesAnUnboughtPreviewOnLeaving()
    {
        Play.Menu();
        Play.Run("call Menu_MainMenu.ShowCustomizeMenu", "call Menu_Customization.SelectHats", "call Menu_Customization.NextItem");

        string show = Play.Show();
        Assert.Contains("tab: HatsTab", show);
        Assert.Contains("text CustomizeMenu/BuyEquipLabel: Buy", show);
        // The cap, item 1 of the hats, costs 300 soft or 100 hard and is already shown on the
        // character before it is bought.
        Assert.Contains("text CustomizeMenu/SoftPrice: 300", show);
        Assert.Contains("text CustomizeMenu/HardPrice: 100", show);
        Assert.Contains("character: Suit, Cap,", show);

        // Leaving customization puts the character back to no hat, because the cap was never
        // bought.
        Play.Run("call Menu_Manager.ShowMenu");
        Assert.Contains("character: Suit, No hat,", Play.Show());
    }

    [Fact]
    public void NextAndPreviousWrapAroundAndAnOwnedItemCanBeEquipped()
    {
        Play.Menu("NewGame\t1; Glasses2Unlocked\t1");
        // Previous from item 0 wraps round to item 2, the last glasses; that pair is owned through
        // Glasses2Unlocked, so the label offers Equip instead of Buy.
        Play.Run("call Menu_MainMenu.ShowCustomizeMenu", "call Menu_Customization.SelectGlasses", "call Menu_Customization.PreviousItem");
        Menu_Customization menu = Play.Find<Menu_Customization>();
        Assert.Equal(2, menu.CurrentItemSelected);
        Assert.Equal("Equip", menu.Text_BuyEquipLabel.text);

        // BuyButton on an owned item equips it without any payment.
        Play.Run("call Menu_Customization.BuyButton");
        Assert.Equal("Equipped", menu.Text_BuyEquipLabel.text);
        Assert.Equal(2, Menu_Manager.instance.PlayerCustomization.EquippedGlasses);
        // Next from the last item wraps back round to 0.
        Play.Run("call Menu_Customization.NextItem");
        Assert.Equal(0, menu.CurrentItemSelected);
    }

    [Fact]
    public void BuyingWithHardCurrencyReportsItAndTooLittleMoneyShowsThePopUp()
    {
        Play.Menu("NewGame\t1; SoftCurrency\t100; HardCurrency\t400");
        // Console output is captured to check the purchase log line, and the finally block
        // restores it so that a failed assert cannot leave the console redirected for later tests.
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            // 100 soft is too little for weapon 1, so the pop-up appears and the balance is left
            // untouched.
            Play.Run("call Menu_MainMenu.ShowCustomizeMenu", "call Menu_Customization.SelectWeapons", "call Menu_Customization.NextItem",
                "call Menu_Customization.BuyButton", "call Menu_Customization.BuyWithSoftCurrency");
            Assert.Contains("NotEnoughMoneyPopUp", Play.Show());
            Assert.Equal(100, Account.instance.SoftCurrency);

            Play.Run("call Menu_PopUpSystem.CloseNotEnoughMoneyPopUp", "call Menu_Customization.BuyButton", "call Menu_Customization.BuyWithHardCurrency");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("Bought Item with Hard Currency | Weapons 1", log.ToString());
        // The weapon costs exactly 400 hard, which leaves 0, and the inventory now holds weapons 0
        // and 1.
        Assert.Equal(0, Account.instance.HardCurrency);
        Assert.Equal(new[] { 0, 1 }, Account.instance.WeaponInventory);
        Assert.Contains("text TopBar/HardCurrency: 0", Play.Show());
        Assert.DoesNotContain("NotEnoughMoneyPopUp", Play.Show());
    }

    [Fact]
    public void UpgradesChangeSlidersAndWeaponStopAtFiveAndPersist()
    {
        Play.Menu("NewGame\t1; SoftCurrency\t10000");
        Play.Run("call Menu_MainMenu.ShowCustomizeMenu", "call Menu_Customization.SelectWeapons", "call Menu_Customization.NextItem",
            "call Menu_Customization.BuyButton", "call Menu_Customization.BuyWithSoftCurrency");
        // The machinegun costs 1200 soft: 10000 minus 1200 leaves 8800.
        Assert.Equal(8800, Account.instance.SoftCurrency);
        for (int i = 0; i < 5; i++)
            Play.Run("call Menu_Customization.UpgradeStatsButton 1", "call Menu_Customization.BuyWithSoftCurrency");
        // A sixth damage upgrade opens no payment menu, so damage stops at five upgrades.
        Play.Run("call Menu_Customization.UpgradeStatsButton 1");
        Assert.DoesNotContain("PaymentMenu", Play.Show());
        Play.Run("call Menu_Customization.UpgradeStatsButton 4", "call Menu_Customization.BuyWithSoftCurrency");

        Database.Weapon machinegun = Database.instance.Weapons[1];
        // Five damage upgrades and one reload upgrade at 240 each: 8800 minus 1440 leaves 7360.
        Assert.Equal(8800 - 6 * 240, Account.instance.SoftCurrency);
        Assert.Equal(5, machinegun.DamageUpgrade);
        Assert.Equal(20f, machinegun.Damage);
        Assert.Equal(2.25f, machinegun.ReloadSpeed);
        Assert.Contains("DamageSlider/Text_SliderInfo: 20.0", Play.Show());

        Play.Restart();
        // Upgrade levels are reloaded from the preferences after the restart, and damage is worked
        // out again to 20.
        Assert.Equal(20f, Database.instance.Weapons[1].Damage);
        Assert.Equal(1, Database.instance.Weapons[1].ReloadTimeUpgrade);
    }

    [Fact]
    public void AmmunitionShopShowsPricesAndSellsAmmo()
    {
        Play.Menu("NewGame\t1; SoftCurrency\t200; HardCurrency\t50");
        Play.Run("call Menu_MainMenu.ShowCustomizeMenu", "call Menu_Customization.SelectWeapons", "call Menu_Customization.BuyAmmo");
        string show = Play.Show();
        Assert.Contains("ShopAmmunition", show);
        // The mm5_56 pack, index 1, costs 300 soft or 100 hard.
        Assert.Contains("text ShopMainMenu/ShopAmmunition/AmmoPack mm5_56/Soft: 300", show);
        Assert.Contains("text ShopMainMenu/ShopAmmunition/AmmoPack mm5_56/Hard: 100", show);

        // Pack 0 is the 10/9 mm ammo and costs 150 soft (200 down to 50).
        Play.Run("call Menu_Shop_MainMenu.BuyAmmoWithSoftCurrency 0");
        Assert.Equal(80, Database.instance.GetAmmo(Database.AmmoType.mm10_9).Amount);
        Assert.Contains("AmmoAmount: 10/9 mm rounds x <color=yellow>80</color>", Play.Show());
        Assert.Contains("text TopBar/SoftCurrency: 50", Play.Show());

        // 50 hard is short of pack 1's 100, so the pop-up opens; pack 0 costs exactly 50 hard.
        Play.Run("call Menu_Shop_MainMenu.BuyAmmoWithHardCurrency 1");
        Assert.Contains("NotEnoughMoneyPopUp", Play.Show());
        Play.Run("call Menu_Shop_MainMenu.BuyAmmoWithHardCurrency 0");
        Assert.Equal(0, Account.instance.HardCurrency);
        // The hard purchase adds 30 rounds, from 80 to 110.
        Assert.Equal(110, Database.instance.GetAmmo(Database.AmmoType.mm10_9).Amount);
    }

    [Fact]
    public void ProgressComesBackAfterARestart()
    {
        Play.Menu("NewGame\t1; SoftCurrency\t1300; AimingSensitivity\t2.5");
        // Clothing item 1 for 500 and ammo pack 1 for 300 take the 1300 soft down to 500.
        Play.Run("call Menu_MainMenu.ShowCustomizeMenu", "call Menu_Customization.NextItem", "call Menu_Customization.BuyButton",
            "call Menu_Customization.BuyWithSoftCurrency", "call Menu_Customization.BuyAmmo",
            "call Menu_Shop_MainMenu.BuyAmmoWithSoftCurrency 1", "call SoundManager.MuteSound");

        Play.Restart();
        Assert.Equal(500, Account.instance.SoftCurrency);
        Assert.Equal(2.5f, Account.instance.AimingSensitivity);
        Assert.True(Account.instance.MuteSound);
        Assert.True(Database.instance.Clothing[1].Unlocked);
        Assert.Contains("character: Camo,", Play.Show());
        Assert.Equal(30, Database.instance.GetAmmo(Database.AmmoType.mm5_56).Amount);

        // A later settings change and a second restart must not overwrite the saved ammo amount.
        Play.Run("call SoundManager.StopMusic");
        Play.Restart();
        Assert.Equal(30, Database.instance.GetAmmo(Database.AmmoType.mm5_56).Amount);
    }
}
