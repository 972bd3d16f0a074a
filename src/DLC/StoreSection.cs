/*
 * Serializable store section that lists content ids of one kind, banners or picture sets, chosen
 * by ContentType. Banners and PictureSets each return an empty list unless ContentType matches,
 * and they look up ids through Content on every read. The JSON constructor parses content_type by
 * enum member name. CompareTo orders sections by descending priority, then by name, and Update
 * copies every field only from a newer Version.
 */
using System;
using SimpleJSON;
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
namespace DLC {
    [Serializable]
    public class StoreSection : IComparable {
        public int Version;
        public string SectionID = string.Empty;
        public string Name = string.Empty;
        public int OrderPriority;
        /// <summary>
        /// Written as an XML attribute. It is filled from the JSON key ignore_filters.
        /// </summary>
        [XmlAttribute]
        public bool AlwaysShowInFilter;
        public StoreSectionContentType ContentType;

        [XmlArray("Content")]
        [XmlArrayItem("ContentItem")]
        public string[] ContentIDs;

        /// <summary>
        /// Replaces a null Name with the empty string so CompareTo never calls CompareTo on null.
        /// </summary>
        [XmlIgnoreAttribute]
        public string ComparableName{

            get {
                return !string.IsNullOrEmpty (Name) ? Name : string.Empty;
            }
        }

        [XmlIgnoreAttribute]
        public List<StoreBanner> Banners {

            get {

                List<StoreBanner>  banners = new List<StoreBanner>();
                // Ids that give no banner are skipped, so the list can be shorter than ContentIDs.
                if (ContentType == StoreSectionContentType.BANNER) {
                    

                    foreach (string id in ContentIDs)
                    {
                        StoreBanner banner = Content.GetBanner(id);
                        if (banner != null) {
                            banners.Add(Content.GetBanner(id));
                        }
                    }
                }
                return banners;
            }
        }
			
        [XmlIgnoreAttribute]
        public List<PictureSet> PictureSets {
            
            get {
                List<PictureSet> sets = new List<PictureSet>();
                if (ContentType == StoreSectionContentType.PICTURE_SETS) {
                    foreach (string id in ContentIDs)
                    {
                        // Unlike Banners, the lookup result is added without a null check.
                        sets.Add(Content.GetPictureSet(id));
                    }
                }
                return sets;
            }
        }

        [XmlIgnoreAttribute]
        public string SectionUIObjectName{
            get {
                return "StoreSection " + SectionID;
            }
        }



        public StoreSection() {

        }

        public StoreSection(JSONNode node)
        {

            Version = node["version"].AsInt;
            SectionID = (string)node["section_id"];
            Name = (string)node["name"];
            OrderPriority = node["order"].AsInt;
            AlwaysShowInFilter = node["ignore_filters"].AsBool;
            // The string must match a member name of StoreSectionContentType exactly. Any other
            // value makes Enum.Parse throw.
            ContentType = (StoreSectionContentType)Enum.Parse(typeof(StoreSectionContentType), (string)node["content_type"]);

            JSONArray js = node["items"] as JSONArray;
            // Expects an items array, because js.Count is read directly.
            ContentIDs = new string[js.Count];

            int index = 0;
            foreach (JSONNode val in js) {
                ContentIDs [index++] = (string)val;
            }
        }

        /// <summary>
        /// A null argument returns 1, so nulls sort first. For priorities 5 and 2, 5.CompareTo(2)
        /// is 1, negated to -1, so the section with priority 5 comes first. When priorities are
        /// equal, names are compared with the culture-sensitive string CompareTo.
        /// </summary>
        public int CompareTo(object obj) {
            if (obj == null) return 1;

            StoreSection otherSection = obj as StoreSection;
            if (otherSection != null) {
                
                int prioritySort = OrderPriority.CompareTo(otherSection.OrderPriority);
                return prioritySort != 0 ? -1 * prioritySort : ComparableName.CompareTo(otherSection.ComparableName);
            } else
                throw new ArgumentException("Object is not a Section");
        }

        public void Update(StoreSection section) {
            if (Version < section.Version) {
                SectionID = section.SectionID;
                Name = section.Name;
                AlwaysShowInFilter = section.AlwaysShowInFilter;
                OrderPriority = section.OrderPriority;
                ContentType = section.ContentType;
                ContentIDs = section.ContentIDs;
                Version = section.Version;
            }
        }
    }
}
