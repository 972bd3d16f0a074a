/*
 * Holds every parsed store array and can intersect two contents. For each category it keeps only
 * the entries of this content whose Id also occurs in the other, comparing them through a private
 * comparer based on IHaveId.Id.
 */
using System.Collections.Generic;
using System.Linq;
using Torrotro.Downloadable.Models;

namespace Torrotro.Downloadable.Models
{
	public class StoreContent
	{
		public PictureSet[] PictureSets;
		public Banner[] Banners;
		public Section[] Sections;
		public SoundTrack[] SoundTracks;
		public TradingItem[] TradingItems;

		public StoreContent Intersect(StoreContent other){
			var content = new StoreContent ();
			content.PictureSets = Intersect (PictureSets, other.PictureSets);
			content.Banners = Intersect (Banners, other.Banners);
			content.Sections = Intersect (Sections, other.Sections);
			content.SoundTracks = Intersect (SoundTracks, other.SoundTracks);
			content.TradingItems = Intersect (TradingItems, other.TradingItems);
			return content;
		}

		/// <summary>
		/// Enumerable.Intersect keeps the order of the first sequence and drops duplicates by Id; a
		/// null array on either side makes it throw ArgumentNullException.
		/// </summary>
		private T[] Intersect<T>(IEnumerable<T> it, IEnumerable<T> other) where T : IHaveId{
			return it.Intersect (other, new EqualityComparer<T> ()).ToArray ();
		}

		private class EqualityComparer<T> : IEqualityComparer<T> where T : IHaveId{
			public bool Equals(T x, T y){
				return x.Id == y.Id;
			}

			public int GetHashCode (T obj)
			{
				// The hash depends only on the type name and Id, which keeps it consistent with
				// Equals; a null Id concatenates as an empty string.
				return (typeof(T).ToString() + obj.Id).GetHashCode ();
			}
		}
	}
}
