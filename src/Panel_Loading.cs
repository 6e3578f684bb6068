/*
 * Loading panel with a progress slider and the rotating image-and-tip player. Show toggles the
 * panel and the player together. PlayLoading animates the slider up to a target value in steps of
 * 0.01, one step every 0.006 seconds, and isPlaying stays true while it animates.
 */
using System.Collections;
using UnityEngine;

public class Panel_Loading : MonoBehaviour
{
	public UISlider loadingCount;

	public LdPlayElvesImg playElvesImg;

	private float stepTime = 0.006f;

	private float step = 0.01f;

	public bool isPlaying
	{
		get;
		private set;
	}

	public bool bUse
	{
		get;
		private set;
	}

	// Use this for initialization
	private void Start()
	{
		gameObject.SetActive(false);
	}

	public void Show(bool bShow)
	{
		gameObject.SetActive(bShow);
		bUse = bShow;
		if (bShow)
		{
			SetValue(0);
			playElvesImg.Play();
		}
		else 
		{
			playElvesImg.Stop();
		}
	}


	public void SetValue(float v)
	{
		loadingCount.value = v;
	}

	public void PlayLoading(float v)
	{
		StopAllCoroutines();
		isPlaying = false;

		float rem = v - loadingCount.value;
		if (rem > 0)
		{
			// For example, going from 0.2 to 0.55 gives rem 0.35, about 35 whole steps, with float
			// rounding possibly leaving one step in the remainder. A target at or below the
			// current value starts nothing.
			StartCoroutine(PlayLoadingIn((int)(rem / step), rem % step));
			isPlaying = true;
		}
	}

	private IEnumerator PlayLoadingIn(int count, float endVal)
	{
		while (count > 0)
		{
			yield return new WaitForSeconds(stepTime);
			loadingCount.value += step;
			count--;
		}

		if (endVal > 0)
		{
			yield return new WaitForSeconds(stepTime);
			loadingCount.value += endVal;
		}

		isPlaying = false;
	}
}
