/*
 * Task manager conversion under the name given to the constructor. Every DEFAULT element anywhere
 * is renamed PROVIDER, and on TASK elements the TaskRepeat and TaskType attributes are renamed
 * taskRepeat and taskType with their values kept.
 */
using System.Xml;
using Welririx.Core.ConfigurationNew;

namespace Welririx.Core.ConfigurationNew.Conversion
{
    class TaskManagerConfigConverter : ConfigConverter
    {
        private string _ConfigName;
        public TaskManagerConfigConverter(string configName)
        {
            _ConfigName = configName;
        }

        protected override string ConfigName
        {
            get { return _ConfigName; }
        }

        protected override void DoCustomConversion(XmlDocument doc)
        {
            XmlNodeList nodeList = doc.SelectNodes("/descendant::DEFAULT");

            foreach (XmlElement child in nodeList)
            {
                // The list was selected before any renaming, so it still holds the original
                // DEFAULT elements; each is replaced in its parent by a PROVIDER copy.
                ConversionUtilities.RenameNode(child, "PROVIDER");
            }

            nodeList = doc.SelectNodes("/descendant::TASK");

            foreach (XmlElement child in nodeList)
            {
                if (child.HasAttribute("TaskRepeat"))
                {
                    string taskRepeat = child.GetAttribute("TaskRepeat");
                    child.RemoveAttribute("TaskRepeat");
                    child.SetAttribute("taskRepeat", taskRepeat);
                }

                if (child.HasAttribute("TaskType"))
                {
                    string taskType = child.GetAttribute("TaskType");
                    child.RemoveAttribute("TaskType");
                    child.SetAttribute("taskType", taskType);
                }
            }
        }
    }
}
