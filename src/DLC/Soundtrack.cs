/*
 * Serializable record of a downloadable track. It is filled from a JSON node (filename, track_id,
 * url_location, filelength) or copied field by field from another Soundtrack by Update, which has
 * no version check.
 */
using System;
using DLC;
using SimpleJSON;
using UnityEngine;
using System.Xml.Serialization;

namespace DLC {
    [Serializable]
    public class Soundtrack {

        public int TrackLength;

        public string TrackId = string.Empty;
        public string TrackUrl = string.Empty;
        public string FileName = string.Empty;

        public Soundtrack() {}
        public Soundtrack(JSONNode node)
        {
            FileName = (string)node["filename"];
            TrackId = (string)node["track_id"];
            TrackUrl = (string)node["url_location"];
            TrackLength = node["filelength"].AsInt;
        }

        public void Update(Soundtrack Track) {
            FileName = Track.FileName;
            TrackId = Track.TrackId;
            TrackLength = Track.TrackLength;
            TrackUrl = Track.TrackUrl;
        }
    }
}
