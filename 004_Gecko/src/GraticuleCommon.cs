/*
 * Holds the calibration that maps pixel positions in a camera image to angles in degrees, and
 * saves and loads it as one XML file per camera index. GraticuleOverlay stores the scale
 * (PixelsPerDegree), the reference column (NominalClPixels) and the horizon row
 * (HorizonPositionPixels), plus tick and horizon colours and a tick list. Colours are written to
 * XML as packed ARGB integers through wrapper properties, because the Color fields themselves are
 * excluded from serialization. Load is static and returns a new instance, or null on any failure,
 * so callers must check for null. ColorHelper and GraticuleEventArgs are small helpers used around
 * the overlay.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace Gecko
{
    /// <summary>
    /// Passes one GraticuleOverlay to event handlers through the public _Graticule field.
    /// </summary>
    public class GraticuleEventArgs : EventArgs
    {
        public GraticuleOverlay _Graticule;

        public GraticuleEventArgs(GraticuleOverlay G)
        {
            _Graticule = G;
        }
    }

    public static class ColorHelper
    {
        /// <summary>
        /// Color.FromArgb(r, g, b) sets alpha to 255, so any stored transparency is dropped. An
        /// empty colour, for example one never assigned, becomes LightGreen instead.
        /// </summary>
        public static Color ToFullAlpha(this Color c)
        {
            if (c.IsEmpty)
            {
                return Color.LightGreen;
            }
            else
            {
                return Color.FromArgb(c.R, c.G, c.B);
            }
        }
    }

    /// <summary>
    /// XmlSerializer writes the public read/write fields and properties of this class, but not the
    /// static tick heights or the fields marked XmlIgnore.
    /// </summary>
    [Serializable]
    public class GraticuleOverlay
    {
        public bool _bActive = false;

        /// <summary>
        /// Color does not serialize usefully as XML, so these fields are skipped and TickColourArgb
        /// and HorizonLineArgb carry their values instead.
        /// </summary>
        [XmlIgnore]
        public Color TickColor = Color.FromArgb(192, 0, 255, 0);

        [XmlIgnore]
        public Color HorizonLineColor = Color.FromArgb(128, 0, 255, 0);

        /// <summary>
        /// These are static, so they are shared by every overlay and are not saved with the
        /// settings file.
        /// </summary>
        public static int _TickHeightLong = 30;
        public static int _TickHeightShort = 15;

        // Calibrated in X
        public decimal PixelsPerDegree { get; set; }
        // CalibratedInY
        public int HorizonPositionPixels { get; set; }
        // CalibratedInX
        public int NominalClPixels { get; set; }

        public List<GraticuleTick> GraticuleTicks = new List<GraticuleTick>();

        /// <summary>
        /// ToArgb packs alpha into the top byte. The default tick colour (192, 0, 255, 0) is
        /// 0xC000FF00, which is stored as the negative int -1073676544 and read back through
        /// FromArgb without loss.
        /// </summary>
        [XmlElement("TickColour")]
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public int TickColourArgb
        {
            get { return TickColor.ToArgb(); }
            set { TickColor = Color.FromArgb(value); }
        }

        [XmlElement("HorizonLineColour")]
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public int HorizonLineArgb
        {
            get { return HorizonLineColor.ToArgb(); }
            set { HorizonLineColor = Color.FromArgb(value); }
        }

        public bool IsActive
        {
            get { return _bActive; }
            set { _bActive = value; }
        }

        /// <summary>
        /// With these defaults, the column at pixel 640 and the row at pixel 360 are the
        /// zero-degree reference, and 100 pixels span one degree.
        /// </summary>
        public GraticuleOverlay()
        {
            GraticuleTicks = new List<GraticuleTick>();
            PixelsPerDegree = 100;
            HorizonPositionPixels = 360;
            NominalClPixels = 640;
        }

        public GraticuleOverlay(GraticuleOverlay copyOverlay)
        {
            this.Copy(copyOverlay);
        }

        /// <summary>
        /// The tick list is a new List holding the source's entries, so adding or removing ticks on
        /// one overlay does not change the other.
        /// </summary>
        public void Copy(GraticuleOverlay copyGraticuleOverlay)
        {
            this._bActive = copyGraticuleOverlay.IsActive;
            this.PixelsPerDegree = copyGraticuleOverlay.PixelsPerDegree;
            this.HorizonPositionPixels = copyGraticuleOverlay.HorizonPositionPixels;
            this.NominalClPixels = copyGraticuleOverlay.NominalClPixels;
            this.TickColor = copyGraticuleOverlay.TickColor;
            this.HorizonLineColor = copyGraticuleOverlay.HorizonLineColor;
            this.GraticuleTicks = new List<GraticuleTick>(copyGraticuleOverlay.GraticuleTicks);
        }

        /// <summary>
        /// Writes, for example, GraticuleSettings2.xml for index 2 under the user's
        /// ApplicationData\Gecko folder, creating the folder if needed. Any exception is logged and
        /// turns into a false return.
        /// </summary>
        public bool Save(int _cameraIndex)
        {
            String fileName = "GraticuleSettings" + _cameraIndex + ".xml";
            try
            {
                XmlSerializer x = new XmlSerializer(this.GetType());

                String directoryName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                    + @"\Gecko";
                if (!Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }

                using (StreamWriter write = new StreamWriter(Path.Combine(directoryName, fileName)))
                {
                    x.Serialize(write, this);
                    write.Close();
                }

                return true;
            }
            catch (Exception e)
            {
                EventLogger.LogMsg("Exception caught saving overlay for index " + _cameraIndex + " Message: "
                    + e.Message, EventLogger.EVENTTYPE.ERROR);

                return false;
            }
        }

        /// <summary>
        /// Returns null if the folder is missing, the file is missing or unreadable, or the XML
        /// does not deserialize. In each of these cases except the missing folder, the exception is
        /// logged first.
        /// </summary>
        public static GraticuleOverlay Load(int _cameraIndex)
        {
            String fileName = "GraticuleSettings" + _cameraIndex + ".xml";

            try
            {
                XmlSerializer x = new XmlSerializer(typeof(GraticuleOverlay));
                String directoryName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                    + @"\Gecko";
                if (!Directory.Exists(directoryName))
                {
                    return null;
                }

                using (StreamReader read = new StreamReader(Path.Combine(directoryName, fileName)))
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // A document containing a DTD makes the reader throw, which ends in the catch.
                    // With a null resolver, no external resources are fetched while parsing.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    XmlReader reader = XmlReader.Create(read, settings);
                    GraticuleOverlay G = (GraticuleOverlay)x.Deserialize(reader);
                    reader.Close();
                    read.Close();

                    return G;
                }
            }
            catch (Exception e)
            {
                EventLogger.LogMsg("Exception caught loading overlay for index " + _cameraIndex + " Message: "
                    + e.Message, EventLogger.EVENTTYPE.ERROR);

                return null;
            }
        }

        /// <summary>
        /// Converts pixel values (which are in an image which may have been scaled) to degree values (angle magnitude). Y is positive in this case meaning up.
        /// </summary>
        /// <param name="pxX"></param>
        /// <param name="pxY"></param>
        /// <param name="dgX"></param>
        /// <param name="dgY"></param>
        public void PosPixelsToPosDegrees(int pxX, int pxY, out decimal dgX, out decimal dgY)
        {
            // A zero or negative scale would make the division below throw or flip signs, so both
            // outputs fall back to zero degrees.
            if (this.PixelsPerDegree <= 0)
                { dgX = 0; dgY = 0; return; }

            // Example with the defaults: pixel (740, 310) gives dgX = (740-640)/100 = 1 and dgY =
            // -((310-360)/100) = 0.5. Image Y grows downward, so the sign flip makes up positive.
            dgX = ((decimal)pxX - (decimal)NominalClPixels) / PixelsPerDegree;
            dgY = -(((decimal)pxY - (decimal)HorizonPositionPixels) / PixelsPerDegree);

        }

        /// <summary>
        /// Converts degree values (angle magnitudes) in degrees to pixel values in an image which may have been scaled. Y is positive = up.
        /// </summary>
        /// <param name="dgX"></param>
        /// <param name="dgY"></param>
        /// <param name="pxX"></param>
        /// <param name="pxY"></param>
        public void PosDegreesToPosPixels(decimal dgX, decimal dgY, out int pxX, out int pxY )
        {
            // The cast to int truncates toward zero. With the defaults, (1, 0.5) maps back to
            // pixel (740, 310), and 0.999 degrees in X gives 739.
            pxX = (int)((decimal)NominalClPixels + (dgX * PixelsPerDegree));
            pxY = (int)((decimal)HorizonPositionPixels - (dgY * PixelsPerDegree));
        }

        /// <summary>
        /// Converts a length of pixels into length in degrees, assumes that the line is horizontal and in the X dimension.
        /// </summary>
        /// <param name="pixelLen"></param>
        /// <returns></returns>
        public decimal lenPixelToLenDegree(int pixelLen)
        {
            if (this.PixelsPerDegree > 0)
                { return (decimal)pixelLen / PixelsPerDegree; }
            else
                { return 0; }
        }

        /// <summary>
        /// Converts an angle magnitude in degrees into an image dimension in pixels.
        /// </summary>
        /// <param name="degree"></param>
        /// <returns></returns>
        public int lenDegreeToLenPixel(decimal degree)
        {
            // There is no scale guard here, but a zero scale still yields 0. The result is
            // truncated toward zero.
            return (int)(degree * PixelsPerDegree);
        }
    }
}
