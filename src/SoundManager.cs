/*
 * Plays the game's sound effects and music. One instance lives through every scene; a duplicate
 * destroys itself. Effects play only while sound is on and music only while music is on
 * (1 = on, saved as "soundOnOff" / "musicOnOff").
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each sound and music field is an AudioSource set in the inspector. An unset sound is skipped,
/// but an unset music track or clock throws when used.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance { get; private set; }

	/// <summary>
	/// 1 means on and anything else off. LoadSavedProgress overwrites both from saved keys on the
	/// first load if the instance exists by then.
	/// </summary>
	public int musicOnOff = 1;
	public int soundOnOff = 1;

	// Sounds
	public AudioSource soundClick;
	public AudioSource soundCorrect;
	public AudioSource soundWrong;
	public AudioSource soundWinStar;
	public AudioSource soundHint;
	public AudioSource soundLogo;
	public AudioSource soundEyeBlink;
	public AudioSource soundShowStartButton;
	public AudioSource soundReadyGoCountdown;
	public AudioSource soundShowMenuAnim;
	public AudioSource soundClickOnClockInMenu;
	public AudioSource soundClock;
	public AudioSource soundFinishMenuCoinsReward;
	public AudioSource soundFinishMenuNextStar;
	public AudioSource soundFinishMenuPointsWon;
	public AudioSource soundFinishMenuStarsWon;
	public AudioSource soundPeopleInFinishMenu;

	// Music
	public AudioSource backgroundMenuMusic;
	public AudioSource backgroundMusic;
	public AudioSource finishMenuMusic;

	/// <summary>
	/// The first instance keeps itself across scenes. Every later one, such as the copy in a
	/// reloaded scene, is destroyed at once, so Instance stays the first.
	/// </summary>
	void Awake()
	{
		if (Instance != null)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			Instance = this;
		}
	}

	#region Sounds

	/// <summary>
	/// The single gate for effects: a null source is skipped, and sound off skips the call
	/// entirely.
	/// </summary>
	void PlaySound(AudioSource source)
	{
		if (soundOnOff == 1 && source != null)
			source.Play();
	}

	public void SoundClickPlay() { PlaySound(soundClick); }
	public void SoundCorrectPlay() { PlaySound(soundCorrect); }
	public void SoundWrongPlay() { PlaySound(soundWrong); }
	public void SoundWinStarPlay() { PlaySound(soundWinStar); }
	public void SoundHint() { PlaySound(soundHint); }
	public void SoundLogoPlay() { PlaySound(soundLogo); }
	public void SoundEyeBlink() { PlaySound(soundEyeBlink); }
	public void SoundShowStartButton() { PlaySound(soundShowStartButton); }
	public void SoundReadyGoCountdown() { PlaySound(soundReadyGoCountdown); }
	public void SoundShowMenuAnimation() { PlaySound(soundShowMenuAnim); }
	public void SoundClickOnClockInMenu() { PlaySound(soundClickOnClockInMenu); }
	public void SoundFinishMenuCoinsReward() { PlaySound(soundFinishMenuCoinsReward); }
	public void SoundFinishMenuNextStar() { PlaySound(soundFinishMenuNextStar); }
	public void SoundFinishMenuPointsWon() { PlaySound(soundFinishMenuPointsWon); }
	public void SoundFinishMenuStarsWon() { PlaySound(soundFinishMenuStarsWon); }
	public void SoundPeopleInFinishMenu() { PlaySound(soundPeopleInFinishMenu); }

	// Starts the ticking clock, or stops it when it ticks.
	public void ClockPlayStop()
	{
		// Stopping ignores soundOnOff, so the clock can be stopped with sound off; starting still
		// needs sound on.
		if (soundClock.isPlaying)
			soundClock.Stop();
		else
			PlaySound(soundClock);
	}

	#endregion

	#region Music

	/// <summary>
	/// Keeps at most one track playing: the other two are stopped, and the chosen one is not
	/// restarted if already playing. With music off nothing changes here, and ToggleMusic does the
	/// stopping.
	/// </summary>
	void PlayMusic(AudioSource music)
	{
		if (musicOnOff != 1)
			return;
		StopMusic(backgroundMenuMusic, music);
		StopMusic(backgroundMusic, music);
		StopMusic(finishMenuMusic, music);
		if (!music.isPlaying)
			music.Play();
	}

	/// <summary>
	/// except is a reference check that lets PlayMusic leave the track it is about to play.
	/// </summary>
	void StopMusic(AudioSource music, AudioSource except = null)
	{
		if (music != except && music.isPlaying)
			music.Stop();
	}

	public void BackgroundMenuMusicPlay() { PlayMusic(backgroundMenuMusic); }
	public void BackgroundMenuMusicStop() { StopMusic(backgroundMenuMusic); }
	public void BackgroundMusicPlay() { PlayMusic(backgroundMusic); }
	public void BackgroundMusicStop() { StopMusic(backgroundMusic); }
	/// <summary>
	/// The finish music has no stop call; the next PlayMusic or turning music off stops it.
	/// </summary>
	public void FinishMenuMusicPlay() { PlayMusic(finishMenuMusic); }

	#endregion

	#region Settings buttons

	public void ToggleSound(Image button, SpriteRenderer on, SpriteRenderer off)
	{
		soundOnOff = soundOnOff == 1 ? 0 : 1;
		button.sprite = soundOnOff == 1 ? on.sprite : off.sprite;
		// PlaySound only blocks starting, so a clock that was already ticking is stopped here when
		// sound goes off.
		if (soundOnOff == 0 && soundClock.isPlaying)
			soundClock.Stop();

		// Saved at once under the key LoadSavedProgress reads, with default 1.
		PlayerPrefs.SetInt("soundOnOff", soundOnOff);
		PlayerPrefs.Save();
	}

	public void ToggleMusic(Image button, SpriteRenderer on, SpriteRenderer off)
	{
		musicOnOff = musicOnOff == 1 ? 0 : 1;
		button.sprite = musicOnOff == 1 ? on.sprite : off.sprite;
		// Turning music back on starts no track; the next call to one of the Play methods does.
		if (musicOnOff == 0)
		{
			StopMusic(backgroundMenuMusic);
			StopMusic(backgroundMusic);
			StopMusic(finishMenuMusic);
		}

		PlayerPrefs.SetInt("musicOnOff", musicOnOff);
		PlayerPrefs.Save();
	}

	#endregion
}
