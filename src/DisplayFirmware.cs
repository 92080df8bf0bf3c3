/*
 * Firmware upgrade panel: the user browses for a Q48 hex file, the panel shows its path and
 * last-modified time and enables Upgrade only when the file exists, and Upgrade hands the file and
 * the serial port number from the packet handler to FlashMagicHandler before showing a modal wait
 * dialog.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;
using System.Drawing.Imaging;
using VellazaSerialComms;
using SMSRTUConfig.HelperModules;

namespace SMSRTUConfig
{
    public partial class DisplayFirmware : UserControl
    {
        private FlashMagicHandler _fmHandler;
        private frmPleaseWait _frmPleaseWait;

        MainForm mParentForm;
        PacketHandler mPacketHandler;

        public DisplayFirmware(MainForm parentForm, PacketHandler packetHandler)
        {
            InitializeComponent();

            mParentForm = parentForm;
            mPacketHandler = packetHandler;

            _fmHandler = new FlashMagicHandler();
        }

        public string PanelName()
        {
            return "Firmware Upgrade";
        }

        public void LoadRTUData()
        {
            // There is no device data to read for this panel, so loading is reported complete to
            // the main form straight away.
            mParentForm.LoadRTUDataComplete();
        }

        private string _filename = "";
        private void cmdBrowse_Click(object sender, EventArgs e)
        {
            double rtuFirmware = mParentForm.GetFirmwareVersion();
            // The version is formatted with two digits on each side of the point, for example 1.5
            // becomes "01.50", and passed as the starting file name.
            BrowseForFirmware(string.Format("{0:00.00}", rtuFirmware), "Q48", "hex");

            if (File.Exists(_filename))
            {
                rtxtFile.Text = _filename + "\n";
                rtxtFile.Text += "Last Modified: " + File.GetLastWriteTime(_filename).ToString("dd/MM/yyyy HH:mm:ss");
                cmdUpgrade.Enabled = true;
            }
            else
            {
                rtxtFile.Text = "";
                rtxtFile.Text = "[No file selected]";
                cmdUpgrade.Enabled = false;
            }
        }

        protected void BrowseForFirmware(string lastFirmware, string shortName, string fileExt)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = shortName + " Firmware Files (*." + fileExt + ")|*." + fileExt;
            ofd.Title = "Select a " + shortName + " Firmware File";
            ofd.Multiselect = false;
            ofd.CheckFileExists = true;

            // If the dialog is cancelled, _filename keeps this seed, and the File.Exists check in
            // cmdBrowse_Click then decides whether Upgrade is enabled.
            _filename = lastFirmware;
            string dirName = string.Empty;
            try
            {
                dirName = Path.GetDirectoryName(_filename);
            }
            catch (Exception)
            {
            }
            // A bare version string such as "01.50" has no directory part, so the dialog then
            // opens at its default folder.
            if (dirName != string.Empty)
            {
                ofd.InitialDirectory = dirName;
            }

            if (ofd.ShowDialog() == DialogResult.OK)
                _filename = ofd.FileName;
        }

        private void cmdUpgrade_Click(object sender, EventArgs e)
        {
            cmdBrowse.Enabled = false;
            cmdUpgrade.Enabled = false;

            rtxtResult.Text = "";

            // Programming is set up before the wait dialog is shown, because ShowDialog blocks
            // this handler until that form closes.
            _fmHandler.FMInitialise(_filename, mPacketHandler.GetPortNumber(), true);

            _frmPleaseWait = new frmPleaseWait();
            _frmPleaseWait.SetTitle("Programming...");
            _frmPleaseWait.ShowDialog();
        }
    }
}
