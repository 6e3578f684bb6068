/*
 * Cycles a UITexture through a fixed list of image names and a UILabel through localized text keys
 * while loading, changing both every 2.5 seconds. Play resets the counter and starts the
 * coroutine. The coroutine partly shuffles both lists, then on each tick asks the texture manager
 * to load the next image into group 3001; the load callback assigns the texture and text and then
 * unloads that group. Stop clears bUse, halts the coroutine and blanks the texture. A callback
 * that runs after Stop sees bUse false and blanks the texture instead of showing its result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LdPlayElvesImg : MonoBehaviour
{
	public UILabel showText;


	public bool bUse
	{
		get;
		private set;
	}

	private List<string> showImgNameArr;

	private List<string> loadingTexKey;

	private UITexture showImage;

	private float timeRecord;
	private int playCount;
	private int groupId = 3001;


	void Awake()
	{
		initImgNameData();
	}

	private void initloadingTexData()
	{
		ProjFileManager.Instance.fixedDataMar.GetLoadingTextData(ref loadingTexKey);
	}

	private void initImgNameData()
	{
		showImgNameArr = new List<string>() { 
			"moster_head295",
			"moster_head106",
			"moster_head109",
			"moster_head170",
			"moster_head171",
			"moster_head124",
			"moster_head173"
		};
	}

	// Use this for initialization
	private void Start()
	{
		showImage = GetComponent<UITexture>();
		ProjFileManager.Instance.fixedDataMar.GetLoadingTextData(ref loadingTexKey);
	}

	public void Play()
	{
		bUse = true;
		playCount = 0;
		StartCoroutine(PlayElvesImage());
	}

	public void Stop()
	{
		bUse = false;
		StopAllCoroutines();
		Clear();
	}


	public IEnumerator PlayElvesImage()
	{
		if (null == showImgNameArr)
			initImgNameData();
		
		if (null == loadingTexKey)
			initloadingTexData();

		Derangement(showImgNameArr);
		Derangement(loadingTexKey);

		int len1 = showImgNameArr.Count;
		int len2 = loadingTexKey.Count;
		// Starting at -10 makes the first 2.5-second check pass at once, so the first image is
		// requested on the first pass of the loop.
		timeRecord = -10;
		while (true)
		{
			if (Time.time - timeRecord > 2.5f)
			{
				timeRecord = Time.time;
				if (len1 != 0)
				{
					// The modulo wraps the index. For example, with 7 names and playCount 9 it
					// picks index 2. playCount is a field, so the callback reads its value when
					// the callback runs.
					ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(showImgNameArr[playCount % len1],
						groupId, delegate(Texture tex)
						{
							if (bUse)
							{
								if (tex != null)
								{
									showImage.mainTexture = tex;
									showImage.MakePixelPerfect();
								}
								else
								{
									showImage.mainTexture = null;
								}
								if (len2 != 0) showText.text = Localization.Get(loadingTexKey[playCount % len2]);
							}
							else
							{
								showImage.mainTexture = null;
							}

							if(ResourceMgr<Texture , TextureMgr>.Instance != null)
								ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(groupId);
						});
				}
				playCount++;
			}
			yield return new WaitForSeconds(0.1f);
		}

	}

	/// <summary>
	/// Partial shuffle in place: it moves a random element to the end len/2 times, rounded down.
	/// For example, 7 items get 3 moves and 1 item gets none. A null list is only logged.
	/// </summary>
	private void Derangement(List<string> arr)
	{
		if (arr != null)
		{
			int len = arr.Count;
			for (int i = (int)(len * 0.5f); i > 0; i--)
			{
				int index = Random.Range(0, len);
				string picked = arr[index];
				arr.RemoveAt(index);
				arr.Add(picked);
			}
		}
		else
		{
			Debug.Log("arr null");
		}
	}

	private void Clear()
	{
		showImage.mainTexture = null;

		if (ResourceMgr<Texture, TextureMgr>.Instance != null)
			ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(groupId);
	}
}
