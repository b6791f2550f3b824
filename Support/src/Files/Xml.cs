using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace OBMENO_Files.Utilities
{
    /// <summary>
    /// Writes an object to an XML file and reads it back (public properties, XmlSerializer). Errors are
    /// thrown to the caller.
    /// </summary>
    public static class Xml
    {
        public static void Serialize(string path, object obj)
        {
            var serializer = new XmlSerializer(obj.GetType());
            using (var writer = new StreamWriter(path, false, Encoding.UTF8))
            {
                serializer.Serialize(writer, obj);
            }
        }

        public static T Deserialize<T>(string path)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new StreamReader(path, Encoding.UTF8))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
