/*
 * Serializable banner record built from a JSON node or by XML deserialization. Its XmlIgnore
 * properties look up ids through Content on every read. ImageURL is used both as a server path and
 * as a path under local storage, and isCoverAvailable checks the local file. Update replaces every
 * field except BannerID, and only when the incoming Version is higher.
 */
using System;
using SimpleJSON;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;

namespace DLC {
    [Serializable]
    public class StoreBanner {
        [XmlIgnoreAttribute]
        public string FullImageURL {
            get {
                return URLManager.ServerPath(ImageURL);
            }
        }

        public int Version;

        public string BannerID = string.Empty;
        public string ItemID = string.Empty;
        public string ImageURL = string.Empty;
        public Vector2 Size = new Vector2(0f, 0f);

        /// <summary>
        /// This is a get-only property, so it is not serialized. Each read checks the file system
        /// again.
        /// </summary>
        public bool isCoverAvailable {

            get {
                return File.Exists(CoverPath);
            }
        }

        [XmlIgnoreAttribute]
        public string CoverPath {
            
            get {
                return FileUtils.CombinePath(Location.Local , ImageURL);
            }
        }

        public bool ShowText;
        public Vector2 TextPosition = new Vector2(0f, 0f);
        public Color32 TextColor = Color.clear;
        public Vector2 TextFieldSize = new Vector2(0f, 0f);
        public int FontSize;

        /// <summary>
        /// Serialized as an Intercepts element that holds one Item element per id.
        /// </summary>
        [XmlArray("Intercepts")]
        [XmlArrayItem("Item")]
        public string[] InterceptsIDs = new string[0];

        /// <summary>
        /// Builds a new list on each access, with one lookup result per id in the same order.
        /// </summary>
        [XmlIgnoreAttribute]
        public List<TradingItem>  Intercepts {
            get {
                List<TradingItem> res = new List<TradingItem>();
                foreach (var t in InterceptsIDs)
                {
                    res.Add(Content.GetTradingItemByItemID(t));
                }
                return res;
            }
        }

        /// <summary>
        /// List.Contains uses Equals, and TradingItem does not override it. The match is therefore
        /// by reference, against the objects Content returns for id and for InterceptsIDs.
        /// </summary>
        public bool CanIntercept(string id) {
            return Intercepts.Contains(Content.GetTradingItemByItemID(id));
        }

            

        [XmlIgnoreAttribute]
        public TradingItem TradingItem{
            get { 
                return Content.GetTradingItemByItemID(ItemID); 
            }
        }

        /// <summary>
        /// Always returns the empty string, whatever ShowText says.
        /// </summary>
        [XmlIgnoreAttribute]
        public string Text{
            get {
                    return string.Empty;
            }
        }




        public StoreBanner() {
        }

        public StoreBanner(JSONNode node)
        {
            
            Version = node["version"].AsInt;
            BannerID = (string)node["banner_id"];
            ItemID = (string)node["item_id"];
            ImageURL = (string)node["image_url"];
            Size = new Vector2(node["width"].AsInt, node["height"].AsInt);
            ShowText = node["show_text"].AsBool;
            TextPosition = new Vector2(node["text_position"]["left"].AsInt, node["text_position"]["bottom"].AsInt);
            // The JSON color array holds r, g, b and a as floats from 0 to 1. The Color-to-Color32
            // conversion scales them, so [1, 0, 0, 1] becomes (255, 0, 0, 255).
            TextColor = new Color(node["color"][0].AsFloat, node["color"][1].AsFloat, node["color"][2].AsFloat, node["color"][3].AsFloat);
            TextFieldSize = new Vector2(node["text_size"]["width"].AsInt, node["text_size"]["height"].AsInt);
            FontSize = node["text_size"]["font"].AsInt;
            // The intercepts key is optional. When it is absent, InterceptsIDs keeps its
            // empty-array default.
            JSONArray js = node["intercepts"] as JSONArray;
            if (js != null) {
                InterceptsIDs = new string[js.Count];
                int index = 0;
                foreach (JSONNode val in js)
                {
                    InterceptsIDs[index++] = (string)val;
                }
            }
        }

        public void Update(StoreBanner banner) {
            // A record with an equal or lower Version is ignored completely, so the server must
            // raise the version for any change to apply.
            if (Version < banner.Version) {
                ItemID = banner.ItemID;
                ImageURL = banner.ImageURL;
                Size = banner.Size;
                ShowText = banner.ShowText;
                TextPosition = banner.TextPosition;
                TextColor = banner.TextColor;
                TextFieldSize = banner.TextFieldSize;
                FontSize = banner.FontSize;
                InterceptsIDs = banner.InterceptsIDs;
                Version = banner.Version;
            }
        }

    }
}
