/*
 * Tracks one pending asset load and reports its progress. The dlc flag decides whether the
 * asset-bundle request or the Resources request is used.
 */
using System;
using Torrotro.Coloring.Assets;
using UnityEngine;

namespace Torrotro.Coloring.Asset {
    public class ResourceItem {
        public bool             dlc;
        public string           sku;
        public ResourceRequest  resourceRequest;
        public AssetBundleRequest assetBundleRequest;

        /// <summary>
        /// Reads only the request that matches dlc, so only that one has to be set. After Destroy
        /// both requests are null and this throws.
        /// </summary>
        public float Progress() {
            if (dlc) return assetBundleRequest.progress;
            else return resourceRequest.progress;
        }

        public void Destroy() {
            resourceRequest = null;
            assetBundleRequest = null;
        }
    }
}
