namespace SELRIREN.Helpers
{
    public static class DoubleExtensions
    {
        /// <summary>
        /// The value kept within min and max.
        /// </summary>
        public static double Clamp(this double value, double min, double max)
        {
            return value < min ? min : value > max ? max : value;
        }
    }
}
