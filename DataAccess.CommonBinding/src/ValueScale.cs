using System;

namespace DataAccess.CommonBinding
{
    [Serializable]
    public sealed class ValueScale
    {
        public double Maximum { get; set; }
        public double Minimum { get; set; }
        public string MeasureUnit { get; set; }
        public string Format { get; set; }

        public ValueScale()
        {
            Maximum = 100;
            Minimum = 0;
            MeasureUnit = string.Empty;
            Format = "F1";
        }

        public ValueScale Copy()
        {
            return new ValueScale()
            {
                Maximum = Maximum,
                Minimum = Minimum,
                MeasureUnit = MeasureUnit,
                Format = Format
            };
        }

        /// <summary>
        /// Scale double value from one diapason to second
        /// For example ToScale(3, 0, 127, 0, 1) will scale value 3 from the diapason of [0...127] to diapason [0...1]
        /// </summary>
        public static double ToScale(double input, double inputMin, double inputMax, double outputMin, double outputMax)
        {
            return outputMin + (outputMax - outputMin) / (inputMax - inputMin) * (input - inputMin);
        }
    }
}
