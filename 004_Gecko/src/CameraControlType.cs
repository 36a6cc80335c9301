/*
 * Wraps one CameraType value, fixed at construction, and gives it a display name through ToString
 * plus yes/no checks for its exact type and its interface family.
 */
using System;

namespace Gecko
{
    public class CameraControlType
    {
        private CameraType _type;
        /// <summary>
        /// This initial value is always replaced, because the constructor's switch assigns a name
        /// on every path, including default.
        /// </summary>
        private string _name = "DALSA";

        public CameraControlType(CameraType type)
        {
            _type = type;
            switch (type)
            {
                case CameraType.DALSA:
                    _name = "DALSA";
                    break;
                case CameraType.AVT:
                    _name = "AVT";
                    break;
                case CameraType.IDS:
                    _name = "IDS uEye";
                    break;
                case CameraType.JAI:
                    _name = "Jai";
                    break;
                case CameraType.XCELERACLPX4:
                    _name = "XCelera";
                    break;
                // Any CameraType value without its own case gets the name "Default", while Type()
                // still returns the value as passed in.
                default:
                    _name = "Default";
                    break;
            }
        }

        /// <summary>
        /// Returns the display name chosen in the constructor, which can differ from the enum
        /// member's name; for example, IDS gives "IDS uEye".
        /// </summary>
        public override string ToString()
        {
            return _name;
        }

        public CameraType Type()
        {
            return _type;
        }

        public bool IsDALSA()
        {
            if (_type == CameraType.DALSA)
                return true;
            return false;
        }

        public bool IsAVT()
        {
            if (_type == CameraType.AVT)
                return true;
            return false;
        }

        public bool IsIDS()
        {
            if (_type == CameraType.IDS)
                return true;
            return false;
        }

        public bool IsJAI()
        {
            if (_type == CameraType.JAI)
                return true;
            return false;
        }

        public bool IsXCelera()
        {
            if (_type == CameraType.XCELERACLPX4)
                return true;
            return false;
        }

        // Is this a GigE camera
        public bool IsGigE()
        {
            // XCELERACLPX4 and any unlisted type fall through to false.
            if (_type == CameraType.DALSA)
                return true;
            if (_type == CameraType.AVT)
                return true;
            if (_type == CameraType.IDS)
                return true;
            if (_type == CameraType.JAI)
                return true;
            return false;
        }

        // Does this camera have a GenICam XML interface
        public bool IsGenicam()
        {
            // This set differs from IsGigE: IDS is left out and XCELERACLPX4 is included, so
            // neither check can stand in for the other.
            if (_type == CameraType.DALSA)
                return true;
            if (_type == CameraType.AVT)
                return true;
            if (_type == CameraType.JAI)
                return true;
            if (_type == CameraType.XCELERACLPX4)
                return true;
            return false;
        }
    }
 }
