using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace VALNEVIK.Brivodex.RF.Resources.Utilities
{
    /// <summary>
    /// Looks up the hover help of ribbon items in RibbonHoverHelp.xml, which is embedded in this
    /// assembly. The file holds groups, and each group the items whose key starts with the group
    /// name and an underscore, e.g. the item "Home_Cut" in the group "Home".
    /// </summary>
    public static class HoverHelpUtil
    {
        private const string RibbonHoverHelpResourceName = "VALNEVIK.Brivodex.RF.Resources.Utilities.RibbonHoverHelp.xml";

        /// <summary>
        /// Read from the resource on first use: group name, then item key, to hover help.
        /// </summary>
        private static readonly Lazy<Dictionary<string, Dictionary<string, HoverHelpItem>>> RibbonHoverHelp =
            new Lazy<Dictionary<string, Dictionary<string, HoverHelpItem>>>(LoadRibbonHoverHelp);

        /// <summary>
        /// Returns the hover help of the item with the given key in the given group, or null when
        /// the table has no such group or no such key in it.
        /// </summary>
        /// <param name="group">Group name, the key text before the first underscore, e.g. "Home".</param>
        /// <param name="key">Item key, e.g. "Home_Cut".</param>
        public static HoverHelpItem GetRibbonHoverHelp(string group, string key)
        {
            if (group == null || key == null)
            {
                return null;
            }

            Dictionary<string, HoverHelpItem> groupItems;
            if (!RibbonHoverHelp.Value.TryGetValue(group, out groupItems))
            {
                return null;
            }

            HoverHelpItem hoverHelpItem;
            return groupItems.TryGetValue(key, out hoverHelpItem) ? hoverHelpItem : null;
        }

        private static Dictionary<string, Dictionary<string, HoverHelpItem>> LoadRibbonHoverHelp()
        {
            using (var stream = typeof(HoverHelpUtil).Assembly.GetManifestResourceStream(RibbonHoverHelpResourceName))
            {
                var document = XDocument.Load(stream);
                return document.Root.Elements("Group").ToDictionary(
                    group => (string)group.Attribute("Name"),
                    group => group.Elements("Item").ToDictionary(
                        item => (string)item.Attribute("Key"),
                        item => new HoverHelpItem
                        {
                            Title = (string)item.Attribute("Title"),
                            Tooltip = (string)item.Attribute("Tooltip")
                        }));
            }
        }
    }
}
