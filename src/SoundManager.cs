/*
 * Plays menu, action and sneak music and a few one-shot effects, applying the mute settings kept
 * on Account. The toggle methods write the Account flag, save the whole profile, then call
 * SetMusic to copy the flags onto the audio sources.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public static SoundManager instance;

    public bool MusicMuted = false;
    public bool SoundMuted = false;

    public AudioSource MenuMusic;
    public AudioSource ActionMusic;
    public AudioSource SneakMusic;

    public AudioSource[] fx;
	public AudioSource lootPickup;
	public AudioSource death;
	public AudioSource buySound;

    public void Init() {
        instance = this;

        SetMusic();
    }

    public void PlayBuySound() {
        // These checks read SoundMuted, which SetMusic takes from Account.MuteSound.
        if (SoundMuted) { return; }

        buySound.Play();
    }

	public void PlayLootpickup(){
		if (SoundMuted) { return; } 
		
		lootPickup.Play();
	}

	public void PlayDeath(){
		if (SoundMuted) {
			return;
		} 
		
		death.Play();
	}

    /// <summary>
    /// Muting keeps the music sources running silently; they are not stopped.
    /// </summary>
    public void SetMusic() {
        MusicMuted = Account.instance.MuteMusic;
        SoundMuted = Account.instance.MuteSound;

        MenuMusic.mute = Account.instance.MuteMusic;
        ActionMusic.mute = Account.instance.MuteMusic;
        SneakMusic.mute = Account.instance.MuteMusic;

        // The fx sources are muted here; buySound, lootPickup and death are gated by the
        // SoundMuted checks in their play methods.
        for (int i = 0; i < fx.Length; i++) {
            fx[i].mute = Account.instance.MuteSound;
        }
    }

    public void StopAllMusic() {
        MenuMusic.Stop();
        ActionMusic.Stop();
        SneakMusic.Stop();
    }

    public void PlayMenu() {
        // Returning when the track is already playing avoids a restart, since AudioSource.Play
        // starts from the beginning.
        if (MenuMusic.isPlaying) return;

        MenuMusic.Play();
        ActionMusic.Stop();
        SneakMusic.Stop();
    }

    public void PlayAction() {
        if (ActionMusic.isPlaying) return;

        MenuMusic.Stop();
        ActionMusic.Play();
        SneakMusic.Stop();
    }

    public void PlaySneak() {
        if (SneakMusic.isPlaying) return;

        MenuMusic.Stop();
        ActionMusic.Stop();
        SneakMusic.Play();
    }

    public void PlayMusic() {
        // Save also writes customization and Database data, so the player must exist here.
        Account.instance.MuteMusic = false;
        Account.instance.Save();

        SetMusic();
    }

    public void StopMusic() {
        Account.instance.MuteMusic = true;
        Account.instance.Save();

        SetMusic();
    }

    public void UnMuteSound() {
        Account.instance.MuteSound = false;
        Account.instance.Save();

        SetMusic();
    }

    public void MuteSound() {
        Account.instance.MuteSound = true;
        Account.instance.Save();

        SetMusic();
    }
}
