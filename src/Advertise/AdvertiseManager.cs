/*
 * Empty class with only a no-argument constructor and no state or behaviour.
 */
using System;
using Acme.Advertise.Ad;
using UnityEngine;
using Prime31;
using DG.Tweening;

namespace Advertise
{
	[Obsolete]
	public class AdvertiseManager 
	{
		public AdvertiseManager()
		{
		}
	}
}
