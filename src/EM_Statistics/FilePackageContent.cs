using System.Collections.Generic;
using System.Xml.Serialization;
using EM_Statistics.DisplayPage;

namespace EM_Statistics {
    /// <summary>
    /// A base output file, its alternatives and the tables shown for them.
    /// </summary>
    public class FilePackageContent {
        [XmlAttribute]
        public string Key;
        [XmlAttribute]
        public string PathBase;
        [XmlArrayItem("Path")]
        public List<string> PathsAlt = new List<string>();
        [XmlArrayItem("Table")]
        public List<DisplayTable> DisplayTables = new List<DisplayTable>();
    }
}
