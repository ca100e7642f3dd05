using UnityEngine;

/// <summary>
/// Plays the game's UI and mini-game sounds, only while the Sound setting is on. Most sounds share
/// one source as one-shots; the chicken tap, which repeats quickly, has the first source to itself.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    [SerializeField] private AudioSource firstSource;
    [SerializeField] private AudioSource source;

    public AudioClip soundMenu;
    public AudioClip soundMenuPositive;
    public AudioClip soundMenuNegative;
    public AudioClip soundScroll;
    public AudioClip soundXp;
    public AudioClip soundOpenCase;
    /// <summary>
    /// Drop of a rare item (rarity 4 and up) or of a pattern or value case.
    /// </summary>
    public AudioClip soundDrop4;
    public AudioClip soundDialogIn;
    public AudioClip soundDialogOut;
    public AudioClip soundChickenTap;
    public AudioClip soundChickenCoin;
    public AudioClip soundChickenDead;

    protected override bool IsDontDestroyOnLoad
    {
        get
        {
            return true;
        }
    }

    public void PlaySound(AudioClip clip)
    {
        if (Singleton<PlayerData>.Instance.Sound.Value)
        {
            source.PlayOneShot(clip);
        }
    }

    public void PlaySoundFirstSource(AudioClip clip)
    {
        if (Singleton<PlayerData>.Instance.Sound.Value)
        {
            firstSource.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// Rarity 4 and up gets the rare drop sound, lower ones the positive click.
    /// </summary>
    public void PlayDropSound(int rarity)
    {
        PlaySound(rarity >= (int)WeaponRarity.Classified ? soundDrop4 : soundMenuPositive);
    }
}
