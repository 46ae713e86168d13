/*
 * Plays all game audio through a static instance set in Awake. Four AudioSources handle music,
 * crowd, cleaner and ball sounds, and the component's own audio plays one-shot UI and collision
 * effects. Start loads the stored volumes and applies them with UpdateVolume(false), while
 * UpdateVolume(true) saves them instead. GamePlayBGMusicSound starts the first gameplay track,
 * after which Update picks a different random track each time one ends. UIBGMusicSound stops that
 * rotation and loops the menu track.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {


    /// <summary>
    /// Overwritten by each Awake, so the last instance to wake is the one callers reach.
    /// </summary>
    public static SoundManager instatnce = null;

    void Awake() { instatnce = this; }

    public AudioSource bgMusicController, audienceEffectController, cleanerSoundController, ballSoundController;
    public AudioClip[] gamePlayBGClips;
    public AudioClip UIBGClip;
    public AudioClip clickClip, errorClip, unlockClip, ballLaunchClip, ballRollClip, ballGutterClip, ballFallClip,
                    crowdSadMoodClip, crowdClapMoodForStrikeClip, crowdClapMoodForSpareClip, crowdGiggleMoodSound;
    public AudioClip cleanerSound,pinCleanerCollisionSound,ballAndPinSingleCollisionSound, ballAndPinMultiCollisionSound;
    public float FXVolume = 1, BGVolume = 1;


    /// <summary>
    /// Rebuilt at each track change with every index except the current track's.
    /// </summary>
    List<int> gamePlaySoundIndexes = new List<int>();
    bool isGamePlayMusic;
    float timer, clipTime;

    float cleanerClipTimer;

    /// <summary>
    /// A 1-based index into gamePlayBGClips, so the code subtracts 1 whenever it indexes the array.
    /// </summary>
    int currentGamePlayClip;


    bool isCleanerActivated, isBallLaunchActivated;




    void Start()
    {
        // Applied only after both values are read, so the sources start at the stored levels.
        BGVolume = EventManager.instance.DataStorage("MusicVolume", BGVolume, true);
        FXVolume = EventManager.instance.DataStorage("FXVolume", FXVolume, true);
        // Crowd reactions play once per call and do not loop.
        audienceEffectController.loop = false;
        UpdateVolume(false);

    }

    void Update()
    {
        if (isGamePlayMusic)
        {
            timer += Time.deltaTime;
            // clipTime is the length of the clip playing, so each track switches when it ends.
            if (timer >= clipTime)
            {
                timer = 0;
                gamePlaySoundIndexes.Clear();
                // Leaves out the current track, so the same track never plays twice in a row. For
                // example, with 3 clips and track 2 current, it picks from indexes 0 and 2.
                for (int i = 0; i < gamePlayBGClips.Length; i++)
                {
                    if (i == currentGamePlayClip - 1)
                        continue;
                    gamePlaySoundIndexes.Add(i);
                }
                int randomNumber = gamePlaySoundIndexes[Random.Range(0, gamePlaySoundIndexes.Count)];

                // Converts the picked 0-based index back to the 1-based form.
                currentGamePlayClip = randomNumber + 1;
                currentGamePlayClip = currentGamePlayClip > gamePlayBGClips.Length ? gamePlayBGClips.Length : currentGamePlayClip;

                clipTime = gamePlayBGClips[currentGamePlayClip - 1].length;
                bgMusicController.clip = gamePlayBGClips[currentGamePlayClip - 1];
                bgMusicController.Play();

            }
        }
    }

    public void UIBGMusicSound()
    {
        isGamePlayMusic = false;
        // Returns early if the menu track is already loaded, but the gameplay rotation has been
        // switched off either way.
        if (bgMusicController.clip == UIBGClip)
            return;

        bgMusicController.volume = BGVolume;
        bgMusicController.clip = UIBGClip;
        bgMusicController.loop = true;
        bgMusicController.Play();

    }

    public void GamePlayBGMusicSound()
    {
        // Always restarts from track 1. If that clip is already loaded it returns, leaving the
        // timer and rotation flag as they were.
        currentGamePlayClip = 1;

        if (bgMusicController.clip == gamePlayBGClips[currentGamePlayClip - 1])
        {
            return;
        }

        timer = 0;
        isGamePlayMusic = true;
        clipTime = gamePlayBGClips[currentGamePlayClip - 1].length;
        bgMusicController.volume = BGVolume;
        bgMusicController.clip = gamePlayBGClips[currentGamePlayClip - 1];
        bgMusicController.loop = true;
        bgMusicController.Play();
    }

    public void ClickSound()
    {
        // Effect one-shots are skipped when the FX volume is exactly 0. Ball sounds instead play
        // through their source at that volume.
        if (FXVolume.Equals(0))
            return;
        audio.PlayOneShot(clickClip, FXVolume);
    }

    public void ErrorSound()
    {
        if (FXVolume.Equals(0))
            return;
        audio.PlayOneShot(errorClip, FXVolume);
    }

    public void UnlockSound()
    {
        if (FXVolume.Equals(0))
            return;
        audio.PlayOneShot(unlockClip, FXVolume);
    }

    public void BallGutterSound()
    {
        // All ball sounds share one source, so starting one cuts off another. The roll sound loops
        // until BallFallSound stops it.
        ballSoundController.volume = FXVolume;
        ballSoundController.clip = ballGutterClip;
        ballSoundController.loop = false;

        ballSoundController.Play();
    }

    public void BallRollSound()
    {
        ballSoundController.volume = FXVolume;
        ballSoundController.clip = ballRollClip;
        ballSoundController.loop = true;

        ballSoundController.Play();
    }

    public void BallLaunchSound()
    {
        // Only turns off looping; it does not play a clip.
        ballSoundController.loop = false;
    }

    public void BallFallSound()
    {
        // Stops whatever ball clip is playing, including the looping roll.
        ballSoundController.loop = false;
        ballSoundController.Stop();
    }

	public void PinCleanerCollisionSound()
	{
		if (FXVolume.Equals(0))
			return;
		audio.PlayOneShot(pinCleanerCollisionSound, FXVolume);
	}

    
	public void BallAndPinSingleCollisionSound()
	{
		if (FXVolume.Equals(0))
			return;
		audio.PlayOneShot(ballAndPinSingleCollisionSound, FXVolume);
	}

	public void BallAndPinMultiCollisionSound()
	{
		if (FXVolume.Equals(0))
			return;
		audio.PlayOneShot(ballAndPinMultiCollisionSound, FXVolume);
	}




    /// <summary>
    /// None plays the giggle reaction and also the gutter sound, which replaces the roll on the
    /// ball source. Other states play nothing.
    /// </summary>
    public void AudienceEffectSound(FrameState state)
    {
        switch (state)
        {
            case FrameState.None:
                audienceEffectController.clip = crowdGiggleMoodSound;
                audienceEffectController.Play();
                BallGutterSound();
                break;

            case FrameState.Normal:
                audienceEffectController.clip = crowdSadMoodClip;
                audienceEffectController.Play();
                break;

            case FrameState.Spare:
                audienceEffectController.clip = crowdClapMoodForSpareClip;
                audienceEffectController.Play();
                break;

            case FrameState.Strike:
                audienceEffectController.clip = crowdClapMoodForStrikeClip;
                audienceEffectController.Play();
                break;
        }
    }

    public void CleanerSound()
    {
        // Not restarted while the cleaner clip is already playing.
        if (cleanerSoundController.isPlaying)
            return;
        cleanerSoundController.clip = cleanerSound;
        cleanerSoundController.Play();
    }

    /// <summary>
    /// True saves the current volumes without changing the sources. False applies them, with the
    /// cleaner at half the FX volume.
    /// </summary>
    public void UpdateVolume(bool updateInDevice)
    {
        if (updateInDevice)
        {
            EventManager.instance.DataStorage("MusicVolume", BGVolume, false);
            EventManager.instance.DataStorage("FXVolume", FXVolume, false);
        }
        else
        {
            audienceEffectController.volume = FXVolume;
            cleanerSoundController.volume = FXVolume / 2;
            bgMusicController.volume = BGVolume;
            ballSoundController.volume = FXVolume;
        }
    }
}
