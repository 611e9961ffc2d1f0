/*
 * Tests ConfigContext editing by change level and culture. Each test gets its own copy of the
 * sample installation. It opens a writable clone of a named configuration through the helpers,
 * changes and saves it, then reopens the configuration at other levels or cultures to see where
 * the change shows. Every read goes through a new ConfigContext, so each assertion sees only what
 * an earlier Save wrote, not state held in memory.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Dorveren.PublicSector.Configuration;
using Welririx.Core.ConfigurationNew;
using Xunit;

namespace ConfigEditor.Tests
{
    public class ConfigContextTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so this initializer runs before
        /// every test and no two tests share an installation path.
        /// </summary>
        private readonly string _Installation = TestFiles.CopySampleInstallation();

        /// <summary>
        /// A new ConfigContext on each call means reads and writes never share a context. The clone
        /// is taken because IEditableConfig documents CreateWritableClone as the copy to edit.
        /// </summary>
        private IEditableConfig Open(string configName, ChangeLevel level, string culture = "en-US")
        {
            var context = new ConfigContext(_Installation, CultureInfo.GetCultureInfo(culture), new ConfigurationInfo(), level);
            return context.GetConfig(configName).CreateWritableClone();
        }

        private string SessionTimeout(ChangeLevel level, string culture = "en-US")
        {
            return Open("Application", level, culture).RootElement.GetAttributeValue("sessionTimeout");
        }

        /// <summary>
        /// Opens, sets and saves in one step, so the next SetSessionTimeout or SessionTimeout call
        /// starts from the saved files. The comment passed to Save is "timeout " plus the value,
        /// such as "timeout 60".
        /// </summary>
        private void SetSessionTimeout(ChangeLevel level, string culture, int value)
        {
            var config = Open("Application", level, culture);
            config.RootElement.SetAttribute("sessionTimeout", value);
            config.Save("timeout " + value);
        }

        /// <summary>
        /// First throws InvalidOperationException when no child has the tag, so a missing element
        /// fails the test at this point.
        /// </summary>
        private static IEditableElement Child(IEditableElement parent, string tagName)
        {
            return parent.Children.First(c => c.TagName == tagName);
        }

        [Fact]
        public void EditSavedAtALevelShowsThereAndAboveButNotBelow()
        {
            SetSessionTimeout(ChangeLevel.Prototype, "en-US", 45);
            SetSessionTimeout(ChangeLevel.Production, "en-US", 60);

            // The sample baseline value is 30. Prototype reads its own 45, and the culture level
            // reads 60 from the production change below it.
            Assert.Equal("30", SessionTimeout(ChangeLevel.Baseline));
            Assert.Equal("45", SessionTimeout(ChangeLevel.Prototype));
            Assert.Equal("60", SessionTimeout(ChangeLevel.Production));
            Assert.Equal("60", SessionTimeout(ChangeLevel.Culture));

            // The change file holds only the changed element, with the comment.
            var change = new XmlDocument();
            // Production.xml is the production level's change file. Its root carries the Save
            // comment, and it holds one child node because only sessionTimeout changed.
            change.Load(Path.Combine(_Installation, "Config", "Application", "Production.xml"));
            Assert.Equal("timeout 60", change.DocumentElement.GetAttribute("comment"));
            Assert.Single(change.DocumentElement.ChildNodes);
        }

        [Fact]
        public void LanguageAndCultureChangesApplyOnlyToTheirCulture()
        {
            SetSessionTimeout(ChangeLevel.Language, "fr", 90);
            SetSessionTimeout(ChangeLevel.Culture, "fr-CA", 120);

            // The fr-FR culture picks up the fr language change (90), and fr-CA's own culture
            // change (120) wins over it. The de cultures see neither and keep the baseline 30.
            Assert.Equal("90", SessionTimeout(ChangeLevel.Language, "fr"));
            Assert.Equal("90", SessionTimeout(ChangeLevel.Culture, "fr-FR"));
            Assert.Equal("120", SessionTimeout(ChangeLevel.Culture, "fr-CA"));
            Assert.Equal("30", SessionTimeout(ChangeLevel.Culture, "de-DE"));
            Assert.Equal("30", SessionTimeout(ChangeLevel.Language, "de"));
        }

        [Fact]
        public void AddedMovedAndRemovedElementsSurviveSaveAndReopen()
        {
            var config = Open("Menu", ChangeLevel.Production);
            var menu = config.RootElement;
            var added = menu.AppendNewChild("item");
            added.SetAttribute("name", "Maps");
            // Moves the new item to index 0, ahead of the four sample items. The separator is then
            // removed at the production level only.
            menu.MoveChild(added, 0);
            menu.RemoveChild(Child(menu, "separator"));
            config.Save("menu");

            Func<ChangeLevel, string> names = level => string.Join(",", Open("Menu", level).RootElement.Children.Select(c => c.GetAttributeValue("name")));
            Assert.Equal("Maps,Incidents,Persons,Reports,Administration", names(ChangeLevel.Production));
            // The prototype level keeps the sample order. The separator has no name, so it shows
            // as the empty entry between the commas.
            Assert.Equal("Incidents,Persons,,Reports,Administration", names(ChangeLevel.Prototype));
        }

        [Fact]
        public void ItemsAddedAtDifferentLevelsGetDifferentNodeIds()
        {
            // The language-level "Aide" item is saved first, then the production-level "Help"
            // item.
            foreach (var added in new[] { Tuple.Create(ChangeLevel.Language, "fr", "Aide"), Tuple.Create(ChangeLevel.Production, "en-US", "Help") })
            {
                var config = Open("Menu", added.Item1, added.Item2);
                config.RootElement.AppendNewChild("item").SetAttribute("name", added.Item3);
                config.Save("add " + added.Item3);
            }

            Func<ChangeLevel, string, string> names = (level, culture) => string.Join(",", Open("Menu", level, culture).RootElement.Children.Select(c => c.GetAttributeValue("name")));
            // Both added items appear at the fr language level, so neither addition replaced the
            // other. The production reading lacks "Aide", which was saved at the language level.
            Assert.Equal("Incidents,Persons,,Reports,Administration,Aide,Help", names(ChangeLevel.Language, "fr"));
            Assert.Equal("Incidents,Persons,,Reports,Administration,Help", names(ChangeLevel.Production, "en-US"));
        }

        [Fact]
        public void OnlyTheCloneIsEditedAndIsDirtyUntilSaved()
        {
            var context = new ConfigContext(_Installation, CultureInfo.InvariantCulture, new ConfigurationInfo(), ChangeLevel.Production);
            var original = context.GetConfig("Application");
            var clone = original.CreateWritableClone();
            Assert.False(clone.IsDirty);

            // A bool given to SetAttribute reads back as "False", its ToString form. The original
            // opened by the context still gives "True".
            clone.RootElement.SetAttribute("enableAuditing", false);

            Assert.True(clone.IsDirty);
            Assert.Equal("False", clone.RootElement.GetAttributeValue("enableAuditing"));
            Assert.Equal("True", original.RootElement.GetAttributeValue("enableAuditing"));
            clone.Save("audit off");
            // Save clears IsDirty, as IEditableConfig documents.
            Assert.False(clone.IsDirty);
        }

        [Fact]
        public void ChildClassesComeFromTheParentsDeclaredChildren()
        {
            var providers = Open("Providers", ChangeLevel.Production).RootElement;
            var settings = Child(Open("Application", ChangeLevel.Production).RootElement, "settings");

            // PROVIDER is declared on ProvidersConfigElement, so it gets that class. The
            // undeclared tag dataSource loads as ObsoleteElement.
            Assert.IsType<ProviderConfigElement>(Child(providers, "PROVIDER"));
            Assert.IsType<ObsoleteElement>(Child(providers, "dataSource"));
            // The display name is expected to be the tag's DisplayName "Provider" followed by the
            // identifier attribute name ("Records") in brackets.
            Assert.Equal("Provider (Records)", Child(providers, "PROVIDER").DisplayName);
            Assert.Equal(new[] { "PROVIDER" }, providers.GetPossibleNewChildTagNames());
            // SettingsElement declares its child with a null tag, which shows here as null (no
            // fixed list) while any tag, such as "anything", is accepted.
            Assert.Null(settings.GetPossibleNewChildTagNames());
            Assert.IsType<SettingElement>(settings.AppendNewChild("anything"));
            Assert.Throws<ArgumentException>(() => providers.AppendNewChild("item"));

            // New children are numbered from the root's nextNodeId, which moves on.
            var added = providers.AppendNewChild("PROVIDER");
            // The sample root's nextNodeId is 4 before the append. The new child takes 4 and the
            // root moves on to 5.
            Assert.Equal("4", added.GetAttributeValue("nodeId"));
            Assert.Equal("5", providers.GetAttributeValue("nextNodeId"));
        }

        [Fact]
        public void CopyFromXmlAddsACopyUnderFreshIdsAndSkipsUnmarkedChildrenWhenAsked()
        {
            var providers = Open("Providers", ChangeLevel.Production).RootElement;
            var xml = new XmlDocument();
            xml.LoadXml("<PROVIDER nodeId='1' name='Copy' type='Oracle'><note/></PROVIDER>");

            // The nodeId 1 in the XML is not kept: the first copy is numbered 4. Its undeclared
            // <note/> child is copied as an ObsoleteElement and takes 5.
            providers.CopyFromXml(xml.DocumentElement, CopyFromXmlOptions.OverWriteAttributes);
            // OnlyCopyMarkedElements skips <note/>. The copy takes the next id, 6, not 5, because
            // 5 went to the first copy's child.
            providers.CopyFromXml(xml.DocumentElement, CopyFromXmlOptions.OnlyCopyMarkedElements);

            var copies = providers.Children.Where(c => c.GetAttributeValue("name") == "Copy").ToList();
            Assert.Equal(new[] { "4", "6" }, copies.Select(c => c.GetAttributeValue("nodeId")));
            Assert.Equal("Oracle", copies[0].GetAttributeValue("type"));
            Assert.IsType<ObsoleteElement>(copies[0].Children.Single());
            Assert.Empty(copies[1].Children);
            // ProviderConfigElement declares no children, so copying a PROVIDER under a PROVIDER
            // is refused.
            Assert.Throws<ArgumentException>(() => Child(providers, "PROVIDER").CopyFromXml(xml.DocumentElement, CopyFromXmlOptions.None));
        }

        [Fact]
        public void AConfigWithNoFilesOpensAsAnEmptyRootAndSaves()
        {
            // Removes the whole Config folder, so Menu has no baseline or change files at any
            // level.
            Directory.Delete(Path.Combine(_Installation, "Config"), true);

            var config = Open("Menu", ChangeLevel.Production);
            Assert.Empty(config.RootElement.Children);
            config.RootElement.AppendNewChild("separator");
            config.Save("first");

            Assert.Single(Open("Menu", ChangeLevel.Production).RootElement.Children);
        }
    }
}
