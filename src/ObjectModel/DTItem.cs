/*
 * Talks to a networked device over a TCP socket and, for a few calls, through the native DT4000
 * library. Connect resolves and caches the endpoint and starts an asynchronous connect whose
 * callback begins a receive loop; each received chunk goes to OnReceive, and a zero-byte read
 * closes the socket and raises OnDisconnect. Commands are built as backslash-separated hex
 * strings, turned into bytes by SendDefault or SendMsg2LED and sent through Send(byte[]), so a
 * socket from Connect must exist first. The library-backed methods create a native handle lazily
 * and reuse it.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using log4net;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.ComponentModel;

namespace ObjectModel
{
    /// <summary>DTItem
    /// </summary>
    public class DTItem : ItemBase
    {
        #region Dll

        /// <summary>
        /// Winsock inet_addr turns a dotted IPv4 string into the 32-bit address value that
        /// InitialDT4000 receives; the other imports take the int handle InitialDT4000 returned.
        /// </summary>
        [DllImport("WSOCK32.dll")]
        public static extern int inet_addr(string sIP);
        [DllImport("DT4000_LIB.dll")]
        public static extern int SetHostAliveCheck(int pDT4000, short cTime);
        [DllImport("DT4000_LIB.dll")]
        public static extern int SendHostAlive(int pDT4000);
        [DllImport("DT4000_LIB.dll")]
        public static extern int ExitDT4000(int pDT4000);
        [DllImport("DT4000_LIB.dll")]
        public static extern int SetAutoReportTime(int pDT4000, short cTime);
        [DllImport("DT4000_LIB.dll")]
        public static extern int GetConnectStatus(int pDT4000, short cTime);
        [DllImport("DT4000_LIB.dll")]
        public static extern int GetDataFromEthernet(int pDT4000, short sData, int DataLen, short cBlock);
        [DllImport("DT4000_LIB.dll")]
        public static extern int InitialDT4000(int IpAddress, int Port, short cTime);

        #endregion
        #region Define The Bolean Object.

        private static readonly ILog dlog = LogManager.GetLogger(string.Empty);

        private static String response = String.Empty;
        private static ManualResetEvent onCollect = new ManualResetEvent(false);
        private static ManualResetEvent onSent = new ManualResetEvent(false);
        /// <summary>
        /// Static, so shared by all instances; ReceiveCallback sets it after a zero-byte read and
        /// after each chunk read while the socket stays connected.
        /// </summary>
        private static ManualResetEvent onReceived = new ManualResetEvent(false);


        /// <summary>
        /// Carries one receive loop's socket and buffer; Receive creates one per loop and
        /// ReceiveCallback passes the same instance to every following BeginReceive.
        /// </summary>
        public class StateObject
        {

            /// <summary>
            /// Size of receive buffer.
            /// </summary>
            public const int BufferSize = 1024;
            public Socket workSocket = null;
            /// <summary>
            /// Overwritten by every read; OnReceive handlers can rely on it only until they return,
            /// because the next BeginReceive reuses it.
            /// </summary>
            public byte[] buffer = new byte[BufferSize];
            /// <summary>
            /// Received data string.
            /// </summary>
            public StringBuilder sb = new StringBuilder();

        }
        #endregion
        #region Private Members
        private int _CurrentPositionY = 0;
        private string _IPAddr;
        private string _Name;
        private DTStatus _Status;
        /// <summary>
        /// True until Connect succeeds and again after DisConnect; exposed read-only through
        /// IsStop.
        /// </summary>
        private bool isStop =true;
        private int _Port;
        private ProtocolType _ProtocolType;
        private Session _Session;
        private Socket _DTSocketClient;
        /// <summary>
        /// FIFO of strings filled by Put and drained by Get, independent of the socket.
        /// </summary>
        private Queue<string> _ItemInfoCollection = new Queue<string>();

        /// <summary>從DT4000取得資料使用的handle(InitialDT4000的傳回值)
        /// </summary>
        private int _DT4000Handle = 0;

        private IAsyncResult _AsyncResult;//非同步物件
        private IPHostEntry _IPHostInfo;//遠端机的IP地址和网络信息
        private IPAddress _IPAddress;//远程机的IP地址
        private IPEndPoint _RemoteEP;//表示设备的IP地址,向远程设备提供网络地址和服务端口
        /// <summary>
        /// Seconds, since DTOutTime adds it with AddSeconds.
        /// </summary>
        private int _Timeout;
        private DateTime _TimeoutDateTime;
        #endregion
        #region "Event Handle----ObjectModel"

        public delegate void DTItemConnect(object sender, EventArgs e);
        public delegate void DTItemDisconnect(object sender, EventArgs e);
        /// <summary>
        /// rcv is the shared receive buffer; only its first rcvlen bytes belong to this read.
        /// </summary>
        public delegate void RecieveMsg(object sender, byte[] rcv, int rcvlen);
        public delegate void ShowExceptionMsg(object sender, string msg);

        public event RecieveMsg OnReceive;
        public event DTItemDisconnect OnDisconnect;
        public event ShowExceptionMsg OnExceptionMsg;
        public event DTItemConnect OnConnect;
        #endregion
        #region Constructor
        /// <summary> DTItem Contructor
        /// </summary>
        public DTItem() : base(new object())
        {

        }
        /// <summary>DTItem
        /// </summary>
        public DTItem(string ipAddr,string name,int port, ProtocolType protocolType,Session session): base(new object())
        {
            _IPAddr = ipAddr;
            _Name = name;
            _Port = port;
            _ProtocolType = protocolType;
            // New items start Disconnected; the parameterless constructor leaves Status at Stop,
            // the enum's zero value.
            _Status = DTStatus.Disconnected;
            _Session = session;
        }
        #endregion
        #region Properties
        public Session DTSession
        {
            get { return _Session; }
            set { _Session = value; }
        }
        public string IPAdr
        {
            get
            {
                return _IPAddr;
            }
            set
            {
                _IPAddr = value;
            }
        }
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }
        public bool IsStop
        {
            get
            {
                return this.isStop;
            }
        }
        public DTStatus Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
        public int Port
        {
            get { return _Port; }
            set { _Port = value; }
        }
        public Socket DTSocketClient
        {
            get { return _DTSocketClient; }
            set { _DTSocketClient = value; }
        }
        public ProtocolType MESProtocolType
        {
            get { return _ProtocolType; }
            set { _ProtocolType = value; }
        }
        /// <summary>目前訊息寫入位置
        /// </summary>
        public int CurrentPositionY
        {
            get { return _CurrentPositionY; }
            set { _CurrentPositionY = value; }
        }
        //非同步物件
        public IAsyncResult AsyncResult
        { get { return _AsyncResult; } set { _AsyncResult = value; } }
        //IPHostInfo
        public IPHostEntry IPHostInfo
        { get { return _IPHostInfo; } set { _IPHostInfo = value; } }
        //IPAddressInfo
        public IPAddress IPAddressInfo
        { get { return _IPAddress; } set { _IPAddress = value; } }
        //IPEndPoint
        public IPEndPoint RemoteEP
        { get { return _RemoteEP; } set { _RemoteEP = value; } }
        public int Timeout
        { get { return _Timeout; } set { _Timeout = value; } }
        /// <summary>
        /// Base time for DTOutTime; with 10:00:00 here and Timeout 30, DTOutTime is 10:00:30.
        /// </summary>
        public DateTime TimeoutDateTime
        { get { return _TimeoutDateTime; } set { _TimeoutDateTime = value; } }
        //list expired time
        public DateTime DTOutTime
        { get { return _TimeoutDateTime.AddSeconds(this.Timeout); } }


        #endregion
        #region Public Members

        /// <summary>
        /// True only when a socket exists and reports Connected, which reflects its last operation
        /// rather than a live probe; the Connected property polls instead.
        /// </summary>
        public bool GetDTItemStatus()
        {
            if (this._DTSocketClient == null || !this._DTSocketClient.Connected)
                return false;
            else
                return true;
        }
        /// <summary>
        /// Returns Connected at once when the socket already reports connected; otherwise it builds
        /// a fresh socket, starts an asynchronous connect and judges the result after a short
        /// sleep. Every exception is caught, logged and turned into Disconnected, so callers only
        /// ever see a status.
        /// </summary>
        public DTStatus Connect()
        {
            try
            {
                if (this.GetDTItemStatus() == false)
                {
                    // Host lookup, first address and endpoint are cached and reused on later
                    // calls, so changing IPAdr or Port after a first Connect has no effect unless
                    // these fields are set to null through their properties.
                    if (this._IPHostInfo == null) this._IPHostInfo = Dns.GetHostEntry(this._IPAddr);
                    if (this._IPAddress == null) this._IPAddress = this._IPHostInfo.AddressList[0];
                    if (this._RemoteEP == null) this._RemoteEP = new IPEndPoint(this._IPAddress, this._Port);
                    this._DTSocketClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, this._ProtocolType);
                    // The socket itself is the async state so ConnectCallback can call EndConnect
                    // on it.
                    this.AsyncResult = this._DTSocketClient.BeginConnect(this._RemoteEP, new AsyncCallback(ConnectCallback), this._DTSocketClient);//準備連接          
                    // The status comes from the socket after a fixed 200 ms wait; a connect that
                    // completes later still runs ConnectCallback and starts receiving, while this
                    // call has already returned Disconnected and isStop stays true.
                    System.Threading.Thread.Sleep(200);
                    if (this._DTSocketClient.Connected)
                    {
                        this.isStop = false;
                        this._Status = DTStatus.Connected;//target status connect ok.
                        return _Status;//return datatimestatus.
                    }
                    else
                    {
                        this._Status = DTStatus.Disconnected;//target status not connect.
                        return _Status;
                    }
                }
                else
                {
                    this._Status = DTStatus.Connected;
                    return _Status;
                }

            }
            catch (SocketException ex)
            {
                this._Status = DTStatus.Disconnected;
                dlog.Info("DTExc:" + ex.Message);
            }
            catch (Win32Exception ex)
            {
                this._Status = DTStatus.Disconnected;
                dlog.Info("DTExc:" + ex.Message);
            }
            catch (Exception ex)
            {
                this._Status = DTStatus.Disconnected;
                dlog.Info("DTExc:" + ex.Message);
            }
            return this._Status;
        }



        /// <summary>
        /// Reads Connected straight from the socket, so it needs a socket created by Connect;
        /// before that the field is null and the call throws.
        /// </summary>
        public bool getStatus()
        {
            return this._DTSocketClient.Connected;
        }
        /// <summary>設置"遠端機"的連接狀態.
        /// </summary>
        /// <param name="ar"></param>
        private void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                Socket client = (Socket)ar.AsyncState;
                client.EndConnect(ar);
                // Starts receiving on the socket field, which Connect set to the same socket
                // passed as async state; any failure here is swallowed and no receive loop runs.
                Receive(this._DTSocketClient);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>DTItem recevier msg.
        /// </summary>
        /// <param name="client"></param>
        private int Receive(Socket client)
        {
            try
            {
                // One StateObject per loop; ConnectCallback ignores the 1 or -1 result.
                StateObject state = new StateObject();
                state.workSocket = client;
                client.BeginReceive(state.buffer, 0, StateObject.BufferSize, SocketFlags.None, new AsyncCallback(ReceiveCallback), state);
            }
            catch (Exception)
            {
                return -1;
            }
            return 1;
        }
        void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                // Retrieve the state object and the handler socket
                // from the asynchronous state object.
                StateObject state = (StateObject)ar.AsyncState;
                Socket client = state.workSocket;
                state.sb.Remove(0, state.sb.Length);
                // EndReceive gives the byte count; zero means the peer closed the connection.
                int bytesRead = client.EndReceive(ar);
                if (bytesRead > 0)
                {
                    // Handlers run on the callback thread before the next read is posted; with no
                    // handler attached this call throws and the catch below ends the loop
                    // silently.
                    OnReceive(this, state.buffer, bytesRead);
                }
                else
                {
                    onReceived.Set();
                }
                if (bytesRead == 0)
                {
                    // A zero-byte read ends the loop: the socket is shut down and closed, then
                    // OnDisconnect is raised, while Status is left unchanged.
                    state.workSocket.Shutdown(SocketShutdown.Both);
                    state.workSocket.Close();
                    this.OnDisconnect(this, new EventArgs());
                    return;
                }
                if (state.workSocket.Connected)
                {
                    // Posting the next read with the same state keeps the loop going; OnConnect
                    // then fires after every chunk, not once per connection.
                    client.BeginReceive(state.buffer, 0, StateObject.BufferSize, SocketFlags.None, new AsyncCallback(ReceiveCallback), state);
                    this.OnConnect(this, new EventArgs());
                    onReceived.Set();
                }
                else
                {
                    return;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>Disconnect" DT4000"
        /// </summary>
        public void DisConnect()
        {
            // Does nothing when Connect was never called; otherwise it marks the item stopped,
            // shuts down only a connected socket, closes it and sets Disconnected. The cached
            // endpoint fields stay, so a later Connect reuses them with a new socket.
            if (this._DTSocketClient != null)
            {
                isStop = true;
                if (this._DTSocketClient.Connected)
                    this._DTSocketClient.Shutdown(SocketShutdown.Both);
                this._DTSocketClient.Close();
                this.Status = DTStatus.Disconnected;
            }
        }
        /// <summary>
        /// ASCII encoding turns characters outside that range into '?'; the send is only started
        /// here and finishes in ClientSendCallback.
        /// </summary>
        private void Send(Socket client, String data)
        {
            byte[] byteData = Encoding.ASCII.GetBytes(data);
            client.BeginSend(byteData, 0, byteData.Length, SocketFlags.None, new AsyncCallback(ClientSendCallback), client);
        }
        public int GetDataFromEthernet(short cTime)
        {
            // The native handle is created on first use from the address and Port with a time
            // value of 10 and kept while nonzero, so a 0 from InitialDT4000 makes the next call
            // try again.
            if (this._DT4000Handle == 0)
            {
                int IpServer = DTItem.inet_addr(this._IPAddr);
                this._DT4000Handle = DTItem.InitialDT4000(IpServer, this.Port, 10);
            }
            // Passes 0 and 256 as the data and length arguments and returns the library's result
            // unchanged.
            return DTItem.GetDataFromEthernet(this._DT4000Handle, 0, 256, cTime);
        }
        public void Send(string data)
        {
            Send(this._DTSocketClient, data);
        }
        /// <summary>
        /// Requires a socket from Connect; completion runs in ClientSendCallback, which discards
        /// any error.
        /// </summary>
        public void Send(byte[] byteData)
        {
            this._DTSocketClient.BeginSend(byteData, 0, byteData.Length, SocketFlags.None, new AsyncCallback(ClientSendCallback), this._DTSocketClient);
        }
        private void ClientSendCallback(IAsyncResult ar)
        {
            try
            {
                Socket client = (Socket)ar.AsyncState;
                client.EndSend(ar);
            }
            catch (Exception)
            {
            }
        }
        public void Put(string mInfo)
        {
            this._ItemInfoCollection.Enqueue(mInfo);
        }
        /// <summary>
        /// Returns string.Empty instead of throwing on an empty queue, so a stored empty string and
        /// an empty queue look the same.
        /// </summary>
        public string Get()
        {
            if (this._ItemInfoCollection.Count < 1) return string.Empty;
            return this._ItemInfoCollection.Dequeue();
        }

        /// <summary>
        /// Despite sharing a name with the native import, this sends a fixed frame over the socket;
        /// cTime is not used and the result is always 1 whether or not the send works.
        /// </summary>
        public int SetHostAliveCheck(short cTime)
        {
            string sendMessage = @"09\00\40\00\00\00\12\00\0a";

            this.SendDefault(sendMessage);

            return 1;
        }
        /// <summary>
        /// Goes through the native library, creating its handle first if needed as
        /// GetDataFromEthernet does; the Connected property calls this when it finds the socket
        /// closed.
        /// </summary>
        public int ExitDT4000()
        {
            if (this._DT4000Handle == 0)
            {
                int IpServer = DTItem.inet_addr(this._IPAddr);
                this._DT4000Handle = DTItem.InitialDT4000(IpServer, this.Port, 10);
            }
            return DTItem.ExitDT4000(this._DT4000Handle);
        }
        public int SendHostAlive()
        {
            string sendMessage = @"08\00\40\00\00\00\12\01";

            this.SendDefault(sendMessage);

            return 1;

        }
        /// <summary>網路無回應時間. 單位:10秒
        /// </summary>
        /// <param name="cTime"></param>
        /// <returns></returns>
        public int SetAutoReportTime(short cTime)
        {
            // cTime is appended after a literal 0 and the field is read as hex, so cTime 5 gives
            // the field 05 and the byte 5.
            string sendMessage = @"08\00\40\00\00\00\11\0" + cTime;
            this.SendDefault(sendMessage);
            return 1;
        }
        public int GetConnectStatus(short cTime)
        {
            if (this._DT4000Handle == 0)
            {
                int IpServer = DTItem.inet_addr(this._IPAddr);
                this._DT4000Handle = DTItem.InitialDT4000(IpServer, this.Port, 10);
            }
            return DTItem.GetConnectStatus(this._DT4000Handle, cTime);
        }
       
        /// <summary>送Msg到Led摸組
        /// </summary>
        /// <param name="msg">
        /// LED msg格式 : <<CL>|<TS per>|<CL>|<TS per>|line1<BR> per>|line2<BR> | per>|Line3<BR> per>|Line4<BR> per>
        ///           <<CL>:清畫面   <CS>:開始訊息</MO>:設置Line1 <TS per>:設置滾動速度</TS> ex傳入<CS><<TS1>|測試1<BR>測試2<BR>測試3<BR>測試4(清畫面並把以下4行訊息從第1行到第4行滾動且滾動速度為per=1)
        /// </param>
        private void SendMsgToLed(string msg)
        {
            try
            {
                // The message splits into header and body at '|'. Only an exact two-part split
                // with a nonempty header clears the screen, resets the row to 1 and applies <CL>
                // and <CS>; the body is read from the second part in every case, so input without
                // '|' throws there and the catch logs it.
                string[] arrStr = msg.Split('|');
                if (arrStr.Length == 2)
                {
                    if (!string.IsNullOrEmpty(arrStr[0]))
                    {
                        ClearText(); this.CurrentPositionY = 1;
                        #region"New Message The LED will Be Have The New MES"
                        if (arrStr[0].IndexOf("<CL>") >= 0)
                        {
                            ClearText(); //Clear Text.
                        }
                        if (arrStr[0].IndexOf("<CS>") >= 0)
                        {
                            // <CS> starts a new session on DTSession, which must already be set or
                            // this throws into the catch.
                            DateTime sessionDT = DateTime.Now;
                            this.DTSession.SessionID = CreateSessionID(_Name, sessionDT);
                            this.DTSession.SesstionDateTime = sessionDT;
                        }
                        #endregion
                    }
                }
                if (arrStr[1].IndexOf("<BR>") >= 0)
                {
                    // Body lines are split on <BR> with empty pieces dropped, so a<BR><BR>b yields
                    // two lines.
                    string[] msgArr = arrStr[1].Split(new string[] { "<BR>" }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < msgArr.Length; i++)
                    {
                        // Rows run 1 to 4; once the counter passes 4 it wraps back to 1 before the
                        // next line is written.
                        if (this.CurrentPositionY > 4)//目前寫入位置超過第四行時則寫入至第一行
                        {
                            this.CurrentPositionY = 1;
                        }
                        SendMsg2LED(msgArr[i]);
                        // The cursor moves only between lines, not after the last, so with
                        // CurrentPositionY 1 and body a<BR>b<BR>c the writes go a, cursor (0,2),
                        // b, cursor (0,3), c, leaving the row at 3.
                        if (i < (msgArr.Length - 1))
                        {
                            this.CurrentPositionY = this.CurrentPositionY + 1;
                            this.SetCursorPosition(0, this.CurrentPositionY);
                        }
                    }
                }
                else
                    SendMsg2LED(arrStr[1]);
            }
            catch (Exception ex)
            {
                dlog.Info(ex.ToString());
            }
        }
        /// <summary>設定”LED”的位置
        /// </summary>
        /// <param name="x">X 位置</param>
        /// <param name="y">Y 位置</param>
        private void SetCursorPosition(int x, int y)
        {
            try
            {
                // The frame carries x then y, each as two hex fields from IntToHex2; SendDefault
                // already catches its own errors.
                string sendMessage = @"0c\00\40\00\00\00\65\00" + IntToHex2(x) + IntToHex2(y);
                this.SendDefault(sendMessage);
            }
            catch
            {
            }
        }
        /// <summary>整數轉成Hex格式
        /// </summary>
        /// <param name="iVal"></param>
        /// <returns></returns>
        private string IntToHex2(int iVal) // Integer to HEX 0000格式(Byte array)
        {
            string strTemp;
            // Pads the hex form with four zeros and keeps the last four digits, split into two
            // fields: 3 becomes 00003, trimmed to 0003, then \00\03. Values above 0xFFFF keep only
            // their low four digits.
            strTemp = "0000" + System.Convert.ToString(iVal, 16);
            strTemp = strTemp.Substring(strTemp.Length - 4);
            strTemp = @"\" + strTemp.Substring(0, 2) + @"\" + strTemp.Substring(2, 2);
            return strTemp;
        }
        /// <summary>"產生會談ID"
        /// </summary>
        /// <param name="name"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string CreateSessionID(string name, DateTime dt)
        {
            // Joins the name with year, month, day, hour, minute and second without zero padding,
            // so month 3 and day 5 appear as 35.
            return name + dt.Year + "" + dt.Month + "" + dt.Day + "" + dt.Hour + "" + dt.Minute + "" + dt.Second + "";
        }
        /// <summary>傳送白急訊息到LED.
        /// </summary>
        /// <param name="msg"></param>
        public void SendMsg2LED(string msg)
        {
            // The leading field is the total frame length: 8 header bytes plus the trimmed
            // message's bytes in the system default encoding, written in hex without padding, so a
            // two-byte message gives 10 and the field a.
            int dataLen = (8 + System.Text.Encoding.Default.GetBytes(msg.Trim()).Length);
            string msg1 = this.StrToDefault(msg.Trim());//msg1 ex ted interface
            // StrToDefault output starts with a backslash, so it joins onto the header's last
            // field and the whole string splits into one byte per field.
            msg1 = System.Convert.ToString(dataLen, 16) + @"\00\40\00\00\00\61\00" + msg1;//ex 0c\00\40\00\00\00\61\00\12\34\34\45\61\43
            try
            {
                // Each field is parsed as base 16 and cast to a byte; a malformed field throws, is
                // logged, and nothing is sent.
                string[] strArr = msg1.Split('\\');
                byte[] data = new byte[strArr.Length];
                for (int i = 0; i < strArr.Length; i++)
                {
                    data[i] = (byte)Convert.ToInt16(strArr[i], 16);
                }
                SendData(data);
            }
            catch (Exception ex)
            {
                dlog.Info(ex.Message);
            }
        }
        public int Size()
        {
            return this._ItemInfoCollection.Count;
        }
        /// <summary>清除"LED"的資訊.
        /// </summary>
        private void ClearText()
        {
            // Like the other fixed frames, its first field equals its field count, matching the
            // length rule SendMsg2LED computes.
            string sendMessage = @"08\00\40\00\00\00\60\00";
            this.SendDefault(sendMessage);
        }
        /// <summary>發出瓜簽但消息
        /// </summary>
        /// <param name="sendMessage"></param>
        private void SendDefault(string sendMessage)
        {
            try
            {
                // Turns a backslash-separated hex string into one byte per field and sends it;
                // parse failures and failures to start the send are logged and dropped, so callers
                // cannot tell that nothing was sent.
                string[] strArr = sendMessage.Split('\\');
                byte[] data = new byte[strArr.Length];
                for (int i = 0; i < strArr.Length; i++)
                {
                    data[i] = (byte)Convert.ToInt16(strArr[i], 16);
                }
                this.SendData(data);
            }
            catch (Exception ex)
            {
                dlog.Info("EXC:" + ex.Message);
            }
        }
        private string StrToDefault(string strIn)
        {
            // Hex for each byte without padding, so byte 10 becomes the field a, which parses back
            // to 10.
            Byte[] bTemp = System.Text.Encoding.Default.GetBytes(strIn);
            String s = "";
            for (int i = 0; i < bTemp.Length; i++)
            {
                s += @"\" + System.Convert.ToString(bTemp[i], 16);
            }
            return s;
        }
        public void SendData(byte[] data)
        {
            this.Send(data);
        }
        /// <summary>
        /// Probes the socket instead of trusting Socket.Connected: readable with no bytes available
        /// means the peer closed, so the getter calls ExitDT4000, shuts down and closes the socket
        /// and returns false. Readable with data, or not readable, counts as connected; no socket
        /// or any exception gives false. Reading it can therefore close the socket and reach the
        /// native library.
        /// </summary>
        public virtual bool Connected
        {
            get
            {
                if (this._DTSocketClient != null)
                {
                    try
                    {
                        if (this._DTSocketClient.Poll(0, System.Net.Sockets.SelectMode.SelectRead))
                        {
                            if (this._DTSocketClient.Available < 1)
                            {
                                //DT4000
                                this.ExitDT4000();
                                this._DTSocketClient.Shutdown(System.Net.Sockets.SocketShutdown.Both);
                                this._DTSocketClient.Close();

                                return false;
                            }
                            return true;
                        }
                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                return false;
            }
        }

        #endregion
    }
    #region "TransModels"
    /// <summary>會談物件
    /// </summary>
    public class Session
    {
        /// <summary>
        /// Holds an ID and start time that SendMsgToLed sets on &lt;CS&gt;, plus a timeout in
        /// minutes that SessionOutTime adds to the start time.
        /// </summary>
        private string _SessionID;
        private DateTime _SessionDateTime;
        private int _Timeout;

        public Session()
        {

        }
        public Session(int timeout)
        {
            _Timeout = timeout;
        }
        public Session(int timeout, string sessionid, DateTime sessionDateTime)
        {
            _Timeout = timeout;
            _SessionID = sessionid;
            _SessionDateTime = sessionDateTime;
        }
        /// <summary>會談ID
        /// </summary>
        public string SessionID { get { return _SessionID; } set { _SessionID = value; } }
        /// <summary>會談起始時間
        /// </summary>
        public DateTime SesstionDateTime { get { return _SessionDateTime; } set { _SessionDateTime = value; } }
        /// <summary>會談失效時間
        /// </summary>
        public DateTime SessionOutTime { get { return _SessionDateTime.AddMinutes(this.Timeout); } }
        /// <summary>逾時時間(單位:分)
        /// </summary>
        public int Timeout { get { return _Timeout; } set { _Timeout = value; } }

    }
    #endregion
}
