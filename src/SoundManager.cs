/*
 * Plays game audio through four AudioSources that other scripts reach via the static instance.
 * Effects share efxSource, so a new effect replaces one still playing. soundState gates each Play
 * call; the other methods set clips even when sound is off, but the Plays methods set nothing
 * then.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

	public AudioSource efxSource;
	public AudioSource musicSource;
	public AudioSource characterSource;
	public AudioSource ambientSource;
	public AudioClip ambientSound;
	public AudioClip iceSound;
	public AudioClip fireSound;
	public AudioClip plantSound;
	public AudioClip electricSound;
	public AudioClip jumpSound;
	public AudioClip selectSound;
	public AudioClip startMenuMusic;
	public AudioClip gameMusic;
	public AudioClip buttonSound;

	public bool soundState;

	/// <summary>
	/// The first SoundManager to wake is kept here, and Awake destroys the object of any later one.
	/// </summary>
	public static SoundManager instance = null;	
	public float lowPitchRange = 0.95f;	
	public float highPitchRange = 1.05f;

	void Awake ()
	{
		if (instance == null) {
			instance = this;
		} else if (instance != null) {
			Destroy (gameObject);   
		}
		DontDestroyOnLoad (gameObject);
	}


	public void PlaySingle (AudioClip clip){

		efxSource.clip = clip;
		if (soundState)
		efxSource.Play ();
	}


	/// <summary>
	/// Random.Range with int bounds excludes the top, so three clips give index 0, 1 or 2; the
	/// random pitch stays on efxSource for later effects.
	/// </summary>
	public void RandomizeSfx (params AudioClip[] clips){ 

		int randomIndex = Random.Range (0, clips.Length);
		float randomPitch = Random.Range (lowPitchRange, highPitchRange);

		efxSource.pitch = randomPitch;
		efxSource.clip = clips [randomIndex];
		if (soundState)
		efxSource.Play ();
	}

	public void StopMenuMusic(){
		musicSource.Stop ();
	}

	public void PlayMenuMusic(){
		musicSource.clip = startMenuMusic;
		if (soundState)
		musicSource.Play ();
	}

	public void PlayGameMusic()
	{
		musicSource.clip = gameMusic;
		if (soundState)
		musicSource.Play ();
	}

	/// <summary>
	/// Stops music, character and ambient sources, but leaves efxSource playing.
	/// </summary>
	public void StopGameMusic()
	{
		musicSource.Stop ();
		characterSource.Stop ();
		ambientSource.Stop ();
	}

	public void PlaysSoundButton()
	{
		if (soundState) {
			efxSource.clip = buttonSound;
			efxSource.Play ();
		}
	}

	public void PlaysIceSound()
	{
		if (soundState) {
			efxSource.clip = iceSound;
			efxSource.Play ();
		}
	}

	public void PlaysFireSound()
	{
		if (soundState) {
			efxSource.clip = fireSound;
			efxSource.Play ();
		}
	}

	public void PlaysPlantSound()
	{
		if (soundState) {
			efxSource.clip = plantSound;
			efxSource.Play ();
		}
	}

	public void PlaysElectricSound()
	{
		if (soundState) {
			efxSource.clip = electricSound;
			efxSource.Play ();
		}
	}
	public void PlaysJumpSound()
	{
		if (soundState) {
			efxSource.clip = jumpSound;
			efxSource.Play ();
		}
	}

	public void PlaysSelectSound()
	{
		if (soundState) {
			efxSource.clip = selectSound;
			efxSource.Play ();
		}
	}
}
