/*
 * Holds the horizontal and vertical pixels-per-millimetre scale and a Mag_power factor, which
 * MeasuringPolygonAnn multiplies together to turn a counted pixel area into square millimetres.
 */
namespace DalvaZo
{
    public class  AnnDocument
    {
        public  double PixelsXPerMM;
        public double PixelsYPerMM;
        public double Mag_power = 0;

        public  AnnDocument(double PixelsXPerMM, double PixelsYPerMM, double Mag_power)
        {
            this.PixelsXPerMM = PixelsXPerMM;
            this.PixelsYPerMM = PixelsYPerMM;
            this.Mag_power = Mag_power;
        }
    }
}
