/*
 * Turns image statistics into a signed, clamped exposure correction for one channel. Update does
 * nothing unless the options select software control, and otherwise measures only one call in
 * every RateDecimate+1. MeasureStats takes pixel counts and the mean gray level from
 * ZENNERIO.Photex.HistogramStats and stores them in Results. It then scales the selected Mode's
 * error, clamps it to ±0.05 and zeroes it inside the Hysteresis deadband. The result waits in
 * Results.Adjustment until another thread reads and resets it.
 */
using System;
using Cvb;

namespace Gecko
{
    /// <summary>
    /// Class estimates the exposure adjustment of one capture channel from image statistics
    /// </summary>
    class AutoExposureController
    {
        public AutoExposureResults Results;
        public AutoExposureOptions Options;
        /// <summary>
        /// Counts skipped calls since the last measurement; starting at -1 delays the first
        /// measurement by one extra call.
        /// </summary>
        int RateDecimateCounter = -1;

        public AutoExposureController()
        {
            Results = new AutoExposureResults();
            Options = new AutoExposureOptions();
        }

        /// <summary>
        /// This method may change the strobing in  reponse to exposure parameters
        /// </summary>
        /// <param name="Img">Pixel formatted image</param>
        public bool Update(Cvb.Image.IMG Img)
        {
            // Skipped channels leave the decimation counter untouched, and every path returns
            // true, even when the measurement fails.
            if (Options.ControlMode != AutoExposureOptions.AEControlMode.SOFTWACTRL)
            {
                return true;
            }

            // With RateDecimate 5 the counter runs -1 to 5 over six calls, so the first
            // measurement is on call 7 and then every sixth call (13, 19, ...); with 0 every call
            // after the first measures.
            if (RateDecimateCounter < Options.RateDecimate)
            {
                RateDecimateCounter++;
                return true;
            }
            RateDecimateCounter = 0;
            MeasureStats(Img, Options , Results );
            return true;
        }

        /// <summary>
        /// Measures the Average Gray Level of the image and the % saturated.
        /// </summary>
        /// <param name="Img">Image</param>
        /// <param name="opts">AutoExposureOptions</param>
        /// <param name="stats">Holds statistics resulst</param>
        private bool MeasureStats( Cvb.Image.IMG Img , AutoExposureOptions opts , AutoExposureResults stats )
        {
            int totalpix = 0;
            int blackpix = 0;
            int averageGL = 0;
            int whitepix = 0;

            // On failure the channel drops to manual control, so Update returns early until
            // ControlMode is set back to software control.
            if (!ZENNERIO.Photex.HistogramStats(Img, Options.SubSamp, ref totalpix, ref blackpix, ref whitepix, ref averageGL))
            {
                opts.ControlMode = AutoExposureOptions.AEControlMode.MANUALCTRL;
                return false;
            }
            else
            {
                Results.TotalPixUsed = totalpix;
                Results.WhiteCount =  (int)whitepix;
                Results.BlackCount = (int)blackpix;
                Results.AvgGL = averageGL;

                // Choose the Mode
                float PropBlack = 100 * ((float)(Results.BlackCount) / (float)Results.TotalPixUsed);
                // Percentages of the counted pixels, e.g. 300 white of 10000 gives 3.0; with a
                // zero total, 0/0 gives NaN, which fails the deadband test, so Adjustment becomes
                // 0.
                float PropWhite = 100 * ((float)(Results.WhiteCount) / (float)Results.TotalPixUsed);
                // In every mode a positive Adjustment means the image reads darker than the
                // target.
                switch (Options.Mode)
                {
                    case AutoExposureOptions.AEMode.TARGETAVERAGE:
                        {
                            // With defaults (target 128, gain 1/255) an average of 100 gives
                            // 28/255 ≈ 0.11, clamped to 0.05; an average of 126 gives ≈ 0.0078,
                            // inside the 0.01 deadband, so Adjustment is 0.
                            int Error = (Options.TargetAverage - Results.AvgGL);
                            Results.Acceleration = (Options.ControlAcceleration * Error);
                            Results.Velocity = Results.Acceleration;
                            Results.Velocity = Math.Max(-0.05f, Math.Min(0.05f, Results.Velocity));

                            if (Math.Abs(Results.Velocity) > Options.Hysteresis)
                            {
                                Results.Adjustment = Results.Velocity;
                            }
                            else
                            {
                                Results.Adjustment = 0;
                            }
                        }
                        break;
                    case AutoExposureOptions.AEMode.TARGETBLACKPIX:
                        {
                            // Fixed gain 0.25 rather than ControlAcceleration: 5% dark against a
                            // 3% target gives 0.5, clamped to 0.05.
                            float Error = (PropBlack - Options.TargetBlackPercent);
                            Results.Acceleration = (0.25f * Error);
                            Results.Velocity = Results.Acceleration;
                            Results.Velocity = Math.Max(-0.05f, Math.Min(0.05f, Results.Velocity));

                            if (Math.Abs(Results.Velocity) > Options.Hysteresis)
                            {
                                Results.Adjustment = Results.Velocity;
                            }
                            else
                            {
                                Results.Adjustment = 0;
                            }
                        }
                        break;
                    case AutoExposureOptions.AEMode.TARGETWHITEPIX:
                        {
                            // Sign reversed from the dark case: 4% saturated against a 3% target
                            // gives -0.25, clamped to -0.05.
                            float Error = (Options.TargetWhitePercent - PropWhite);
                            Results.Acceleration = (0.25f * Error);
                            Results.Velocity = Results.Acceleration;
                            Results.Velocity = Math.Max(-0.05f, Math.Min(0.05f, Results.Velocity));

                            if (Math.Abs(Results.Velocity) > Options.Hysteresis)
                            {
                                Results.Adjustment = Results.Velocity;
                            }
                            else
                            {
                                Results.Adjustment = 0;
                            }
                        }
                        break;
                    case AutoExposureOptions.AEMode.TARGETOUTLIERS:
                        {
                            // No target: 2% dark and 1% saturated give 0.1, clamped to 0.05; equal
                            // proportions give 0.
                            float Error = (PropBlack - PropWhite);
                            Results.Acceleration = (0.1f * Error);
                            Results.Velocity = Results.Acceleration;
                            Results.Velocity = Math.Max(-0.05f, Math.Min(0.05f, Results.Velocity));

                            if (Math.Abs(Results.Velocity) > Options.Hysteresis)
                            {
                                Results.Adjustment = Results.Velocity;
                            }
                            else
                            {
                                Results.Adjustment = 0;
                            }
                        }
                        break;
               }
            }
            return true;
        }


    }
}
