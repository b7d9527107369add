/*
 * Runs a Windows Forms control panel for a unit reached over TCP, an FTD2XX USB device or a serial
 * port, and exchanges framed byte commands with it. A command is staged in F1Cmd, framed into
 * FormattedCmd by TortoiseCommand and sent by Command_to_Tortoise, mostly from the 50 ms timer;
 * Send_Cmd and Wait_Ack hold back a new command until the previous one has left and its reply has
 * been handled. Incoming bytes from the socket callbacks, the serial thread or the USB thread pass
 * through ServiceReceive, which unframes them into ReceiveData, and ProcessData dispatches on the
 * first byte to decode unit data, text, status or band names. Decoders run on those background
 * threads and reach the controls through Invoke delegates, while the timer reads shared flags such
 * as Ract, Tact, UpdateFlag and USB_Send. Before a TCP link, UDP broadcasts fill an IP table and
 * the host whose reply matches the MAC text from the registry is chosen.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using Microsoft.Win32;
using Evrafen;

namespace Tortoise
{
    public class TortoiseMain : Form
    {
        /// <summary>
        /// Used by the temperature and supply-voltage conversions, which scale a 10-bit reading by
        /// VREF/1024.
        /// </summary>
        const double VREF = 4.99;     // Ref Voltage for A/D Converter
        /// <summary>
        /// Scale used by VtoI and PAT_to_C in place of VREF, with the same divide by 1024.
        /// </summary>
        const double IREF = 4.096;
        /// <summary>
        /// Registry key under which MAC_to_Registry stores the MAC text (value keyName) and
        /// SerialPort_to_Registry stores the COM port name (value SPkeyName).
        /// </summary>
        const string Tortoise_keyPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\EVRAFEN\Tortoise"; 

        /// <summary>
        /// DC1 DC2 opens a frame and DC1 DC3 closes it; a DC1 inside the data is always followed by
        /// DC4, so a bare DC1 is a control marker.
        /// </summary>
        const byte DC1 = 0x11;          // special CONTROL code used to improve message integrity
        const byte DC2 = 0x12;          // special CONTROL code used to improve message integrity
        const byte DC3 = 0x13;          // special CONTROL code used to improve message integrity
        /// <summary>
        /// Only meaningful straight after a DC1 inside a frame, where the pair stands for one
        /// literal DC1 data byte.
        /// </summary>
        const byte DC4 = 0x14;          // Special Value
        /// <summary>
        /// Reload value for Ttick. With the 50 ms timer interval set in the constructor, the
        /// handler counts 20 ticks down and acts on the 21st, so its command section runs about
        /// every 1.05 s.
        /// </summary>
        const Int16 TPS = 20;           // ten ms ticks per second

        string keyName = "MAC";
        /// <summary>
        /// Text that marks the MAC as not yet set: MAC_from_REGISTRY falls back to it, and
        /// Connect_Click asks the user for a MAC while the box still holds it.
        /// </summary>
        string defMAC = "000.000.000";

        string SPkeyName = "SerialPort";
        /// <summary>
        /// Port name opened by RS232_Click; replaced from the registry at start-up and by the RS232
        /// menu dialog.
        /// </summary>
        public string defaultCOM = "COM1";

        // Class Objects
        public string[] IPTable = new string[256];
        /// <summary>
        /// Rows are indexed by tbl_inx; Save_MAC fills six bytes per row here while Save_IP fills
        /// the matching IPTable slot.
        /// </summary>
        public byte[,] MACTable = new byte[256,6];
        private EndPoint UDPep = new IPEndPoint(IPAddress.Broadcast, 30718);

        // Variables
        public byte[] ReceiveBuffer = new byte[1024];
        /// <summary>
        /// Holds the unframed payload written by ServiceReceive at index rdi, with the command
        /// letter at index 0; the UDP discovery routines also reuse it as a raw datagram buffer, so
        /// its contents are only valid for the path that last filled it.
        /// </summary>
        private byte[] ReceiveData = new byte[32768];
        /// <summary>
        /// Copy of the framed command made by Command_to_Tortoise; the LAN send and the USB thread
        /// read it after that method returns, so it must not be overwritten until the send is done.
        /// </summary>
        private byte[] TxBuffer = new byte[1024];
        /// <summary>
        /// Framed output of TortoiseCommand; a frame takes the data length plus four bytes, plus
        /// one extra byte for each DC1 in the data.
        /// </summary>
        public byte[] FormattedCmd = new byte[512];
        /// <summary>
        /// Unframed command staging area: byte 0 is the command letter, any parameters follow.
        /// </summary>
        public byte[] F1Cmd = new byte[512];
        /// <summary>
        /// Scratch text passed to DisplayText; ClearF1 zeroes it so a shorter string does not keep
        /// characters of a longer one.
        /// </summary>
        private char[] F1Text = new char[256];
        /// <summary>
        /// Bytes staged for flash programming; ProgSector sends them 64 at a time starting at index
        /// si.
        /// </summary>
        private byte[] FlashBuffer = new byte[1024];
        /// <summary>
        /// Band names indexed by [unit 0 or 1, band 0..7, character 0..7], filled from 'Y' replies
        /// and edited by ChangeBandName.
        /// </summary>
        private char[,,] LocalBandText = new char[2, 8, 8];
        /// <summary>
        /// Copy of the 192-byte unit text block starting at ReceiveData[2], kept so ProgUnitText
        /// can write it back with only the IP part changed.
        /// </summary>
        private char[] LocalUnitText = new char[192];
        /// <summary>
        /// IP address text read from ReceiveData[119..143]; ProgUnitText places it at offset 117 of
        /// the unit text block.
        /// </summary>
        private char[] LocalIPAddress = new char[30];
        /// <summary>
        /// Reset to 0 by each discovery routine and advanced by Save_MAC and GetBroadcast.
        /// </summary>
        public int tbl_inx;     // Number of Tortoises Found
        /// <summary>
        /// 0xFFFFFFFF means no device open; the constructor sets it and USB_Click compares against
        /// it after FT_W32_CreateFile.
        /// </summary>
        private UInt32 USBHandle;
        /// <summary>
        /// Set by Punt; USBReceive checks it once per loop pass and closes the handle after leaving
        /// the loop.
        /// </summary>
        private volatile Boolean USB_Terminate;
        /// <summary>
        /// Hand-off between threads: Command_to_Tortoise sets it together with USB_slen, USBReceive
        /// writes TxBuffer and clears it, and the timer skips status polls while it is set.
        /// </summary>
        private volatile Boolean USB_Send;
        /// <summary>
        /// Number of TxBuffer bytes the USB thread writes on its next pass.
        /// </summary>
        private volatile UInt32 USB_slen;

        // FORM Items
        private System.Windows.Forms.Label DBUG1;
        private System.Windows.Forms.Label DBUG2;
        private System.Windows.Forms.PictureBox Tx_Led;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox Tortoise_MACADDRESS;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private Label label25;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem utilitiesToolStripMenuItem;
        private ToolStripMenuItem tsmiHelp;
        private ToolStripMenuItem mACToolStripMenuItem;
        private ToolStripMenuItem rS232ToolStripMenuItem;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem tsmiAbout;
        private System.Windows.Forms.Timer timer1;
        private Button btnCDMA;

        private Thread USB_Service_Thread;
        /// <summary>
        /// Set by Punt; RS232_Receive sees it only after its current ReadByte returns or times out.
        /// </summary>
        private volatile Boolean RS232_Terminate;       
        private Thread RS232_Service_Thread;
        private System.Windows.Forms.Timer Tortoise_Timer;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button LAN;
        private System.Windows.Forms.PictureBox Connect_Led;
        /// <summary>
        /// Countdown to the timer's next command slot; Enable_Status reloads it so the next poll
        /// waits a full period after a reply.
        /// </summary>
        private short Ttick;        // ms dividers
        /// <summary>
        /// Counted down to zero by the timer handler.
        /// </summary>
        private short Gtick;
        /// <summary>
        /// Next write position in ReceiveData; reset on a DC1 DC2 start, after ProcessData, and by
        /// the UDP routines.
        /// </summary>
        private int rdi;
        /// <summary>
        /// State of the ServiceReceive parser; it stays at SyncFound after a frame completes until
        /// ProcessData resets it to Search.
        /// </summary>
        private FLAGS RFlag = FLAGS.Search;     // Flag that packet is being received
        /// <summary>
        /// Set by the receive paths after a whole frame has been processed; the timer consumes it
        /// to light Rec_Led.
        /// </summary>
        private Boolean Ract;                   // flag that packet is being received
        private Boolean Tact;                   // flag that packet is being sent
        /// <summary>
        /// Loaded with 2 when the timer sees Ract, so the LED stays green for that tick and two
        /// more, about 150 ms, before turning black.
        /// </summary>
        private Int16 Rtim;             // Timer to hold RX light on
        private Int16 Ttim;             // Timer to hold Transmit light on
        private System.Windows.Forms.TextBox Tortoise_IPADDRESS;
        private System.Net.Sockets.Socket Tortoise_Socket;
        private System.IO.Ports.SerialPort Tortoise_RS232;
        /// <summary>
        /// Link state for each transport: 0 is down and 1 is up; the timer derives Connected from
        /// all three.
        /// </summary>
        private int LANstatus;
        private int USBstatus;
        private int RS232status;
        /// <summary>
        /// Recomputed on each timer tick; TortoiseCommand and the connect handlers read it.
        /// </summary>
        private Boolean Connected;
        /// <summary>
        /// Set by ExtractBandText once the 'G', 'H', 'Y' start-up chain has finished; gates status
        /// polling and the user commands that go through CheckUnitData.
        /// </summary>
        private Boolean HaveUnitData = false;
        /// <summary>
        /// Set by each connect path so the timer sends one 'G' request once the link is up.
        /// </summary>
        private Boolean RequestUnitData = false;
        public int LANConnect { get { return LANstatus; } set { LANstatus = value; } }
        public int USBConnect { get { return USBstatus; } set { USBstatus = value; } }
        public int RS232Connect { get { return RS232status; } set { RS232status = value; } }

        /// <summary>
        /// Set by TX_Status from the unit's status byte; TX1_ON_OFF_Click sends an off command when
        /// it is true and an on command otherwise.
        /// </summary>
        Boolean TX1_ON;              // TX1 on/off flag
        Boolean TX2_ON;              // TX2 on/off flag
        /// <summary>
        /// Length of the framed command in FormattedCmd, set by TortoiseCommand and used by
        /// Command_to_Tortoise.
        /// </summary>
        int Cmdlen;                 // length of outgoing command
        /// <summary>
        /// Set by TortoiseCommand and cleared by Command_to_Tortoise; while it is set,
        /// TortoiseCommand refuses a new command.
        /// </summary>
        Boolean Send_Cmd;           // flag that we should send a command to Tortoise
        /// <summary>
        /// Set when a command is sent and cleared by Enable_Status after ProcessData; the link
        /// error paths leave it true so the timer stops sending.
        /// </summary>
        Boolean Wait_Ack;           // waiting on ack from Tortoise

        /// <summary>
        /// Kept in fields so that flash programming can continue across replies: each 'h' reply
        /// calls ProgSector again until ns reaches 0.
        /// </summary>
        int si, ns;                 // Sector Index, and number of sectors to program
        /// <summary>
        /// sadd goes up by one per sector sent; stx is copied into byte 1 of each sector command.
        /// </summary>
        byte sadd, stx;             // Sector Address and Data To
        /// <summary>
        /// Last decoded values; SetFreqPower compares new values against these so the text boxes
        /// are refreshed only on a change.
        /// </summary>
        double TX1_Freq;           // Txt buff for Freq and Power numbers
        double TX1_Power;
        double TX2_Freq;           // Txt buff for Freq and Power numbers
        double TX2_Power;

        private System.Windows.Forms.PictureBox Rec_Led;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;

        /// <summary>
        /// Animation_Swim follows the transmit state in TX_Status and Animation_Terminate is set by
        /// Punt.
        /// </summary>
        private volatile Boolean Animation_Terminate;
        private volatile Boolean Animation_Swim;
        private Thread Animation;

        /// <summary>
        /// Each delegate lets the matching display method re-run itself on the UI thread through
        /// Invoke when called from a receive thread.
        /// </summary>
        DisplayLedDelegate LedDelegate;
        private System.Windows.Forms.GroupBox TX1;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.Label TX1FR;
        private System.Windows.Forms.Label T1B8;
        private System.Windows.Forms.Label T1B7;
        private System.Windows.Forms.Label T1B6;
        private System.Windows.Forms.Label T1B5;
        private System.Windows.Forms.Label T1B4;
        private System.Windows.Forms.Label T1B3;
        private System.Windows.Forms.Label T1B2;
        private System.Windows.Forms.Label T1B1;
        private System.Windows.Forms.Label T1FR1;
        private System.Windows.Forms.Label T1FR8;
        private System.Windows.Forms.Label T1FR7;
        private System.Windows.Forms.Label T1FR6;
        private System.Windows.Forms.Label T1FR5;
        private System.Windows.Forms.Label T1FR4;
        private System.Windows.Forms.Label T1FR3;
        private System.Windows.Forms.Label T1FR2;
        private System.Windows.Forms.Label T1DB8;
        private System.Windows.Forms.Label T1DB7;
        private System.Windows.Forms.Label T1DB6;
        private System.Windows.Forms.Label T1DB5;
        private System.Windows.Forms.Label T1DB4;
        private System.Windows.Forms.Label T1DB3;
        private System.Windows.Forms.Label T1DB2;
        private System.Windows.Forms.Label T1DB1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label T1W8;
        private System.Windows.Forms.Label T1W7;
        private System.Windows.Forms.Label T1W6;
        private System.Windows.Forms.Label T1W5;
        private System.Windows.Forms.Label T1W4;
        private System.Windows.Forms.Label T1W3;
        private System.Windows.Forms.Label T1W2;
        private System.Windows.Forms.Label T1W1;
        DisplayTextDelegate TextDelegate;
        DisplayTextBoxDelegate TextBoxDelegate;
        private System.Windows.Forms.GroupBox UnitText;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label SN;
        private System.Windows.Forms.Label FIRMWARE;
        DisplayBandTextDelegate BandTextDelegate;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label ADDRESS;
        DisplayUnitTextDelegate UnitTextDelegate;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.PictureBox TX1LED;
        private System.Windows.Forms.Button TX1_ON_OFF;
        private System.Windows.Forms.Label Stat2;
        private System.Windows.Forms.Label Stat1;
        private System.Windows.Forms.TextBox TX1Freq;
        private System.Windows.Forms.TextBox TX1Power;
        private System.Windows.Forms.Button RS232;
        private System.Windows.Forms.Button USB;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label Unit_Voltage;
        private System.Windows.Forms.Label Unit_Temp;
        private System.Windows.Forms.Label DegC;
        private System.Windows.Forms.Label Volts;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label PA1I;
        private System.Windows.Forms.Label SSTAT1;
        private System.Windows.Forms.Label label18;
        DisplayUnitDataDelegate UnitDataDelegate;

        /// <summary>
        /// Handles from the FTD2XX library are carried as 32-bit values; the read, write and state
        /// calls take raw pointers and so need unsafe code.
        /// </summary>
        [DllImport("FTD2XX.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Winapi)]
        public static extern bool FT_W32_CloseHandle(UInt32 handle);
        [DllImport("FTD2XX.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Winapi)]
        public static extern UInt32 FT_W32_CreateFile(char[] name, UInt32 access, UInt32 share, UInt32 security, UInt32 create, UInt32 attrib, UInt32 handle);
        [DllImport("FTD2XX.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Winapi)]
        public static unsafe extern bool FT_W32_WriteFile(UInt32 handle, Byte* buffer, UInt32 BytesToWrite, UInt32* BytesWritten, UInt32 Overlapped);
        [DllImport("FTD2XX.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Winapi)]
        public static unsafe extern bool FT_W32_ReadFile(UInt32 handle, Byte* buffer, UInt32 BytesToRead, UInt32* BytesReturned, UInt32 Overlapped);
        [DllImport("FTD2XX.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Winapi)]
        public static unsafe extern bool FT_W32_ClearCommError(UInt32 handle, UInt32* lpdwErrors, UInt32* lpftComstat);
        [DllImport("FTD2XX.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Winapi)]
        public static extern bool FT_W32_PurgeComm(UInt32 handle, UInt32 Flags);
        [DllImport("FTD2XX.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Winapi)]
        public static unsafe extern bool FT_W32_GetCommModemStatus(UInt32 handle, UInt32* lpdwStat);
        [DllImport("FTD2XX.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Winapi)]
        public static unsafe extern bool FT_W32_GetCommState(UInt32 hHandle, UInt32* lpftDcb);
        [DllImport("FTD2XX.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Winapi)]
        public static unsafe extern bool FT_W32_GetCommTimeouts(UInt32 handle, UInt32* lpftTimeouts);
        [DllImport("FTD2XX.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Winapi)]
        public static unsafe extern bool FT_W32_SetCommState(UInt32 hHandle, UInt32* lpftDcb);
        [DllImport("FTD2XX.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Winapi)]
        public static unsafe extern bool FT_W32_SetCommTimeouts(UInt32 handle, UInt32* lpftTimeouts);


        /// <summary>
        /// USB_Click reads this through FT_W32_GetCommState, changes only BaudRate and writes it
        /// back, so the other fields keep the device's values; the struct is passed as a uint
        /// pointer, so its layout is what the native call sees.
        /// </summary>
        public struct FTDCB
        {
            private UInt32 DCBlength;
            public UInt32 BaudRate;
            public UInt32 DCBFlagBits;
            private UInt16 wReserved;
            private UInt16 XonLim;
            private UInt16 XoffLim;
            private byte ByteSize;
            private byte Parity;
            private byte StopBits;
            private char XonChar;
            private char XoffChar;
            private char ErrorChar;
            private char EofChar;
            private char EvtChar;
            private UInt16 wReserved1;
        }
        /// <summary>
        /// USB_Click reads these, sets 100 ms total read and write constants with no per-byte
        /// terms, and writes them back.
        /// </summary>
        public struct FTTIMEOUTS
        {
            public UInt32 ReadIntervalTimeout;
            public UInt32 ReadTotalTimeoutMultiplier;
            public UInt32 ReadTotalTimeoutConstant;
            public UInt32 WriteTotalTimeoutMultiplier;
            public UInt32 WriteTotalTimeoutConstant;
        }

        // Receive state for a framed packet
        private enum FLAGS
        {
            /// <summary>
            /// Search waits for DC1, StartCheck needs DC2 next, PacketIP stores data bytes, and
            /// SyncFound follows a DC1 inside a packet.
            /// </summary>
            Search,
            StartCheck,
            PacketIP,
            SyncFound
        }

        // Display Text FIELDS
        private string TX1_Freq_Text = "";
        /// <summary>
        /// Written by SetFreqPower on whichever thread decodes a status reply; only the timer
        /// copies them into the text boxes, so control access stays on the UI thread.
        /// </summary>
        private string TX1_Power_Text = "";
        // Brushes
        public SolidBrush gb = new SolidBrush(Color.LightGreen);
        /// <summary>
        /// gb marks on, rb a fault, yb ramping and bb off; TX_Status tells the states apart by
        /// comparing brush references.
        /// </summary>
        public SolidBrush rb = new SolidBrush(Color.Red);
        public SolidBrush yb = new SolidBrush(Color.Yellow);
        public SolidBrush bb = new SolidBrush(Color.Black);
        /// <summary>
        /// Set by SetFreqPower when a value changes; the timer applies the texts and clears it.
        /// </summary>
        private bool UpdateFlag;

        /// <summary>
        /// Order matters: the controls must exist before the delegates and the registry read touch
        /// them, and the timer is enabled last so its first tick sees the initial state.
        /// </summary>
        public TortoiseMain()
        {
            InitializeComponent();
            TextDelegate = new DisplayTextDelegate(DisplayText);
            BandTextDelegate = new DisplayBandTextDelegate(DisplayBandText);
            UnitTextDelegate = new DisplayUnitTextDelegate(DisplayUnitText);
            UnitDataDelegate = new DisplayUnitDataDelegate(DisplayUnitData);
            LedDelegate = new DisplayLedDelegate(Led);
            TextBoxDelegate = new DisplayTextBoxDelegate(DisplayTextBox);
            LANConnect = 0;             /// Initial condition used for connect button
            USBConnect = 0;
            // Marks the USB handle as not open.
            USBHandle = 0xFFFFFFFF;
            RS232Connect = 0;
            // A 50 ms tick drives LED blinking and, through Ttick, the roughly once-per-second
            // command slot.
            Tortoise_Timer.Interval = 50;
            Ttick = 0;
            Gtick = 0;
            rdi = 0;
            Ract = false;
            Rtim = 0;
            Tact = false;
            Ttim = 0;
            // Writes the MAC text box, so it must follow InitializeComponent.
            MAC_from_REGISTRY();        // Gets last Mac address from the Registry
            Tortoise_Timer.Enabled = true;
        }

        /// <summary>
        /// components owns the two timers created with it, so disposing it stops them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TortoiseMain));
            this.Tortoise_Timer = new System.Windows.Forms.Timer(this.components);
            this.LAN = new System.Windows.Forms.Button();
            this.Tortoise_IPADDRESS = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.TX1 = new System.Windows.Forms.GroupBox();
            this.label15 = new System.Windows.Forms.Label();
            this.T1W8 = new System.Windows.Forms.Label();
            this.T1W7 = new System.Windows.Forms.Label();
            this.T1W6 = new System.Windows.Forms.Label();
            this.T1W5 = new System.Windows.Forms.Label();
            this.T1W4 = new System.Windows.Forms.Label();
            this.T1W3 = new System.Windows.Forms.Label();
            this.T1W2 = new System.Windows.Forms.Label();
            this.T1W1 = new System.Windows.Forms.Label();
            this.T1DB8 = new System.Windows.Forms.Label();
            this.T1DB7 = new System.Windows.Forms.Label();
            this.T1DB6 = new System.Windows.Forms.Label();
            this.T1DB5 = new System.Windows.Forms.Label();
            this.T1DB4 = new System.Windows.Forms.Label();
            this.T1DB3 = new System.Windows.Forms.Label();
            this.T1DB2 = new System.Windows.Forms.Label();
            this.T1DB1 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.T1FR8 = new System.Windows.Forms.Label();
            this.T1FR7 = new System.Windows.Forms.Label();
            this.T1FR6 = new System.Windows.Forms.Label();
            this.T1FR5 = new System.Windows.Forms.Label();
            this.T1FR4 = new System.Windows.Forms.Label();
            this.T1FR3 = new System.Windows.Forms.Label();
            this.T1FR2 = new System.Windows.Forms.Label();
            this.T1FR1 = new System.Windows.Forms.Label();
            this.T1B8 = new System.Windows.Forms.Label();
            this.T1B7 = new System.Windows.Forms.Label();
            this.T1B6 = new System.Windows.Forms.Label();
            this.T1B5 = new System.Windows.Forms.Label();
            this.T1B4 = new System.Windows.Forms.Label();
            this.T1B3 = new System.Windows.Forms.Label();
            this.T1B2 = new System.Windows.Forms.Label();
            this.T1B1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.TX1FR = new System.Windows.Forms.Label();
            this.UnitText = new System.Windows.Forms.GroupBox();
            this.ADDRESS = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.FIRMWARE = new System.Windows.Forms.Label();
            this.SN = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.TX1_ON_OFF = new System.Windows.Forms.Button();
            this.Stat2 = new System.Windows.Forms.Label();
            this.Stat1 = new System.Windows.Forms.Label();
            this.TX1Freq = new System.Windows.Forms.TextBox();
            this.TX1Power = new System.Windows.Forms.TextBox();
            this.RS232 = new System.Windows.Forms.Button();
            this.USB = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.SSTAT1 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.PA1I = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.Volts = new System.Windows.Forms.Label();
            this.DegC = new System.Windows.Forms.Label();
            this.Unit_Voltage = new System.Windows.Forms.Label();
            this.Unit_Temp = new System.Windows.Forms.Label();
            this.TX1LED = new System.Windows.Forms.PictureBox();
            this.DBUG1 = new System.Windows.Forms.Label();
            this.DBUG2 = new System.Windows.Forms.Label();
            this.Tx_Led = new System.Windows.Forms.PictureBox();
            this.label19 = new System.Windows.Forms.Label();
            this.Rec_Led = new System.Windows.Forms.PictureBox();
            this.Connect_Led = new System.Windows.Forms.PictureBox();
            this.Tortoise_MACADDRESS = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.utilitiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mACToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rS232ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.btnCDMA = new System.Windows.Forms.Button();
            this.TX1.SuspendLayout();
            this.UnitText.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TX1LED)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Tx_Led)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Rec_Led)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Connect_Led)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Tortoise_Timer
            // 
            this.Tortoise_Timer.Tick += new System.EventHandler(this.Tortoise_Timer_Tick);
            // 
            // LAN
            // 
            this.LAN.Location = new System.Drawing.Point(687, 106);
            this.LAN.Name = "LAN";
            this.LAN.Size = new System.Drawing.Size(261, 30);
            this.LAN.TabIndex = 1;
            this.LAN.Text = "Connect via TCP/IP ";
            this.LAN.UseVisualStyleBackColor = true;
            this.LAN.Click += new System.EventHandler(this.Connect_Click);
            // 
            // Tortoise_IPADDRESS
            // 
            this.Tortoise_IPADDRESS.Location = new System.Drawing.Point(687, 36);
            this.Tortoise_IPADDRESS.Name = "Tortoise_IPADDRESS";
            this.Tortoise_IPADDRESS.Size = new System.Drawing.Size(195, 30);
            this.Tortoise_IPADDRESS.TabIndex = 3;
            this.Tortoise_IPADDRESS.Text = "000.000.000.000";
            this.Tortoise_IPADDRESS.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(80, 33);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(106, 23);
            this.label2.TabIndex = 7;
            this.label2.Text = "Connected";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(279, 33);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(81, 23);
            this.label3.TabIndex = 8;
            this.label3.Text = "Receive";
            // 
            // TX1
            // 
            this.TX1.Controls.Add(this.label15);
            this.TX1.Controls.Add(this.T1W8);
            this.TX1.Controls.Add(this.T1W7);
            this.TX1.Controls.Add(this.T1W6);
            this.TX1.Controls.Add(this.T1W5);
            this.TX1.Controls.Add(this.T1W4);
            this.TX1.Controls.Add(this.T1W3);
            this.TX1.Controls.Add(this.T1W2);
            this.TX1.Controls.Add(this.T1W1);
            this.TX1.Controls.Add(this.T1DB8);
            this.TX1.Controls.Add(this.T1DB7);
            this.TX1.Controls.Add(this.T1DB6);
            this.TX1.Controls.Add(this.T1DB5);
            this.TX1.Controls.Add(this.T1DB4);
            this.TX1.Controls.Add(this.T1DB3);
            this.TX1.Controls.Add(this.T1DB2);
            this.TX1.Controls.Add(this.T1DB1);
            this.TX1.Controls.Add(this.label6);
            this.TX1.Controls.Add(this.label5);
            this.TX1.Controls.Add(this.T1FR8);
            this.TX1.Controls.Add(this.T1FR7);
            this.TX1.Controls.Add(this.T1FR6);
            this.TX1.Controls.Add(this.T1FR5);
            this.TX1.Controls.Add(this.T1FR4);
            this.TX1.Controls.Add(this.T1FR3);
            this.TX1.Controls.Add(this.T1FR2);
            this.TX1.Controls.Add(this.T1FR1);
            this.TX1.Controls.Add(this.T1B8);
            this.TX1.Controls.Add(this.T1B7);
            this.TX1.Controls.Add(this.T1B6);
            this.TX1.Controls.Add(this.T1B5);
            this.TX1.Controls.Add(this.T1B4);
            this.TX1.Controls.Add(this.T1B3);
            this.TX1.Controls.Add(this.T1B2);
            this.TX1.Controls.Add(this.T1B1);
            this.TX1.Controls.Add(this.label4);
            this.TX1.Controls.Add(this.TX1FR);
            this.TX1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.TX1.Location = new System.Drawing.Point(7, 290);
            this.TX1.Name = "TX1";
            this.TX1.Size = new System.Drawing.Size(441, 243);
            this.TX1.TabIndex = 11;
            this.TX1.TabStop = false;
            this.TX1.Text = "Unit Data TX1";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.ForeColor = System.Drawing.Color.DarkSlateGray;
            this.label15.Location = new System.Drawing.Point(364, 18);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(47, 23);
            this.label15.TabIndex = 36;
            this.label15.Text = "Max";
            // 
            // T1W8
            // 
            this.T1W8.AutoSize = true;
            this.T1W8.Location = new System.Drawing.Point(367, 211);
            this.T1W8.Name = "T1W8";
            this.T1W8.Size = new System.Drawing.Size(0, 23);
            this.T1W8.TabIndex = 35;
            // 
            // T1W7
            // 
            this.T1W7.AutoSize = true;
            this.T1W7.Location = new System.Drawing.Point(367, 191);
            this.T1W7.Name = "T1W7";
            this.T1W7.Size = new System.Drawing.Size(0, 23);
            this.T1W7.TabIndex = 34;
            // 
            // T1W6
            // 
            this.T1W6.AutoSize = true;
            this.T1W6.Location = new System.Drawing.Point(367, 171);
            this.T1W6.Name = "T1W6";
            this.T1W6.Size = new System.Drawing.Size(0, 23);
            this.T1W6.TabIndex = 33;
            // 
            // T1W5
            // 
            this.T1W5.AutoSize = true;
            this.T1W5.Location = new System.Drawing.Point(367, 151);
            this.T1W5.Name = "T1W5";
            this.T1W5.Size = new System.Drawing.Size(0, 23);
            this.T1W5.TabIndex = 32;
            // 
            // T1W4
            // 
            this.T1W4.AutoSize = true;
            this.T1W4.Location = new System.Drawing.Point(367, 131);
            this.T1W4.Name = "T1W4";
            this.T1W4.Size = new System.Drawing.Size(0, 23);
            this.T1W4.TabIndex = 31;
            // 
            // T1W3
            // 
            this.T1W3.AutoSize = true;
            this.T1W3.Location = new System.Drawing.Point(367, 111);
            this.T1W3.Name = "T1W3";
            this.T1W3.Size = new System.Drawing.Size(0, 23);
            this.T1W3.TabIndex = 30;
            // 
            // T1W2
            // 
            this.T1W2.AutoSize = true;
            this.T1W2.Location = new System.Drawing.Point(367, 91);
            this.T1W2.Name = "T1W2";
            this.T1W2.Size = new System.Drawing.Size(0, 23);
            this.T1W2.TabIndex = 29;
            // 
            // T1W1
            // 
            this.T1W1.AutoSize = true;
            this.T1W1.Location = new System.Drawing.Point(367, 71);
            this.T1W1.Name = "T1W1";
            this.T1W1.Size = new System.Drawing.Size(0, 23);
            this.T1W1.TabIndex = 28;
            // 
            // T1DB8
            // 
            this.T1DB8.AutoSize = true;
            this.T1DB8.Location = new System.Drawing.Point(275, 211);
            this.T1DB8.Name = "T1DB8";
            this.T1DB8.Size = new System.Drawing.Size(0, 23);
            this.T1DB8.TabIndex = 27;
            // 
            // T1DB7
            // 
            this.T1DB7.AutoSize = true;
            this.T1DB7.Location = new System.Drawing.Point(275, 191);
            this.T1DB7.Name = "T1DB7";
            this.T1DB7.Size = new System.Drawing.Size(0, 23);
            this.T1DB7.TabIndex = 26;
            // 
            // T1DB6
            // 
            this.T1DB6.AutoSize = true;
            this.T1DB6.Location = new System.Drawing.Point(275, 171);
            this.T1DB6.Name = "T1DB6";
            this.T1DB6.Size = new System.Drawing.Size(0, 23);
            this.T1DB6.TabIndex = 25;
            // 
            // T1DB5
            // 
            this.T1DB5.AutoSize = true;
            this.T1DB5.Location = new System.Drawing.Point(275, 151);
            this.T1DB5.Name = "T1DB5";
            this.T1DB5.Size = new System.Drawing.Size(0, 23);
            this.T1DB5.TabIndex = 24;
            // 
            // T1DB4
            // 
            this.T1DB4.AutoSize = true;
            this.T1DB4.Location = new System.Drawing.Point(275, 131);
            this.T1DB4.Name = "T1DB4";
            this.T1DB4.Size = new System.Drawing.Size(0, 23);
            this.T1DB4.TabIndex = 23;
            // 
            // T1DB3
            // 
            this.T1DB3.AutoSize = true;
            this.T1DB3.Location = new System.Drawing.Point(275, 111);
            this.T1DB3.Name = "T1DB3";
            this.T1DB3.Size = new System.Drawing.Size(0, 23);
            this.T1DB3.TabIndex = 22;
            // 
            // T1DB2
            // 
            this.T1DB2.AutoSize = true;
            this.T1DB2.Location = new System.Drawing.Point(275, 91);
            this.T1DB2.Name = "T1DB2";
            this.T1DB2.Size = new System.Drawing.Size(0, 23);
            this.T1DB2.TabIndex = 21;
            // 
            // T1DB1
            // 
            this.T1DB1.AutoSize = true;
            this.T1DB1.Location = new System.Drawing.Point(275, 71);
            this.T1DB1.Name = "T1DB1";
            this.T1DB1.Size = new System.Drawing.Size(0, 23);
            this.T1DB1.TabIndex = 20;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ForeColor = System.Drawing.Color.DarkSlateGray;
            this.label6.Location = new System.Drawing.Point(365, 39);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(61, 23);
            this.label6.TabIndex = 19;
            this.label6.Text = "Watts";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.Color.DarkSlateGray;
            this.label5.Location = new System.Drawing.Point(300, 35);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(33, 23);
            this.label5.TabIndex = 18;
            this.label5.Text = "dB";
            // 
            // T1FR8
            // 
            this.T1FR8.AutoSize = true;
            this.T1FR8.Location = new System.Drawing.Point(110, 211);
            this.T1FR8.Name = "T1FR8";
            this.T1FR8.Size = new System.Drawing.Size(0, 23);
            this.T1FR8.TabIndex = 17;
            // 
            // T1FR7
            // 
            this.T1FR7.AutoSize = true;
            this.T1FR7.Location = new System.Drawing.Point(110, 191);
            this.T1FR7.Name = "T1FR7";
            this.T1FR7.Size = new System.Drawing.Size(0, 23);
            this.T1FR7.TabIndex = 16;
            // 
            // T1FR6
            // 
            this.T1FR6.AutoSize = true;
            this.T1FR6.Location = new System.Drawing.Point(110, 172);
            this.T1FR6.Name = "T1FR6";
            this.T1FR6.Size = new System.Drawing.Size(0, 23);
            this.T1FR6.TabIndex = 15;
            // 
            // T1FR5
            // 
            this.T1FR5.AutoSize = true;
            this.T1FR5.Location = new System.Drawing.Point(110, 151);
            this.T1FR5.Name = "T1FR5";
            this.T1FR5.Size = new System.Drawing.Size(0, 23);
            this.T1FR5.TabIndex = 14;
            // 
            // T1FR4
            // 
            this.T1FR4.AutoSize = true;
            this.T1FR4.Location = new System.Drawing.Point(110, 131);
            this.T1FR4.Name = "T1FR4";
            this.T1FR4.Size = new System.Drawing.Size(0, 23);
            this.T1FR4.TabIndex = 13;
            // 
            // T1FR3
            // 
            this.T1FR3.AutoSize = true;
            this.T1FR3.Location = new System.Drawing.Point(110, 111);
            this.T1FR3.Name = "T1FR3";
            this.T1FR3.Size = new System.Drawing.Size(0, 23);
            this.T1FR3.TabIndex = 12;
            // 
            // T1FR2
            // 
            this.T1FR2.AutoSize = true;
            this.T1FR2.Location = new System.Drawing.Point(110, 91);
            this.T1FR2.Name = "T1FR2";
            this.T1FR2.Size = new System.Drawing.Size(0, 23);
            this.T1FR2.TabIndex = 11;
            // 
            // T1FR1
            // 
            this.T1FR1.AutoSize = true;
            this.T1FR1.Location = new System.Drawing.Point(110, 71);
            this.T1FR1.Name = "T1FR1";
            this.T1FR1.Size = new System.Drawing.Size(0, 23);
            this.T1FR1.TabIndex = 10;
            // 
            // T1B8
            // 
            this.T1B8.AutoSize = true;
            this.T1B8.Location = new System.Drawing.Point(15, 211);
            this.T1B8.Name = "T1B8";
            this.T1B8.Size = new System.Drawing.Size(0, 23);
            this.T1B8.TabIndex = 9;
            this.T1B8.Click += new System.EventHandler(this.T1B8_Click);
            // 
            // T1B7
            // 
            this.T1B7.AutoSize = true;
            this.T1B7.Location = new System.Drawing.Point(15, 191);
            this.T1B7.Name = "T1B7";
            this.T1B7.Size = new System.Drawing.Size(0, 23);
            this.T1B7.TabIndex = 8;
            this.T1B7.Click += new System.EventHandler(this.T1B7_Click);
            // 
            // T1B6
            // 
            this.T1B6.AutoSize = true;
            this.T1B6.Location = new System.Drawing.Point(15, 171);
            this.T1B6.Name = "T1B6";
            this.T1B6.Size = new System.Drawing.Size(0, 23);
            this.T1B6.TabIndex = 7;
            this.T1B6.Click += new System.EventHandler(this.T1B6_Click);
            // 
            // T1B5
            // 
            this.T1B5.AutoSize = true;
            this.T1B5.Location = new System.Drawing.Point(15, 151);
            this.T1B5.Name = "T1B5";
            this.T1B5.Size = new System.Drawing.Size(0, 23);
            this.T1B5.TabIndex = 6;
            this.T1B5.Click += new System.EventHandler(this.T1B5_Click);
            // 
            // T1B4
            // 
            this.T1B4.AutoSize = true;
            this.T1B4.Location = new System.Drawing.Point(15, 131);
            this.T1B4.Name = "T1B4";
            this.T1B4.Size = new System.Drawing.Size(0, 23);
            this.T1B4.TabIndex = 5;
            this.T1B4.Click += new System.EventHandler(this.T1B4_Click);
            // 
            // T1B3
            // 
            this.T1B3.AutoSize = true;
            this.T1B3.Location = new System.Drawing.Point(15, 111);
            this.T1B3.Name = "T1B3";
            this.T1B3.Size = new System.Drawing.Size(0, 23);
            this.T1B3.TabIndex = 4;
            this.T1B3.Click += new System.EventHandler(this.T1B3_Click);
            // 
            // T1B2
            // 
            this.T1B2.AutoSize = true;
            this.T1B2.Location = new System.Drawing.Point(15, 91);
            this.T1B2.Name = "T1B2";
            this.T1B2.Size = new System.Drawing.Size(0, 23);
            this.T1B2.TabIndex = 3;
            this.T1B2.Click += new System.EventHandler(this.T1B2_Click);
            // 
            // T1B1
            // 
            this.T1B1.AutoSize = true;
            this.T1B1.Location = new System.Drawing.Point(15, 71);
            this.T1B1.Name = "T1B1";
            this.T1B1.Size = new System.Drawing.Size(0, 23);
            this.T1B1.TabIndex = 2;
            this.T1B1.Click += new System.EventHandler(this.T1B1_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.DarkSlateGray;
            this.label4.Location = new System.Drawing.Point(15, 35);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(55, 23);
            this.label4.TabIndex = 1;
            this.label4.Text = "Band";
            // 
            // TX1FR
            // 
            this.TX1FR.AutoSize = true;
            this.TX1FR.ForeColor = System.Drawing.Color.DarkSlateGray;
            this.TX1FR.Location = new System.Drawing.Point(110, 35);
            this.TX1FR.Name = "TX1FR";
            this.TX1FR.Size = new System.Drawing.Size(120, 23);
            this.TX1FR.TabIndex = 0;
            this.TX1FR.Text = "Range (MHz)";
            // 
            // UnitText
            // 
            this.UnitText.Controls.Add(this.ADDRESS);
            this.UnitText.Controls.Add(this.label14);
            this.UnitText.Controls.Add(this.FIRMWARE);
            this.UnitText.Controls.Add(this.SN);
            this.UnitText.Controls.Add(this.label11);
            this.UnitText.Controls.Add(this.label9);
            this.UnitText.Controls.Add(this.label7);
            this.UnitText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.UnitText.Location = new System.Drawing.Point(485, 298);
            this.UnitText.Name = "UnitText";
            this.UnitText.Size = new System.Drawing.Size(423, 212);
            this.UnitText.TabIndex = 13;
            this.UnitText.TabStop = false;
            // 
            // ADDRESS
            // 
            this.ADDRESS.ForeColor = System.Drawing.Color.Black;
            this.ADDRESS.Location = new System.Drawing.Point(198, 112);
            this.ADDRESS.Name = "ADDRESS";
            this.ADDRESS.Size = new System.Drawing.Size(219, 23);
            this.ADDRESS.TabIndex = 13;
            this.ADDRESS.Text = "                             ";
            this.ADDRESS.Click += new System.EventHandler(this.ADDRESS_Click);
            // 
            // label14
            // 
            this.label14.ForeColor = System.Drawing.Color.Black;
            this.label14.Location = new System.Drawing.Point(5, 112);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(49, 23);
            this.label14.TabIndex = 12;
            this.label14.Text = "MAC";
            // 
            // FIRMWARE
            // 
            this.FIRMWARE.ForeColor = System.Drawing.Color.Black;
            this.FIRMWARE.Location = new System.Drawing.Point(198, 71);
            this.FIRMWARE.Name = "FIRMWARE";
            this.FIRMWARE.Size = new System.Drawing.Size(219, 23);
            this.FIRMWARE.TabIndex = 9;
            this.FIRMWARE.Text = "                    ";
            // 
            // SN
            // 
            this.SN.ForeColor = System.Drawing.Color.Black;
            this.SN.Location = new System.Drawing.Point(198, 31);
            this.SN.Name = "SN";
            this.SN.Size = new System.Drawing.Size(219, 23);
            this.SN.TabIndex = 7;
            this.SN.Text = "                   ";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(13, 163);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(0, 23);
            this.label11.TabIndex = 4;
            // 
            // label9
            // 
            this.label9.ForeColor = System.Drawing.Color.Black;
            this.label9.Location = new System.Drawing.Point(5, 71);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(93, 23);
            this.label9.TabIndex = 2;
            this.label9.Text = "Firmware";
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.SystemColors.Control;
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.Location = new System.Drawing.Point(6, 30);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(135, 23);
            this.label7.TabIndex = 0;
            this.label7.Text = "Serial Number";
            // 
            // TX1_ON_OFF
            // 
            this.TX1_ON_OFF.Location = new System.Drawing.Point(183, 648);
            this.TX1_ON_OFF.Name = "TX1_ON_OFF";
            this.TX1_ON_OFF.Size = new System.Drawing.Size(250, 30);
            this.TX1_ON_OFF.TabIndex = 16;
            this.TX1_ON_OFF.Text = "Transmit On/Off";
            this.TX1_ON_OFF.UseVisualStyleBackColor = true;
            this.TX1_ON_OFF.Click += new System.EventHandler(this.TX1_ON_OFF_Click);
            // 
            // Stat2
            // 
            this.Stat2.AutoSize = true;
            this.Stat2.Location = new System.Drawing.Point(603, 569);
            this.Stat2.Name = "Stat2";
            this.Stat2.Size = new System.Drawing.Size(65, 23);
            this.Stat2.TabIndex = 19;
            this.Stat2.Text = "           ";
            // 
            // Stat1
            // 
            this.Stat1.AutoSize = true;
            this.Stat1.Location = new System.Drawing.Point(252, 569);
            this.Stat1.Name = "Stat1";
            this.Stat1.Size = new System.Drawing.Size(65, 23);
            this.Stat1.TabIndex = 18;
            this.Stat1.Text = "           ";
            // 
            // TX1Freq
            // 
            this.TX1Freq.Location = new System.Drawing.Point(594, 652);
            this.TX1Freq.Name = "TX1Freq";
            this.TX1Freq.Size = new System.Drawing.Size(100, 30);
            this.TX1Freq.TabIndex = 21;
            // 
            // TX1Power
            // 
            this.TX1Power.Location = new System.Drawing.Point(787, 652);
            this.TX1Power.Name = "TX1Power";
            this.TX1Power.Size = new System.Drawing.Size(100, 30);
            this.TX1Power.TabIndex = 22;
            // 
            // RS232
            // 
            this.RS232.Location = new System.Drawing.Point(687, 184);
            this.RS232.Name = "RS232";
            this.RS232.Size = new System.Drawing.Size(261, 30);
            this.RS232.TabIndex = 26;
            this.RS232.Text = "Connect via RS-232";
            this.RS232.UseVisualStyleBackColor = true;
            this.RS232.Click += new System.EventHandler(this.RS232_Click);
            // 
            // USB
            // 
            this.USB.Location = new System.Drawing.Point(687, 145);
            this.USB.Name = "USB";
            this.USB.Size = new System.Drawing.Size(261, 30);
            this.USB.TabIndex = 27;
            this.USB.Text = "Connect via USB";
            this.USB.UseVisualStyleBackColor = true;
            this.USB.Click += new System.EventHandler(this.USB_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.SSTAT1);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Controls.Add(this.PA1I);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.Volts);
            this.groupBox1.Controls.Add(this.DegC);
            this.groupBox1.Controls.Add(this.Unit_Voltage);
            this.groupBox1.Controls.Add(this.Unit_Temp);
            this.groupBox1.Location = new System.Drawing.Point(7, 125);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(441, 165);
            this.groupBox1.TabIndex = 28;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Status";
            // 
            // SSTAT1
            // 
            this.SSTAT1.Location = new System.Drawing.Point(176, 89);
            this.SSTAT1.Name = "SSTAT1";
            this.SSTAT1.Size = new System.Drawing.Size(220, 23);
            this.SSTAT1.TabIndex = 9;
            // 
            // label18
            // 
            this.label18.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.label18.Location = new System.Drawing.Point(4, 89);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(116, 23);
            this.label18.TabIndex = 8;
            this.label18.Text = "Status";
            // 
            // PA1I
            // 
            this.PA1I.Location = new System.Drawing.Point(176, 66);
            this.PA1I.Name = "PA1I";
            this.PA1I.Size = new System.Drawing.Size(220, 23);
            this.PA1I.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.label1.Location = new System.Drawing.Point(4, 66);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(106, 23);
            this.label1.TabIndex = 4;
            this.label1.Text = "PA1";
            // 
            // Volts
            // 
            this.Volts.Location = new System.Drawing.Point(176, 43);
            this.Volts.Name = "Volts";
            this.Volts.Size = new System.Drawing.Size(220, 23);
            this.Volts.TabIndex = 3;
            // 
            // DegC
            // 
            this.DegC.Location = new System.Drawing.Point(176, 20);
            this.DegC.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.DegC.Name = "DegC";
            this.DegC.Size = new System.Drawing.Size(220, 23);
            this.DegC.TabIndex = 2;
            // 
            // Unit_Voltage
            // 
            this.Unit_Voltage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Unit_Voltage.Location = new System.Drawing.Point(4, 43);
            this.Unit_Voltage.Name = "Unit_Voltage";
            this.Unit_Voltage.Size = new System.Drawing.Size(116, 23);
            this.Unit_Voltage.TabIndex = 1;
            this.Unit_Voltage.Text = "Voltage";
            // 
            // Unit_Temp
            // 
            this.Unit_Temp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Unit_Temp.Location = new System.Drawing.Point(4, 20);
            this.Unit_Temp.Name = "Unit_Temp";
            this.Unit_Temp.Size = new System.Drawing.Size(124, 23);
            this.Unit_Temp.TabIndex = 0;
            this.Unit_Temp.Text = "Degrees C";
            // 
            // TX1LED
            // 
            this.TX1LED.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.TX1LED.Location = new System.Drawing.Point(26, 604);
            this.TX1LED.Name = "TX1LED";
            this.TX1LED.Size = new System.Drawing.Size(109, 74);
            this.TX1LED.TabIndex = 14;
            this.TX1LED.TabStop = false;
            // 
            // DBUG1
            // 
            this.DBUG1.AutoSize = true;
            this.DBUG1.Location = new System.Drawing.Point(282, 569);
            this.DBUG1.Name = "DBUG1";
            this.DBUG1.Size = new System.Drawing.Size(35, 23);
            this.DBUG1.TabIndex = 29;
            this.DBUG1.Text = "     ";
            // 
            // DBUG2
            // 
            this.DBUG2.AutoSize = true;
            this.DBUG2.Location = new System.Drawing.Point(606, 574);
            this.DBUG2.Name = "DBUG2";
            this.DBUG2.Size = new System.Drawing.Size(35, 23);
            this.DBUG2.TabIndex = 30;
            this.DBUG2.Text = "     ";
            // 
            // Tx_Led
            // 
            this.Tx_Led.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Tx_Led.Cursor = System.Windows.Forms.Cursors.Default;
            this.Tx_Led.Location = new System.Drawing.Point(399, 35);
            this.Tx_Led.Name = "Tx_Led";
            this.Tx_Led.Size = new System.Drawing.Size(59, 21);
            this.Tx_Led.TabIndex = 32;
            this.Tx_Led.TabStop = false;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(464, 33);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(55, 23);
            this.label19.TabIndex = 33;
            this.label19.Text = "Send";
            // 
            // Rec_Led
            // 
            this.Rec_Led.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Rec_Led.Cursor = System.Windows.Forms.Cursors.Default;
            this.Rec_Led.Location = new System.Drawing.Point(214, 35);
            this.Rec_Led.Name = "Rec_Led";
            this.Rec_Led.Size = new System.Drawing.Size(59, 21);
            this.Rec_Led.TabIndex = 5;
            this.Rec_Led.TabStop = false;
            // 
            // Connect_Led
            // 
            this.Connect_Led.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Connect_Led.Cursor = System.Windows.Forms.Cursors.Default;
            this.Connect_Led.Location = new System.Drawing.Point(15, 35);
            this.Connect_Led.Name = "Connect_Led";
            this.Connect_Led.Size = new System.Drawing.Size(59, 21);
            this.Connect_Led.TabIndex = 2;
            this.Connect_Led.TabStop = false;
            // 
            // Tortoise_MACADDRESS
            // 
            this.Tortoise_MACADDRESS.Location = new System.Drawing.Point(687, 70);
            this.Tortoise_MACADDRESS.Name = "Tortoise_MACADDRESS";
            this.Tortoise_MACADDRESS.Size = new System.Drawing.Size(195, 30);
            this.Tortoise_MACADDRESS.TabIndex = 34;
            this.Tortoise_MACADDRESS.Text = "00-00-00-00-00-00";
            this.Tortoise_MACADDRESS.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label20.Location = new System.Drawing.Point(899, 39);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(28, 23);
            this.label20.TabIndex = 35;
            this.label20.Text = "IP";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label21.Location = new System.Drawing.Point(899, 73);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(49, 23);
            this.label21.TabIndex = 36;
            this.label21.Text = "MAC";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.BackColor = System.Drawing.SystemColors.Control;
            this.label22.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label22.Location = new System.Drawing.Point(700, 655);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(47, 23);
            this.label22.TabIndex = 37;
            this.label22.Text = "MHz";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label25.Location = new System.Drawing.Point(893, 655);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(33, 23);
            this.label25.TabIndex = 38;
            this.label25.Text = "dB";
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.Color.PaleTurquoise;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.utilitiesToolStripMenuItem,
            this.tsmiHelp});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(968, 24);
            this.menuStrip1.TabIndex = 41;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(92, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // utilitiesToolStripMenuItem
            // 
            this.utilitiesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mACToolStripMenuItem,
            this.rS232ToolStripMenuItem});
            this.utilitiesToolStripMenuItem.Name = "utilitiesToolStripMenuItem";
            this.utilitiesToolStripMenuItem.Size = new System.Drawing.Size(58, 20);
            this.utilitiesToolStripMenuItem.Text = "Utilities";
            // 
            // mACToolStripMenuItem
            // 
            this.mACToolStripMenuItem.Name = "mACToolStripMenuItem";
            this.mACToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.mACToolStripMenuItem.Text = "MAC";
            this.mACToolStripMenuItem.Click += new System.EventHandler(this.mACToolStripMenuItem_Click);
            // 
            // rS232ToolStripMenuItem
            // 
            this.rS232ToolStripMenuItem.Name = "rS232ToolStripMenuItem";
            this.rS232ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.rS232ToolStripMenuItem.Text = "RS232";
            this.rS232ToolStripMenuItem.Click += new System.EventHandler(this.rS232ToolStripMenuItem_Click);
            // 
            // tsmiHelp
            // 
            this.tsmiHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAbout});
            this.tsmiHelp.Name = "tsmiHelp";
            this.tsmiHelp.Size = new System.Drawing.Size(44, 20);
            this.tsmiHelp.Text = "&Help";
            // 
            // tsmiAbout
            // 
            this.tsmiAbout.Name = "tsmiAbout";
            this.tsmiAbout.Size = new System.Drawing.Size(107, 22);
            this.tsmiAbout.Text = "&About";
            this.tsmiAbout.Click += new System.EventHandler(this.tsmiAbout_Click);
            // 
            // btnCDMA
            // 
            this.btnCDMA.Location = new System.Drawing.Point(183, 604);
            this.btnCDMA.Name = "btnCDMA";
            this.btnCDMA.Size = new System.Drawing.Size(251, 30);
            this.btnCDMA.TabIndex = 42;
            this.btnCDMA.Text = "Set CDMA Parameters";
            this.btnCDMA.UseVisualStyleBackColor = true;
            this.btnCDMA.Click += new System.EventHandler(this.btnCDMA_Click);
            // 
            // TortoiseMain
            // 
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.Application;
            this.AutoScaleBaseSize = new System.Drawing.Size(10, 23);
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(968, 709);
            this.Controls.Add(this.btnCDMA);
            this.Controls.Add(this.label25);
            this.Controls.Add(this.label22);
            this.Controls.Add(this.label21);
            this.Controls.Add(this.label20);
            this.Controls.Add(this.Tortoise_MACADDRESS);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.Tx_Led);
            this.Controls.Add(this.DBUG2);
            this.Controls.Add(this.DBUG1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.USB);
            this.Controls.Add(this.RS232);
            this.Controls.Add(this.TX1Power);
            this.Controls.Add(this.TX1Freq);
            this.Controls.Add(this.Stat2);
            this.Controls.Add(this.Stat1);
            this.Controls.Add(this.TX1_ON_OFF);
            this.Controls.Add(this.TX1LED);
            this.Controls.Add(this.UnitText);
            this.Controls.Add(this.TX1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.Rec_Led);
            this.Controls.Add(this.Tortoise_IPADDRESS);
            this.Controls.Add(this.Connect_Led);
            this.Controls.Add(this.LAN);
            this.Controls.Add(this.menuStrip1);
            this.Font = new System.Drawing.Font("Arial Black", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "TortoiseMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EVRAFEN Tortoise CDMA Interface (v2.10)";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.TortoiseMain_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TortoiseMain_FormClosing);
            this.TX1.ResumeLayout(false);
            this.TX1.PerformLayout();
            this.UnitText.ResumeLayout(false);
            this.UnitText.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TX1LED)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Tx_Led)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Rec_Led)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Connect_Led)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Signatures match Led, DisplayText, DisplayTextBox, DisplayBandText, DisplayUnitData and
        /// DisplayUnitText so Invoke can pass the same arguments back in.
        /// </summary>
        delegate void DisplayLedDelegate(System.Windows.Forms.PictureBox Pb, SolidBrush Br);
        delegate void DisplayTextDelegate(System.Windows.Forms.Label L, char[] t);
        delegate void DisplayTextBoxDelegate(System.Windows.Forms.TextBox T, char[] txt);
        delegate void DisplayBandTextDelegate();
        delegate void DisplayUnitDataDelegate(Int16 TX);
        delegate void DisplayUnitTextDelegate();

        /// <summary>
        /// Windows Forms requires a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new TortoiseMain());
        }

        // Drives the LEDs, refreshes the frequency/power boxes and paces commands to the unit
        private void Tortoise_Timer_Tick(object sender, EventArgs e)
        {
            // Counts down to zero and stops there.
            if (Gtick != 0)
            {
                Gtick--;
            }
            // Any transport with status 1 counts as connected.
            if (LANConnect == 0 && USBConnect == 0 && RS232Connect == 0)
            {
                Led(Connect_Led, bb);
                Connected = false;
            }
            else
            {
                Led(Connect_Led, gb);
                Connected = true;
            }
            // Ract and Tact are one-shot flags from other code; each one lights its LED and starts
            // a short hold before it goes dark.
            if (Ract)
            {
                Ract = false;
                Rtim = 2;
                Led(Rec_Led, gb);
            }
            else if (Rtim > 0)
            {
                Rtim--;
            }
            else
            {
                Led(Rec_Led, bb);
            }
            if (Tact)
            {
                Tact = false;
                Ttim = 2;
                Led(Tx_Led, gb);
            }
            else if (Ttim > 0)
            {
                Ttim--;
            }
            else
            {
                Led(Tx_Led, bb);
            }
            // Text box writes happen here because SetFreqPower may run on a receive thread.
            if (UpdateFlag)
            {
                TX1Freq.Text = TX1_Freq_Text;
                TX1Power.Text = TX1_Power_Text;
                UpdateFlag = false;
            }
            // Worked example: Ttick is reloaded to 20 and counts down on each tick, so the code
            // below runs on one tick in 21, about 1.05 s apart.
            if (Ttick > 0)
            {
                Ttick--;
                return;
            }
            Ttick = TPS;
            // A queued command goes out only once the last reply has been handled; returning here
            // keeps a status poll from being queued on top of it.
            if (Send_Cmd)
            {
                if (!Wait_Ack)
                {
                    Command_to_Tortoise();
                }
                return;
            }
            // Status ('I') is polled only after the start-up chain has set HaveUnitData and while
            // the USB thread has no write pending; it is framed and sent in the same tick.
            if (Connected && HaveUnitData && !USB_Send)
            {
                GetStatus();
                Command_to_Tortoise();
                return;
            }
            // The flag is cleared first so the 'G' request is sent once per connect; its reply
            // starts the 'H' and 'Y' requests in ProcessData.
            if (Connected && RequestUnitData)
            {
                RequestUnitData = false;
                F1Cmd[0] = (byte)'G';    // 'G'
                TortoiseCommand(F1Cmd, 1);
                Command_to_Tortoise();
            }
        }

        // Frames a command as DC1 DC2 <data> DC1 DC3, a DC1 in the data is sent as DC1 DC4
        public void TortoiseCommand(byte[] cmd, int len)
        {
            int i, fi, flen;

            // Nothing is framed without a link; the user sees a message box instead.
            if (!Connected)
            {
                MessageBox.Show("NOT CONNECTED ERROR", "TORTOISE", MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return;
            }
            // Only one framed command can wait in FormattedCmd; a second request while Send_Cmd is
            // set is dropped with a message.
            if (Send_Cmd)
            {
                MessageBox.Show("LAST REQUEST NOT SENT ERROR", "TORTOISE", MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return;
            }
            FormattedCmd[0] = DC1;
            FormattedCmd[1] = DC2;
            fi = flen = 2;
            for (i = 0; i < len; i++)
            {
                FormattedCmd[fi] = cmd[i];
                flen++;
                if (FormattedCmd[fi] == DC1)
                {
                    fi++;
                    flen++;
                    FormattedCmd[fi] = DC4;
                }
                fi++;
            }
            FormattedCmd[fi] = DC1;
            fi++;
            FormattedCmd[fi] = DC3;
            flen += 2;
            Cmdlen = flen;
            Send_Cmd = true;
        }
        
        // This is the callback if a connection is remote
        // This makes a connection now. A thread could be used here that periodically
        // makes request for characteristcs if that application required it.
        private void ConnectCallBack(IAsyncResult ar)
        {
            if (Tortoise_Socket == null)
            {
                LANConnect = 0;
                return;
            }
            try
            {
                // EndConnect throws when the connection failed; that path closes the socket and
                // leaves the link down.
                Tortoise_Socket.EndConnect(ar);
            }
            catch (SocketException e)
            {
                LANConnect = 0;
                Tortoise_Socket.Close();
                MessageBox.Show(e.Message, "TORTOISE", MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return;
            }
            LANConnect = 1;
            RequestUnitData = true;
            RemoveButtons();
            return;
        }
        /// <summary>
        /// Each completed send posts one receive, so replies are read only after a command has gone
        /// out.
        /// </summary>
        private void SendCallBack(IAsyncResult ar)
        {
            try
            {
                Tortoise_Socket.EndSend(ar);
            }
            catch (SocketException)
            {
                LANConnect = 0;
                // Leaving Wait_Ack set stops the timer from sending on the dead link.
                Wait_Ack = true;
                return;
            }
            LANReceiving();
            return;
        }
        /// <summary>
        /// Handles one receive of up to 8 bytes and keeps reposting until a full frame is parsed;
        /// the next receive after that is posted by SendCallBack of the next command.
        /// </summary>
        private void ReceiveCallBack(IAsyncResult ar)
        {
            // A dropped link does not repost, which ends the receive chain.
            if (LANConnect == 0)
            {
                return;
            }
            Boolean goforit;
            int bc, bytesRead;
            try
            {
                bytesRead = Tortoise_Socket.EndReceive(ar);
            }
            catch (SocketException e)
            {
                LANConnect = 0;
                Wait_Ack = true;
                Tortoise_Socket.Close();
                MessageBox.Show(e.ToString(), "TORTOISE", MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return;
            }
            catch (ObjectDisposedException e)
            {
                LANConnect = 0;
                Wait_Ack = true;
                MessageBox.Show(e.ToString(), "TORTOISE", MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return;
            }
            // A zero-byte read means the peer closed the connection.
            if (bytesRead == 0)             // The unit closed the connection
            {
                LANConnect = 0;
                Wait_Ack = true;
                Tortoise_Socket.Close();
                return;
            }

            // When a frame completes, ProcessData runs and the method returns at once, so bytes
            // after the frame end in the same chunk are not fed to the parser and no new receive
            // is posted here.
            for (bc = 0; bc < bytesRead; bc++)
            {
                goforit = ServiceReceive(ReceiveBuffer[bc]);    // Process data
                if (goforit == true)
                {
                    ProcessData();                   // Process Command
                    Ract = true;
                    return;
                }
            }
            // No frame finished yet, so another receive continues filling the same parser state.
            LANReceiving();
        }

        /// <summary>
        /// Queues the same 'G' request the timer sends after connecting; it is sent on the next
        /// command slot.
        /// </summary>
        private void UnitData_button_Click(object sender, System.EventArgs e)
        {
            F1Cmd[0] = 0x47;        // "G"
            TortoiseCommand(F1Cmd, 1);
        }

        // This function processes the received bytes in the message
        public bool ServiceReceive(byte rb)
        {
            switch (RFlag)
            {
                case FLAGS.Search:
                    if (rb == DC1)
                    {
                        RFlag = FLAGS.StartCheck;
                    }
                    break;
                // Anything other than DC2 after DC1 drops back to Search without rechecking that
                // byte as a new DC1.
                case FLAGS.StartCheck:
                    if (rb == DC2)
                    {
                        rdi = 0;
                        RFlag = FLAGS.PacketIP;
                    }
                    else
                    {
                        RFlag = FLAGS.Search;
                    }
                    break;
                // The byte after an in-packet DC1 decides its meaning: DC4 is a literal DC1, DC3
                // ends the frame, and any other byte abandons the packet.
                case FLAGS.SyncFound:
                    if (rb == DC4)
                    {
                        // A packet that would pass the end of ReceiveData is dropped rather than
                        // written past the array.
                        if (rdi >= ReceiveData.Length)
                        {
                            RFlag = FLAGS.Search;
                            break;
                        }
                        ReceiveData[rdi] = DC1;
                        rdi++;
                        RFlag = FLAGS.PacketIP;
                        break;
                    }
                    // These cases will allow DC2 and DC3 to be receiving in packets
                    if (rb == DC3)
                    {
                        // RFlag stays at SyncFound here; the caller must run ProcessData, which
                        // resets RFlag and rdi, before feeding more bytes.
                        return true;
                    }
                    RFlag = FLAGS.Search;
                    break;
                case FLAGS.PacketIP:
                    // A DC1 is held back until the next byte shows whether it is data or the end
                    // marker.
                    if (rb == DC1)
                    {
                        RFlag = FLAGS.SyncFound;
                    }
                    else if (rdi >= ReceiveData.Length)
                    {
                        RFlag = FLAGS.Search;
                    }
                    else
                    {
                        ReceiveData[rdi] = rb;
                        rdi++;
                    }
                    break;
                default:
                    RFlag = FLAGS.Search;
                    break;
            };
            return false;
        }
        /// <summary>
        /// Dispatches a finished frame on its command letter. The start-up chain is 'G' reply then
        /// an 'H' request, 'H' reply then a 'Y' request, and 'Y' reply then HaveUnitData; each
        /// follow-up is queued with Send_Cmd and sent on the next timer slot once Enable_Status has
        /// cleared Wait_Ack.
        /// </summary>
        public void ProcessData()
        {
            switch (ReceiveData[0])
            {
                // None of these cases return an Ack
                case (byte)'A':
                // Replies to these letters clear Wait_Ack through Enable_Status but show nothing.
                case (byte)'B':
                case (byte)'C':
                case (byte)'D':
                case (byte)'E':
                case (byte)'F':
                    break;
                // Unit data reply: band ranges and power limits are shown, then the unit text is
                // requested.
                case (byte)'G':
                    DisplayUnitData(1);       // From TX1 unit data
                    GetUnitText();
                    break;
                case (byte)'V':
                    DisplayUnitData(2);       // From TX2 unit data
                    GetUnitText();
                    break;
                // Unit text reply: firmware, serial number and IP are shown, then band names are
                // requested.
                case (byte)'H':
                    DisplayUnitText();            // Gets the charcter strings like Serial Number and Firmware.
                    GetBandText();
                    break;
                // Status reply, polled about once per second once HaveUnitData is set.
                case (byte)'I':
                    ServiceStatus();    // From TX1 status
                    break;
                // Each 'h' reply sends the next flash sector while ns is above 0.
                case (byte)'h':             // Downloading External Flash so lets look for echo to see it is working
                    ProgSector('h');
                    break;
                case (byte)'Y':             // If we got one there should be more until ns = 0
                    ExtractBandText();
                    break;
                default:
                    break;
            }
            // Clears Wait_Ack and restarts the Ttick countdown, so the next poll comes about a
            // second after this reply.
            Enable_Status();
            RFlag = FLAGS.Search;
            rdi = 0;
            return;
        }
        /// <summary>
        /// Each of these request helpers only frames a one-letter command; the timer sends it on
        /// the next slot.
        /// </summary>
        public void TX2_UnitData()
        {
            F1Cmd[0] = (byte)'V';    // 'V'
            TortoiseCommand(F1Cmd, 1);
        }
        public void GetBandText()
        {
            F1Cmd[0] = (byte)'Y';    // 'Y'
            TortoiseCommand(F1Cmd, 1);
            return;
        }
        public void GetUnitText()
        {
            F1Cmd[0] = (byte)'H';    // 'H'
            TortoiseCommand(F1Cmd, 1);
            return;
        }
        public void GetStatus()
        {
            F1Cmd[0] = (byte)'I';    // 'I'
            TortoiseCommand(F1Cmd, 1);
            return;
        }

        /// <summary>
        /// Sleeps in 1 ms steps, so the total is at least msec ms; 0 returns at once.
        /// </summary>
        public void Wait(Int16 msec)            // Lazy wait
        {
            Int16 wt = msec;
            while (wt != 0)
            {
                System.Threading.Thread.Sleep(1);
                wt--;
            }
            return;
        }

        /// <summary>
        /// Decodes eight 16-byte band records starting at ReceiveData[66]: a 48-bit low frequency
        /// in Hz, a 48-bit high frequency, and two 16-bit tenths values, all little-endian. For TX
        /// 1 each record fills a range label, a dB label and a watts label. Record i starts at 66 +
        /// 16 × i.
        /// </summary>
        public void DisplayUnitData(Int16 TX)
        {
            int i, j, l;
            double freq1, freq2, val, vd, vr;
            char[] text = new char[256];
            string stext;
            UInt16 a;
            UInt16 ml, mm, mh;                      // Used for frequency conversion
            UInt16 vl;

            // Called from a receive thread; the method re-enters itself on the UI thread with the
            // same TX argument.
            if (this.InvokeRequired)
            {
                this.Invoke(this.UnitDataDelegate, new object[] { TX });
                return;
            }

            j = 66;              // initial byte offest for TX1

            if (TX == 1)
            {
                for (i = 0; i < 8; j += 4, i++)
                {
                    // Three little-endian 16-bit words; TortoiseFreq joins them. Worked example:
                    // bytes 00 B3 3F 71 00 00 give 0xB300, 0x713F, 0 and 1900.00 MHz.
                    ml = ReceiveData[j]; ml += (UInt16)(ReceiveData[j + 1] * 0x100);
                    mm = ReceiveData[j + 2]; mm += (UInt16)(ReceiveData[j + 3] * 0x100);
                    mh = ReceiveData[j + 4]; mh += (UInt16)(ReceiveData[j + 5] * 0x100);
                    freq1 = TortoiseFreq(ml, mm, mh);
                    freq1 /= 1000000;
                    j += 6;
                    ml = ReceiveData[j]; ml += (UInt16)(ReceiveData[j + 1] * 0x100);
                    mm = ReceiveData[j + 2]; mm += (UInt16)(ReceiveData[j + 3] * 0x100);
                    mh = ReceiveData[j + 4]; mh += (UInt16)(ReceiveData[j + 5] * 0x100);
                    freq2 = TortoiseFreq(ml, mm, mh);
                    freq2 /= 1000000;
                    stext = String.Format("{0:f2}-{1:f2}", freq1, freq2);
                    // The full 256-character buffer is passed on, so it is zeroed after each use;
                    // otherwise a longer earlier string would leave characters behind.
                    stext.CopyTo(0, text, 0, stext.Length);
                    j += 6;
                    switch (i)
                    {
                        case 0:
                            DisplayText(T1FR1, text);
                            break;
                        case 1:
                            DisplayText(T1FR2, text);
                            break;
                        case 2:
                            DisplayText(T1FR3, text);
                            break;
                        case 3:
                            DisplayText(T1FR4, text);
                            break;
                        case 4:
                            DisplayText(T1FR5, text);
                            break;
                        case 5:
                            DisplayText(T1FR6, text);
                            break;
                        case 6:
                            DisplayText(T1FR7, text);
                            break;
                        case 7:
                            DisplayText(T1FR8, text);
                            break;
                    }
                    for (l = 0; l < 256; l++)
                    {
                        text[l] = '\0';
                    }
                    stext.Remove(0, stext.Length);


                    
                    // Two tenths values: bytes 96 00 become 150 and show as 15.0.
                    a = ReceiveData[j]; a += (UInt16)(ReceiveData[j + 1] * 0x100);
                    val = a;
                    a = ReceiveData[j + 2]; a += (UInt16)(ReceiveData[j + 3] * 0x100);
                    vd = a;
                    val /= 10.0;
                    vd /= 10.0;
                    stext = String.Format("{0:f1}-{1:f1}", val, vd);

                    stext.CopyTo(0, text, 0, stext.Length);
                    switch (i)
                    {
                        case 0:
                            DisplayText(T1DB1, text);
                            break;
                        case 1:
                            DisplayText(T1DB2, text);
                            break;
                        case 2:
                            DisplayText(T1DB3, text);
                            break;
                        case 3:
                            DisplayText(T1DB4, text);
                            break;
                        case 4:
                            DisplayText(T1DB5, text);
                            break;
                        case 5:
                            DisplayText(T1DB6, text);
                            break;
                        case 6:
                            DisplayText(T1DB7, text);
                            break;
                        case 7:
                            DisplayText(T1DB8, text);
                            break;
                    }
                    for (l = 0; l < 256; l++)
                    {
                        text[l] = '\0';
                    }
                    stext.Remove(0, stext.Length);


                    // Worked example: a second value of 43.0 dB gives 10^4.3 × 0.001 ≈ 19.95,
                    // shown as "19.95".
                    vr = dB_To_Watt(vd);
                    stext = String.Format("{0:f2}", vr);
                    stext.CopyTo(0, text, 0, stext.Length);
                    switch (i)
                    {
                        case 0:
                            DisplayText(T1W1, text);
                            break;
                        case 1:
                            DisplayText(T1W2, text);
                            break;
                        case 2:
                            DisplayText(T1W3, text);
                            break;
                        case 3:
                            DisplayText(T1W4, text);
                            break;
                        case 4:
                            DisplayText(T1W5, text);
                            break;
                        case 5:
                            DisplayText(T1W6, text);
                            break;
                        case 6:
                            DisplayText(T1W7, text);
                            break;
                        case 7:
                            DisplayText(T1W8, text);
                            break;
                    }
                }
                return;
            }
            // Steps through the same eight 16-byte records from offset 66 with the TX1 field
            // layout.
            for (i = 0; i < 8; i++)
            {
                ml = ReceiveData[j]; ml += (UInt16)(ReceiveData[j + 1] * 0x100);
                mm = ReceiveData[j + 2]; mm += (UInt16)(ReceiveData[j + 3] * 0x100);
                mh = ReceiveData[j + 4]; mh += (UInt16)(ReceiveData[j + 5] * 0x100);
                freq1 = TortoiseFreq(ml, mm, mh);
                freq1 /= 1000000;
                j += 6;
                ml = ReceiveData[j]; ml += (UInt16)(ReceiveData[j + 1] * 0x100);
                mm = ReceiveData[j + 2]; mm += (UInt16)(ReceiveData[j + 3] * 0x100);
                mh = ReceiveData[j + 4]; mh += (UInt16)(ReceiveData[j + 5] * 0x100);
                freq2 = TortoiseFreq(ml, mm, mh);
                freq2 /= 1000000;
                stext = String.Format("{0:f2}-{1:f2}", freq1, freq2);
                stext.CopyTo(0, text, 0, stext.Length);
                j += 6;

                for (l = 0; l < 256; l++)
                {
                    text[l] = '\0';
                }
                stext.Remove(0, stext.Length);

                vl = ReceiveData[j]; vl += (UInt16)(ReceiveData[j + 1] * 0x100);
                val = vl;
                vl = ReceiveData[j + 2]; vl += (UInt16)(ReceiveData[j + 3] * 0x100);
                vd = vl;
                val /= 10.0;
                vd /= 10.0;
                stext = String.Format("{0:f1}-{1:f1}", val, vd);
                stext.CopyTo(0, text, 0, stext.Length);

                for (l = 0; l < 256; l++)
                {
                    text[l] = '\0';
                }
                stext.Remove(0, stext.Length);

                vr = dB_To_Watt(vd);
                stext = String.Format("{0:f2}", vr);
                stext.CopyTo(0, text, 0, stext.Length);

                j += 4;
            }
        }

        /// <summary>
        /// Reads fixed fields of the 'H' reply: 16 firmware characters at offset 40, 6
        /// serial-number characters at 77 and 25 IP characters at 119, then keeps the 192-byte
        /// block starting at offset 2 for reprogramming.
        /// </summary>
        public void DisplayUnitText()           // Returns the firmware version and serial number
        {
            int i;
            int j;

            // Invoked again on the UI thread when called from a receive thread.
            if (this.InvokeRequired)
            {
                this.Invoke(this.UnitTextDelegate);
                return;
            }

            // Each field is copied into a cleared F1Text so the label shows only that field's
            // characters.
            ClearF1();
            j = 40;              // Byte offset for Firmware version
            for (i = 0; i < 16; i++)
            {
                F1Text[i] = (char)ReceiveData[j];
                j++;
            }
            DisplayText(FIRMWARE, F1Text);
            ClearF1();
            j = 77;              // Byte offset for Serial Number
            for (i = 0; i < 6; i++)
            {
                F1Text[i] = (char)ReceiveData[j];
                j++;
            }
            DisplayText(SN, F1Text);
            ClearF1();
            j = 91;              // Byte offset for Band Names
            for (i = 0; i < 30; i++)
            {
                F1Text[i] = (char)ReceiveData[j];
                j++;
            }
            j = 119;              // Byte offset for IP Address
            for (i = 0; i < 25; i++)
            {
                LocalIPAddress[i] = (char)ReceiveData[j];
                j++;
            }
            DisplayIPAddress();
            ClearF1();
            j = 144;              // Byte offset for TX1 Bypass Names
            for (i = 0; i < 12; i++)
            {
                F1Text[i] = (char)ReceiveData[j];
                j++;
            }
            ClearF1();
            j = 156;              // Byte offset for TX2 Bypass Names
            for (i = 0; i < 12; i++)
            {
                F1Text[i] = (char)ReceiveData[j];
                j++;
            }
            // LocalUnitText[k] is ReceiveData[k + 2]; so the IP at ReceiveData[119] sits at block
            // offset 117, the same place ProgUnitText writes it back.
            for (i = 0; i < 192; i++)       // Save a local copy to be used when programming 
            {                               // a unit key name so that formatting is not lost
                LocalUnitText[i] = (char)ReceiveData[i + 2];
            }
        }
        /// <summary>
        /// Copies the eight 8-character TX1 names from LocalBandText into labels T1B1 to T1B8.
        /// F1Text is cleared once; each name overwrites only its first 8 characters, so the rest
        /// stay zero.
        /// </summary>
        private void DisplayBandText()
        {
            int i, o;
            int j = 0;            // TX1

            if (this.InvokeRequired)
            {
                this.Invoke(this.BandTextDelegate);
                return;
            }

            ClearF1();
            i = 0;
            for (o = 0; o < 8; o++)
            {
                F1Text[o] = LocalBandText[j, i, o];
            }
            DisplayText(T1B1, F1Text);
            i++;
            for (o = 0; o < 8; o++)
            {
                F1Text[o] = LocalBandText[j, i, o];
            }
            DisplayText(T1B2, F1Text);
            i++;
            for (o = 0; o < 8; o++)
            {
                F1Text[o] = LocalBandText[j, i, o];
            }
            DisplayText(T1B3, F1Text);
            i++;
            for (o = 0; o < 8; o++)
            {
                F1Text[o] = LocalBandText[j, i, o];
            }
            DisplayText(T1B4, F1Text);
            i++;
            for (o = 0; o < 8; o++)
            {
                F1Text[o] = LocalBandText[j, i, o];
            }
            DisplayText(T1B5, F1Text);
            i++;
            for (o = 0; o < 8; o++)
            {
                F1Text[o] = LocalBandText[j, i, o];
            }
            DisplayText(T1B6, F1Text);
            i++;
            for (o = 0; o < 8; o++)
            {
                F1Text[o] = LocalBandText[j, i, o];
            }
            DisplayText(T1B7, F1Text);
            i++;
            for (o = 0; o < 8; o++)
            {
                F1Text[o] = LocalBandText[j, i, o];
            }
            DisplayText(T1B8, F1Text);
            i = 0;
            j = 1;            // TX2
        }

        /// <summary>
        /// Builds the label text from the whole array, NUL characters included, and marshals to the
        /// UI thread when needed.
        /// </summary>
        private void DisplayText(Label L, char[] text)
        {
            if (L.InvokeRequired)
            {
                this.Invoke(this.TextDelegate, new object[] { L, text });
                return;
            }
            L.Text = new string(text);
            return;
        }
        public void ClearF1()
        {
            for (int i = 0; i < 256; i++)
            {
                F1Text[i] = '\0';
            }
        }
        // ll = lo 16 bits, lm = middle 16 bits, lh is higher 16 bits
        public double TortoiseFreq(UInt16 ll, UInt16 lm, UInt16 lh)
        {
            double t1, t2, t3;

            t1 = ll;
            t2 = lm; t2 *= 65536.0;
            t3 = lh; t3 *= 4294967296.0;
            return (t3 + t2 + t1);
        }

        /// <summary>
        /// Treats the value as dBm: watts = 10^(dB/10) / 1000. Worked example: 30 dB gives 1.0 and
        /// 43 dB about 19.95.
        /// </summary>
        public double dB_To_Watt(double db)
        {
            double w;

            double idb = db;
            idb /= 10.0;
            w = Math.Pow(10.0, idb);
            w *= 0.001;
            return w;
        }

        /// <summary>
        /// Decodes the 'I' status reply at fixed offsets: TX1 frequency in bytes 1-4, power in 5-6
        /// and status in 8; TX2 the same layout 26 bytes later; PA temperatures and currents at
        /// 23-26 and 49-52; system temperature at 53-54 and supply at 55-56. Frequency and power go
        /// to SetFreqPower for the timer; labels go through DisplayText, which marshals itself.
        /// </summary>
        public void ServiceStatus()
        {
            double freq, power, temp, pa1, pa2, tp1, tp2, volts;
            UInt64 lla;
            UInt16 pad;
            char[] text = new char[16];
            int i;
            string s, sa, sb;

            lla = 0;
            // The UL constants force 64-bit arithmetic. Worked example: bytes 1-4 of 00 B3 3F 71
            // give 0x713FB300 = 1,900,000,000 Hz, which is 1900.0 MHz.
            lla = (ReceiveData[4] * 0x1000000UL); lla += (ReceiveData[3] * 0x10000UL); lla += (ReceiveData[2] * 0x100UL); 
            lla += ReceiveData[1];
            freq = lla;
            freq /= 1000000.0;
            lla = 0;
            lla = (ReceiveData[6] * 0x100UL); lla += (ReceiveData[5]);
            // Tenths of a dB: bytes AF 01 give 431 and 43.1.
            power = lla;
            power /= 10.0;
            SetFreqPower(1, freq, power);
            TX_Status(1, ReceiveData[8]);


            lla = 0;
            lla = (ReceiveData[30] * 0x1000000UL); lla += (ReceiveData[29] * 0x10000UL); lla += (ReceiveData[28] * 0x100UL); 
            lla += ReceiveData[27];
            freq = lla;
            freq /= 1000000.0;
            lla = 0;
            lla = (ReceiveData[32] * 0x100UL); lla += (ReceiveData[31]);
            power = lla;
            power /= 10.0;
            SetFreqPower(2, freq, power);
            TX_Status(2, ReceiveData[34]);

            // System Temperature was TM[17]
            pad = ReceiveData[53]; pad += (UInt16)(ReceiveData[54] * 0x100);
            temp = pad;
            // Worked example: a reading of 143 gives 143 × 4.99 / 1024 ≈ 0.6968, minus 0.5 and
            // times 100 ≈ 19.69, shown as "19.69 C".
            temp *= VREF;
            temp /= 1024;
            temp -= 0.5;
            temp *= 100.0;
            s = String.Format("{0:f2} C", temp);
            s.CopyTo(0, text, 0, s.Length);
            DisplayText(DegC, text);
            // The 16-character buffer is zeroed between fields so DisplayText does not show
            // leftovers.
            for (i = 0; i < 16; i++)
            {
                text[i] = '\0';
            }

            pad = ReceiveData[55]; pad += (UInt16)(ReceiveData[56] * 0x100);
            // AdtoV scales the reading by VREF/1024 and then by 3.
            volts = AdtoV(pad);
            sa = String.Format("{0:f2} V", volts);
            sa.CopyTo(0, text, 0, sa.Length);
            DisplayText(Volts, text);
            for (i = 0; i < 16; i++)
            {
                text[i] = '\0';
            }

            pad = ReceiveData[25]; pad += (UInt16)(ReceiveData[26] * 0x100);
            pa1 = pad;
            // Current comes from VtoI and the PA temperature from PAT_to_C; both are shown in one
            // label.
            pa1 = VtoI(pa1);
            pad = ReceiveData[23]; pad += (UInt16)(ReceiveData[24] * 0x100);
            tp1 = PAT_to_C(pad);

            sb = String.Format("{0:f1} A  {1:f1} C", pa1, tp1);
            sb.CopyTo(0, text, 0, sb.Length);
            DisplayText(PA1I, text);
            for (i = 0; i < 16; i++)
            {
                text[i] = '\0';
            }
            pad = ReceiveData[51]; pad += (UInt16)(ReceiveData[52] * 0x100);
            pa2 = pad;
            pa2 = VtoI(pa2);
            pad = ReceiveData[49]; pad += (UInt16)(ReceiveData[50] * 0x100);
            tp2 = PAT_to_C(pad);

            sb = String.Format("{0:f1} A  {1:f1} C", pa2, tp2);
            sb.CopyTo(0, text, 0, sb.Length);  
        }

        /// <summary>
        /// Toggles the transmitter from its last reported state: when TX1_ON is set it sends the
        /// off command 'C', otherwise it builds an 'A' command from the frequency and power boxes.
        /// A box that fails to parse (current-culture number format) ends the handler silently.
        /// </summary>
        private void TX1_ON_OFF_Click(object sender, System.EventArgs e)
        {
            string txt;
            double val;
            UInt64 lv;
            if (!CheckUnitData()) return;       // HaveUnitData not true
            // If TX1_ON flag is TRUE, we should generate an OFF command
            if (TX1_ON == true)
            {
                F1Cmd[0] = (byte)'C';       // WCDMA Off Command
                TortoiseCommand(F1Cmd, 1);
                return;
            }
            // Create On Invocation
            txt = TX1Freq.Text;
            if (!double.TryParse(txt, System.Globalization.NumberStyles.Number, null, out val)) return;
            // Worked example: 1900.0 MHz becomes 1,900,000,000 Hz, sent as the little-endian bytes
            // 00 B3 3F 71, the same layout the status reply uses in bytes 1-4.
            val *= 1000000;
            lv = (UInt64)val;
            txt = TX1Power.Text;
            if (!double.TryParse(txt, System.Globalization.NumberStyles.Number, null, out val)) return;

            // Power is sent in tenths of a dB and the cast drops any remainder: 43.15 becomes 431,
            // sent as AF 01.
            val *= 10;
            UInt64 p = (UInt64)val;
            
            F1Cmd[0] = (byte)'A';
            F1Cmd[1] = (byte)(lv & 0xFF);
            lv >>= 8;
            F1Cmd[2] = (byte)(lv & 0xFF);
            lv >>= 8;
            F1Cmd[3] = (byte)(lv & 0xFF);
            lv >>= 8;
            F1Cmd[4] = (byte)(lv & 0xFF);
            F1Cmd[5] = (byte)(p & 0xFF);
            p >>= 8;
            F1Cmd[6] = (byte)(p & 0xFF);
            TortoiseCommand(F1Cmd, 7);

        }
        /// <summary>
        /// Maps the status byte to an LED brush through StatusColor. For TX 1 it counts green or
        /// yellow as on, so red (fault) and black both mark TX1_ON false, then updates the status
        /// label and LED. Animation_Swim follows whether either transmitter flag is on.
        /// </summary>
        public void TX_Status(int TX, byte Stat)
        {
            int c = StatusColor(Stat);
            SolidBrush br;
            switch (c)
            {
                case 0:
                    br = bb;
                    break;
                case 1:
                    br = gb;
                    break;
                case 2:
                    br = yb;
                    break;
                case 3:
                    br = rb;
                    break;
                default:
                    br = bb;
                    break;
            }
            if (TX == 1)
            {
                if ((br == bb) || (br == rb)) TX1_ON = false; else TX1_ON = true;
                PAStatus(SSTAT1, Stat);         //  Show status of power amplifier
                Led(TX1LED, br);                //  Light the On Light if on
            }

            if (TX1_ON || TX2_ON)
                Animation_Swim = true;
            else
                Animation_Swim = false;
        }

        /// <summary>
        /// Checks bits by priority: any of 0x80, 0x08, 0x04 or 0x02 gives 3 (red), else 0x40 gives
        /// 2 (yellow), else 0x10 or 0x20 gives 1 (green), else 0 (black). Worked example: 0x50
        /// gives 2 and 0x82 gives 3.
        /// </summary>
        public int StatusColor(Byte stat)
        {
            if ((stat & 0x8E) != 0)
            {
                return 3;
            }
            if ((stat & 0x40) != 0)
            {
                return 2;
            }
            if ((stat & 0x30) != 0)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Only TX 1 is stored; the texts are set, and UpdateFlag raised, just when a value differs
        /// exactly from the last one.
        /// </summary>
        public void SetFreqPower(int TX, double MHz, double DB)
        {
            if (TX == 1)
            {
                if (MHz != TX1_Freq)
                {
                    TX1_Freq = MHz;
                    TX1_Freq_Text = String.Format("{0:f4}", MHz);
                    UpdateFlag = true;                    
                }
                if (DB != TX1_Power)
                {
                    TX1_Power = DB;
                    TX1_Power_Text = String.Format("{0:f1}", DB);
                    UpdateFlag = true;
                }
            }
        }
        /// <summary>
        /// Each band label click passes its unit and band number, both counted from 1, to
        /// ChangeBandName.
        /// </summary>
        private void T1B1_Click(object sender, System.EventArgs e)
        {
            ChangeBandName(1, 1);
        }

        private void T1B2_Click(object sender, System.EventArgs e)
        {
            ChangeBandName(1, 2);
        }

        private void T1B3_Click(object sender, System.EventArgs e)
        {
            ChangeBandName(1, 3);
        }

        private void T1B4_Click(object sender, System.EventArgs e)
        {
            ChangeBandName(1, 4);
        }

        private void T1B5_Click(object sender, System.EventArgs e)
        {
            ChangeBandName(1, 5);
        }

        private void T1B6_Click(object sender, System.EventArgs e)
        {
            ChangeBandName(1, 6);
        }

        private void T1B7_Click(object sender, System.EventArgs e)
        {
            ChangeBandName(1, 7);
        }

        private void T1B8_Click(object sender, System.EventArgs e)
        {
            ChangeBandName(1, 8);
        }
        private void T2B1_Click(object sender, System.EventArgs e)
        {
            ChangeBandName(2, 1);
        }

        private void T2B2_Click(object sender, System.EventArgs e)
        {
            ChangeBandName(2, 2);
        }

        private void T2B3_Click(object sender, System.EventArgs e)
        {
            ChangeBandName(2, 3);
        }

        private void T2B4_Click(object sender, System.EventArgs e)
        {
            ChangeBandName(2, 4);
        }

        private void T2B5_Click(object sender, System.EventArgs e)
        {
            ChangeBandName(2, 5);
        }

        private void T2B6_Click(object sender, System.EventArgs e)
        {
            ChangeBandName(2, 6);
        }

        private void T2B7_Click(object sender, System.EventArgs e)
        {
            ChangeBandName(2, 7);
        }

        private void T2B8_Click(object sender, System.EventArgs e)
        {
            ChangeBandName(2, 8);
        }
        /// <summary>
        /// Gate for user commands that need the start-up chain to have finished; shows a warning
        /// and returns false otherwise.
        /// </summary>
        public Boolean CheckUnitData()
        {
            if (HaveUnitData == false)
            {
                MessageBox.Show("UNIT DATA REQUIRED", "NO UNIT DATA", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Converts the 1-based unit and band to array indexes and copies 8 characters, so txt must
        /// hold at least 8.
        /// </summary>
        public void GetBand(int TX, int Band, char[] txt)
        {
            int i;
            int TXI;             // Unit selection
            int Bi;
            TXI = TX - 1;
            Bi = Band - 1;
            for (i = 0; i < 8; i++)
            {
                txt[i] = LocalBandText[TXI, Bi, i];
            }
        }
        /// <summary>
        /// Handles the 'Y' reply: ReceiveData[1..64] holds eight 8-character TX1 names, band b at
        /// offset 1 + 8 × (b − 1). Each name is stored in LocalBandText and shown; finishing sets
        /// HaveUnitData, which turns on status polling in the timer.
        /// </summary>
        public void ExtractBandText()
        {
            int j;
            int x = 1;
            int Bi = 0;
            int TXI = 0;

            j = 0;
            while (j < 8)
            {
                LocalBandText[TXI, Bi, j] = F1Text[j] = (char)ReceiveData[x];
                j++;
                x++;
            }
            DisplayText(T1B1, F1Text);

            Bi++;
            x = 9;
            j = 0;
            while (j < 8)
            {
                LocalBandText[TXI, Bi, j] = F1Text[j] = (char)ReceiveData[x];
                j++;
                x++;
            }
            DisplayText(T1B2, F1Text);

            Bi++;
            x = 17;
            j = 0;
            while (j < 8)
            {
                LocalBandText[TXI, Bi, j] = F1Text[j] = (char)ReceiveData[x];
                j++;
                x++;
            }
            DisplayText(T1B3, F1Text);

            Bi++;
            x = 25;
            j = 0;
            while (j < 8)
            {
                LocalBandText[TXI, Bi, j] = F1Text[j] = (char)ReceiveData[x];
                j++;
                x++;
            }
            DisplayText(T1B4, F1Text);

            Bi++;
            x = 33;
            j = 0;
            while (j < 8)
            {
                LocalBandText[TXI, Bi, j] = F1Text[j] = (char)ReceiveData[x];
                j++;
                x++;
            }
            DisplayText(T1B5, F1Text);

            Bi++;
            x = 41;
            j = 0;
            while (j < 8)
            {
                LocalBandText[TXI, Bi, j] = F1Text[j] = (char)ReceiveData[x];
                j++;
                x++;
            }
            DisplayText(T1B6, F1Text);

            Bi++;
            x = 49;
            j = 0;
            while (j < 8)
            {
                LocalBandText[TXI, Bi, j] = F1Text[j] = (char)ReceiveData[x];
                j++;
                x++;
            }
            DisplayText(T1B7, F1Text);

            Bi++;
            x = 57;
            j = 0;
            while (j < 8)
            {
                LocalBandText[TXI, Bi, j] = F1Text[j] = (char)ReceiveData[x];
                j++;
                x++;
            }
            DisplayText(T1B8, F1Text);
            x = 65;
            Bi = 0;
            TXI = 1;
            // Ends the start-up chain: the timer now polls 'I' and user commands pass
            // CheckUnitData.
            HaveUnitData = true;
            DisplayBandText();
        }
        // TX is unit, Band is Band from 1 to 8
        public void ChangeBandName(int TX, int Band)
        {
            // Longer than the 8 characters copied so the dialog's string can end with NULs.
            char[] txt = new char[12];

            if (!CheckUnitData()) return;       // HaveUnitData not true

            int i;
            BandText bt = new BandText();
            bt.Band = Band;
            bt.TX = TX;
            GetBand(TX, Band, txt);


            bt.CurBandText = new string(txt);  // Local Copy used to Pop up Modal Dialog
            bt.ShowCurrent();
            bt.ShowDialog();
            if (bt.DialogResult == DialogResult.Cancel)
            {
                bt.Dispose();
                return;
            }
            if (bt.DialogResult == DialogResult.OK || bt.DialogResult == DialogResult.Yes)
            {
                for (i = 0; i < 8; i++)
                {
                    txt[i] = '\0';
                }
                bt.GetNewName(txt);
                for (i = 0; i < 8; i++)
                {
                    LocalBandText[TX - 1, Band - 1, i] = txt[i];
                    if (txt[i] == 0) break;
                }
                // A cleared name is stored as one space followed by NUL.
                if (LocalBandText[TX - 1, Band - 1, 0] == 0)
                {
                    LocalBandText[TX - 1, Band - 1, 0] = ' ';
                    LocalBandText[TX - 1, Band - 1, 1] = '\0';
                }
                DisplayBandText();
                bt.Dispose();
                // Programming is only started for Yes; OK changes the local copy and the display.
                if (bt.DialogResult == DialogResult.Yes)
                {
                    ProgramBandText(TX);
                }
                return;
            }
        }
        private void ADDRESS_Click(object sender, System.EventArgs e)
        {
            return;
        }
        /// <summary>
        /// Copies the 30-character IP buffer into the cleared scratch text and shows it in the
        /// MAC-address label area of the unit text box.
        /// </summary>
        public void DisplayIPAddress()
        {
            ClearF1();
            int i = 0;
            while (i < 30)
            {
                F1Text[i] = LocalIPAddress[i];
                i++;
            }
            DisplayText(ADDRESS, F1Text);
        }

        // This routine programs bandnames for either TX 1 or TX2 up to 64 characters
        public void ProgramBandText(int TX)
        {
            int i;
            int j = i = 0;      // j is FlashBuffer indicy, i is BandNames indicy
            while (i < 8)
            {
                si = 0;         // 8 characters per band name
                while (si < 8)
                {
                    FlashBuffer[j] = (byte)LocalBandText[TX - 1, i, si];
                    j++;
                    si++;
                }
                i++;
            }
            // Setup parameters for Sector Download
            si = 0;         // si is FlashBuffer Index for sectors
            sadd = 0;       // sadd is FLASH sector address to be programmed
            stx = (byte)TX;     // stx = TX and is used to indicate TX1 or TX2 Flash programming
            // One sector covers 8 × 8 = 64 bytes.
            ns = 1;
            ProgSector('y');        // Sends ney characters in one sector to be programmed
        }

        /// <summary>
        /// Builds a 67-byte command: the letter, stx, sadd, then 64 bytes from FlashBuffer starting
        /// at si. Worked example: with ns 3 the first call sends bytes 0-63 at address 0, and the
        /// next two 'h' replies send 64-127 at 1 and 128-191 at 2.
        /// </summary>
        public void ProgSector(char cmd)
        {
            int i;
            if (ns <= 0) return;            // No Sectors to program
            F1Cmd[0] = (byte)cmd;             // Command character 'y'
            F1Cmd[1] = stx;                 // Second Byte is TX 1 or TX2
            F1Cmd[2] = sadd;                // Sector address
            for (i = 0; i < 64; i++)           // Store the 64 bytes in the command buffer
            {
                F1Cmd[i + 3] = FlashBuffer[si];
                si++;
            }
            // If TortoiseCommand refuses (not connected or a command already pending), the
            // counters below still advance.
            TortoiseCommand(F1Cmd, 67);       // Create entire message
            ns--;                           // Once programmed, decrement numbeer to program
            sadd++;                         // update Sector address to next
        }

        /// <summary>
        /// Rebuilds the three 64-byte unit text sectors from the saved 192-byte block, overlays the
        /// 25 IP characters at offset 117, and sends the first sector; each 'h' reply sends the
        /// next through ProcessData.
        /// </summary>
        public void ProgUnitText()
        {
            int i;
            for (i = 0; i < 192; i++)           // Save the full 192 bytes into the Flash Buffer
            {
                FlashBuffer[i] = (byte)LocalUnitText[i];
            }
            for (i = 0; i < 25; i++)          // Save IP Address Value in Page 3
            {
                FlashBuffer[i + 117] = (byte)LocalIPAddress[i];
            }

            // Setup parameters for Sector Download
            si = 0;             // si is FlashBuffer Index for sectors
            sadd = 0;           // sadd is FLASH sector address to be programmed
            stx = 0;            // stx = 0 and is used to indicate Page 0 Flash programming
            ns = 3;             // Programming three sectors for 192 bytes and IP addres
            ProgSector('h');    // Sends ney characters in one sector to be programmed
        }


        /// <summary>
        /// Ignored while connected. If the MAC box still holds the unset text, the user is asked
        /// for a MAC, which is saved to the registry; otherwise the LAN is searched: a broadcast
        /// fills IPTable and Find_TortoiseIP probes each host for the matching MAC.
        /// </summary>
        private void Connect_Click(object sender, System.EventArgs e)
        {
            string mac;
            DialogResult bresult;
            GetMAC macform = new GetMAC();
            char[] temp = new char[64];
            if (Connected == true) return;

            mac = Tortoise_MACADDRESS.Text;
            if (mac == defMAC)
            {
                bresult = MessageBox.Show("Please Enter Supplied MAC",
                    "MAC ERROR", MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Asterisk);
                if (bresult == DialogResult.OK)
                {
                    macform.ShowDialog();
                    if (macform.DialogResult == DialogResult.Cancel)
                    {
                        macform.Dispose();
                        return;
                    }
                    if (macform.DialogResult == DialogResult.OK ||
                        macform.DialogResult == DialogResult.Yes)
                    {
                        macform.CopyMAC(temp);
                        mac = new string(temp);
                        Tortoise_MACADDRESS.Text = mac;
                        MAC_to_Registry();
                    }
                    macform.Dispose();
                    // After a MAC is entered the handler stops; the search runs on the next press
                    // of the button.
                    return;
                }
            }
            RequestIPAddresses();   // Build IP Address table
            if (!Find_TortoiseIP())             // Find the table address for the MAC
                MessageBox.Show("Can't find MAC", "MAC ERROR", MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Asterisk);
            return;
        }

        /// <summary>
        /// Opens defaultCOM at 38400 baud; open errors are only reported, and IsOpen decides
        /// whether the link is marked up and the receive thread started.
        /// </summary>
        private void RS232_Click(object sender, EventArgs e)
        {
            if (Connected) return;
            Tortoise_RS232 = new SerialPort(defaultCOM, 38400);
            try
            {
                Tortoise_RS232.Open();
            }
            catch (IOException ex)
            {
                MessageBox.Show(ex.Message, "TORTOISE", MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
            catch (UnauthorizedAccessException ex)
            {
                MessageBox.Show(ex.Message, "TORTOISE", MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
            if (Tortoise_RS232.IsOpen)
            {
                RS232Connect = 1;
                // The 30 s read timeout bounds how long RS232_Receive can block before rechecking
                // RS232_Terminate.
                Tortoise_RS232.ReadTimeout = 30000;
                Tortoise_RS232.WriteTimeout = 30000;                
                RS232_Service_Thread = new System.Threading.Thread(new ThreadStart(RS232_Receive));
                RS232_Service_Thread.Start();
                RequestUnitData = true;
                RemoveButtons();
            }
            return;
        }
        // Connects directly to the host over USB.
        private void USB_Click(object sender, EventArgs e)
        {
            UInt32 modemStatus;
            char[] nbuff = new char[32];
            string nam = "Tortoise";
            if (Connected) return;
            // nbuff starts zero-filled, so the copied name is NUL-terminated for the native call.
            nam.CopyTo(0, nbuff, 0, nam.Length);
            // Requests generic read and write access, opens only an existing device, and selects
            // it by description.
            USBHandle = FT_W32_CreateFile(nbuff, 0x80000000 | 0x40000000, 0, 0, 3 /* OPEN_EXISTING */, 2 /* FT_OPEN_BY_DESCRIPTION */, 0);
            if (USBHandle != 0xFFFFFFFF)
            {
                unsafe
                {
                    modemStatus = 0;
                    FT_W32_GetCommModemStatus(USBHandle, &modemStatus);
                }
                FTTIMEOUTS timeouts;
                unsafe
                {
                    FTDCB dcb;
                    FT_W32_GetCommState(USBHandle, (uint*)(&dcb));
                    dcb.BaudRate = 38400;
                    FT_W32_SetCommState(USBHandle, (uint*)(&dcb));
                    FT_W32_GetCommTimeouts(USBHandle, (uint*)(&timeouts));

                    timeouts.ReadIntervalTimeout = 0;
                    timeouts.ReadTotalTimeoutMultiplier = 0;
                    // A 100 ms read timeout makes each ReadFile in USBReceive return within that
                    // time, so the loop regularly rechecks USB_Send and USB_Terminate.
                    timeouts.ReadTotalTimeoutConstant = 100;
                    timeouts.WriteTotalTimeoutMultiplier = 0;
                    timeouts.WriteTotalTimeoutConstant = 100;


                    FT_W32_SetCommTimeouts(USBHandle, (uint*)(&timeouts));
                }
                // State is reset before the thread starts so it begins with a clean parser and no
                // pending write.
                rdi = 0;
                USB_Terminate = false;
                USB_Send = false;
                USBConnect = 1;
                USB_Service_Thread = new System.Threading.Thread(new ThreadStart(USBReceive));
                USB_Service_Thread.Name = "TortoiseUSBThread";
                USB_Service_Thread.Start();
                RequestUnitData = true;
                RemoveButtons();
            }
            return;
        }
        // This routine removes buttons after connect - None for Tortoise
        public void RemoveButtons()
        {
            return;
        }

        /// <summary>
        /// Reads one byte at a time and feeds the shared parser; a full frame is processed on this
        /// thread. A read timeout only loops again, and leaving the loop shortens the timeouts and
        /// closes the port.
        /// </summary>
        public void RS232_Receive()
        {
            byte rb;
            Boolean goforit;

            RS232_Terminate = false;
            rdi = 0;
            while (!RS232_Terminate)
            {
                try
                {
                    rb = (byte)Tortoise_RS232.ReadByte();
                    goforit = ServiceReceive(rb);    // Process data
                }
                catch (TimeoutException)
                {
                    goforit = false;
                }
                if (goforit == true)
                {
                    ProcessData();                   // Process Command
                    Ract = true;
                }
            }
            Tortoise_RS232.ReadTimeout = 1000;
            Tortoise_RS232.WriteTimeout = 1000;
            Tortoise_RS232.Close();
        }

        /// <summary>
        /// Signals each active link to stop and the animation flag, then sleeps 500 ms to give the
        /// threads time to exit; the serial thread may still be waiting on its 30 s read.
        /// </summary>
        public void Punt()
        {
            if (LANConnect == 1)
            {
                Tortoise_Socket.Close();
            }
            if (USBConnect == 1)
            {
                USB_Send = false;
                USB_Terminate = true;
            }
            if (RS232Connect == 1)
            {
                RS232_Terminate = true;
            }
            Animation_Terminate = true;
            Thread.Sleep(500);
            return;
        }

        /// <summary>
        /// Closing the form tears down every active link through Punt.
        /// </summary>
        private void TortoiseMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            Punt();
        }
        /// <summary>
        /// Worked example: a reading of 500 gives 500 × 4.096 / 1024 = 2.0, divided by 0.3327 ≈
        /// 6.01, shown as "6.0 A".
        /// </summary>
        public double VtoI(double v)
        {
            double i = v;
            i *= IREF;
            i /= 1024.0;
            i /= 0.3327;
            return (i);
        }
        /// <summary>
        /// Serves the USB link on its own thread: each pass first writes any command handed over
        /// through USB_Send, then reads up to 8 bytes. A failed read purges the device and waits 50
        /// ms, an empty read waits 50 ms, and received bytes all go through ServiceReceive,
        /// including those after a finished frame.
        /// </summary>
        public unsafe void USBReceive()
        {
            Boolean alive;
            UInt32 bytesRead;
            int i;
            USB_Terminate = false;
            rdi = 0;
            while (!USB_Terminate)
            {
                if (USB_Send)
                {
                    // fixed pins the managed array so its address stays valid during the native
                    // write.
                    fixed (byte* txb = &TxBuffer[0])
                    {
                        FT_W32_WriteFile(USBHandle, txb, USB_slen, &bytesRead, 0);
                    }
                    // Clearing the flag lets Command_to_Tortoise hand over the next command and
                    // lets the timer resume status polls.
                    USB_Send = false;
                }

                fixed (byte* txb = &ReceiveBuffer[0])
                {
                    alive = FT_W32_ReadFile(USBHandle, txb, 8, &bytesRead, 0);
                }
                if (!alive)
                {
                    FT_W32_PurgeComm(USBHandle, (0x0001 | 0x0002));
                    Thread.Sleep(50);
                    continue;
                }
                if (bytesRead == 0)
                {
                    Thread.Sleep(50);
                    continue;
                }
                for (i = 0; i < bytesRead; i++)
                {
                    // We need to check if processing is complete.
                    alive = ServiceReceive(ReceiveBuffer[i]);

                    // The frame is handled on this thread before the rest of the chunk is parsed.
                    if (alive)
                    {
                        ProcessData();
                        Thread.Sleep(50);
                        Ract = true;
                    }
                }
            }

            // The handle is closed here, by the thread that used it, after Punt sets
            // USB_Terminate.
            FT_W32_CloseHandle(USBHandle);
            return;
        }
        /// <summary>
        /// Fills the picture box with one colour through CreateGraphics; the drawing is not kept
        /// when the control repaints, and the timer redraws the LEDs on its ticks.
        /// </summary>
        public void Led(PictureBox Pb, SolidBrush Br)
        {
            if (Pb.InvokeRequired)
            {
                this.Invoke(this.LedDelegate, new object[] { Pb, Br });
                return;
            }
            Graphics graphics = Pb.CreateGraphics();
            Rectangle re = Pb.ClientRectangle;
            graphics.FillRectangle(Br, re);
            graphics.Dispose();
        }
        private void TortoiseMain_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
        /// <summary>
        /// Worked example: a reading of 700 gives 700 × 4.99 / 1024 ≈ 3.411, times 30 / 10 ≈ 10.23,
        /// shown as "10.23 V".
        /// </summary>
        public double AdtoV(UInt16 Ad)
        {
            double Ldb = Ad;
            Ldb *= VREF;
            Ldb /= 1024.0;
            Ldb *= 30;
            Ldb /= 10;
            return (Ldb);
        }

        /// <summary>
        /// Tests bits in order and the last match wins, so 0x02 outranks 0x04 and 0x08, which
        /// outrank 0x30, then 0x40, then 0x80, then the OFF case when none of 0x7E is set. Worked
        /// example: 0x42 gives "BAD MATCH" and 0x80 gives "RF UNLOCK". One of the cases always
        /// matches, so the 256-space default is replaced.
        /// </summary>
        public void PAStatus(Label L, Byte s)
        {
            char[] b = new char[64];
            string NoCh = new string(' ', 256);
            if ((s & 0x7e) == 0)
            {
                NoCh = "OFF";
            }
            if ((s & 0x80) != 0)
            {
                NoCh = "RF UNLOCK";
            }
            if ((s & 0x40) != 0)
            {
                NoCh = "RAMPING  ";
            }
            if ((s & 0x30) != 0)
            {
                NoCh = "ON       ";
            }
            if ((s & 0x08) != 0)
            {
                NoCh = "DAC ERROR";
            }
            if ((s & 0x04) != 0)
            {
                NoCh = "DAC ERROR";
            }
            if ((s & 0x02) != 0)
            {
                NoCh = "BAD MATCH";
            }
            NoCh.CopyTo(0, b, 0, NoCh.Length);
            DisplayText(L, b);
        }

        /// <summary>
        /// Called after each processed frame so the timer may send again after a fresh full
        /// countdown.
        /// </summary>
        public void Enable_Status()
        {
            Ttick = TPS;        // Now we can request status again
            Wait_Ack = false;
        }
        /// <summary>
        /// Copies the framed command to TxBuffer and marks it sent, then routes it by the first
        /// active link: LAN sends asynchronously, serial writes synchronously on the calling
        /// thread, and USB hands the bytes to the USB thread.
        /// </summary>
        public void Command_to_Tortoise()
        {
            int i;

            for (i = 0; i < Cmdlen; i++)
            {
                TxBuffer[i] = FormattedCmd[i];
            }
            // Wait_Ack is set before sending so the timer holds further commands until ProcessData
            // calls Enable_Status.
            Wait_Ack = true;
            Send_Cmd = false;
            if (LANConnect == 1)
            {
                try
                {
                    Tortoise_Socket.BeginSend(TxBuffer, 0, Cmdlen, 0,
              new AsyncCallback(SendCallBack), Tortoise_Socket);
                }
                catch (SocketException e)
                {
                    LANConnect = 0;
                    Wait_Ack = true;
                    Tortoise_Socket.Close();
                    MessageBox.Show(e.ToString(), "TORTOISE", MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return;
                }
                catch (ObjectDisposedException e)
                {
                    LANConnect = 0;
                    Wait_Ack = true;
                    MessageBox.Show(e.ToString(), "TORTOISE", MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return;
                }
                // Tact only lights the send LED on the next timer tick.
                Tact = true;

                return;
            }
            // This was a pain to fix. If we don't Read Byte by Byte and
            // instead go for byte = Tortoise_RS232.ReadTo("\n"); we tend
            // to overrun and finally crash with out of memory. I think it
            // was okay with Ascii because of the delimiter byte. In our 
            // application, we need to perform actions based on Verb at the
            // beginning of a package and dump the message on checksum error


            // Transmit in RS232 Mode
            if (RS232Connect == 1)
            {
                Tortoise_RS232.Write(TxBuffer, 0, Cmdlen);
                Tact = true;
                return;
            }

            // Transmit in USB Mode - Will be more complex for Byte Banging
            if (USBConnect == 1)
            {
                // The USB thread takes a new command only after it has finished writing the
                // previous one.
                if (!USB_Send)
                {
                    USB_slen = (UInt32)Cmdlen;
                    USB_Send = true;
                    Tact = true;
                }
            }
        }

        // Uses binary index bi to zero ip address string and save the one per byte
        public void Save_IP(int bi, string add)
        {
            char[] txt = add.ToCharArray();
            int i = 0;
            for (i = 0; i < 32; i++)
            {
                if (txt[i] == ':')
                {
                    break;
                }
            }
            txt[i] = '\0';
            IPTable[tbl_inx] = new string(txt);
        }
        /// <summary>
        /// Sets the text box from the whole array, marshalling to the UI thread when needed.
        /// </summary>
        private void DisplayTextBox(TextBox T, char[] txt)
        {
            if (T.InvokeRequired)
            {
                this.Invoke(this.TextBoxDelegate, new object[] { T, txt });
                return;
            }
            T.Text = new string(txt);
            return;
        }
        // Assumes IP Address Table has already been builtln
        public Boolean Find_TortoiseIP()
        {
            int i;
            char[] txt = new char[64];
            string add;

            for (i = 0; i < 256; i++)
            {
                add = IPTable[i];
                if (add != null)
                {
                    if (TestAddress(add))
                    {
                        add.CopyTo(0, txt, 0, add.Length);
                        DisplayTextBox(Tortoise_IPADDRESS, txt);
                        Tortoise_Socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork,
                            System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
                        Tortoise_Socket.BeginConnect(add, 10001, ConnectCallBack, Tortoise_Socket);
                        return (true);
                    }
                }
            }
            return (false);
        }


        /// <summary>
        /// Copies six bytes from ReceiveData[mi] into the current MACTable row, shows them as hex
        /// pairs joined by dashes, and advances tbl_inx.
        /// </summary>
        public void Save_MAC(int mi)
        {
            byte a, b, c, d, e, f;
            char[] txt = new char[64];
            a = ReceiveData[mi];
            b = ReceiveData[mi + 1];
            c = ReceiveData[mi + 2];
            d = ReceiveData[mi + 3];
            e = ReceiveData[mi + 4];
            f = ReceiveData[mi + 5];
            MACTable[tbl_inx, 0] = a;
            MACTable[tbl_inx, 1] = b;
            MACTable[tbl_inx, 2] = c;
            MACTable[tbl_inx, 3] = d;
            MACTable[tbl_inx, 4] = e;
            MACTable[tbl_inx, 5] = f;
            string t = a.ToString("X02") + "-" + b.ToString("X02") + "-" + c.ToString("X02") + "-" + d.ToString("X02") + "-" + e.ToString("X02") + "-" + f.ToString("X02");
            tbl_inx++;
            t.CopyTo(0, txt, 0, t.Length);
            DisplayTextBox(Tortoise_MACADDRESS, txt);
        }

        // This is Broadcast AND it may not work across Subnets in your router is not configured properly.
        // But it should work in direct ethernet connect.
        public void RequestMacAddresses()
        {
            byte[] address;
            int i;
            int ri;         // Receive Buffer Index

            tbl_inx = 0;
            try
            {
                Tortoise_Socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork,
                    System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
            }
            catch (SocketException)
            {
                LANConnect = 0;
                return;
            }

            try
            {
                Tortoise_Socket.Bind(new IPEndPoint(IPAddress.Any, 30718));
            }
            catch (SocketException)
            {
                LANConnect = 0;
                Tortoise_Socket.Close();
                return;
            }

            try
            {
                Tortoise_Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
            }
            catch (SocketException)
            {
                LANConnect = 0;
                Tortoise_Socket.Close();
                return;
            }

            address = new byte[4];
            address[0] = 0;
            address[1] = 0;
            address[2] = 0;
            address[3] = 0xF6;                  // Request MAC List
            try
            {
                Tortoise_Socket.SendTo(address, new IPEndPoint(IPAddress.Broadcast, 30718));
            }
            catch (SocketException)
            {
                LANConnect = 0;
                Tortoise_Socket.Close();
                return;
            }
            Led(Tx_Led, gb);
            // Replies are collected only after this fixed wait; later ones are not read.
            Thread.Sleep(3000);
            Led(Tx_Led, bb);
            rdi = 0;

            while (Tortoise_Socket.Available > 0)
            {
                EndPoint Remote = new IPEndPoint(IPAddress.Broadcast, 30718);
                byte[] dropline = new byte[Tortoise_Socket.Available];
                try
                {
                    Tortoise_Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
                }
                catch (SocketException)
                {
                    LANConnect = 0;
                    Tortoise_Socket.Close();
                    return;
                }

                try
                {
                    if (!Tortoise_Socket.IsBound) Tortoise_Socket.Bind(Remote);
                }
                catch (SocketException)
                {
                    LANConnect = 0;
                    Tortoise_Socket.Close();
                    return;
                }
                Led(Rec_Led, gb);
                Thread.Sleep(50);
                int count = Tortoise_Socket.ReceiveFrom(dropline, ref Remote);
                Led(Rec_Led, bb);
                i = 0;
                while (count != 0)
                {
                    ReceiveData[rdi] = dropline[i];
                    rdi++;
                    count--;
                    i++;
                }
            }
            tbl_inx = 0;
            // The scan reads the first 30000 bytes of ReceiveData whatever rdi reached, so older
            // contents can also match.
            for (ri = 0; ri < 30000; ri++)
            {
                if (ReceiveData[ri] == 0xF7)
                {
                    ri += 4;
                    Save_MAC(ri);
                    ri += 6;
                }
            }
            Tortoise_Socket.Close();
            return;
        }

        // This is Broadcast AND it may not work across Subnets in your router is not configured properly.
        public void RequestIPAddresses()
        {
            byte[] address;
            tbl_inx = 0;

            Led(Tx_Led, gb);
            try
            {
                Tortoise_Socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork,
                    System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
            }
            catch (SocketException)
            {
                LANConnect = 0;
                return;
            }

            try
            {
                Tortoise_Socket.Bind(new IPEndPoint(IPAddress.Any, 30718));
            }
            catch (SocketException)
            {
                LANConnect = 0;
                Tortoise_Socket.Close();
                return;
            }

            try
            {
                Tortoise_Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
            }
            catch (SocketException)
            {
                LANConnect = 0;
                Tortoise_Socket.Close();
                return;
            }

            address = new byte[4];
            address[0] = 0;
            address[1] = 0;
            address[2] = 0;
            address[3] = 0xF8;
            try
            {
                Tortoise_Socket.SendTo(address, new IPEndPoint(IPAddress.Broadcast, 30718));
            }
            catch (SocketException)
            {
                LANConnect = 0;
                Tortoise_Socket.Close();
                return;
            }
            GetBroadcast();
            Tortoise_Socket.Close();
            return;
        }

        /// <summary>
        /// Parses the dotted address by hand, up to four characters per part and a part that fails
        /// to parse becomes 0, then sends a unicast request and waits 3 s for replies. It returns
        /// true only when byte 3 of the reply is 0xF7 and bytes 27-29, written as three 3-digit
        /// decimals joined by dots, equal the MAC box text. Worked example: bytes 12, 0, 255 give
        /// "012.000.255".
        /// </summary>
        public Boolean TestAddress(string add)
        {
            byte d0, d1, d2, d3;
            string mac;
            byte[] address = new byte[4];

            char[] test = new char[64];
            int i = 0;
            int g;
            for (i = 0; i < 4; i++)
            {
                if (add[i] == '.')
                {
                    break;
                }
                test[i] = add[i];
            }
            // Skips the dot, which also lets the fourth-part loop stop at the NUL left by Save_IP.
            i++;            // Get past Delimiter
            string s;
            s = new string(test);
            Byte.TryParse(s, out d0);
            // A part has at most four characters, so clearing five resets the buffer for the next
            // part.
            for (g = 0; g < 5; g++)       // zero the array
            {
                test[g] = '\0';
            }
            // Get second byte
            for (g = 0; g < 4; g++)
            {
                if (add[i] == '.') break;
                test[g] = add[i];
                i++;
            }
            i++;
            s = new string(test);
            Byte.TryParse(s, out d1);
            for (g = 0; g < 5; g++)       // zero the array
            {
                test[g] = '\0';
            }
            // Get third byte
            for (g = 0; g < 4; g++)
            {
                if (add[i] == '.') break;
                test[g] = add[i];
                i++;
            }
            i++;
            s = new string(test);
            Byte.TryParse(s, out d2);
            for (g = 0; g < 5; g++)       // zero the array
            {
                test[g] = '\0';
            }
            // Get fourth byte, which ends at the terminator left in place of the port
            for (g = 0; g < 4; g++)
            {
                if (i >= add.Length || add[i] == '.' || add[i] == '\0') break;
                test[g] = add[i];
                i++;
            }
            i++;
            s = new string(test);
            Byte.TryParse(s, out d3);

            address[0] = d0;
            address[1] = d1;
            address[2] = d2;
            address[3] = d3;
            IPAddress Remote = new IPAddress(address);
            mac = Tortoise_MACADDRESS.Text;

            // Clears the reply area so a marker left by an earlier reply cannot satisfy the checks
            // below.
            for (i = 0; i < 256; i++)       // zero the array
            {
                ReceiveData[i] = 0;
            }

            try
            {
                Tortoise_Socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork,
                    System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
            }
            catch (SocketException)
            {
                LANConnect = 0;
                return (false);
            }

            try
            {
                Tortoise_Socket.Bind(new IPEndPoint(IPAddress.Any, 30718));
            }
            catch (SocketException)
            {
                LANConnect = 0;
                Tortoise_Socket.Close();
                return (false);
            }
            address = new byte[4];
            address[0] = 0;
            address[1] = 0;
            address[2] = 0;
            address[3] = 0xF6;                  // Request MAC List
            try
            {
                Tortoise_Socket.SendTo(address, new IPEndPoint(Remote, 30718));
            }
            catch (SocketException)
            {
                LANConnect = 0;
                Tortoise_Socket.Close();
                return (false);
            }
            Led(Tx_Led, gb);
            Thread.Sleep(3000);
            Led(Tx_Led, bb);
            rdi = 0;
            while (Tortoise_Socket.Available > 0)
            {
                i = Tortoise_Socket.Available;
                EndPoint ep = new IPEndPoint(Remote, 30718);
                byte[] dropline = new byte[Tortoise_Socket.Available];
                Led(Rec_Led, gb);
                Thread.Sleep(50);
                Tortoise_Socket.ReceiveFrom(dropline, ref ep);
                Led(Rec_Led, bb);
                int count;
                count = 0;
                while (i != 0)
                {
                    ReceiveData[rdi] = dropline[count];
                    rdi++;
                    i--;
                    count++;
                }
            }
            tbl_inx = 0;
            Tortoise_Socket.Close();
            // Without the marker at byte 3 the host is not treated as a match.
            if (ReceiveData[3] != 0xF7)
            {
                return (false);
            }
            if (string.Format("{0:d3}.{1:d3}.{2:d3}", ReceiveData[27], ReceiveData[28], ReceiveData[29]) == mac)
            {
                return (true);
            }
            return (false);
        }

        ///
        ///  The point is to check in the registry for a saved MAC address. If there is one,
        ///  take the last one used and test the connection. If fails, search for address next
        ///  time it may work
        ///
        public Boolean MAC_from_REGISTRY()
        {

            // Assigns ButtonTemp ONLY if key exists
            Tortoise_MACADDRESS.Text = (string)Registry.GetValue(Tortoise_keyPath, keyName, defMAC);
            // A missing key makes GetValue return null rather than the default, so the box ends up
            // empty; the defaults are then written and defaultCOM keeps its initial value.
            if (Tortoise_MACADDRESS.Text == "")
            {
                Tortoise_MACADDRESS.Text = defMAC;
                MAC_to_Registry();
                return (false);
            }

            // The saved COM port is read only when a MAC value was found.
            defaultCOM = (string)Registry.GetValue(Tortoise_keyPath, SPkeyName, defaultCOM);
            return (true);
        }
        /// <summary>
        /// Writes both the MAC text and the current COM port.
        /// </summary>
        public Boolean MAC_to_Registry()
        {
            Registry.SetValue(Tortoise_keyPath, keyName, Tortoise_MACADDRESS.Text);
            SerialPort_to_Registry();
            return (true);
        }

        /// <summary>
        /// Pre-fills the MAC dialog with the current text; OK or Yes stores the new MAC in the box
        /// and the registry.
        /// </summary>
        private void mACToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GetMAC macform = new GetMAC();
            char[] temp = new char[64];
            string mac;
            mac = Tortoise_MACADDRESS.Text;
            macform.MAC.Text = mac;
            macform.ShowDialog();
            if (macform.DialogResult == DialogResult.Cancel)
            {
                macform.Dispose();
                return;
            }
            if (macform.DialogResult == DialogResult.OK ||
                macform.DialogResult == DialogResult.Yes)
            {
                macform.CopyMAC(temp);
                mac = new string(temp);
                Tortoise_MACADDRESS.Text = mac;
                MAC_to_Registry();
            }
            macform.Dispose();
            return;
        }

        private void rS232ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only COM1 to COM3 map to 1-3 in the dialog; any other name is passed as 4.
            Int16 curport = 4;              // 4 is unrecognizeable
            if (defaultCOM == "COM1") curport = 1;
            if (defaultCOM == "COM2") curport = 2;
            if (defaultCOM == "COM3") curport = 3;
            SetDefaultSerial serial = new SetDefaultSerial(curport);
            serial.ShowDialog();
            if (serial.DialogResult == DialogResult.Cancel)
            {
                serial.Dispose();
                return;
            }
            if (serial.DialogResult == DialogResult.OK ||
                serial.DialogResult == DialogResult.Yes)
            {
                defaultCOM = serial.GetSerialPort();
                SerialPort_to_Registry();
                serial.Dispose();
                return;
            }
            serial.Dispose();
            return;
        }

        // Assumes variable has been set
        public void SerialPort_to_Registry()
        {
            Registry.SetValue(Tortoise_keyPath, SPkeyName, defaultCOM);
            return;
        }
        /// <summary>
        /// Posts one receive of up to 8 bytes into ReceiveBuffer; ReceiveCallBack parses them and
        /// reposts until a frame completes.
        /// </summary>
        public void LANReceiving()
        {
            try
            {
                Tortoise_Socket.BeginReceive(this.ReceiveBuffer, 0,
                    8, System.Net.Sockets.SocketFlags.None, new AsyncCallback(ReceiveCallBack), Tortoise_Socket);
            }
            catch (SocketException e)
            {
                LANConnect = 0;
                Tortoise_Socket.Close();
                Wait_Ack = true;
                MessageBox.Show(e.Message, "TORTOISE", MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return;
            }
            catch (ObjectDisposedException e)
            {
                LANConnect = 0;
                Wait_Ack = true;
                MessageBox.Show(e.Message, "TORTOISE", MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return;
            }
        }

        /// <summary>
        /// Worked example: a reading of 150 gives 150 × 4.096 / 1024 = 0.6, minus 0.5 and times 100
        /// = 10.0 C.
        /// </summary>
        public double PAT_to_C(UInt16 TAD)
        {
            double ltab = TAD;
            ltab *= IREF;
            ltab /= 1024.0;
            ltab -= 0.5;
            ltab *= 100;
            return (ltab);
        }

        /// <summary>
        /// Polls the socket every 10 ms for about 3 s, reading each pending datagram into
        /// ReceiveData at rdi. A reply longer than 4 bytes records its sender in IPTable and
        /// advances rdi; shorter ones are overwritten by the next read. It stops after 201 senders
        /// (indexes 0 to 200) and returns true.
        /// </summary>
        public Boolean GetBroadcast()
        {
            int msg_count, count, ms;
            tbl_inx = 0;
            rdi = 0;
            ms = 3000;
            Led(Tx_Led, bb);
            while (ms > 0)
            {
                Thread.Sleep(10);
                ms -= 10;
                Led(Rec_Led, bb);
                msg_count = Tortoise_Socket.Available;
                if (msg_count <= 0)
                {
                    continue;
                }
                Led(Rec_Led, gb);
                EndPoint Remote = new IPEndPoint(IPAddress.Broadcast, 30718);
                count = Tortoise_Socket.ReceiveFrom(ReceiveData, rdi, msg_count, System.Net.Sockets.SocketFlags.None, ref Remote);
                if (count > 4)
                {
                    Save_IP(tbl_inx, Remote.ToString());
                    tbl_inx++;

                    if (tbl_inx > 200)
                    {
                        break;
                    }
                    rdi += count;
                }
            }
            return (true);
        }
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void tsmiAbout_Click(object sender, EventArgs e)
        {
            AboutBox NewDialog = new AboutBox();
            NewDialog.ShowDialog();
        }

        /// <summary>
        /// Shows the CDMA dialog and, if Send is set, builds an 'a' command in a cleared F1Cmd:
        /// element count 3 at byte 1, a zero at bytes 2-5, the delay at 6-9, zeros at 10-11, then
        /// five NUL-terminated strings from byte 12.
        /// </summary>
        private void btnCDMA_Click(object sender, EventArgs e)
        {
            CdmaParms cdmaParms = new CdmaParms();
            cdmaParms.ShowDialog();
            if (cdmaParms.Send)
            {
                //build command and send to the tortoise
                Array.Clear(F1Cmd, 0, F1Cmd.Length);
                //command
                F1Cmd[0] = (byte)'a';
                //element count
                F1Cmd[1] = 3;
                //burstDelay
                Toolbox.ToBytes(0, ref F1Cmd, 2);
                //callDelay
                Toolbox.ToBytes((UInt32)cdmaParms.Delay, ref F1Cmd, 6);
                F1Cmd[10] = 0;
                F1Cmd[11] = 0;
                Int16 dataPointer = 12;
                // Toolbox.ToBytes writes the string at dataPointer and its returned count moves
                // dataPointer past it before the NUL is added.
                Int16 cnt = Toolbox.ToBytes("     CDMA Parameters", ref F1Cmd, dataPointer);
                dataPointer += cnt;
                F1Cmd[dataPointer++] = 0;
                cnt = Toolbox.ToBytes("-------------------------", ref F1Cmd, dataPointer);
                dataPointer += cnt;
                F1Cmd[dataPointer++] = 0;
                cnt = Toolbox.ToBytes(cdmaParms.PnStr, ref F1Cmd, dataPointer);
                dataPointer += cnt;
                F1Cmd[dataPointer++] = 0;
                cnt = Toolbox.ToBytes(cdmaParms.ChipStr, ref F1Cmd, dataPointer);
                dataPointer += cnt;
                F1Cmd[dataPointer++] = 0;
                cnt = Toolbox.ToBytes(cdmaParms.SubchipStr, ref F1Cmd, dataPointer);
                dataPointer += cnt;
                F1Cmd[dataPointer++] = 0;
                // A fixed 262 bytes is framed; bytes after the last string stay zero from
                // Array.Clear.
                TortoiseCommand(F1Cmd, 262);
                // Sent at once when no reply is awaited; otherwise the timer sends it once
                // Wait_Ack clears.
                if (!Wait_Ack) Command_to_Tortoise();
            }
        }
    }
}
