namespace Gecko
{
    class AutoExposureResults
    {
        public int TotalPixUsed;
        /// <summary>
        /// Mean or average of the image exposed to light, Measured in GrayLevels 0 to 255 for 8 bits
        /// </summary>
        public int AvgGL;
        public int BlackCount;
        public int WhiteCount;
        public float Acceleration;
        public float Velocity;
        /// <summary>
        /// Nonzero means a correction is waiting for the supervisor thread, which delivers it and
        /// resets it to zero.
        /// </summary>
        public float Adjustment;

        public AutoExposureResults()
        {
            TotalPixUsed = 0;
            // Starts at mid-scale, the default target, so the value reads neutral before the first
            // measurement.
            AvgGL = 128; // Avg Gray Level
            BlackCount = 0;
            WhiteCount = 0;
            Acceleration = 0f;
            Velocity = 0f;
            Adjustment = 0f;
        }
    }
}
