/*
 * Plays background music on one AudioSource: either the menu clip or game clips taken in turn from
 * a list that Awake shuffles once. Update restarts playback whenever the source goes idle,
 * replaying the menu clip if it was the last one set and otherwise moving to the next shuffled
 * game clip. stopMusic sets a flag that blocks this until a play method runs again.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicManager : MonoBehaviour
{
    public AudioClip menuMusic;
    public List<AudioClip> gameMusic = new List<AudioClip>();
    public List<AudioClip> currentGameMusicList = new List<AudioClip>();
    public AudioSource musicAudio;
    AudioClip currentMusic;
    /// <summary>
    /// Next position to play in the shuffled list; set to 0 once the shuffle ends.
    /// </summary>
    int currentGameMusicIndex = -1;
    bool musicStopped;

	float currentMaxVolume ;

    void Awake () {
        createGameMusicList();
    }

    void Update()
    {
        if (musicAudio && !musicAudio.isPlaying && !musicStopped)
        {
            if (currentMusic == menuMusic)
            {
                playMenuMusic();
            }
            else
            {
                playRandomGameMusic();
            }
        }
    }

    public void playMenuMusic()
    {
        if (musicAudio)
        {
            currentMaxVolume = musicAudio.volume;

            musicStopped = false;
            currentMusic = menuMusic;
            musicAudio.clip = currentMusic;
            musicAudio.Play();
        }
    }

    public void playRandomGameMusic()
    {
        musicStopped = false;
        if (musicAudio && currentGameMusicList != null && currentGameMusicList.Count > 0)
        {

			currentMaxVolume = musicAudio.volume;

            if (currentGameMusicIndex < currentGameMusicList.Count)
            {
                // A null entry plays nothing, but the index still advances, so the next idle
                // Update tries the following clip.
                if (currentGameMusicList[currentGameMusicIndex] != null)
                {
                    currentMusic = currentGameMusicList[currentGameMusicIndex];
                    musicAudio.clip = currentMusic;
                    musicAudio.Play();
                }
                currentGameMusicIndex += 1;
                // Wraps to the start, so the same shuffled order repeats; with 3 clips, after
                // index 2 it goes to 3, then back to 0.
                if (currentGameMusicIndex >= currentGameMusicList.Count)
                {
                    currentGameMusicIndex = 0;
                }
            }
        }
    }

    public void stopMusic()
    {
        if (musicAudio)
        {
            // Set before Stop so that Update, seeing the source idle, does not restart the music.
            musicStopped = true;
            musicAudio.Stop();
        }
    }

    void createGameMusicList()
    {
        if (gameMusic != null)
        {
            int len = gameMusic.Count;
            for (int i = 0; i < len; i++)
            {
                if (gameMusic.Count > 0)
                {
                    // Moves a random remaining clip into the play list, so gameMusic ends up empty
                    // and each clip appears once in the new list.
                    currentGameMusicIndex = Random.Range(0, gameMusic.Count);
                    currentGameMusicList.Add(gameMusic[currentGameMusicIndex]);
                    gameMusic.RemoveAt(currentGameMusicIndex);
                }
            }
            currentGameMusicIndex = 0;
        }

    }
}
