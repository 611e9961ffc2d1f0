/*
 * Reports conversion: every PAGE's appletMoniker and pageName attributes are replaced by one key
 * attribute, then the REPORTS element loses its timestamp and version attributes. A REPORTS
 * element must be present, since it is dereferenced without a check.
 */
using System;
using System.Xml;
using Welririx.Core.ConfigurationNew;

namespace Welririx.Core.ConfigurationNew.Conversion
{
    class ReportsConfigConverter : ConfigConverter
    {
        protected override string ConfigName
        {
            get { return "Reports"; }
        }

        protected override void DoCustomConversion(XmlDocument doc)
        {
            ConsolidatePageKeys(doc);

            XmlElement root = (XmlElement)doc.SelectSingleNode("/descendant::REPORTS");
            root.RemoveAttribute("timestamp");  // get rid of the timstamp
            root.RemoveAttribute("version");    // Get rid of the version
        }

        private static void ConsolidatePageKeys(XmlDocument doc)
        {
            XmlNodeList nodeList = doc.SelectNodes("/descendant::PAGE");

            foreach (XmlElement child in nodeList)
            {
                string appletMoniker = child.GetAttribute("appletMoniker");
                string pageName = child.GetAttribute("pageName");
                // The two values are joined with a colon: appletMoniker="Inbox" and
                // pageName="Main" give key="Inbox:Main". A missing attribute counts as empty, so a
                // missing appletMoniker gives key=":Main".
                string key = String.Join(":", new string[] { appletMoniker, pageName });
                child.RemoveAttribute("appletMoniker");
                child.RemoveAttribute("pageName");
                child.SetAttribute("key", key);
            }
        }
    }
}
