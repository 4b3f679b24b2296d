/*
 * Plays game sounds through a pool of AudioSource components taken from the same GameObject. Each
 * play method asks getFreeAudioSource for a source that isn't playing, sets its volume and pitch,
 * and plays one clip on it; if every source is busy, that sound is skipped. toggleMuteSound mutes
 * or unmutes the whole pool, and the lose sound also switches the clicky object's mode.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class AudioScript : MonoBehaviour
{

    public GameObject gameMgr;

    public AudioSource[] allSources;

    public AudioClip[] allClips;   

	// Use this for initialization
	void Awake () 
	{
		// Sources added after Awake are not in the pool, so they are neither used nor muted.
		allSources = GetComponents<AudioSource>();
	}


	// Use this for initialization
	void Start () {
		
	}



    public void toggleMuteSound(bool muteMe)
    {
        for(int i = 0; i < allSources.Length; i++)
        {
            allSources[i].mute = muteMe;
        }
    }



    AudioSource getFreeAudioSource()
	{
		// Picks the first idle source in component order and returns null when all are busy or the
		// pool is empty.
		for(int i = 0; i < allSources.Length; i++)
		{
            if(!allSources[i].isPlaying)
            {
                return allSources[i];
            }
        }

		return null;
    }



    public void playNormalButtonClickDown(AudioClip thisAudio, float fPitch)
    {
        
        AudioSource mySource = getFreeAudioSource();

        if(mySource != null)
        {               
                // Volume and pitch stay on the source until another play method sets them again.
                mySource.volume = 1f;
                mySource.pitch = fPitch;
                mySource.PlayOneShot(thisAudio);
        }
    }


    public void playNormalButtonClickUp(AudioClip thisAudio, float fPitch)
    {
        AudioSource mySource = getFreeAudioSource();

        if(mySource != null)
        {
            mySource.volume = 1f;
            mySource.pitch = fPitch;
            mySource.PlayOneShot(thisAudio);
        }
    }


    public void playWinSound()
    {
        AudioSource mySource = getFreeAudioSource();

        if(mySource != null)
        {
            // The win and start sounds play at 0.04 volume, far below the 1 used for clicks and
            // losing.
            mySource.volume = 0.04f;
            mySource.pitch = 1f;
            mySource.PlayOneShot(allClips[8]);
        }
    }   


    public void playStartGameSound()
    {
        AudioSource mySource = getFreeAudioSource();

        if(mySource != null)
        {
            mySource.volume = 0.04f;
            mySource.pitch = 1f;
            mySource.PlayOneShot(allClips[9]);
        }
    }     


    public void playLoseSound()
    {
        AudioSource mySource = getFreeAudioSource();

        if(mySource != null)
        {
            mySource.volume = 1f;
            mySource.pitch = 1f;
            mySource.PlayOneShot(allClips[10]);
        }

        // This runs even when no source was free, so the mode change doesn't depend on the sound
        // playing.
        gameMgr.GetComponent<ManagerScript>().clickyMgr.GetComponent<ClickyScript>().setMode(1);
    }    


    // Update is called once per frame
    void Update ()
    {
		
	}
}
