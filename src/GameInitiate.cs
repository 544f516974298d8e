/*
 * Frees memory, loads game data and starts loading scene 1 in the background. Once the platform's
 * fake loading screen has finished, it moves a slider toward the load progress by one percent per
 * frame and shares that value with UI_Loading.
 */
using UnityEngine;
using System;

public class GameInitiate : MonoBehaviour
{
	public static int loadlevel = 0;

	private AsyncOperation async;
	private int progress = 0;
	private int toprogress = 0;

	public UISlider slider;

	void Awake ()
	{
		System.GC.Collect ();
		Resources.UnloadUnusedAssets ();

		DataManager.InitData ();
	}

	void Start ()
	{
		Platform.ClearNotification ();
		async = Application.LoadLevelAsync (1);
		progress = 0;
	}

	void Update ()
	{
		if (!Platform.IsHaveshowFakeLoadingover) {
			return;
		}

		if (async != null && !async.isDone) {
			// toprogress is updated only while the load is running. After that, progress keeps
			// climbing one step per frame until it reaches the last value read.
			toprogress = (int)(async.progress * 100);
		}

		if (progress < toprogress) {
			progress++;
		}

		slider.value = progress / 100.0f;
		UI_Loading.curprogress = progress;
	}
}
