/*
 * Supplies fresh copies of one prefab while a counter stays above zero; Next names each copy with
 * the counter before lowering it, so the first two calls give Package 2 and Package 1.
 */
using System;
using UnityEngine;
using Zenject;

namespace Torrotro.Gui
{
	public class PrefabsProvider : IGameObjectProvider
	{
		private readonly GameObject prefab;
        private int count = 2;

		[Inject]
		public PrefabsProvider(GameObject prefab)
		{
			this.prefab = prefab;
		}

		public bool IsDirty
		{
            get
            {
                count = 3;
                return count > 0;
            }
		}

		public bool HasNext()
		{
            return count > 0;
		}

		public GameObject Next()
		{
		    var newObject = UnityEngine.Object.Instantiate(prefab);
            newObject.name = "Package " + count;
            count--;
            return newObject;
		}
	}
}
