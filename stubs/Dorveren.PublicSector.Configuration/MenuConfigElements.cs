// Stand-in for the product's configuration plug-in (the product itself is not here).
using Welririx.Core.ConfigurationNew;

namespace Dorveren.PublicSector.Configuration
{
    /// <summary>
    /// Root of the "Menu" configuration: ordered items and separators.
    /// </summary>
    [ConfigurationEditorTag(DisplayName = "Main menu", Description = "Entries of the main menu, in display order.")]
    [ConfigurationEditorChild("item", typeof(MenuItemElement))]
    [ConfigurationEditorChild("separator", typeof(MenuSeparatorElement))]
    public class MenuConfigElement : Element
    {
        public override bool AreChildrenOrdered
        {
            get { return true; }
        }
    }

    [ConfigurationEditorTag(DisplayName = "Menu item", Description = "An entry that opens a screen.")]
    [ConfigurationEditorAttribute("name", AddAutomatically = true, IsIdentifier = true, Description = "Unique name of the entry.")]
    [ConfigurationEditorAttribute("caption", InitialValue = "New item", AddAutomatically = true, Description = "Text shown in the menu.")]
    [ConfigurationEditorAttribute("screen", Description = "Screen the entry opens.")]
    public class MenuItemElement : Element
    {
    }

    [ConfigurationEditorTag(DisplayName = "Separator", Description = "A line between groups of entries.")]
    public class MenuSeparatorElement : Element
    {
    }
}
