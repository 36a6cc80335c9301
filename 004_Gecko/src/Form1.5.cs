using System;
using Microsoft.Win32;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using System.Security;
using System.Linq;
using LogicNP.CryptoLicensing;
using Phidgets;
using Phidgets.Events;
using Gecko.Properties;
using Gecko;
using System.Net.NetworkInformation;

#region IPC : imports function definitions that the outside world expects vxGeckoCore.dll to export.

using System.Text;


using Gecko.PublicInterfaces;


using System.Security.Permissions;

#endregion

namespace Gecko
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        #region Defines all custom messages between exe and dll
        public class SystemMsgCommand
        {
            public const string COMMAND_START = "CMD1";
            public const string COMMAND_STOP  = "CMD2";
            public const string COMMAND_FILENAME = "CMD3";
            public const string COMMAND_4 = "CMD4";
            public const string COMMAND_5 = "CMD5";
            public const string COMMAND_6 = "CMD6";
        }
        #endregion

        /// <summary>
        /// Handler invoked when a custom message command is received.
        /// </summary>
        public delegate void MsgCommandHandler();

        //We are overriding the WndProc() method provided by the System.Windows.Forms.Form
        //The reason why we are overriding the WndProc() method is to initiate
        //a user event when a specific Windows message is received.
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_COPYDATA:
                    COPYDATASTRUCT cds = new COPYDATASTRUCT();
                    try
                    {
                        // Any failure in reading or decoding the message is swallowed, so a bad
                        // sender cannot break the message loop.
                        cds = (COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, typeof(COPYDATASTRUCT));
                        if (cds.cbData > 0)
                        {
                            byte[] Buffer = new byte[cds.cbData];
                            // cbData is a byte count, so the buffer holds UTF-16 text at two bytes
                            // per character; an odd count drops the last byte when decoded.
                            Marshal.Copy(cds.lpData, Buffer, 0, cds.cbData);
                            string strMessage = new string(Encoding.Unicode.GetChars(Buffer));
                            //Translate into a command
                            DoCustomMsgCommand(strMessage);
                        }
                    }
                    catch
                    {
                    }
                    break;
            }
            // Every message, WM_COPYDATA included, still goes on to the base handler.
            base.WndProc(ref m);//This MUST be there, otherwise the Button Handlers going through the OS will fail.
        }

       

        /* Receives command from System */
        private bool DoCustomMsgCommand(string szCommandAll)
        {
EventLogger.LogMsg("CommandHandler recd:" + szCommandAll, EventLogger.EVENTTYPE.INFO);

            //Copy incoming message
            string szCommand;
            // The lock is taken on the field's current string, and the field is then replaced, so
            // later callers lock a different object.
            lock (_MsgLastCommand)
            {
                _MsgLastCommand = string.Copy(szCommandAll);
            }
            szCommand = string.Copy(szCommandAll);

            // Commands of fewer than two characters are logged and refused before any matching.
            if (szCommandAll.Length < 2) //Filter out unknown command
            {
                EventLogger.LogMsg("CommandMsgHandler unknown short cmd:" + szCommandAll, EventLogger.EVENTTYPE.WARN);
                return false;
            }

            // Only the first four characters are compared, so "CMD1 extra" still counts as a start
            // command. Strings of two or three characters are compared whole and end in the
            // default case.
            if (szCommandAll.Length >= 4) //Filter out unknown command
            {

                    try
                    {
                        szCommand = szCommand.Substring(0, 4); //Copy first 4 chars
                    }
                    catch { 
                        szCommand = string.Copy(szCommandAll);
                    }


            }

            // Upper-casing makes the match case-insensitive, so "cmd2" is treated as stop.
            switch (szCommand.ToUpper())
            {
                //The switch statement needs to map to each consant string in SystemMsgCommand() defined above.
                //The strings will be compaired and invokes the appropriate methods in the DLL.
                
                case SystemMsgCommand.COMMAND_START:
                    // A start or stop with no subscribers leaves the switch and returns false
                    // rather than true.
                    if (MsgCommand1Event!=null)
                    {
                        MsgCommand1Event();
                        return true;
                    }

                    break;

                case SystemMsgCommand.COMMAND_STOP:

                    if (MsgCommand2Event!=null)
                    {
                        MsgCommand2Event();
                        return true;
                    }
                    break;

                // A file-name command is refused and returns false without a warning.
                case SystemMsgCommand.COMMAND_FILENAME:
                    return false;

                // This command reports success even when nobody is subscribed.
                case SystemMsgCommand.COMMAND_4:
                    if (MsgCommand4Event!=null)
                        MsgCommand4Event();

                    return true;
                
                // These commands are accepted and return true with no action taken.
                case SystemMsgCommand.COMMAND_5:



                    return true;

                case SystemMsgCommand.COMMAND_6:
                    
                   
                    return true;

                // Anything that does not match a known prefix is logged as a warning and returns
                // false.
                default:
                    EventLogger.LogMsg("CommandMsgHandler unknown cmd:" + szCommand, EventLogger.EVENTTYPE.WARN);
                    return false;
            }// End Switch


          
            return false;
        }//End DoCustomMsgCommand()



        /// <summary>
        /// Set the record button visual changes.
        /// </summary>
        private delegate void SetRecordButtonDelegate(bool nCurrentState);

        public delegate void CameraAvailable(bool available);

        /// <summary>
        /// Event signal to leave event mode and return to setup mode.
        /// </summary>
        public delegate void EventModeLeave();

        


        #region Struct

        /// <summary>
        /// Structure encapsulating a text message that is sent from server or client.
        /// </summary>
        public struct COPYDATASTRUCT
        {
            /// <summary>
            /// The layout must match the native COPYDATASTRUCT, with field order and sizes kept as
            /// they are, because it is read straight from the message's LParam.
            /// </summary>
            public IntPtr dwData;
            /// <summary>
            /// The length of lpData in bytes, not characters.
            /// </summary>
            public int cbData;
            public IntPtr lpData;
        }
        #endregion

        /// <summary>
        /// Flag made to stop recordings.
        /// </summary>
        /// <returns>true if recording should be stopped.</returns>
        public delegate bool RecordStopper();
    }
}
