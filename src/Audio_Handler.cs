/*
 * Plays background music and sound effects on two AudioSources. Awake picks one of three music
 * clips at random and starts it. Each public Play method passes its clip to PlaySoundSFX, which
 * plays it on the single effects source, so starting a new effect cuts off the one already
 * playing.
 */
using UnityEngine;

public class Audio_Handler : MonoBehaviour
{
    [Header("AudioSources")]
    [SerializeField] private AudioSource _musicSource;
    [SerializeField] private AudioSource _sfxSource;

    [Space(11)]
    [Header("Music")]
    [SerializeField] private AudioClip _mainMenuMusic;
    [SerializeField] private AudioClip _inGameMusic1;
    [SerializeField] private AudioClip _inGameMusic2;

    [Space(11)]
    [Header("SFX sounds")]
    [SerializeField] private AudioClip _buttonClick;
    [SerializeField] private AudioClip _arrowDash;
    [SerializeField] private AudioClip _arrowTeleport;
    [SerializeField] private AudioClip _arrowPauseRotate;
    [SerializeField] private AudioClip _arrowBubble;
    [SerializeField] private AudioClip _arrowDeath;
    [SerializeField] private AudioClip _collectStar;
    [SerializeField] private AudioClip _applePenetration;
    [SerializeField] private AudioClip _arrowLaunch;
    [SerializeField] private AudioClip _winSound;
    [SerializeField] private AudioClip _defeatSound;
    private void Awake()
    {
        // The integer overload of Random.Range excludes its upper bound, so it returns 0, 1 or 2,
        // one for each case, and the menu track is one of the three choices.
        switch (Random.Range(0, 3))
        {
            case 0:
                _musicSource.clip = _mainMenuMusic;
                break;
            case 1:
                _musicSource.clip = _inGameMusic1;
                break;
            case 2:
                _musicSource.clip = _inGameMusic2;
                break;
        }

        _musicSource.Play();
    }

    /// <summary>
    /// Play restarts the source from the beginning, so calling the same sound twice in quick
    /// succession cuts the first one short instead of layering them.
    /// </summary>
    private void PlaySoundSFX(AudioClip clip)
    {
        if(_sfxSource.clip != clip)
        {
            _sfxSource.clip = clip;
        }

        _sfxSource.Play();
    }

    public void PlayButtonClick() { PlaySoundSFX(_buttonClick); }

    public void PlayArrowDash() { PlaySoundSFX(_arrowDash); }

    public void PlayArrowTeleport() { PlaySoundSFX(_arrowTeleport); }

    public void PlayArrowPauseRotate() { PlaySoundSFX(_arrowPauseRotate); }

    public void PlayArrowBubble() { PlaySoundSFX(_arrowBubble); }

    public void PlayArrowDeath() { PlaySoundSFX(_arrowDeath); }

    public void PlayCollectStar() { PlaySoundSFX(_collectStar); }

    public void PlayApplePenetration() { PlaySoundSFX(_applePenetration); }

    public void PlayArrowLaunch() { PlaySoundSFX(_arrowLaunch); }
    
    public void PlayWinSound() { PlaySoundSFX(_winSound); }

    public void PlayDefeatSound() { PlaySoundSFX(_defeatSound); }

}
