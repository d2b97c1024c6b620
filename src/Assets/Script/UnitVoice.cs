/*
 * Plays unit voice lines on a shared AudioSource taken from the object named
 * "mainCameraUnitVoice". Each Say method picks a random clip from its list. If the pick equals the
 * previous one, it steps down one index, or wraps to the last, so the same line does not repeat
 * back to back. SayYes and SayAttack set `locked`, which Update clears only after the shared
 * source stops playing. Until then, every Say call is ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitVoice : MonoBehaviour {

	public List<AudioClip> What;
	public List<AudioClip> Yes;
	public List<AudioClip> Attack;
	public List<AudioClip> Ready;
	public List<AudioClip> Death;
	public List<AudioClip> Help;
	
	bool locked = false;
	AudioSource audio;

	int tempWhat;
	int tempYes;
	int tempAttack;

	int lastWhat;
	int lastYes;
	int lastAttack;
	
	// Use this for initialization
	void Start () {
		if(GameObject.Find("mainCameraUnitVoice"))
		{
			audio = GameObject.Find("mainCameraUnitVoice").GetComponent<AudioSource>();
		}
	}

    void Update ()
    {
        if ( locked )
        {
            if ( audio.isPlaying)
            {
                locked = true;
            }
            else
            {
                locked = false;
            }
        }
    }

    IEnumerator PlayEffect(AudioClip currentAudioClip )
	{
		// A zero-second wait defers the play by one frame.
		yield return new WaitForSeconds(0);
		audio.clip = currentAudioClip;
		audio.Play();
    }

    public void SayWhat ()
    {
        if ( !locked )
		{
			tempWhat = Random.Range(0, What.Count-1);
			// For example, last pick 2 and new pick 2 gives 1, while last pick 0 and new pick 0
			// gives What.Count-1. lastWhat starts at 0.
			if (tempWhat == lastWhat)
			{
				if (tempWhat > 0)
				{
					tempWhat --;
				}
				else
				{
					tempWhat = What.Count-1;
				}
			}
			lastWhat = tempWhat;
			StartCoroutine(PlayEffect(What[tempWhat]));
        }
    }

    public void SayYes ()
    {
        if ( !locked)
        {
            locked = true;

			tempYes = Random.Range (0, Yes.Count - 1);
			if (tempYes == lastYes)
			{
				if (tempYes > 0)
				{
					tempYes --;
				}
				else
				{
					tempYes = Yes.Count - 1;
				}
			}
			lastYes = tempYes;
			StartCoroutine(PlayEffect(Yes[tempYes]));
        }
    }

    public void SayAttack()
    {
        if (!locked)
        {
            locked = true;
			if(Attack != null&&Attack.Count>0)
			{
				tempAttack = Random.Range(0, Attack.Count - 1);
				if (tempAttack == lastAttack)
				{
					if (tempAttack > 0)
					{
						tempAttack --;
					}
					else
					{
						tempAttack = Attack.Count - 1;
					}
				}
				lastAttack = tempAttack;
				StartCoroutine(PlayEffect(Attack[tempAttack]));
			}
			else
			{
				// With no Attack clips, the lock is released so SayYes can take it and answer with
				// a Yes clip.
				locked = false;
				SayYes();
			}
        }
    }

    public void SayReady()
    {
        if ( !locked &&Ready.Count>0) 
		{
        	StartCoroutine(PlayEffect(Ready[Random.Range(0, Ready.Count-1)]));
        }
    }

}
