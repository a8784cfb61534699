/*
 * Runs a content update check and shows its progress on optional NGUI widgets. StartCheck sets the
 * asset bundle URL root and starts FileManager's update coroutine, with UpdateHandler as its
 * callback. Update polls the invalidFiles list each frame to show done/total and a percentage.
 * UpdateHandler sends the final result to the logo screen.
 */
using System;
using UnityEngine;
using VelbeRio.Updater;

public class UpdaterLogic : MonoBehaviour
{
	//	other params and processing
	public UILabel fileCountLabel;
	public UISlider progressBar;
	public UILabel progressLabel;
	
	/// <summary>
	/// Largest invalidFiles count seen so far, used as the total; it only grows, so the display
	/// stays steady as the list shrinks.
	/// </summary>
	private int maxInvalidFileCount = 0;
	private int currentInvalidFileCount = 0;

	void Start()
	{
	}

	#region UpdaterLogic method

	//	Logic updater
	public void StartCheck()
	{
		if (progressBar != null) {
			NGUITools.SetActive(progressBar.gameObject, false);
		}
		AssetBundleManager.SetUrlRoot(Global.GetServerDataUrl());
		StartCoroutine(FileManager.Inst.DoUpdate(UpdateHandler));	
	}	
	
	void Update()
	{
		// Nothing is shown until the list has entries; once it empties, refreshing stops and
		// HandleDone fills in the final values.
		if (FileManager.Inst.invalidFiles.Count > 0)
		{
			if (UiGameLogo.Active) {
				UiGameLogo.Active.HideWaiting();
			}
			if (progressBar != null) {
				NGUITools.SetActive(progressBar.gameObject, true);
			}
			if (FileManager.Inst.invalidFiles.Count > maxInvalidFileCount)
			{
				maxInvalidFileCount = FileManager.Inst.invalidFiles.Count;
			}
			
			// The label is rewritten only when the count changes; with max 10 and current 4 it
			// reads "6/10".
			if (currentInvalidFileCount != FileManager.Inst.invalidFiles.Count)
			{
			
				currentInvalidFileCount = FileManager.Inst.invalidFiles.Count;
				Debug.Log( string.Format("{0}/{1}", (maxInvalidFileCount - currentInvalidFileCount), maxInvalidFileCount));
				if (fileCountLabel != null) {
					fileCountLabel.text = string.Format("{0}/{1}", (maxInvalidFileCount - currentInvalidFileCount), maxInvalidFileCount);
				}
			}
			

			if (maxInvalidFileCount > 0)
			{
				float percent = 1.0f;
				if (maxInvalidFileCount > 0)
				{
					// With max 10 and current 4: (10 - 4) / 10 = 0.6, shown as 60%.
					percent = ((maxInvalidFileCount * 1.0f - currentInvalidFileCount) / maxInvalidFileCount);
				
				}
				if (progressBar != null) {
					progressBar.sliderValue = percent;
				}
				if (progressLabel != null) {
					progressLabel.text = string.Format("{0}%", (int)(percent * 100));
				}
			}
		}
		
	}
	
	//	manage result updater
	public void UpdateHandler(UpdateResult _updateResult)
	{
		switch (_updateResult)
		{
		case UpdateResult.NeedUpdate:
			HandleNeedUpdate();
			break;
		case UpdateResult.Error:
			HandleError();
			break;
		case UpdateResult.Done:
			HandleDone(_updateResult);
			break;
		// A run with no files to fetch takes the same completion path.
		case UpdateResult.DoneNoFile:
			HandleDone(_updateResult);
			break;
		// Any other result is treated as an error.
		default:
			HandleError();
			break;
		}
	}
	
	private void HandleNeedUpdate()
	{
		Debug.Log("HandleNeedUpdate");
		if (UiGameLogo.Active) {
			UiGameLogo.Active.ShowNeedUpdate();
		}
	}
	
	private void HandleError()
	{
		Debug.Log("HandleError");
		if (UiGameLogo.Active) {
			UiGameLogo.Active.ShowUpdateFail();
		}
	}
	
	private void HandleDone(UpdateResult _updateResult)
	{
		// Widgets are forced to full only when files were counted; otherwise the bar stays hidden
		// from StartCheck.
		if (maxInvalidFileCount > 0) {
			if (progressBar != null) {
				progressBar.sliderValue = 1.0f;
			}
			if (fileCountLabel != null) {
				fileCountLabel.text = string.Format("{0}/{1}", maxInvalidFileCount, maxInvalidFileCount);
			}
			if (progressLabel != null) {
				progressLabel.text = string.Format("{0}%", 100);
			}
		}
		if (UiGameLogo.Active) {
			UiGameLogo.Active.UpdateDone();
		}
	}
	#endregion
}
