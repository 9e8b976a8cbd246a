/*
 * Plays sound through three AudioSources: background music, UI sounds and gameplay effects. The
 * music and UI sources ignore the global listener pause, so they keep playing while the game is
 * paused.
 */
using UnityEngine;

public class AudioManager : MonoSingleton<AudioManager>
{
	public AudioSource _AudioS_BGM;

	public AudioSource _AudioS_UISFX;

	public AudioSource _AudioS_SFX;

	[Header("音效")]
	public AudioClip _AudioC_云宫迅音;

	public AudioClip _AudioC_黑神话_悟空_BGM;

	public AudioClip _AudioC_云宫迅音_战斗;

	public AudioClip _AudioC_UI_点击;

	private void Start()
	{
		// ignoreListenerPause keeps these two sources audible when GameManager sets
		// AudioListener.pause during a pause.
		_AudioS_BGM.ignoreListenerPause = true;
		_AudioS_UISFX.ignoreListenerPause = true;
	}

	public void F_Play_SFX(AudioClip clip)
	{
		_AudioS_SFX.PlayOneShot(clip);
	}

	public AudioSource F_GO_Play_SFX(AudioClip clip)
	{
		// Clones the effects source under this object so the caller gets its own source to
		// control. The clone is not destroyed here.
		AudioSource audioSource = Instantiate(_AudioS_SFX, transform);
		audioSource.clip = clip;
		audioSource.Play();
		return audioSource;
	}

	public void F_Play_UISFX(AudioClip clip)
	{
		_AudioS_UISFX.PlayOneShot(clip);
	}

	public void F_Play_BGM(AudioClip clip)
	{
		_AudioS_BGM.clip = clip;
		_AudioS_BGM.Play();
	}

	public void F_Play_UI_点击()
	{
		F_Play_UISFX(_AudioC_UI_点击);
	}
}
