namespace Gecko
{
    public class AutoExposureOptions
    {
        /// <summary>
        /// Various ways the controller could control the camera or lighting, or none!
        /// </summary>
        public enum AEControlMode { MANUALCTRL, CAMERACTRL, SOFTWACTRL }

        /// <summary>
        /// Various ways we can try to set the exposure
        /// </summary>
        public enum AEMode { TARGETAVERAGE, TARGETWHITEPIX, TARGETBLACKPIX, TARGETOUTLIERS }

        public AutoExposureOptions.AEControlMode ControlMode;
        public AutoExposureOptions.AEMode  Mode;
        // if =1 then all pixels, if =2 then every other...
        public int SubSamp;
        public int RateDecimate;
        public float Hysteresis;
        public float ControlAcceleration;
        /// <summary>
        /// Average gray level wanted, range is 0 to 255 8 bit 1 cnannel image
        /// </summary>
        public int TargetAverage;
        /// <summary>
        /// Saturation amounts wanted, Percent, range is 1 to 99
        /// </summary>
        public int TargetWhitePercent;
        public int TargetBlackPercent;

        public AutoExposureOptions()
        {
            SetDefaults();
        }

        public void SetDefaults()
        {
            ControlMode = AEControlMode.MANUALCTRL;
            Mode = AEMode.TARGETAVERAGE;

            // Samples one pixel in 4 along rows and columns, about 1/16 of the image.
            SubSamp = 4;            // Only every 4th pixel, row col
            RateDecimate = 5;      // Once every 5 frames update controller
            // A correction of magnitude 0.01 or less is suppressed.
            Hysteresis = 0.010f;     // exposure proportional output has deadband around zero of total 
            // With this gain, a full-scale error of 255 gray levels maps to 1.0 before the 0.05
            // clamp.
            ControlAcceleration = 0.003921569f; // 1/255.0f
            TargetAverage = 128;
            TargetWhitePercent = 3;
            TargetBlackPercent = 3;
        }

        /// <summary>
        /// Copies every field; a new option field must be added here, or GetOptions will drop it.
        /// </summary>
        public AutoExposureOptions(AutoExposureOptions src)
        {
            ControlMode = src.ControlMode;
            Mode = src.Mode;
            SubSamp = src.SubSamp;
            RateDecimate = src.RateDecimate;
            Hysteresis = src.Hysteresis;
            ControlAcceleration = src.ControlAcceleration;
            TargetAverage = src.TargetAverage;
            TargetWhitePercent = src.TargetWhitePercent;
            TargetBlackPercent = src.TargetBlackPercent;
        }
    }
}
