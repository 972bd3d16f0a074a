/*
 * Holds an inclusive date range checked against DateHelper's current date, with DateTime.MinValue
 * and MaxValue meaning no start or end bound. In XML the dates travel only through the string
 * properties as yyyy/MM/dd, and an unbounded side is written as an empty string. The string
 * setters ignore null or empty input, so a missing JSON field or empty element keeps the unbounded
 * default.
 */
using System.Xml.Serialization;
using SimpleJSON;

namespace DLC {
    public class DateFrame{
        [XmlIgnore]
        public System.DateTime StartDate = System.DateTime.MinValue;
        [XmlIgnore]
        public System.DateTime EndDate = System.DateTime.MaxValue;

        public DateFrame() {
            StartDateString = string.Empty;
            EndDateString = string.Empty;
            StartDate = System.DateTime.MinValue;
            EndDate = System.DateTime.MaxValue;
        }

        public DateFrame(System.DateTime start, System.DateTime end) {
            StartDate = start;
            EndDate = end;
        }

        public DateFrame(JSONNode node) {
            StartDateString = (string) node["start_date"];
            EndDateString = (string) node["end_date"];
        }

        public static DateFrame Expired {
            get {
                // Both bounds lie a year back, so IsActive is false for any present date.
                return new DateFrame(System.DateTime.Now.AddYears(-1), System.DateTime.Now.AddYears(-1));
            }

        }


        [XmlIgnore]
        public bool IsActive {
            get {
                var date = DateHelper.GetCurrentDateAsDateTime();
                // if present date is on or after the start date and equal to or less than the end date
                return (System.DateTime.Compare(date, StartDate) >= 0 && !(System.DateTime.Compare(date, EndDate) > 0));
            }
        }

        [XmlElement("StartDateString")]
        public string StartDateString {
            get { 
                // Only the date part is written, so a time of day set through the DateTime
                // constructor is lost on save and reload.
                return !StartDate.Equals(System.DateTime.MinValue) ? StartDate.ToString(@"yyyy/MM/dd") : string.Empty;
            }
            set {
                if(!string.IsNullOrEmpty(value))
                StartDate = DateHelper.ParseStringToDate(value);
            }
        }

        [XmlElement("EndDateString")]
        public string EndDateString {
            get { 
                return !EndDate.Equals(System.DateTime.MaxValue) ? EndDate.ToString(@"yyyy/MM/dd") : string.Empty;
            }
            set {
                if(!string.IsNullOrEmpty(value))
                EndDate = DateHelper.ParseStringToDate(value);
            }
        }

        /// <summary>
        /// Copies through the strings, so an unbounded side in the source leaves this frame's
        /// existing bound in place rather than clearing it.
        /// </summary>
        public void Update(DateFrame dateFrame) {
            StartDateString = dateFrame.StartDateString;
            EndDateString = dateFrame.EndDateString;
        }

        public class Json {
            public string start_date;
            public string end_date;

            public DateFrame Map() {
                return new DateFrame {
                    StartDateString = start_date,
                    EndDateString = end_date
                };
            }
        }
    }

}
