using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.IO;


namespace ZENNERIO
{
    public class  SystemCommand
    {
        public const string COMMAND_START = "CMD1";
        public const string COMMAND_STOP = "CMD2";
        public const string COMMAND_FILENAME = "CMD3";
        public const string COMMAND_TRIGGER = "CMD4";
        public const string COMMAND_5 = "CMD5";
        public const string COMMAND_6 = "CMD6";
    }


    public class SystemServer
    {

        public delegate bool CommandCallback(string szCmd);
        Socket               _ServerSocket;
        bool                 m_bAcceptingConnections;
        CommandCallback      m_CommandCallback;


        struct RecieveBuffer
        {
            public Socket m_ClientSocket;
            public byte[] dataBuffer;
        }

        public SystemServer(CommandCallback callback) 
        {
            m_CommandCallback = callback;
        }

        public bool IsRunning() { return m_bAcceptingConnections;  }

        //start server
        public bool StartServer(string szIPAddress, int PortNumber)
        {
            IPEndPoint localEndPoint = new IPEndPoint(IPAddress.Parse(szIPAddress), PortNumber);
            try
            {
                _ServerSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream,ProtocolType.Tcp);
                _ServerSocket.Bind(localEndPoint);
                _ServerSocket.Listen(2);
                _ServerSocket.BeginAccept(new AsyncCallback(OnClientConnect), _ServerSocket);
                m_bAcceptingConnections = true;
            }
            catch (SocketException se)
            {
                m_bAcceptingConnections = false;
                System.Diagnostics.Debugger.Log(0, "1", "\nStartServer:" + se.Message);
                return false;
            }

            return true;
        }

        //client connected
        void OnClientConnect(IAsyncResult asyn)
        {
            try
            {
                Socket clientSocket = (Socket)asyn.AsyncState;
                Socket ClientHandler = clientSocket.EndAccept(asyn);
                WaitForData(ClientHandler);

                _ServerSocket.BeginAccept(new AsyncCallback(OnClientConnect), _ServerSocket);
                m_bAcceptingConnections = true;
            }
            catch (ObjectDisposedException)
            {
                m_bAcceptingConnections = false;
                System.Diagnostics.Debugger.Log(0, "1", "\nOnClientConnection: Socket has been closed\n");
            }
            catch (SocketException se)
            {
                m_bAcceptingConnections = false;
                System.Diagnostics.Debugger.Log(0, "1", "\nOnClientConnection:" + se.Message);
                
            }
            catch(System.Exception ie)
            {
                m_bAcceptingConnections = false;
                System.Diagnostics.Debugger.Log(0, "1", "\nOnClientConnection:" + ie.Message);
            }

        }

       void WaitForData(Socket clienthandler)
        {
            try
            {
                RecieveBuffer theBuffer = new RecieveBuffer
                {
                    m_ClientSocket = clienthandler,
                    dataBuffer = new byte[1024]
                };
                clienthandler.BeginReceive(theBuffer.dataBuffer, 0, theBuffer.dataBuffer.Length, SocketFlags.None, new AsyncCallback(OnDataReceived), theBuffer);
            }
            catch (SocketException se)
            {
                System.Diagnostics.Debugger.Log(0, "1", "\nWaitForData:" + se.Message);
            }
        }

        public void OnDataReceived(IAsyncResult asyn )
        {
            try
            {
                RecieveBuffer theBuffer = (RecieveBuffer) asyn.AsyncState;
                if (theBuffer.m_ClientSocket != null)
                {
                    int iRx = 0;
                    iRx = theBuffer.m_ClientSocket.EndReceive(asyn);
                    byte[] bytes = theBuffer.dataBuffer;
                    char[] chars = new char[iRx];
                    System.Text.Decoder d = System.Text.Encoding.UTF8.GetDecoder();
                    int totalchars = d.GetChars(bytes, 0, iRx, chars, 0);
                    string szRecieved = new string(chars);
                    string szCommand = string.Copy(szRecieved);
                    szCommand = szCommand.TrimEnd('\n');
                    if (szCommand.Length > 0)
                    {

#if TRACE
                        Trace.WriteLine("Rec:" + szCommand);
#endif

                        if (m_CommandCallback != null)
                        {
                            if (m_CommandCallback(szCommand) == true)
                            {
                                SendState("OK", theBuffer.m_ClientSocket);
                            }
                            else
                            {
                                SendState("ERR", theBuffer.m_ClientSocket);
                            }
                        }
                        else
                        {
                            SendState("OK", theBuffer.m_ClientSocket);
                        }
                    }
                    if (iRx > 0)
                        WaitForData(theBuffer.m_ClientSocket);
                    else
                        theBuffer.m_ClientSocket.Close();
                }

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

       public bool SendState(string szStatus, Socket clienthandler)
        {
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(szStatus);
            try
            {
                clienthandler.Send(bytes);
            }
            catch (SocketException se)
            {
                System.Diagnostics.Debugger.Log(0, "1", "\nSendState:" + se.Message);
            }

            return true;
        }
        //close the socket connection
        public bool Close()
        {
            bool bResult = true;
            try
            {
                if(_ServerSocket != null)
                {
                    m_bAcceptingConnections = false;
                    _ServerSocket.Close();
                    _ServerSocket = null;
                }
            }
            catch(Exception e)
            {
                System.Diagnostics.Debugger.Log(0, "1", "\nClose:" + e.Message);

            }
            return bResult;
        }

    }

}
