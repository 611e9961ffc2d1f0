/*
 * Tests the converters that turn an old-format config file into a baseline change. The Convert
 * helper writes the given XML into a fresh folder and runs the converter through a baseline-level
 * ConfigContext that has no configuration info. It then reopens the result at production level
 * with the product's ConfigurationInfo and hands back the root's XML, so each test checks renames,
 * removals and renumbering on a small document. The last test runs ConversionRunner from the
 * program's settings instead of through the helper.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Dorveren.PublicSector.Configuration;
using Welririx.Core.ConfigurationNew;
using Welririx.Core.ConfigurationNew.Conversion;
using Xunit;

namespace ConfigEditor.Tests
{
    public class ConverterTests
    {
        /// <summary>
        /// Converts the XML as an old config file, then opens the baseline change it wrote under
        /// configName through ConfigContext and returns the opened root's XML.
        /// </summary>
        private static XmlElement Convert(ConfigConverter converter, string configName, string xml)
        {
            // A new directory per call keeps one conversion from reading another's output.
            string dir = TestFiles.NewDirectory();
            string file = Path.Combine(dir, "old.config");
            File.WriteAllText(file, xml);

            // The context passed to the converter has a null IConfigurationInfo and sits at
            // Baseline level, the level whose change the converter writes.
            converter.Convert(new ConfigContext(dir, CultureInfo.InvariantCulture, null, ChangeLevel.Baseline), file);

            // Of the names these tests use, only Menu is in the stub's configuration list, and
            // GetConfigurationClass gives null for the others. The tests therefore check only the
            // XML from CopyToXml, not element classes.
            var context = new ConfigContext(dir, CultureInfo.InvariantCulture, new ConfigurationInfo(), ChangeLevel.Production);
            var doc = new XmlDocument();
            doc.LoadXml(context.GetConfig(configName).RootElement.CopyToXml());
            return doc.DocumentElement;
        }

        [Fact]
        public void Basic_RemovesCommentsAndNumbersEveryElementAgain()
        {
            var root = Convert(new BasicConfigConverter("MapDrawer"), "MapDrawer",
                "<MAP><!-- old --><LAYER nodeId='7' name='roads'><STYLE/></LAYER></MAP>");

            Assert.Empty(root.SelectNodes("//comment()"));
            // MAP, LAYER and STYLE are numbered 0, 1, 2 in document order, replacing the old 7.
            // nextNodeId becomes 3, the count of elements.
            Assert.Equal(new[] { "0", "1", "2" }, root.SelectNodes("//@nodeId").Cast<XmlAttribute>().Select(a => a.Value));
            Assert.Equal("3", root.GetAttribute("nextNodeId"));
            Assert.Equal("roads", ((XmlElement)root.SelectSingleNode("LAYER")).GetAttribute("name"));
        }

        [Fact]
        public void AssetMenu_RenamesInitParamAndDropsEmptyAccidAndSubmenuConfig()
        {
            // The input has a processing instruction, a misspelled appletintiparam, and one empty
            // and one set accid. Only the empty accid is expected to go.
            var root = Convert(new AssetMenuConfigConverter("AssetMenu"), "AssetMenu",
                "<?xml-stylesheet href='menu.xsl'?><MENU submenuconfig='x'><ITEM appletintiparam='p' accid=''/><ITEM accid='5'>Map</ITEM></MENU>");

            Assert.False(root.HasAttribute("submenuconfig"));
            var items = root.SelectNodes("ITEM").Cast<XmlElement>().ToList();
            Assert.Equal("p", items[0].GetAttribute("appletInitParam"));
            Assert.False(items[0].HasAttribute("appletintiparam"));
            Assert.False(items[0].HasAttribute("accid"));
            Assert.Equal("5", items[1].GetAttribute("accid"));
        }

        [Fact]
        public void Browser_RenamesRootFoldsSettingsAndZeroesEmptyAccid()
        {
            // Attributes of SETTINGS are folded onto the renamed root and win over the root's own,
            // so a becomes "new". An empty accid becomes "0" here, where the AssetMenu converter
            // drops it.
            var root = Convert(new BrowserConfigConverter("QueryDesigner"), "QueryDesigner",
                "<QUERYDESIGNER a='old'><SETTINGS a='new' b='2'/><FIELD accid=''>Name</FIELD></QUERYDESIGNER>");

            Assert.Equal("BROWSER", root.Name);
            Assert.Equal("new", root.GetAttribute("a"));
            Assert.Equal("2", root.GetAttribute("b"));
            Assert.Null(root.SelectSingleNode("SETTINGS"));
            Assert.Equal("0", ((XmlElement)root.SelectSingleNode("FIELD")).GetAttribute("accid"));
        }

        [Fact]
        public void CodeDefAccess_MovesFamiliesUnderTheRenamedRootWhateverNameIsGiven()
        {
            // The name given to the constructor is "ignored", yet the result is read under
            // CodeDefAccess. The WELRIRIX root is replaced by CODEDEFACCESS, which keeps attribute
            // a and takes the families as direct children.
            var root = Convert(new CodeDefAccessConfigConverter("ignored"), "CodeDefAccess",
                "<WELRIRIX a='1'><CODEDEFACCESS><FAMILY name='f1'/><FAMILY name='f2'/></CODEDEFACCESS></WELRIRIX>");

            Assert.Equal("CODEDEFACCESS", root.Name);
            Assert.Equal("1", root.GetAttribute("a"));
            Assert.Equal(new[] { "FAMILY", "FAMILY" }, root.ChildNodes.Cast<XmlElement>().Select(e => e.Name));
            Assert.Null(root.SelectSingleNode("//X"));
        }

        [Fact]
        public void Menu_RenamesNameAndRuleIdAndDropsExclusion()
        {
            // name becomes displayText and ruleid becomes homePageRule, while the text content
            // "Start" is untouched.
            var root = Convert(new MenuConfigConverter(), "Menu",
                "<MENU><ITEM name='Home' ruleid='r1' excludeFromContentEditor='true'>Start</ITEM></MENU>");

            var item = (XmlElement)root.SelectSingleNode("ITEM");
            Assert.Equal("Home", item.GetAttribute("displayText"));
            Assert.Equal("r1", item.GetAttribute("homePageRule"));
            Assert.False(item.HasAttribute("name"));
            Assert.False(item.HasAttribute("ruleid"));
            Assert.False(item.HasAttribute("excludeFromContentEditor"));
        }

        [Fact]
        public void Monikers_PushesPathsDownMergesFamiliesAndDropsDuplicates()
        {
            // The two FAMILY a elements merge into one, and each family's path moves onto its
            // APPLETs. The second x (from p2) is dropped, leaving x:p1 and y:p2. FAMILIES is
            // expected to end up as COMPONENTS, with path q on its COMPONENT.
            var root = Convert(new MonikersConfigConverter(), "Monikers",
                "<MONIKERS><APPLETS>" +
                "<FAMILY name='a' path='p1'><APPLET name='x'/></FAMILY>" +
                "<FAMILY name='a' path='p2'><APPLET name='y'/><APPLET name='x'/></FAMILY>" +
                "</APPLETS><FAMILIES><FAMILY name='c' path='q'><COMPONENT name='k'/></FAMILY></FAMILIES></MONIKERS>");

            var family = (XmlElement)root.SelectSingleNode("APPLETS/FAMILY");
            Assert.Single(root.SelectNodes("APPLETS/FAMILY"));
            Assert.False(family.HasAttribute("path"));
            Assert.Equal(new[] { "x:p1", "y:p2" }, family.ChildNodes.Cast<XmlElement>().Select(a => a.GetAttribute("name") + ":" + a.GetAttribute("path")));
            Assert.Null(root.SelectSingleNode("FAMILIES"));
            Assert.Equal("q", ((XmlElement)root.SelectSingleNode("COMPONENTS/FAMILY/COMPONENT")).GetAttribute("path"));
        }

        [Fact]
        public void Reports_JoinsPageKeysAndDropsTimestampAndVersion()
        {
            // key is appletMoniker, a colon, then pageName. A PAGE without appletMoniker gives
            // ":Q", and pageName is removed after the join.
            var root = Convert(new ReportsConfigConverter(), "Reports",
                "<REPORTS timestamp='1' version='2'><PAGE appletMoniker='A' pageName='P'/><PAGE pageName='Q'/></REPORTS>");

            Assert.False(root.HasAttribute("timestamp"));
            Assert.False(root.HasAttribute("version"));
            Assert.Equal(new[] { "A:P", ":Q" }, root.SelectNodes("PAGE").Cast<XmlElement>().Select(p => p.GetAttribute("key")));
            Assert.Null(root.SelectSingleNode("PAGE/@pageName"));
        }

        [Fact]
        public void TaskManager_RenamesDefaultsAndTaskAttributes()
        {
            // DEFAULT becomes PROVIDER, keeping its name, its text "main" and its OPTION child.
            // The capitalised task attributes are renamed to a lower-case first letter.
            var root = Convert(new TaskManagerConfigConverter("TaskManager"), "TaskManager",
                "<TASKS><DEFAULT name='db'>main<OPTION/></DEFAULT><TASK TaskRepeat='daily' TaskType='mail'/></TASKS>");

            Assert.NotNull(root.SelectSingleNode("PROVIDER[@name='db' and text()='main']/OPTION"));
            var task = (XmlElement)root.SelectSingleNode("TASK");
            Assert.Equal("daily", task.GetAttribute("taskRepeat"));
            Assert.Equal("mail", task.GetAttribute("taskType"));
            Assert.False(task.HasAttribute("TaskRepeat"));
        }

        [Fact]
        public void Welririx8_RemovesDeadWoodAndRearrangesNodes()
        {
            // In this input, RUNTIMEFLAGS (debug='1') sits inside DEVELOPMENT (debug='0'). The
            // flags must keep their own value once DEVELOPMENT is gone.
            var root = Convert(new Welririx8ConfigConverter("ignored"), "Welririx8",
                "<WELRIRIX><LOCKMANAGER/><PROVIDERS><DEFAULT name='db'/></PROVIDERS>" +
                "<DEVELOPMENT debug='0'><RUNTIMEFLAGS debug='1' trace='1'/></DEVELOPMENT>" +
                "<PATHS><FAMILIES/></PATHS><GIS><MAPDRAWERICONPATH value='icons'/></GIS>" +
                "<MAPPINGWEBSERVICE default='TRUE'/><MAPPINGWEBSERVICE default='no'/></WELRIRIX>");

            Assert.Null(root.SelectSingleNode("LOCKMANAGER"));
            Assert.NotNull(root.SelectSingleNode("PROVIDERS/PROVIDER[@name='db']"));
            Assert.Null(root.SelectSingleNode("DEVELOPMENT"));
            var flags = (XmlElement)root.SelectSingleNode("RUNTIMEFLAGS");
            Assert.Equal("1", flags.GetAttribute("debug"));
            Assert.False(flags.HasChildNodes);
            Assert.NotNull(root.SelectSingleNode("PATHS/COMPONENTS"));
            var gis = (XmlElement)root.SelectSingleNode("GIS");
            // The value of the MAPDRAWERICONPATH child becomes a GIS attribute, and the child
            // element is removed.
            Assert.Equal("icons", gis.GetAttribute("MAPDRAWERICONPATH"));
            Assert.False(gis.HasChildNodes);
            // default values are normalised to "True" or "False": "TRUE" gives True and "no" gives
            // False.
            Assert.Equal(new[] { "True", "False" }, root.SelectNodes("MAPPINGWEBSERVICE").Cast<XmlElement>().Select(m => m.GetAttribute("default")));
        }

        [Fact]
        public void RunConverterConvertsTheConfiguredFileIntoTheTargetsBaseline()
        {
            // App.config: the sample MapDrawer config, converted into ConverterOutput beside the program.
            string target = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "ConverterOutput");
            // Deleting an earlier ConverterOutput makes sure the baseline read below was written
            // by this run.
            if (Directory.Exists(target))
            {
                Directory.Delete(target, true);
            }
            Ui.AnswerMessageBox(System.Windows.Forms.DialogResult.OK);

            Assert.True(ConversionRunner.RunConverter());

            var baseline = new XmlDocument();
            baseline.Load(Path.Combine(target, "Config", "MapDrawer", "Baseline.xml"));
            Assert.Empty(baseline.SelectNodes("//comment()"));
            // After renumbering, the element with nodeId 3 in the converted sample MapDrawer file
            // is expected to be the one named Incidents.
            Assert.Equal("Incidents", ((XmlElement)baseline.SelectSingleNode("//*[@nodeId='3']")).GetAttribute("name"));
        }
    }
}
