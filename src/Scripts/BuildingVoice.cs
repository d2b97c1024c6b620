/*
 * Plays a building's voice lines through a single AudioSource found in Start by the scene object
 * name "mainCameraBuildingVoice"; each Say method skips an unassigned clip and otherwise starts
 * PlayEffect, which swaps the clip in and plays it, so a new line cuts off the one already
 * playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuildingVoice : MonoBehaviour {
    void Start () {
        audio = GameObject.Find("mainCameraBuildingVoice").GetComponent<AudioSource>();
    }

    void Update () {

    }

    /// <summary>
    /// The zero-second wait yields once, so the clip change happens after the Say call returns
    /// rather than inside it.
    /// </summary>
    IEnumerator PlayEffect(AudioClip currentAudioClip)
    {
        yield return new WaitForSeconds(0f);
        audio.clip = currentAudioClip;
        audio.Play();
    }

    bool locked = false;

    AudioSource audio;

    public AudioClip What;
    public AudioClip WhatInConstruction;
    public AudioClip Yes;
    public AudioClip Attack;
    public AudioClip Ready;

    int tempAttack = 0;
    int lastAttack = 0;

    public void SayWhat()
    {
        if (What != null)
        {
            StartCoroutine(PlayEffect(What));
        }
    }

    public void SayWhatInConstruction()
    {
        if (WhatInConstruction != null)
        {
            StartCoroutine(PlayEffect(WhatInConstruction));
        }
    }

    public void SayYes()
    {
        if (Yes != null)
        {
            StartCoroutine(PlayEffect(Yes));
        }
    }

    public void SayAttack()
    {
        if (Attack != null)
        {
            StartCoroutine(PlayEffect(Attack));
        }
    }
    
    public void SayReady()
    {
        if (Ready != null)
        {
            StartCoroutine(PlayEffect(Ready));
        }
    }
}
