/*
 * Plays the game's audio through three AudioSource players: one for background music started in
 * Start, one for gameplay effects and one for UI effects. All three are muted or unmuted together.
 * Other code reaches the component through the static Instance set in Awake.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource backGroundMusicPlayer;
    public AudioSource soundEffectPlayer;
    public AudioSource UIEffectPlayer;

    public AudioClip backGroundMusic;
    public AudioClip clickSoundEffect;
    public AudioClip addCoinSoundEffect;
    public AudioClip closeMenuEffect;
    public AudioClip equipmentAppearEffect;
    public AudioClip switchToNewPart;

    private static SoundManager _instance;

    public static SoundManager Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        // Each Awake overwrites the static reference, so Instance returns the last instance to
        // wake. Before any Awake it is null.
        _instance = this;
    }

    private void Start()
    {
        backGroundMusicPlayer.clip = backGroundMusic;
        backGroundMusicPlayer.Play();
    }
    
    public void PlaySFX_Click()
    {
        // Each effect player holds one clip at a time, so swapping the clip on a shared source
        // cuts off whatever that player was playing.
        UIEffectPlayer.clip = clickSoundEffect;
        UIEffectPlayer.Play();

        
        // Click vibration depends on the saved IsShakeActive flag and is separate from the mute
        // state.
        if (GymSceneManager.Instance.saveData.IsShakeActive)
        {
            MultiHaptic.HapticMedium();
        }
    }

    public void PlaySFX_AddGold()
    {
        soundEffectPlayer.clip = addCoinSoundEffect;
        soundEffectPlayer.Play();
    }

    public void PlaySFX_Close()
    {
        UIEffectPlayer.clip = closeMenuEffect;
        UIEffectPlayer.Play();
    }

    public void PlaySFX_EquipmentAppear()
    {
        soundEffectPlayer.clip = equipmentAppearEffect;
        soundEffectPlayer.Play();
    }

    public void PlaySFX_SwitchToNewPart()
    {
        UIEffectPlayer.clip = switchToNewPart;
        UIEffectPlayer.Play();
    }

    public void MuteAllSound()
    {
        backGroundMusicPlayer.mute = true;
        soundEffectPlayer.mute = true;
        UIEffectPlayer.mute = true;
    }

    public void OpenAllSound()
    {
        backGroundMusicPlayer.mute = false;
        soundEffectPlayer.mute = false;
        UIEffectPlayer.mute = false;
    }
}
