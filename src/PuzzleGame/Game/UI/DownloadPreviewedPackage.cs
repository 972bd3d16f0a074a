/*
 * Runs the preview screen's download. Download freezes the scroll view and its UITable, tweens
 * every package entry to zero position and fades the borders of all but the first. Each finished
 * tween counts packagesCount down; once it reaches one, the progress bar fades in and the end of
 * that fade starts the archive request through ContentLoader. Progress fills the bar; completion
 * swaps the icons, stores the set in Content.DownloadedPackage and, after two seconds, raises
 * OnDownloadingFinished. StopDownloading and OnDestroy cancel the request through the shared
 * MonoDownloader.
 */
using System;
using System.Collections;
using Analytics;
using UnityEngine;
using System.Collections.Generic;
using DLC;
using DLC.Downloader;
using PuzzleGame.Game;

namespace PuzzleGame.Game.UI
{
	using DLC;
	using DLC.Downloader;
	using NGUI.UI;

	/// <summary>
	/// Pack downloader on preview.
	/// </summary>
	public class DownloadPreviewedPackage : MonoBehaviour
	{
		/// <summary>
		/// PreviewPackageViewController adds its handler before Download and removes it on finish
		/// or cancel.
		/// </summary>
		public Action OnDownloadingFinished;

		#region Assign Variables

		[SerializeField]
		private UIProgressBar progressBar;
		[SerializeField]
		private UISprite downloadIcon;
		[SerializeField]
		private UISprite doneIcon;
		/// <summary>
		/// Set by Download and cleared by StopDownloading; the controller reads it to block back,
		/// settings and repeated downloads.
		/// </summary>
		[HideInInspector]
		public bool isDownloading;
		/// <summary>
		/// True from Download until the archive request starts; the controller ignores cancel while
		/// it is set.
		/// </summary>
		[HideInInspector]
		public bool isAnimated;

		//from server
		private DownloaderTask currentTask;
		//other
		private int packagesCount;
		private string pictureSetAlias;
		private UIScrollView scroll;
		private UITable table;
		/// <summary>
		/// Set when the archive finishes; OnDestroy then leaves the task alone and the controller
		/// ignores cancel.
		/// </summary>
		public bool downloaded;
		//tweening params
		private float tweenSpeed = 0.5f;

		#endregion

		public void Download (UIScrollView scroll, string pictureSetAlias)
		{
			if (!isDownloading)
			{
				isAnimated = true;
				this.pictureSetAlias = pictureSetAlias;
				this.scroll = scroll;
				scroll.enabled = false;

				//getting table to change reposition in it
				if (table == null)
				{
					table = scroll.GetComponentInChildren<UITable> ();
				}
				table.enabled = false;

				//magic numbers: count of visible packages + child at zero position for animation move
				packagesCount = table.transform.childCount;

				//move all children to zero position
				for (int i = 0; i < packagesCount; i++)
				{
					var package = table.transform.GetChild (i).gameObject;

					// A normalized position has magnitude 1 for any non-zero vector and 0 at the
					// origin, so this gives 1 - 0.5 = 0.5 s for every moved entry and 1 s for one
					// already at zero.
					float time = 1 - package.transform.position.normalized.magnitude * tweenSpeed;

					//tween command to move child
					if (i > 0)
					{
						// Entries after the first must have a child named Border, or FindChild
						// returns null and this line throws.
						TweenColor.Begin (package.transform.FindChild ("Border").gameObject, time, Color.clear);
					}
					var posTween = TweenPosition.Begin (package, time, Vector3.zero, true);
					// Every entry reports back here, which drives the countdown in
					// OnTweenFinished.
					posTween.SetOnFinished (OnTweenFinished);
				}
				downloadIcon.gameObject.SetActive (true);
				doneIcon.gameObject.SetActive (false);
				isDownloading = true;
			}

		}

		public void StopDownloading()
		{
			MonoSingleton<MonoDownloader>.Instance.StopDownload (currentTask);
			// Hides the progress bar at once, undoing the fade-in.
			progressBar.GetComponent<AnimatedAlpha>().alpha = 0;
			// Stopping coroutines also cancels a pending BackToMainMenu wait.
			StopAllCoroutines ();
			isDownloading = false;
			isAnimated = false;
			scroll.enabled = true;
			table.enabled = true;
			// Download disabled the table and scroll; re-enabling and repositioning lays the
			// entries out again from their tweened positions.
			table.Reposition ();
			scroll.ResetPosition ();
		}
			
		private void OnTweenFinished()
		{
			//magical number
			if (--packagesCount <= 1)
			{
				// Fires once the count falls to one: with four entries, the third finished tween
				// takes it 4→3→2→1.
				ShowProgressBar ();
			}

		}

		//make appear progres bar
		private void ShowProgressBar()
		{
			var alpha = TweenAnimatedAlpha.Begin (progressBar.gameObject, 0.5f, 1f);
			// The request starts only after the 0.5 s fade to full alpha ends.
			alpha.SetOnFinished (StartDownloading);
		}

		//start pack downloading
		private void StartDownloading()
		{
			// From here on the controller accepts cancel.
			isAnimated = false;
			//fill progress and finish behaviour
			currentTask = ContentLoader.RequestArchive(pictureSetAlias,
				progress => { progressBar.value = progress; },
				() =>
				{
				// Runs when the archive is complete; the DownloadedPackage set below is what
				// PagesBuilder.Init builds first and then clears.
				downloaded = true;
				downloadIcon.gameObject.SetActive (false);
				doneIcon.gameObject.SetActive (true);
				progressBar.value = 1;
				//for restore if phone will turned off
				Content.DownloadedPackage = Content.GetPictureSet(pictureSetAlias);
				StartCoroutine(BackToMainMenu());
				});

		}


		//wait 2 second, showing last frame
		private IEnumerator BackToMainMenu()
		{

			yield return new WaitForSeconds(2);
			if (OnDownloadingFinished != null)
			{
				OnDownloadingFinished ();
			}

		}


		private void OnDestroy()
		{
			// An unfinished request is stopped so it does not outlive this component; a finished
			// one is left as is.
			if (currentTask != null && !downloaded)
				MonoSingleton<MonoDownloader>.Instance.StopDownload (currentTask);
			currentTask = null;
			StopAllCoroutines ();
		}
	}
}
