/*
 * Printing contract: layouts by name, print-area handling driven by a PrintDef, printing the
 * active layout to a file at a given resolution, and reading paper info.
 */
using MeldaVik.Model;

namespace MeldaVik.Interfaces
{
    public interface IPrint
    {
        string ActiveLayoutName { get; }

        void RegisterOnPrintArea(PrintDef printDef);

        void DeregisterOnPrintArea();

        bool LayoutExists(string name);

        void AddLayout(string name, PrintDef printDef);

        bool PrintActiveLayout(string filename, int resolution, bool blackAndWhite);

        PrintDefBase GetPaperInfo();
    }
}
