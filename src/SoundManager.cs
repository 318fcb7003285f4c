/*
 * Central audio player reached through the static instance. Awake loads the saved music and
 * effects volumes from PlayerPrefs, and every play method copies one of those two values onto its
 * AudioSource just before playing, so a volume change reaches a source only when it is next
 * started. gp, mm and ss take musicValue, and the effect sources take soundValue. The boolean Set
 * methods start a source on true and pause or stop it on false. playerDied and levelCompleted are
 * never set in this class; they only gate enemy fire and the minigun.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public static SoundManager instance = null;

	public bool playerDied;
	public bool levelCompleted;

	public float musicValue;
	public float soundValue;

	public AudioSource gp;
	public AudioSource mm;
	public AudioSource ss;

	public AudioSource rocketFireSound;
	public AudioSource miniGunFireSound;
	public AudioSource blastSound;
	public AudioSource enemyDieSound;
	public AudioSource enemyFireSound;
	public AudioSource buttonClickSound;
	public AudioSource robotDeath;
	public AudioSource ignitionFailure;
	public AudioSource carEngine;
	public AudioSource carCrash;
	public AudioSource dialogueBox;
	public AudioSource levelComplete;
	public AudioSource levelFail;
	public AudioSource ouch;
	public AudioSource flyTakeOff;
	public AudioSource flying;
	public AudioSource coinSound;
	public AudioSource stampSound;
	public AudioSource warningBeep;
	public AudioSource robotOff;
	public AudioSource spark;
	public AudioSource claimReward;
	public AudioSource scrollSound;
	public AudioSource metalSound;

	public bool playRocketSoundOnce;

	void Awake()
	{
		// Each Awake overwrites instance, so the last SoundManager to wake is the one every caller
		// reaches.
		instance = this;
		// The defaults apply only when nothing is saved: 0.6 for music and 0.8 for effects.
		musicValue = PlayerPrefs.GetFloat (MyPlayerPrefs.musicValue, 0.6f);
		soundValue = PlayerPrefs.GetFloat (MyPlayerPrefs.fxValue, 0.8f);
	}

	public void musicValueChanged(float val)
	{
		musicValue = val;
		PlayerPrefs.SetFloat (MyPlayerPrefs.musicValue, musicValue);
		// Only mm is updated live; gp and ss keep their old volume until their Set method is next
		// called with true.
		mm.volume = musicValue;
	}
	public void soundValueChanged(float val)
	{
		soundValue = val;
		// No source is touched here; each effect picks up the new value the next time its play
		// method runs.
		PlayerPrefs.SetFloat (MyPlayerPrefs.fxValue, soundValue);
	}

	public void SetMainMenuMusic(bool check)
	{
		if (check)
		{
			mm.volume = musicValue;
			mm.Play();
		}
		else
		{
			mm.Pause();
		}
	}
	public void SetSelectionScreenMusic(bool check)
	{
		if (check)
		{
			ss.volume = musicValue;
			ss.Play();
		}
		else
		{
			ss.Pause();
		}
	}

	public void SetGp(bool check)
	{
		if (check)
		{
			gp.volume = musicValue;
			gp.Play();
		}
		else
		{
			gp.Pause();
		}
	}
	public void SetMiniGunFiredSound(bool check)
	{
		// Once levelCompleted is true the minigun is always stopped, whatever check says.
		if(!levelCompleted){
			if (check) {
				// Skipping Play while the clip is already playing lets callers pass true
				// repeatedly without restarting it from the start.
				if (!miniGunFireSound.isPlaying) {
					miniGunFireSound.volume = soundValue;
					miniGunFireSound.Play ();
				}
			} else {
				miniGunFireSound.Stop ();
			}
		} else {
			miniGunFireSound.Stop ();
		}
	}
	public void SetRocketFiredSound(bool check)
	{
		if (check)
		{
			// The flag latches after the first play and is not cleared here, not even by a false
			// call, so the rocket plays at most once until playRocketSoundOnce is set back to
			// false.
			if(playRocketSoundOnce == false){
				playRocketSoundOnce = true;
				rocketFireSound.volume = soundValue;
				rocketFireSound.Play();
			}
		}
		else
		{
			rocketFireSound.Stop();
		}
	}

	public void PlayEnemyDieSound()
	{
		enemyDieSound.volume = soundValue;
		enemyDieSound.Play();
	}
	public void PlayBlastSound()
	{
		blastSound.volume = soundValue;
		blastSound.Play();
	}
	public void PlayStampSound()
	{
		stampSound.volume = soundValue;
		stampSound.Play();
	}
	public void PlayWarningBeepSound(bool check)
	{
		if (check)
		{
			// This sound, like the spark and robot-off sounds, takes the music volume, not the
			// effects volume.
			warningBeep.volume = musicValue;
			warningBeep.Play();
		}
		else
		{
			warningBeep.Pause();
		}
	}

	public void PlaySparkSound(bool check)
	{
		if (check)
		{
			spark.volume = musicValue;
			spark.Play();
		}
		else
		{
			spark.Pause();
		}
	}

	public void PlayRobotOffSound(bool check)
	{
		if (check)
		{
			robotOff.volume = musicValue;
			robotOff.Play();
		}
		else
		{
			robotOff.Pause();
		}
	}

	public void	PlaycoinSound()
	{
		coinSound.volume = soundValue;
		coinSound.Play();
	}

	public void PlayEnemyFireSound()
	{
		if(!playerDied)
		{
			// Worked example: soundValue 0.8 gives a source volume of about 0.267, and
			// PlayOneShot's 0.2 scale brings each shot to about 0.053. One-shots overlap rather
			// than cutting off the previous shot, and the random pitch varies repeated shots.
			enemyFireSound.volume = (soundValue / 3);
			enemyFireSound.pitch = Random.Range(0.86f,1f);
			// An effects setting of zero skips the shot entirely.
			if(enemyFireSound.volume > 0){
				enemyFireSound.PlayOneShot(enemyFireSound.clip,0.2f);
			}
		}
	}
	public void PlayButtonClickSound()
	{
		buttonClickSound.volume = soundValue;
		buttonClickSound.Play();				
	}
	public void PlayRobotDeathSound()
	{
		robotDeath.volume = soundValue;
		robotDeath.Play();
	}
	public void SetIgnitionFailureSound(bool check)
	{
		if (check)
		{
			ignitionFailure.volume = soundValue;
			ignitionFailure.Play();
		}
		else
		{
			ignitionFailure.Pause();
		}
	}
	public void PlayCarCrashSound()
	{
		carCrash.volume = soundValue;
		carCrash.Play();
	}
	public void SetCarEngineSound(bool check)
	{
		if (check)
		{
			carEngine.volume = soundValue;
			carEngine.Play();
		}
		else
		{
			carEngine.Pause();
		}
	}
	public void PlayDialogueBoxSound()
	{
		dialogueBox.volume = soundValue;
		dialogueBox.Play();
	}
	public void PlayLevelCompleteSound()
	{
		levelComplete.volume = soundValue;
		levelComplete.Play();
	}
	public void PlayLevelFailSound()
	{
		levelFail.volume = soundValue;
		levelFail.Play();
	}
	public void PlayOuchSound()
	{
		ouch.volume = soundValue;
		ouch.Play();
	}
	public void PlayFlyTakeOffSound()
	{
		flyTakeOff.volume = soundValue;
		flyTakeOff.Play();
	}
	public void PlayClaimRewardSound()
	{
		claimReward.volume = soundValue;
		claimReward.Play();
	}
	public void PlayScrollSound()
	{
		scrollSound.volume = soundValue;
		scrollSound.Play();
	}
	public void PlayMetalSound()
	{
		metalSound.volume = soundValue;
		metalSound.Play();
	}
}
