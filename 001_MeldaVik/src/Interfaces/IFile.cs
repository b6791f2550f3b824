/*
 * Document file operations: new, open, save, autosave, image listing, plan and image import, and
 * plan export filtered by an EExpSelection. FileInfo is not the System.IO type, since that
 * namespace is not imported.
 */
using MeldaVik.Model;
using DalteDex.Utilities;
using System.Collections.Generic;

namespace MeldaVik.Interfaces
{
    public interface IFile
    {
        void NewDocument();

        bool OpenDocument(string filename);

        bool SaveDocument(FileInfo fileInfo);

        void AutoSave();

        List<string> GetImagesList();

        bool ImportPlan(string filename);

        bool ImportImage(string filename, string prompt1, string prompt2);

        bool ExportPlan(FileInfo fileInfo, EExpSelection expSelection);
    }
}
