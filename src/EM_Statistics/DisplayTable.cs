using System.Collections.Generic;
using System.Xml.Serialization;

namespace EM_Statistics.DisplayPage {
    /// <summary>
    /// A table of one file package, picked by the selector button whose key is key.
    /// </summary>
    public class DisplayTable {
        [XmlAttribute]
        public string key;
        public DisplayGraph graph;
        [XmlArrayItem("column")]
        public List<DisplayHeader> columns = new List<DisplayHeader>();
        [XmlArrayItem("row")]
        public List<DisplayHeader> rows = new List<DisplayHeader>();
        /// <summary>
        /// One list per row, in column order.
        /// </summary>
        [XmlArrayItem("row")]
        [XmlArrayItem("cell", NestingLevel = 1)]
        public List<List<DisplayCell>> cells = new List<List<DisplayCell>>();
    }

    /// <summary>
    /// A graph drawn from the table; showTable false keeps the table out of the grid.
    /// </summary>
    public class DisplayGraph {
        [XmlAttribute]
        public bool showTable;
    }

    /// <summary>
    /// A column or row heading. "&lt;br&gt;" in the title breaks the line.
    /// </summary>
    public class DisplayHeader {
        [XmlAttribute]
        public string title = "";
        [XmlAttribute]
        public string tooltip = "";
        [XmlAttribute]
        public bool strong;
        [XmlAttribute]
        public bool hasSeparatorBefore;
        [XmlAttribute]
        public bool hasSeparatorAfter;
    }

    public class DisplayCell {
        [XmlAttribute]
        public string displayValue;
    }
}
