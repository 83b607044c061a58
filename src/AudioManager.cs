/*
 * Keeps one AudioManager that survives scene loads and plays short sound effects. Each public
 * method sends one of six assigned clips to the shared AudioSource with PlayOneShot, so a new clip
 * does not stop one already playing.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour 
{
	private static AudioManager instance;
	public static AudioManager Instance
	{
		get
		{
			return instance;	
		}
	}

	public AudioSource audioSourceComponent;

	public AudioClip finishLevel;
	public AudioClip finishPack;
	public AudioClip selectAnswer;
	public AudioClip correctAnswer;
	public AudioClip wrongAnswer;
	public AudioClip wrongAnswer2;

	

	/// <summary>
	/// The first instance to wake becomes Instance; any later copy destroys its own GameObject, so
	/// the original keeps playing across scenes.
	/// </summary>
	void Awake () 
	{
		if (instance == null) 
		{
			instance = this;
		} 
		else if (instance != this) 
		{
			Destroy (gameObject);
		}
		DontDestroyOnLoad (gameObject);
	}

	public void PlayFinishLevelAudio()
	{
		audioSourceComponent.PlayOneShot (finishLevel);
	}
	public void PlayFinishPackAudio()
	{
		audioSourceComponent.PlayOneShot (finishPack);
	}
	public void PlayCorrectAnswerAudio()
	{
		audioSourceComponent.PlayOneShot (correctAnswer);
	}
	public void PlaySelectAnswerAudio()
	{
		audioSourceComponent.PlayOneShot (selectAnswer);
	}
	public void PlayWrongAnswerAudio()
	{
		audioSourceComponent.PlayOneShot (wrongAnswer);
	}
	public void PlayWrongAnswer2Audio()
	{
		audioSourceComponent.PlayOneShot (wrongAnswer2);
	}
}
