namespace aldenor.VDRAW
{
    /// <summary>
    /// Seitenränder (links, oben, rechts, unten) in 1/100 Zoll, wie sie New_MARGINS_MM aus Millimetern erzeugt.
    /// </summary>
    public struct MARGINS
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public MARGINS(int nLeft, int nTop, int nRight, int nBottom)
        {
            Left = nLeft;
            Top = nTop;
            Right = nRight;
            Bottom = nBottom;
        }
    }
}
