/*
 * Reads translated strings from an XML file. ListLangInfo loads the whole file on each call,
 * selects the Item elements under the given Page and Section, and returns each item's Lang{langId}
 * attribute.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace pRoMiSeLanguage
{
    public class Language_Data
    {
        public string Lang;
    }

    public class pRoMiSeLanguage
    {
        /// <summary>
        /// Items of a page's section (all when itemId is -1) in the language langId
        /// </summary>
        public static List<Language_Data> ListLangInfo(int pageId, int sectionId, int itemId, int langId, string path)
        {
            XmlDocument doc = new XmlDocument();
            using (FileStream file = File.OpenRead(path))
            {
                doc.Load(file);
            }
            List<Language_Data> list = new List<Language_Data>();
            // For page 3, section 1 and item -1, the path is //Page[@ID=3]/Section[@ID=1]/Item,
            // which matches every item in that section.
            string xpath = "//Page[@ID=" + pageId + "]/Section[@ID=" + sectionId + "]/Item" + (itemId == -1 ? "" : "[@ID=" + itemId + "]");
            foreach (XmlElement item in doc.SelectNodes(xpath))
            {
                // GetAttribute returns an empty string when an item has no attribute for that
                // language.
                list.Add(new Language_Data { Lang = item.GetAttribute("Lang" + langId) });
            }
            return list;
        }
    }
}
