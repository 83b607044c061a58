/*
 * Counts seconds up from Start and shows them in "00.0" format, for example 5 as "05.0". StopNow
 * freezes the count. SetTimer and AddTimer change it and refresh the text at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerText : MonoBehaviour
{
	Text textComponent;

	float timer;

	bool isRunning;

	void Start ()
	{
		textComponent = GetComponent<Text>();
		SetTimer(0.0f);
		StartNow();
	}

	void Update ()
	{
		if (isRunning)
		{
			textComponent.text = timer.ToString("00.0");
			timer += Time.deltaTime;
		}
	}

	public void StartNow()
	{
		isRunning = true;
	}

	public void StopNow()
	{
		isRunning = false;
	}

	public float GetTimer ()
	{
		return timer;
	}

	public void SetTimer (float t)
	{
		timer = t;
		textComponent.text = timer.ToString("00.0");
	}

	public void AddTimer (float k)
	{
		timer += k;
		textComponent.text = timer.ToString("00.0");
	}
}
