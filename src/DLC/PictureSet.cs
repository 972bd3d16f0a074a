/*
 * A picture set that XmlSerializer can read or that can be built from a JSON node. It holds the
 * pictures, the purchase item and the date window. Its status comes from the files on disk and
 * from whether DateFrame is active. The list of visible pictures and the chosen cover index are
 * worked out when first needed and then cached. Purchase state is read from the Soomla store
 * inventory.
 */
using Soomla.Store;
using SimpleJSON;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace DLC
{
	public class PictureSet
	{
		/// <summary>
		/// -1 means the visible pictures have not been counted yet; AvailableSize and
		/// GetAvailablePicture count them on first use.
		/// </summary>
		private int _availableSize = -1;

		public int Version;

		public int CoverIndex;

		public bool CoverIndexIsRandomized;

		/// <summary>
		/// A non-empty item ID marks the set as paid. TradingItem looks this ID up through Content.
		/// </summary>
		[XmlElement]
		public string _itemID = string.Empty;

		public bool Availability = true;

		[XmlAttribute]
		public string Alias;

		public string Name;

		public string Description = string.Empty;

		public PictureSetStatus Status;

		[XmlAttribute]
		public int Size;

		[XmlAttribute]
		public bool Autoload;

		[XmlAttribute]
		public bool PackageFavorite;

		[XmlElement("DateFrame")]
		public DateFrame DateFrame = new DateFrame();

		[XmlAttribute("_couldBePurchased")]
		public bool _couldBePurchased = true;

		public bool IsPromoted;

		[XmlAttribute]
		public int _freePictures;

		[XmlArrayItem("Picture")]
		public Picture[] Pictures;

		/// <summary>
		/// -1 means no cover has been chosen yet; Update resets it to this value.
		/// </summary>
		private int _presetCoverIndex = -1;

		/// <summary>
		/// Maps each visible position (0, 1, 2 …) to the IndexInPictureSet of a picture whose
		/// DateFrame or VisibilityDateFrame is active.
		/// </summary>
		private Dictionary<int, int> _availablePictures = new Dictionary<int, int>();

		[XmlIgnore]
		public int AvailableSize
		{
			get
			{
				if (_availableSize < 0)
				{
					UpdatePicturesAvailability();
				}
				return _availableSize;
			}
		}

		[XmlIgnore]
		public TradingItem TradingItem
		{
			get
			{
				return Content.GetTradingItemByItemID(_itemID);
			}
			set
			{
				if (value != null)
				{
					_itemID = value.ItemID;
				}
				else
				{
					_itemID = string.Empty;
				}
			}
		}

		[XmlIgnore]
		public bool IsPaid
		{
			get
			{
				return !string.IsNullOrEmpty(_itemID);
			}
		}

		[XmlIgnore]
		public string ProductId
		{
			get
			{
				if (TradingItem != null)
				{
					return TradingItem.ProductID;
				}
				return null;
			}
		}

		[XmlIgnore]
		private string ArchiveName
		{
			get
			{
				return Alias + ".zip";
			}
		}

		[XmlIgnore]
		public string Cost
		{
			get
			{
				if (string.IsNullOrEmpty(ProductId))
				{
					return string.Empty;
				}
				PurchasableVirtualItem purchasableItemWithProductId = StoreInfo.GetPurchasableItemWithProductId(ProductId);
				MarketItem marketItem = ((PurchaseWithMarket)purchasableItemWithProductId.PurchaseType).MarketItem;
				string marketPriceAndCurrency = marketItem.MarketPriceAndCurrency;
				// Uses the store's localized price text when it has one; otherwise it uses "$"
				// plus the price to two decimals, so 4.99 gives "$4.99".
				return (!string.IsNullOrEmpty(marketPriceAndCurrency)) ? marketPriceAndCurrency : ("$" + marketItem.Price.ToString("F2"));
			}
		}

		[XmlIgnore]
		public string ArchivePath
		{
			get
			{
				return FileUtils.CombinePath(URLManager.ArchivesRoot, ArchiveName);
			}
		}

		public bool IsAvailable
		{
			get
			{
				return AllFilesIsExists && Status == PictureSetStatus.Available;
			}
		}

		public bool AllFilesIsExists
		{
			get
			{
				bool allExist = true;
				// Stops at the first picture whose cover or vector file is missing. With Size 0
				// the result is true.
				for (int i = 0; allExist && i < Size; i++)
				{
					Picture picture = IteratePicture(i);
					allExist = (allExist && File.Exists(picture.CoverPath) && File.Exists(picture.VectorPath));
				}
				return allExist;
			}
		}

		private bool IsDownloaded
		{
			get
			{
				return File.Exists(ArchivePath);
			}
		}

		public bool IsCoverAvailable
		{
			get
			{
				return File.Exists(CoverPath);
			}
		}

		[XmlIgnore]
		public bool ShouldBeDisplayed
		{
			get
			{
				// The set is shown only if it is enabled and has visible pictures. In addition,
				// its date window must be active, or it must be a paid set that is already owned.
				return Availability && AvailableSize > 0 && (DateFrame.IsActive || (IsPaid && !_couldBePurchased));
			}
		}

		[XmlIgnore]
		public bool HasFreePictures
		{
			get
			{
				return _freePictures > 0;
			}
		}

		[XmlIgnore]
		public bool CouldBeDownloaded
		{
			get
			{
				// True when the set's files are not yet on the device, or when it has any free
				// pictures.
				return Status == PictureSetStatus.NotDownloaded || HasFreePictures;
			}
		}

		[XmlIgnore]
		public bool CouldBePurchased
		{
			get
			{
				return _couldBePurchased;
			}
			set
			{
				_couldBePurchased = value;
			}
		}

		private int _finalCoverIndex
		{
			get
			{
				// The cover is picked once. Randomized sets pick a random index in [0, Size) and
				// pass it through UpdateCoverIndex. Other sets clamp CoverIndex to [0, Size - 1],
				// so CoverIndex 7 with Size 5 gives 4.
				if (CoverIndexIsRandomized && _presetCoverIndex == -1)
				{
					_presetCoverIndex = UnityEngine.Random.Range(0, Size);
					_presetCoverIndex = UpdateCoverIndex(_presetCoverIndex);
				}
				else if (_presetCoverIndex == -1)
				{
					_presetCoverIndex = CoverIndex;
					_presetCoverIndex = Mathf.Max(_presetCoverIndex, 0);
					_presetCoverIndex = Mathf.Min(_presetCoverIndex, Size - 1);
				}
				return _presetCoverIndex;
			}
		}

		/// <summary>
		/// When the device is online and the local Covers folder exists, returns the requested
		/// index if a cover file with that number is there. Otherwise it returns the number read
		/// from the last file listed. Each number is the text after the first underscore in the
		/// path, up to ".jpg", minus one, so "_3.jpg" gives 2. When offline, or when the folder is
		/// missing, the input comes back unchanged.
		/// </summary>
		private int UpdateCoverIndex(int currentCoverIndex)
		{
			int coverIndex = currentCoverIndex;
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				string coversFolder = FileUtils.CombinePath(Location.Local, "Textures", "Packages", Alias, "Covers");
				if (Directory.Exists(coversFolder))
				{
					string[] files = Directory.GetFiles(coversFolder);
					foreach (string file in files)
					{
						coverIndex = int.Parse(file.Split('_')[1].Split(new string[1] { ".jpg" }, System.StringSplitOptions.None)[0]) - 1;
						if (coverIndex == currentCoverIndex)
						{
							return currentCoverIndex;
						}
					}
				}
			}
			return coverIndex;
		}

		[XmlIgnore]
		public string CoverPath
		{
			get
			{
				// Returns null when the chosen index is out of range or that picture slot is
				// empty.
				if (Size > _finalCoverIndex && _finalCoverIndex >= 0 && Pictures[_finalCoverIndex] != null)
				{
					return Pictures[_finalCoverIndex].CoverPath;
				}
				return null;
			}
		}

		[XmlIgnore]
		public string ExternalCoverPath
		{
			get
			{
				if (Size > _finalCoverIndex && _finalCoverIndex >= 0)
				{
					return Pictures[_finalCoverIndex].ExternalCoverPath;
				}
				return null;
			}
		}

		[XmlIgnore]
		public string ExternalArchivePath
		{
			get
			{
				return FileUtils.CombinePath("http://coloring.content.example/v2/", Alias + ".zip");
			}
		}

		public PictureSet()
		{
		}

		/// <summary>
		/// Size is still 0 at this point, so the set starts with an empty picture array and is
		/// marked as not purchasable.
		/// </summary>
		public PictureSet(string name)
		{
			Alias = name;
			Name = name;
			Pictures = new Picture[Size];
			_couldBePurchased = false;
		}

		/// <summary>
		/// Order matters here. _updatePicturesList reads Size and, through IsPaid, _itemID, so both
		/// are set before it runs. IsPromoted is read only if the node's serialized text contains
		/// "promoted" anywhere.
		/// </summary>
		public PictureSet(JSONNode node)
		{
			Availability = node["availability"].AsBool;
			Alias = node["package_id"];
			Name = node["name"];
			Description = node["description"];
			_itemID = node["item_id"];
			Size = node["size"].AsInt;
			Autoload = node["autoload"].AsBool;
			Status = PictureSetStatus.NotDownloaded;
			Version = node["version"].AsInt;
			DateFrame = new DateFrame(node["timeframe"]);
			if (node.ToString().Contains("promoted"))
			{
				IsPromoted = node["promoted"].AsBool;
			}
			else
			{
				IsPromoted = false;
			}
			_updatePicturesList(node["images"]);
			CoverIndex = node["cover_index"].AsInt;
			CoverIndexIsRandomized = node["cover_index_is_randomized"].AsBool;
			UpdatePurchaseStatus();
		}

		public bool BelongsToSection(StoreSection section)
		{
			return false;
		}

		/// <summary>
		/// Applies the incoming data only when its Version is strictly newer. It also clears the
		/// cached cover and recounts the visible pictures.
		/// </summary>
		public void Update(PictureSet pictureSet)
		{
			if (Version < pictureSet.Version)
			{
				Availability = pictureSet.Availability;
				Name = pictureSet.Name;
				Description = pictureSet.Description;
				TradingItem = pictureSet.TradingItem;
				Size = pictureSet.Size;
				Pictures = pictureSet.Pictures;
				Autoload = pictureSet.Autoload;
				DateFrame = pictureSet.DateFrame;
				IsPromoted = pictureSet.IsPromoted;
				Version = pictureSet.Version;
				CoverIndex = pictureSet.CoverIndex;
				CoverIndexIsRandomized = pictureSet.CoverIndexIsRandomized;
				_presetCoverIndex = -1;
				UpdatePicturesAvailability();
				UpdatePurchaseStatus();
			}
		}

		/// <summary>
		/// For positions present in both arrays, copies only each picture's IsStrictlyFree flag,
		/// and only when the incoming Version is the same or newer.
		/// </summary>
		public void UpdatePictures(PictureSet pictureSet)
		{
			if (Version <= pictureSet.Version)
			{
				for (int i = 0; i < Pictures.Length; i++)
				{
					if (i < pictureSet.Pictures.Length)
					{
						Pictures[i].IsStrictlyFree = pictureSet.Pictures[i].IsStrictlyFree;
					}
				}
			}
		}

		/// <summary>
		/// First fills every slot with a default picture that is free only when the set is unpaid.
		/// JSON entries then replace slots by index. An entry with no index gets -1 and is dropped
		/// by the range check, and an entry with no image number uses its index. Entries that fail
		/// to parse are skipped. _freePictures counts only the placed JSON entries that are free,
		/// so a repeated index is counted again.
		/// </summary>
		private void _updatePicturesList(JSONNode node)
		{
			_freePictures = 0;
			Pictures = new Picture[Size];
			for (int i = 0; i < Size; i++)
			{
				Pictures[i] = new Picture(Alias, i);
				Pictures[i].IsStrictlyFree = !IsPaid;
			}
			if (node != null)
			{
				foreach (JSONNode item in node.AsArray)
				{
					try
					{
						int index = (!string.IsNullOrEmpty(item["index"])) ? item["index"].AsInt : (-1);
						int image = (!string.IsNullOrEmpty(item["image"])) ? item["image"].AsInt : index;
						Picture picture = new Picture(Alias, index, image);
						picture.IsStrictlyFree = (item["free"].AsBool || !IsPaid);
						picture.DateFrame = new DateFrame(item["timeframe"]);
						picture.VisibilityDateFrame = ((item["visibility_timeframe"] == null) ? picture.DateFrame : new DateFrame(item["visibility_timeframe"]));
						picture.FreeDateFrame = ((item["free_timeframe"] == null) ? DateFrame.Expired : new DateFrame(item["free_timeframe"]));
						if (picture.IndexInPictureSet >= 0 && picture.IndexInPictureSet < Size)
						{
							Pictures[picture.IndexInPictureSet] = picture;
							if (picture.IsFree)
							{
								_freePictures++;
							}
						}
					}
					catch
					{
					}
				}
			}
			UpdatePicturesAvailability();
		}

		/// <summary>
		/// Copies the first Size pictures into an array one larger, then appends the new picture.
		/// The visible-picture mapping is not recounted.
		/// </summary>
		public Picture AppendPicture(Picture picture)
		{
			Picture[] array = new Picture[Size + 1];
			for (int i = 0; i < Size; i++)
			{
				array[i] = Pictures[i];
			}
			array[Size] = picture;
			Pictures = array;
			Size++;
			return picture;
		}

		/// <summary>
		/// If a picture with the same alias and index already exists, the set is left unchanged and
		/// the argument, not the existing picture, is returned.
		/// </summary>
		public Picture AddPicture(Picture picture)
		{
			Picture existing = GetPictureByAliasAndIndex(picture.PictureSetAlias, picture.IndexInPictureSet);
			return (existing != null) ? picture : AppendPicture(picture);
		}

		/// <summary>
		/// A linear scan over the first Size slots.
		/// </summary>
		public Picture GetPictureByAliasAndIndex(string alias, int index)
		{
			if (Size > 0)
			{
				int i = 0;
				do
				{
					Picture picture = IteratePicture(i);
					if (picture.PictureSetAlias == alias && picture.IndexInPictureSet == index)
					{
						return picture;
					}
					i++;
				}
				while (i < Size);
			}
			return null;
		}

		private Picture IteratePicture(int index)
		{
			if (index >= 0 && index < Pictures.Length)
			{
				return Pictures[index];
			}
			return null;
		}

		/// <summary>
		/// For sets that are not regular, index is a raw array position. For regular sets it is a
		/// visible position. For example, if only pictures 0 and 3 are active, index 1 returns the
		/// picture at index 3.
		/// </summary>
		public Picture GetAvailablePicture(int index)
		{
			if (_availableSize < 0)
			{
				UpdatePicturesAvailability();
			}
			if (!Content.IsSetRegular(Alias))
			{
				return IteratePicture(index);
			}
			if (index >= 0 && index < _availablePictures.Count)
			{
				return GetPictureByAliasAndIndex(Alias, _availablePictures[index]);
			}
			return null;
		}

		/// <summary>
		/// An inactive date window overrides everything and gives Obsolete. Otherwise the status is
		/// Available when all files exist, NotUnpacked when only the archive exists, and
		/// NotDownloaded when neither exists.
		/// </summary>
		public void UpdateStatus()
		{
			Status = ((!AllFilesIsExists) ? PictureSetStatus.NotUnpacked : PictureSetStatus.Available);
			if (!IsDownloaded && Status == PictureSetStatus.NotUnpacked)
			{
				Status = PictureSetStatus.NotDownloaded;
			}
			if (!DateFrame.IsActive)
			{
				Status = PictureSetStatus.Obsolete;
			}
		}

		/// <summary>
		/// Goes through the whole Pictures array, not only the first Size slots, and rebuilds the
		/// mapping from scratch.
		/// </summary>
		public void UpdatePicturesAvailability()
		{
			_availableSize = 0;
			_availablePictures = new Dictionary<int, int>();
			foreach (Picture picture in Pictures)
			{
				if (picture.DateFrame.IsActive || picture.VisibilityDateFrame.IsActive)
				{
					_availablePictures.Add(_availableSize, picture.IndexInPictureSet);
					_availableSize++;
				}
			}
		}

		public void UpdateStatus(bool flag)
		{
			_couldBePurchased = flag;
		}

		/// <summary>
		/// A balance of 0 makes the set purchasable and any other balance marks it as owned. If the
		/// inventory call throws, the set is treated as purchasable.
		/// </summary>
		public void UpdatePurchaseStatus()
		{
			try
			{
				int itemBalance = StoreInventory.GetItemBalance(ProductId);
				if (itemBalance == 0)
				{
					_couldBePurchased = true;
				}
				else
				{
					_couldBePurchased = false;
				}
			}
			catch
			{
				_couldBePurchased = true;
			}
		}

		public void UpdatePurchaseStatus(bool val)
		{
			_couldBePurchased = val;
		}
	}
}
