/*
 * Stores the computed areas and volumes of a pit as settable values. Nothing here computes or
 * checks them.
 */
namespace MeldaVik.Model
{
    public class BaugrubeVolumes
    {
        public double TotalArea     { get; set; }
        public double BottomArea    { get; set; }
        public double HumusRemoval  { get; set; }
        public double Trench        { get; set; }
        public double Backfill      { get; set; }
    }
}
