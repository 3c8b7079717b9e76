using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EM_Statistics.Old_EMS_Classes {
    /// <summary>
    /// What a selector shows: one table, a drop-down of several, or one table per alternative.
    /// </summary>
    public enum EMS_SELECTOR_TYPE { BUTTON, BUTTON_GROUP, BUTTON_ITERATED }

    /// <summary>
    /// A selector of the results file. Each subclass sets SelectorType to its own type.
    /// </summary>
    public abstract class EMS_SelectorBase {
        internal EMS_SELECTOR_TYPE SelectorType;
    }

    /// <summary>
    /// A caption, written as the element's text. XML reads every line break as "\n"; it is kept
    /// as Environment.NewLine, the break that SelectorButton looks for.
    /// </summary>
    public class EMS_Caption {
        string template;

        [XmlText]
        public string Template {
            get { return template; }
            set { template = value.Replace("\r\n", "\n").Replace("\n", Environment.NewLine); }
        }
    }

    /// <summary>
    /// Picks the table whose key is Key.
    /// </summary>
    public class EMS_SelectorButton : EMS_SelectorBase {
        [XmlAttribute]
        public string Key;
        public EMS_Caption Caption;
        [XmlAttribute]
        public string Tooltip = "";

        public EMS_SelectorButton() {
            SelectorType = EMS_SELECTOR_TYPE.BUTTON;
        }
    }

    /// <summary>
    /// A drop-down of buttons and iterated selectors. GroupCaption is null when the group has none.
    /// </summary>
    public class EMS_SelectorButtonGroup : EMS_SelectorBase {
        [XmlArrayItem("Button", typeof(EMS_SelectorButton))]
        [XmlArrayItem("Iterated", typeof(EMS_SelectorButtonIterated))]
        public List<EMS_SelectorButton> Buttons = new List<EMS_SelectorButton>();
        public EMS_Caption GroupCaption;

        public EMS_SelectorButtonGroup() {
            SelectorType = EMS_SELECTOR_TYPE.BUTTON_GROUP;
        }
    }

    /// <summary>
    /// One table per alternative file: the n-th alternative's table has the key Key + "_" + n.
    /// ArrangeAsGroup sets the variants apart with separators inside a group.
    /// </summary>
    public class EMS_SelectorButtonIterated : EMS_SelectorButton {
        internal const string NUMBER_SEPARATOR = "_";

        [XmlAttribute]
        public bool ArrangeAsGroup;

        public EMS_SelectorButtonIterated() {
            SelectorType = EMS_SELECTOR_TYPE.BUTTON_ITERATED;
        }

        /// <summary>
        /// One button per alternative n = 1..count, with this selector's caption and tooltip.
        /// </summary>
        internal List<EMS_SelectorButton> GetButtons(int count) {
            List<EMS_SelectorButton> buttons = new List<EMS_SelectorButton>();
            for(int n = 1; n <= count; n++) {
                buttons.Add(new EMS_SelectorButton() { Key = Key + NUMBER_SEPARATOR + n, Caption = Caption, Tooltip = Tooltip });
            }
            return buttons;
        }
    }
}
