/*
 * Plays UI and mission sound effects through two AudioSources found by name at Start: one for
 * button clicks, one for mission events. Each method swaps the source's clip and plays it, so a
 * new sound on the same source replaces the one playing. Calls made before Start have no source to
 * play on.
 */
using UnityEngine;

public class UISound : MonoBehaviour
{
    public AudioClip buttonClickSmall;
    public AudioClip buttonClickLarge;
    public AudioClip buttonClickTalent;
    public AudioClip missionComplete;
    public AudioClip missionFailed;

    public AudioClip missionWarning;

    public AudioClip missionVictory;
    public AudioClip missionLost;

    private AudioSource buttonAudio;
    private AudioSource missionAudio;

    void Start()
    {
        // Requires scene objects named "mainCameraUISound2" and "mainCameraUISound3" with
        // AudioSources.
        this.buttonAudio = GameObject.Find("mainCameraUISound2").GetComponent<AudioSource>();
        this.missionAudio = GameObject.Find("mainCameraUISound3").GetComponent<AudioSource>();
    }

    void Update()
    {
        
    }

    public void clickButton()
    {
        this.buttonAudio.clip = this.buttonClickSmall;
        this.buttonAudio.Play();
    }

    public void clickLargeButton()
    {
        this.buttonAudio.clip = this.buttonClickLarge;
        this.buttonAudio.Play();
    }

    public void clickTalentButton()
    {
        this.buttonAudio.clip = this.buttonClickTalent;
        this.buttonAudio.Play();
    }

    /// <summary>
    /// Mission sounds use their own source, so a button click never cuts one off.
    /// </summary>
    public void missionCompleteTriggered()
    {
        this.missionAudio.clip = this.missionComplete;
        this.missionAudio.Play();
    }

    public void missionFailedTriggered()
    {
        this.missionAudio.clip = this.missionFailed;
        this.missionAudio.Play();
    }

    public void missionWarningTriggered()
    {
        this.missionAudio.clip = this.missionWarning;
        this.missionAudio.Play();
    }

    public void missionVictoryTriggered()
    {
        this.missionAudio.clip = this.missionVictory;
        this.missionAudio.Play();
    }

    public void missionLostTriggered()
    {
        this.missionAudio.clip = this.missionLost;
        this.missionAudio.Play();
    }
}
