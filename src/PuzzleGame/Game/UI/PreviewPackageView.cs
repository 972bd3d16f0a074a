/*
 * Holds the inspector references PreviewPackageViewController reads: the buttons it wires, the
 * labels it fills, the scroll view, and the builder and downloader it drives.
 */
using UnityEngine;

namespace PuzzleGame.Game.UI
{
	public class PreviewPackageView : MonoBehaviour
	{
		public GameObject btnBack;
		public GameObject btnSettings;
		public GameObject btnCoins;
		public GameObject btnDownload;
		public GameObject btnCancel;
		public GameObject btnBuyCoins;
		public GameObject btnBuyReal;
		public UILabel labelCostCoins;
		public UILabel labelCostReal;
		public GameObject arrow;
		public UILabel labelPackageName;
		public UILabel labelPicturesCount;
		public UIScrollView scrollView;
		public PreviewBuilder builder;
		public DownloadPreviewedPackage packageDownloader;

	}
}
