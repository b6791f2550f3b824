using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using OBMENO_Files.Model;

namespace OBMENO_Files.Utilities
{
    /// <summary>
    /// Revision files: a zip archive with the entry "Drawing" (the drawing stream, unchanged) and the entry
    /// "PALsInfo.xml" (the sets and handles, XmlSerializer). Errors are thrown to the caller.
    /// </summary>
    public static class FileIO
    {
        private const string DrawingEntry = "Drawing";
        private const string PALsInfoEntry = "PALsInfo.xml";

        public static void SaveRevision(string path, Revision revision)
        {
            using (var archive = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
                using (Stream drawing = archive.CreateEntry(DrawingEntry).Open())
                {
                    // WriteTo writes the whole drawing, wherever the stream's position was left.
                    revision.VectorDrawStream.WriteTo(drawing);
                }

                using (Stream palsInfo = archive.CreateEntry(PALsInfoEntry).Open())
                {
                    new XmlSerializer(typeof(PALsInfo)).Serialize(palsInfo, revision.PALsInfo);
                }
            }
        }

        public static Revision LoadRevision(string path)
        {
            using (var archive = new ZipArchive(File.OpenRead(path), ZipArchiveMode.Read))
            {
                var drawing = new MemoryStream();
                using (Stream entry = archive.GetEntry(DrawingEntry).Open())
                {
                    entry.CopyTo(drawing);
                }
                drawing.Position = 0;

                PALsInfo palsInfo;
                using (Stream entry = archive.GetEntry(PALsInfoEntry).Open())
                {
                    palsInfo = (PALsInfo)new XmlSerializer(typeof(PALsInfo)).Deserialize(entry);
                }

                return new Revision(drawing, palsInfo.PointsAndLines, palsInfo.Handles);
            }
        }
    }
}
