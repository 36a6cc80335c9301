/*
 * Connects as a TCP client to an IPv4 address and port, sends ASCII commands, and hands each reply
 * chunk to an optional status callback. Connect must succeed before SendCommand sends anything.
 * Connect connects synchronously and then starts a receive loop: WaitForData posts a read, and
 * OnDataReceived decodes the reply and posts the next read. The single _Socket field is shared by
 * every method, and Close shuts it down, which ends the loop.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using System.Text;
using System.Threading;

namespace ZENNERIO
{
    public class SystemClient
    {
        public delegate void  StatusUpdateCallback(string szStatus);


        Socket               _Socket;
        /// <summary>
        /// Created once in Connect and reused for every read, including reads after a reconnect.
        /// </summary>
        AsyncCallback        _ReceiveCallback;
        IAsyncResult         AsyncRecResult;
        StatusUpdateCallback m_StatusCallback;
        Semaphore            StatusLock = new Semaphore(1,1);

        //server sends clients state
        struct ReceiveBuffer
        {
            /// <summary>
            /// The callback ends the read on this socket, the one the read started on, rather than
            /// on _Socket.
            /// </summary>
            public Socket m_currentSocket;
            public byte[] dataBuffer;
        }

        public SystemClient(StatusUpdateCallback callback)
        {
            m_StatusCallback = callback;
        }
        public SystemClient()
        {
            m_StatusCallback = null;
        }

        //connect to server
        public bool Connect(string szIPAddress, int PortNumber)
        {
            IPEndPoint ServerEndPoint;

            try
            {
                // A malformed address makes Parse throw, and any exception here returns false
                // before a socket is created.
                ServerEndPoint = new IPEndPoint(IPAddress.Parse(szIPAddress), PortNumber);
               
            }
            catch (System.Exception )
            {
                return false;
            }

            try
            {
                if (_ReceiveCallback == null)
                    _ReceiveCallback = new AsyncCallback(OnDataReceived);
                _Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                _Socket.Connect(ServerEndPoint);
                WaitForData();
                
            }
            catch (SocketException )
            {
                // A failed connect closes the new socket and returns false.
                _Socket.Close();
                return false;
            }
            return true;
        }

        //wait for statrus from the server
        void WaitForData()
        {   
            try
            {
                // Each read gets a fresh 256-byte buffer, so a longer reply reaches the callback
                // in several pieces.
                ReceiveBuffer theBuffer = new ReceiveBuffer
                {
                    m_currentSocket = _Socket,
                    dataBuffer = new byte[256]
                };
                AsyncRecResult = _Socket.BeginReceive(theBuffer.dataBuffer, 0, theBuffer.dataBuffer.Length, SocketFlags.None, _ReceiveCallback, theBuffer);
            }
            catch (SocketException )
            {
            }
        }

        //callback OnDataReceived  which  processes status
        void OnDataReceived(IAsyncResult asyn)
        {
            try
            {
                ReceiveBuffer theBuffer = (ReceiveBuffer)asyn.AsyncState;
                int iRx = theBuffer.m_currentSocket.EndReceive(asyn);
                byte[] bytes = theBuffer.dataBuffer;
                // UTF-8 decodes to at most one char per byte, so iRx chars is enough; for example,
                // the 2 bytes of OK give 2 chars.
                char[] chars = new char[iRx];

                System.Text.Decoder d = System.Text.Encoding.UTF8.GetDecoder();
                int totalchars = d.GetChars(bytes, 0, iRx, chars, 0);
                string szStatus = new string(chars);
                // Runs for every completed read, including a zero-byte one, which passes an empty
                // string.
                if(m_StatusCallback != null)
                    m_StatusCallback(szStatus);
                // Zero bytes means the server closed its side, so no further read is posted and
                // the loop ends.
                if (iRx > 0)
                    WaitForData();
            }
            catch (ObjectDisposedException)
            {
                System.Diagnostics.Debugger.Log(0, "1", "\nOnDataReceived: Socket has been closed\n");
            }
            catch (SocketException se)
            {
                System.Diagnostics.Debugger.Log(0, "1", "\nOnDataReceived:" + se.Message);
            }

        }
		
        //Send a command to the server. command could be start, stop or command filename if the client is a recorder...for example if the client is a trigger all it does is send a TRIGGER command
        public bool SendCommand(string szCommand)
        {
            try
            {
                if (_Socket != null)
                {
                    byte[] bytes = System.Text.Encoding.ASCII.GetBytes(szCommand);
                    // With no socket or no connection nothing is sent and false is returned.
                    if (_Socket.Connected)
                    {
                        _Socket.Send(bytes);
                    }
                }
            }
            catch (SocketException se)
            {
                System.Diagnostics.Debugger.Log(0, "1", "\nSendCommand:" + se.Message);
                return false;
            }
            // True only when a socket exists and still reports connected after the send; Connected
            // reflects the last operation, so a dropped link may show only on a later call.
            return _Socket != null && _Socket.Connected;
        }

        public bool Close()
        {
            if (_Socket != null)
            {
                try
                {
                    // Shutdown before Close ends both directions, and a pending read then fails in
                    // OnDataReceived, where it is logged. Any exception here returns false, while
                    // having no socket returns true.
                    _Socket.Shutdown(SocketShutdown.Both);
                    _Socket.Close();
                }
                catch (System.Exception e)
                {
                    System.Diagnostics.Debugger.Log(0, "1", "\nClose:" + e.Message);
                    return false;
                }
            }
            return true;
        }

        //end of class
    }

}
