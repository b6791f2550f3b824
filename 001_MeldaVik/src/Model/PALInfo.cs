/*
 * Extends PALInfoBase with a file path and the file's creation and last-write times. These times
 * are read once in the constructor and never refreshed.
 */
using System;
using OBMENO_Files.Model;
using MeldaVik.Utilities;

namespace MeldaVik.Model
{
    public class PALInfo : PALInfoBase
    {
        public PALInfo(string name, string filePath) : base(name)
        {
            FilePath = filePath;

            var fileInfo = new System.IO.FileInfo(filePath);
            CreationTime = fileInfo.CreationTime;
            ModificationTime = fileInfo.LastWriteTime;
        }

        /// <summary>
        /// Takes the name, Active and Cleaned from an existing base object.
        /// </summary>
        public PALInfo(PALInfoBase palInfoBase, string filePath) : this(palInfoBase.Name, filePath)
        {
            Active = palInfoBase.Active;
            Cleaned = palInfoBase.Cleaned;
        }

        public string FilePath { get; }
        public DateTime CreationTime { get; }
        public DateTime ModificationTime { get; }
    }
}
