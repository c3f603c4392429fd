/*
 * Keeps one persistent audio object that plays background music on one AudioSource and one-shot
 * effects on another. Awake keeps the first instance alive across scene loads and destroys later
 * copies, so the static Instance refers to that first object. Start applies the mute flags read
 * from DataManager, then starts the menu track. Each effect method fires a clip through
 * PlayOneShot, while the fade coroutine lowers music volume to near silence, restores it per the
 * mute flag, then restarts the chosen track.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first object to run Awake; it stays null until then, so calls through Instance
    /// made earlier fail.
    /// </summary>
    private static SoundManager instance;

    public AudioSource BGMSource;
    public AudioClip mainBGM;
    public AudioClip ingameBGM;
    public AudioSource SFXSource;

    public AudioClip clickClip;
    public AudioClip errorClip;
    public AudioClip buyClip;
    public AudioClip successClip;
    public AudioClip playerDeathClip;
    /// <summary>
    /// Indexed directly by BoosterSound's argument, so callers must pass 0 to Length-1 or an
    /// IndexOutOfRangeException is thrown.
    /// </summary>
    public AudioClip[] boosterClip;
    public AudioClip boxOpenClip;
    public AudioClip menuChangeClip;
    /// <summary>
    /// Picked at random by StartSound; an empty array makes the index 0 and the access throws.
    /// </summary>
    public AudioClip[] startClip;
    public AudioClip[] pistolClip;
    public AudioClip launcherClip;
    public AudioClip[] rocketStartClip;
    public AudioClip barricadePassClip;
    public AudioClip[] enemyAttackedClip;
    public AudioClip rebornClip;
    public AudioClip tongueClip;
    public AudioClip flipCardClip;
    public AudioClip itemUseClip;
    public AudioClip motherMaggotClip;
    public AudioClip playerShootClip;
    public AudioClip explosionClip;
    public AudioClip eatMeatClip;
    public AudioClip[] resultClip;
    public AudioClip rottenMaggotClip;
    public AudioClip syringeClip;
    public AudioClip laserClip;
    public AudioClip chargeClip;
    public AudioClip pickGoldClip;
    public AudioClip airSupportClip;

    public static SoundManager Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;
        }
        else
        {
            // A later copy, such as one created when the starting scene loads again, is removed so
            // only one music source keeps playing.
            DestroyObject(this.gameObject);
        }
    }

    private void Start()
    {
        SetSoundONOFF();
        PlayMainBGM();
    }

    void SetSoundONOFF()
    {
        // Muting sets volume to 0 rather than stopping the source, so music keeps running silently
        // and resumes in place when unmuted.
        if (!DataManager.Instance.bgmOff)
        {
            BGMSource.volume = bgmVolumeScale;
        }
        else
        {
            BGMSource.volume = 0;
        }

        if (!DataManager.Instance.sfxOff)
        {
            SFXSource.volume = sfxVolumeScale;
        }
        else
        {
            SFXSource.volume = 0;
        }
    }

    /// <summary>
    /// Static and shared, and only read when volumes are applied, so changing them has no effect
    /// until SetSoundONOFF or the fade restore runs again.
    /// </summary>
    public static float bgmVolumeScale = 0.65f;
    public static float sfxVolumeScale = 1.0f;

    public void ClickSound()
    {
        SFXSource.PlayOneShot(clickClip);
    }

    public void ErrorSound()
    {
        SFXSource.PlayOneShot(errorClip);
    }

    public void BuySound()
    {
        SFXSource.PlayOneShot(buyClip);
    }

    public void SuccessSound()
    {
        SFXSource.PlayOneShot(successClip);
    }

    public void PlayerDeathSound()
    {
        SFXSource.PlayOneShot(playerDeathClip);
    }

    public void BoosterSound(int boostNum)
    {
        SFXSource.PlayOneShot(boosterClip[boostNum]);
    }

    public void BoxOpenSound()
    {
        SFXSource.PlayOneShot(boxOpenClip);
    }

    public void MenuChangeSound()
    {
        SFXSource.PlayOneShot(menuChangeClip);
    }

    public void StartSound()
    {
        // The int overload of Random.Range excludes its upper bound, so with Length 3 the index is
        // 0, 1 or 2.
        SFXSource.PlayOneShot(startClip[Random.Range(0, startClip.Length)]);
    }

    public void PistolSound()
    {
        SFXSource.PlayOneShot(pistolClip[Random.Range(0, pistolClip.Length)]);
    }

    public void LauncherSound()
    {
        SFXSource.PlayOneShot(launcherClip);
    }

    public void RocketStartSound()
    {
        SFXSource.PlayOneShot(rocketStartClip[Random.Range(0, rocketStartClip.Length)]);
    }

    public void BarricadePassSound()
    {
        SFXSource.PlayOneShot(barricadePassClip);
    }

    public void EnemyAttackedSound()
    {
        SFXSource.PlayOneShot(enemyAttackedClip[Random.Range(0, enemyAttackedClip.Length)]);
    }

    public void RebornClipSound()
    {
        SFXSource.PlayOneShot(rebornClip);
    }

    public void TongueSound()
    {
        SFXSource.PlayOneShot(tongueClip);
    }

    public void FlipCardSound()
    {
        SFXSource.PlayOneShot(flipCardClip);
    }

    public void ItemUseSound()
    {
        SFXSource.PlayOneShot(itemUseClip);
    }

    public void MotherMaggotSound()
    {
        SFXSource.PlayOneShot(motherMaggotClip);
    }

    public void PlayerShootSound()
    {
        SFXSource.PlayOneShot(playerShootClip);
    }

    public void ExplosionSound()
    {
        SFXSource.PlayOneShot(explosionClip);
    }

    public void EatMeatSound()
    {
        SFXSource.PlayOneShot(eatMeatClip);
    }

    public void ResultSound(int number)
    {
        // The caller's number is used as the index with no range check.
        SFXSource.PlayOneShot(resultClip[number]);
    }

    public void RottenMaggotSound()
    {
        SFXSource.PlayOneShot(rottenMaggotClip);
    }

    public void SyringeSound()
    {
        SFXSource.PlayOneShot(syringeClip);
    }

    public void LaserSound()
    {
        SFXSource.PlayOneShot(laserClip);
    }

    public void ChargeSound()
    {
        SFXSource.PlayOneShot(chargeClip);
    }

    public void PickGoldSound()
    {
        // The 0.4 scale multiplies the source volume, so with sfx on at 1.0 the clip plays at 0.4.
        SFXSource.PlayOneShot(pickGoldClip, 0.4f);
    }

    public void AirSupportSound()
    {
        SFXSource.PlayOneShot(airSupportClip);
    }

    public void PlayMainBGM()
    {
        BGMSource.clip = mainBGM;
        // Stopping first makes the track restart from its beginning after the one-second delay,
        // even if this clip was already playing.
        BGMSource.Stop();
        BGMSource.PlayDelayed(1f);
    }

    public void PlayIngameBGM()
    {
        BGMSource.clip = ingameBGM;
        BGMSource.Stop();
        BGMSource.PlayDelayed(1f);
    }

    public void FadeOutAndPlayMusic(bool main)
    {
        StartCoroutine(FadeoutAndPlay(main));
    }

    public IEnumerator FadeoutAndPlay(bool main)
    {
        while(BGMSource.volume > 0.01f)
        {
            // Unscaled time keeps the fade moving while timeScale is 0; at 0.5 per second, a fade
            // from 0.65 takes about 1.3 seconds.
            BGMSource.volume -= Time.unscaledDeltaTime * 0.5f;
            yield return null;
        }
        BGMSource.Stop();

        // The fade leaves the volume near zero, so it is reset here; when music is off the loop
        // above is skipped and volume stays 0.
        if (!DataManager.Instance.bgmOff)
        {
            BGMSource.volume = bgmVolumeScale;
        }
        else
        {
            BGMSource.volume = 0;
        }

        if(main)
        {
            PlayMainBGM();
        }
        else
        {
            PlayIngameBGM();
        }
    }
}
