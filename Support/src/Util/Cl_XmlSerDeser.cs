using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace obmeno.Util
{
    /// <summary>
    /// Writes an object of type T to an XML file (XmlSerializer).
    /// </summary>
    public static class Cl_XmlSerDeser<T>
    {
        /// <summary>
        /// True when the file was written. A failure is logged and gives false.
        /// </summary>
        public static bool SerializeXmlFile(string path, T obj)
        {
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                using (var writer = new StreamWriter(path, false, Encoding.UTF8))
                {
                    serializer.Serialize(writer, obj);
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.writeToLogFile($"XML-Datei {path} konnte nicht geschrieben werden: {e.Message}");
                return false;
            }
        }
    }
}
