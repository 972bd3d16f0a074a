/*
 * Keeps a list of pictures, each identified by an alias and index pair, and stores it as JSON in
 * PlayerPrefs under one key. Load replaces the static instance with the stored list, or with an
 * empty one if nothing is stored. Add skips pairs already present, and Save writes the whole list
 * back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Torrotro.Coloring.Assets {
    [Serializable]
    public class PicturesInProgress {
        private const string DbKey = "ColoringTorrotro.PicturesInProgress";

        [Serializable]
        public class PictureIdentifier {
            public string Alias;
            public int Index;
        }

        private static PicturesInProgress _instance;

        public List<PictureIdentifier> Identifiers = new List<PictureIdentifier>();

        /// <summary>
        /// Contains is a linear scan, so pairs added through Add stay unique, at O(n) cost per
        /// call.
        /// </summary>
        public void Add(string alias, int index) {
            if (!Contains(alias, index))
                Identifiers.Add(new PictureIdentifier {
                    Alias = alias,
                    Index = index
                });
        }

        public bool Contains(string alias, int index) {
            for (var i = 0; i < Identifiers.Count; i++) {
                if (Identifiers[i].Index == index && Identifiers[i].Alias == alias)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Serializes the public Identifiers list and flushes PlayerPrefs immediately.
        /// </summary>
        public void Save() {
            PlayerPrefs.SetString(DbKey, JsonUtility.ToJson(this));
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Each call rereads storage, so additions to an earlier instance that were not saved are
        /// not seen.
        /// </summary>
        public static PicturesInProgress Load() {
            if (PlayerPrefs.HasKey(DbKey))
                _instance = JsonUtility.FromJson<PicturesInProgress>(PlayerPrefs.GetString(DbKey));
            else
                _instance = new PicturesInProgress();

            return _instance;
        }
    }
}
