/*
 * Builds lists of colored point-symbol definitions, one list per built-in shape plus an optional
 * list from the user symbol table, and maps a block name back to its bitmap. The constructor fills
 * every list once. FindBlockBitmap then picks the shape by a substring of the block name and the
 * color through GetColorIndex. That index only works because the EColor order matches the order in
 * which InitPointSymbolCollection adds colors. User symbols are looked up in
 * App.Current.PointSymbolCollection at lookup time, not in the cached list.
 */
using MeldaVik.Model;
using obmeno.PaL;
using System.Drawing;

using System.Collections.ObjectModel;
using MeldaVik.Properties;

namespace MeldaVik.Utilities;

internal class PointSymbolCollections
{
    /// <summary>
    /// The position of each value in this enum is its index into every shape list, so this order
    /// must stay in step with the entries built in InitPointSymbolCollection.
    /// </summary>
    private enum EColor { Black, Red, Blue, Green, Magenta, Orange, Türkis, Yellow ,LightGreen}
    internal PointSymbolCollections()
    {
        Cross = InitPointSymbolCollection(Properties.Resources.PS_Cross);
        Ring = InitPointSymbolCollection(Properties.Resources.PS_Ring);
        RingCross = InitPointSymbolCollection(Properties.Resources.PS_RingCross);
        Square = InitPointSymbolCollection(Properties.Resources.PS_Square);

        // User stays null when no user symbol table exists, and FindBlockBitmap checks for that
        // before it tries the user branch.
        if(App.Current.PointSymbolCollection.UserSymbolTableExists)
            User = InitUserSymbolCollection(App.Current.PointSymbolCollection.UserSymbolTable.Items);
    }

    internal ObservableCollection<PointSymbolDef> Cross { get; private set; }
    internal ObservableCollection<PointSymbolDef> Ring { get; private set; }
    internal ObservableCollection<PointSymbolDef> RingCross { get; private set; }
    internal ObservableCollection<PointSymbolDef> Square { get; private set; }
    internal ObservableCollection<PointSymbolDef> User { get; private set; }

    private ObservableCollection<PointSymbolDef> InitPointSymbolCollection(Bitmap bitmap)
    {
            // Nine entries share one shape bitmap, one per EColor value and in the same order.
            return new ObservableCollection<PointSymbolDef>()
            {
                new PointSymbolDef(Color.Black, bitmap),
                new PointSymbolDef(Color.Red, bitmap),
                new PointSymbolDef(Color.Blue, bitmap),
                new PointSymbolDef(Color.FromArgb(0, 255, 0), bitmap),
                new PointSymbolDef(Color.Magenta, bitmap),
                new PointSymbolDef(Color.FromArgb(255, 128, 0), bitmap),
                new PointSymbolDef(Color.FromArgb(0,255 ,255), bitmap),
                new PointSymbolDef(Color.Yellow, bitmap),
                new PointSymbolDef(Color.FromArgb(0, 255, 128), bitmap),
            };
    }

    private ObservableCollection<PointSymbolDef> InitUserSymbolCollection(Dictionary<string, CL_obmenoPointSymbol> userPoints)
    {
        ObservableCollection<PointSymbolDef> collection = new ObservableCollection<PointSymbolDef>();

        // Adds one entry per user table item, in the order the dictionary enumerates them.
        foreach (KeyValuePair<string, CL_obmenoPointSymbol> item in userPoints)
        {
            if (String.IsNullOrEmpty(item.Value.Code))
                collection.Add(new PointSymbolDef(item.Value.Code));
            else
                collection.Add(new PointSymbolDef(item.Value.FullFileName_Pic));
        }
        return collection;
    }

    internal Bitmap? FindBlockBitmap(string blockName)
    {
        // RingCross is tested first because a name containing it also contains Cross and Ring, so
        // "RingCross_Red" would otherwise resolve to the Cross list.
        if (blockName.Contains(EPointType.RingCross.ToString()))
            return RingCross[GetColorIndex(blockName)].Bitmap;
        else if (blockName.Contains(EPointType.Cross.ToString()))
            return Cross[GetColorIndex(blockName)].Bitmap;
        else if (blockName.Contains(EPointType.Ring.ToString()))
            return Ring[GetColorIndex(blockName)].Bitmap;
        else if (blockName.Contains(EPointType.Square.ToString()))
            return Square[GetColorIndex(blockName)].Bitmap;
        else if (User != null && App.Current.PointSymbolCollection.UserSymbolTable.Items.Values.Any(y => y.FullFilename.Contains(blockName)))
        {
            // Loads a new Bitmap from the picture file of the first user symbol whose file name
            // contains the block name.
            return new Bitmap(App.Current.PointSymbolCollection.UserSymbolTable.Items.Values.First(y => y.FullFilename.Contains(blockName)).FullFileName_Pic);
        }
        else if (blockName == "vdPoint")
            return Properties.Resources.PS_vdPoint;
        return null;
    }

    private int GetColorIndex(string blockName)
    {
        // Counts down so that LightGreen (8) is matched before Green (3), which it contains;
        // counting up, "Ring_LightGreen" would return 3.
        for (int i = 8; i >= 0; i--)
        {
            if (blockName.Contains(((EColor)i).ToString()))
                return i;
        }

        return -1;
    }


}
