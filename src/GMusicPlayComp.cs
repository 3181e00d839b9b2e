/*
 * Fades an audio source in or out. Public calls set the status, reset fLerpValue and set a
 * starting volume. Update then moves the volume toward the target each frame and returns to idle
 * once it is reached.
 */
using UnityEngine;

[AddComponentMenu("BlackBox/DataSet/GMusicPlayComp")]
public class GMusicPlayComp : MonoBehaviour
{
	AudioSource kMusic = null;
	
	public enum eMusicStatus
	{
		ePlayNone = 0,

		ePlayStart,
		ePlayStop,

		ePlayVolumeUp,
		ePlayVolumeDown,
	}
	
	public float fLerpValue = 0.0f;
	public float fMaxVolume = 1.0f;
	public float fMinVolume = 0.0f;
	public eMusicStatus eStatus = eMusicStatus.ePlayNone;	// 상태.
	
	// Use this for initialization
	void Start ()
	{
		// Every method below uses kMusic, so the object needs an attached audio source before any
		// of them run.
		kMusic = gameObject.audio;
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch( eStatus )
		{
		case eMusicStatus.ePlayNone:	// Music 없음.
			{	}
			break;
		case eMusicStatus.ePlayStart:	// Music Start.
			{
				// fLerpValue grows by half a unit per second, so a fade from fMinVolume to
				// fMaxVolume takes about two seconds; Lerp clamps its factor at 1.
				kMusic.volume = Mathf.Lerp( fMinVolume, fMaxVolume, fLerpValue += ( Time.deltaTime * 0.5f ) );
				
				if( kMusic.volume >= fMaxVolume )
				{
					kMusic.volume = fMaxVolume;
					
					eStatus = eMusicStatus.ePlayNone;
				}
			}
			break;
		case eMusicStatus.ePlayStop:	// Music Stop.
			{
				// Fading out runs four times faster, about half a second; the source keeps playing
				// at fMinVolume and is not stopped.
				kMusic.volume = Mathf.Lerp( fMaxVolume, fMinVolume, fLerpValue += ( Time.deltaTime * 2 ) );
				
				if( kMusic.volume <= fMinVolume )
				{
					kMusic.volume = fMinVolume;
					
					eStatus = eMusicStatus.ePlayNone;
				}
			}
			break;
		}
	}
	
	public void PlayMusic()
	{
		eStatus = eMusicStatus.ePlayStart;
		fLerpValue = 0.0f;
		kMusic.volume = fMinVolume;
		kMusic.Play();
	}
	
	public void StopMusic()
	{
		eStatus = eMusicStatus.ePlayStop;
		fLerpValue = 0.0f;
		kMusic.volume = fMaxVolume;
	}	
	
	/// <summary>
	/// Cuts playback at once and cancels any fade in progress.
	/// </summary>
	public void NowStopMusic()
	{
		eStatus = eMusicStatus.ePlayNone;
		kMusic.Stop();
	}	

	/// <summary>
	/// Starts a fade-in without calling Play, so it changes only a source that is already playing.
	/// </summary>
	public void VolumeUp()
	{
		eStatus = eMusicStatus.ePlayStart;
		fLerpValue = 0.0f;
		kMusic.volume = fMinVolume;		
	}

	public void VolumeDown()
	{
		eStatus = eMusicStatus.ePlayStop;
		fLerpValue = 0.0f;
		kMusic.volume = fMaxVolume;
	}
	
	public bool IsPlayMusic()
	{
		return kMusic.isPlaying;
	}
}
