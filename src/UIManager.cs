/*
 * Drives the in-game HUD: ammo, weapon label, player and target health bars, enemy count, danger
 * flash, radars, and the pause, end, death and continue screens. The Press and Release methods
 * forward input to the player held by GameManager. FixedUpdate keeps the target enemy's health bar
 * on screen while a game runs. Health bars, the reload fill and the danger flash are animated with
 * DOTween.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityStandardAssets.CrossPlatformInput;

public class UIManager : MonoBehaviour {

    public static UIManager instance;

    [HideInInspector]
    public RectTransform canvasRect;

    // screen holders
    public GameObject InterfaceScreen;

    // in-game
    public RectTransform crossHair;

    public Image fireReload;

    public Text fireAmmo;

    public Text maxAmmo;

    public Text weaponName;

    public GameObject PistolIcon;
    public GameObject RifleIcon;
    public GameObject ShotgunIcon;
    public GameObject MachinegunIcon;
    public GameObject BazookaIcon;

    public Image PlayerHealth;

    public Text EnemiesLeft;

    public GameObject EnemiesAlerted;

    public GameObject FireButton;

    public Joystick joystick;

    public Image AlertDangerImage;
    private Tween dangerTween;

    public DamageDirectionHandler damageDirectionHandler;

    public RectTransform healthBar;

    public Image healthBarFill;

    public Vector2 hbStartSize;

    private Enemy prevEnemy;

    private Tween healthTween;

    public Menu_EndScreen EndScreen;

    public GameObject ContinueCampaignScreen;

    public Text roomCount;

    public GameObject DeathScreen;

    public GameObject PauseScreen;

    public Radar firstRadar;

    public Radar secondRadar;

    public Radar currentRadar;

    public Text FPS;

    float accum = 0;
    int frames = 0;
    float timeleft;  // Left time for current interval
    float updateInterval = 0.5f;
    bool axisSet;

    public void Init() {
        instance = this;
    }

    /// <summary>
    /// Shows the bar over the player's target each physics step and hides it once there is no
    /// target.
    /// </summary>
    void FixedUpdate() {
        if (GameManager.instance.GameStarted == false) { return; }

        if (GameManager.instance.player.targetEnemy != null)
            EnemyHealthbar(GameManager.instance.player.targetEnemy);
        else if (healthBar.gameObject.activeSelf == true) healthBar.gameObject.SetActive(false);
    }
    
	/// <summary>
	/// Level 0 uses the first radar; any other value uses the second.
	/// </summary>
	public void SetCurrentRadar(int level) {
		
		if(level == 0){
			currentRadar = firstRadar;
            firstRadar.gameObject.SetActive(true);
            secondRadar.gameObject.SetActive(false);
			
		}else{
            currentRadar = secondRadar;
            firstRadar.gameObject.SetActive(false);
            secondRadar.gameObject.SetActive(true);
		}
	}
	
    public void ResetUI () {
        timeleft = updateInterval;
        // hbStartSize is captured once, before EnemyHealthbar first scales the bar, since that
        // changes sizeDelta.
        if (hbStartSize.x == 0) hbStartSize = healthBar.sizeDelta;
        InterfaceScreen.SetActive(true);

        EndScreen.gameObject.SetActive(false);
        DeathScreen.SetActive(false);
        ContinueCampaignScreen.SetActive(false);
    }

    public void ShowPauseScreen() {
        PauseScreen.SetActive(true);
        Menu_Manager.instance.TopBar.SetActive(true);

        InterfaceScreen.SetActive(false);

        // A time scale of 0 freezes scaled time and physics until ClosePauseScreen sets it back to
        // 1.
        Time.timeScale = 0;
    }

    public void ClosePauseScreen() {
        PauseScreen.SetActive(false);
        Menu_Manager.instance.TopBar.SetActive(false);

        InterfaceScreen.SetActive(true);
        Menu_Manager.instance.SettingsMenu.SetActive(false);

        Time.timeScale = 1;
    }

    public void QuitToMenu() {
        // Time stays frozen through the fake loading screen; QuitToMenuAfterLoadingScreen, passed
        // as its callback, restores it after the game is stopped and the menu is shown.
        Time.timeScale = 0;
        SoundManager.instance.StopAllMusic();
        LoadingScreen.Instance.LoadFake(QuitToMenuAfterLoadingScreen);
    }

    public void QuitToMenuAfterLoadingScreen() {
        GameManager.instance.StopGame();

        Menu_Manager.instance.ShowMenu();
        SoundManager.instance.PlayMenu();

        Time.timeScale = 1;
    }

    public void OpenPauseOptions() {
        Menu_Manager.instance.SettingsMenu.SetActive(true);
    }

    public void OpenPauseConsumables() {
    }

    public void ShowEndScreen(LevelManager.CampaignStats stats) {
        InterfaceScreen.SetActive(false);
        EndScreen.ShowEndScreen(stats);
    }

    public void HideEndScreen() {
        EndScreen.HideEndScreen();
    }

    public void ShowContinueCampaignScreen() {
       // Shows the room index against the room count, for example "2 of 5".
       roomCount.text =  LevelManager.instance.roomIndex+" of "+ LevelManager.instance.currentCampaignLevel.Rooms.Count;
        ContinueCampaignScreen.SetActive(true);
    }

    public void PlayerHealthBar (Database.CharacterStats player) {
        float MaxHealth = player.MaxHealth;
        float CurrHealth = player.Health;

        // Fraction of full health: 75 of 100 gives 0.75, tweened over half a second.
        float HealthPercent = 1f / MaxHealth * CurrHealth;

        if (PlayerHealth.fillAmount != HealthPercent)
            PlayerHealth.DOFillAmount(HealthPercent, 0.5f);
    }

    public void EnemyHealthbar(Enemy enemy) {
        Vector3 HealthbarPoint = GameManager.instance.mainCam.WorldToScreenPoint(enemy.healthBarPoint.position);
        healthBar.position = HealthbarPoint;

        float dist = Vector3.Distance(GameManager.instance.player.transform.position, enemy.gameObject.transform.position);
        // The bar shrinks with distance, between half and full start size: with a 100-wide start,
        // 15 units keeps 100, 30 gives 50, and 60 would give 25 but is clamped to 50. At distance
        // 0 the division gives infinity, which clamps to full size.
        float distMod = dist / 15;
        healthBar.sizeDelta = new Vector2(Mathf.Clamp(hbStartSize.x / distMod, hbStartSize.x / 2, hbStartSize.x), Mathf.Clamp(hbStartSize.y / distMod, hbStartSize.y / 2, hbStartSize.y));

        // Health is read from the player's target, which FixedUpdate also passes in as enemy.
        float MaxHealth = GameManager.instance.player.targetEnemy.maxHealth;
        float CurrHealth = GameManager.instance.player.targetEnemy.Health;

        float HealthPercent = CurrHealth / MaxHealth;

        // check if we need to animate the damage, or just snap to the new value (this is for switching enemies)
        if (prevEnemy != null && prevEnemy.gameObject.GetInstanceID() == enemy.gameObject.GetInstanceID() && healthBarFill.fillAmount != HealthPercent) {
            healthTween = healthBarFill.DOFillAmount(HealthPercent, 0.5f);
        } else {
            // A different enemy, or no earlier one, snaps the fill and kills any running tween, so
            // the previous enemy's animation does not overwrite the new value.
            if (healthTween != null) healthTween.Kill();
            healthBarFill.fillAmount = HealthPercent;
            prevEnemy = enemy;
        }

        healthBar.gameObject.SetActive(true);
    }

    public void GetDamage (Transform player, Transform source) {
        damageDirectionHandler.GetDamage(player, source);
    }

    /// <summary>
    /// Clears all five icons, then enables at most one; a weapon type not listed here leaves no
    /// icon shown.
    /// </summary>
    public void SetWeaponLabel (Database.Weapon weapon) {
        weaponName.text = weapon.Name;

        PistolIcon.SetActive(false);
        RifleIcon.SetActive(false);
        ShotgunIcon.SetActive(false);
        MachinegunIcon.SetActive(false);
        BazookaIcon.SetActive(false);

        if (weapon.WeaponType == Database.WeaponType.Pistol) {
            PistolIcon.SetActive(true);
        } else if (weapon.WeaponType == Database.WeaponType.Rifle) {
            RifleIcon.SetActive(true);
        }  else if (weapon.WeaponType == Database.WeaponType.Machinegun && weapon.Name.Contains("Shotgun")) {
            ShotgunIcon.SetActive(true);
        } else if (weapon.WeaponType == Database.WeaponType.Machinegun) {
            MachinegunIcon.SetActive(true);
        } else if (weapon.WeaponType == Database.WeaponType.Bazooka) {
            BazookaIcon.SetActive(true);
        }
    }

    public void SetAmmo (int _ammo, int _maxAmmo) {
        // With UnlimitedAmmo on, the label shows 999 as the maximum instead of the weapon's value.
        int localMaxAmmo = Account.instance.UnlimitedAmmo == false ? _maxAmmo : 999;
        fireAmmo.text = _ammo.ToString();
        maxAmmo.text = localMaxAmmo.ToString();
    }

    public void Reload (float reloadSpeed) {
        fireReload.fillAmount = 1f;
        // The fill runs from 1 to 0 over reloadSpeed seconds, so reloadSpeed is a duration; the
        // player's ReloadComplete is called when the tween ends.
        fireReload.DOFillAmount(0f, reloadSpeed).OnComplete(GameManager.instance.player.ReloadComplete);
    }

    public void AlertDanger () {
        // Returning while the image is active keeps a single looping tween.
        if (AlertDangerImage.gameObject.activeSelf == true) return;

        AlertDangerImage.gameObject.SetActive(true);
        AlertDangerImage.color = new Color(AlertDangerImage.color.r, AlertDangerImage.color.g, AlertDangerImage.color.b, 0);

        // Alpha starts at 0 and fades by a relative 0.3, looping back and forth forever (-1 loops)
        // until StopAlertDanger.
        Tweener tween = AlertDangerImage.DOFade(0.3f, 0.3f).SetRelative();
        dangerTween = tween.SetLoops(-1, LoopType.Yoyo);
    }

    public void StopAlertDanger () {
        // Kill is an extension method, so it does nothing while AlertDanger has not made the tween.
        dangerTween.Kill();
        AlertDangerImage.gameObject.SetActive(false);
    }

    public void UpdateEnemiesLeft (int enemies, int maxEnemies) {
        // Formats as remaining over total, for example "3/10".
        EnemiesLeft.text = enemies.ToString() + "/" + maxEnemies.ToString();
    }
    
    public void PressNextWeapon () {
        GameManager.instance.player.NextWeapon();
    }

    public void PressPreviousWeapon () {
       GameManager.instance.player.PreviousWeapon();
    }

    public void PressReload () {
        GameManager.instance.player.Reload();
    }

    public void PressFire () {
        GameManager.instance.player.StartFiring();
    }

    public void ReleaseFire () {
        GameManager.instance.player.StopFiring();
    }
}
