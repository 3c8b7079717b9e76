using EM_Statistics.Old_EMS_Classes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using EM_Statistics;

namespace StatisticsPresenter {
    static class Program {

        /// <summary>
        /// Shows the results file named by the first argument.
        /// </summary>
        [STAThread]
        static void Main(string[] args) {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(CreateForm(args[0]));
        }

        /// <summary>
        /// Reads the results file and builds the main window on it.
        /// </summary>
        internal static PresenterMainForm CreateForm(string resultsPath) {
            using(StreamReader reader = new StreamReader(resultsPath)) {
                Results results = (Results)new XmlSerializer(typeof(Results)).Deserialize(reader);
                return new PresenterMainForm(results.Selectors, results.FilePackages);
            }
        }
    }

    /// <summary>
    /// The root of a results file: the table selectors, and the file packages with their tables.
    /// </summary>
    public class Results {
        [XmlArrayItem("Button", typeof(EMS_SelectorButton))]
        [XmlArrayItem("Group", typeof(EMS_SelectorButtonGroup))]
        [XmlArrayItem("Iterated", typeof(EMS_SelectorButtonIterated))]
        public List<EMS_SelectorBase> Selectors = new List<EMS_SelectorBase>();
        [XmlArrayItem("FilePackage")]
        public List<FilePackageContent> FilePackages = new List<FilePackageContent>();
    }
}
