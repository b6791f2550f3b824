/*
 * Manages PointsAndLines lists, held in a dictionary keyed by name, with one of them active. It
 * covers adding lists, showing or hiding them, and looking up points and lines by vdHandle. It
 * also covers picking objects, finding and removing conflicts, merging, and saving as PAL, text,
 * PDF or revision. Clearing is announced through the Cleared event.
 */
using MeldaVik.Model;
using OBMENO_Files.Model;
using obmeno.PaL;
using System.Threading.Tasks;
using System.Collections.Generic;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using System;

namespace MeldaVik.Interfaces
{
    public interface IPALManager
    {
        Dictionary<string, PointsAndLines> PointsAndLines { get; }

        string ActivePAL { get; }

        int ActiveFiles { get; }

        event EventHandler Cleared;

        bool AddPAL(CL_obmenoPointsAndLines pointsAndLines, string listName = null);

        void SetVisibility(string palName, bool visible); 

        /// <summary>
        /// mediaPath is passed by ref, so a lookup can also hand back a path along with the
        /// returned object.
        /// </summary>
        obmeno.PaL.CL_obmenoPoint FindObmenoPoint(vdHandle handle, ref string mediaPath);

        obmeno.PaL.CL_obmenoLine FindObmenoLine(vdHandle handle, ref string mediaPath);

        SelectedObject SelectObject(string palName, string prompt, string errorPrompt);

        bool? PointOnCurve(CL_obmenoLine line, out gPoint point, string prompt);

        bool DrawAttribute(PALAttributeDef attributeDef, string layer);

        /// <summary>
        /// Tolerances are given as whole centimeters and minutes.
        /// </summary>
        List<ConflictPair> FindConflicts(string palName, int centimeters, int minutes);

        int MergeActivePALs(string newPalName, string filePath, bool removeIdenticalObjects);
        
        int RemoveConflicts(string palName, List<ConflictPair> conflicts);

        void SavePAL(string palName, string dirPath);

        /// <summary>
        /// Only this save returns a Task; the other saves are synchronous.
        /// </summary>
        Task SaveActiveObjectsAsText(string filePath, bool points, bool lines, List<PALManagerEnums.Attributes> exportAttributes);

        void SaveActiveObjectsAsPDF(string filePath, bool points, bool lines);

        void SaveRevision(string filePath);

        void LoadRevision(string filePath);

        void Clear();
    }
}
