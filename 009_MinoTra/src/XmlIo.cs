/*
 * Chooses the location type of a parameter file, first from the extension found in its path and
 * then, for .loc and .utm, from the XML content. DetermineLocType is the entry point and hands off
 * to helmertType or UtmType. Each of those streams the file with XmlReader only until it reaches
 * the element it needs.
 */
using System.IO;
using System.Xml;

namespace MinoTra
{
    public static class XmlIo
    {

        public static eLocType DetermineLocType(string path)
        {
            string lage = string.Empty, höhe = string.Empty;
            // Each match is a dot plus word characters, an optional hyphen, then more word
            // characters, and the last match in the path wins. For example, "C:\a.b\site.loc-x"
            // gives lage ".loc" and höhe "x", and underscores keep ".loc_trans" whole.
            System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(@"(?<Lage>(\.[\w]*))-?(?<Höhe>([\w]*))");

            System.Text.RegularExpressions.MatchCollection matches = rx.Matches(path);
            foreach (System.Text.RegularExpressions.Match match in matches)
            {
                lage = match.Result("${Lage}");
                höhe = match.Result("${Höhe}");
            }

            // The comparison is case-sensitive, and a path without a dot leaves lage empty, which
            // yields none.
            switch (Path.GetExtension(lage))
            {
                case ".loc_trans":
                    return eLocType.transGK;
                case ".loc":
                    return helmertType(path);
                case ".utm":
                    return UtmType(path);
                default:
                    return eLocType.none;
            }
        }

        public static eLocType UtmType(string path)
        {
            eLocType type = eLocType.utmWithoutZone;

            string scale = "1";
            using (XmlReader reader = XmlReader.Create(path))
            {
                while (reader.Read())
                {
                    if (reader.IsStartElement())
                    {
                        if (reader.Name == "OBMENO_xml")
                        {
                            string showZone = "false";
                            try
                            {
                                showZone = reader.GetAttribute("ShowZone");
                            }
                            catch { }
                            try
                            {
                                scale = reader.GetAttribute("MassstabProjektion");
                            }
                            catch { }
                            // This is an exact text comparison: an attribute written as "1"
                            // passes, while a missing attribute (null) or any other scale text
                            // marks the file local.
                            if (scale != "1")
                                return eLocType.local;
                            type = (showZone == "false") ? eLocType.utmWithoutZone : eLocType.utmWithZone;
                            return type;
                        }
                    }
                }
            }
            return type;
        }

        public static eLocType helmertType(string path)
        {
            // Stays helmert4 when neither root name appears anywhere in the file.
            eLocType type = eLocType.helmert4;
            using (XmlReader reader = XmlReader.Create(path))
            {
                while (reader.Read())
                {
                    if (reader.IsStartElement())
                    {
                        switch (reader.Name)
                        {
                            case "OBMENO_xml":
                                return eLocType.helmert4;
                            case "OBMENO_7H_xml":
                                return eLocType.helmert7;
                        }
                    }
                }
            }
            return type;
        }
    }
}
