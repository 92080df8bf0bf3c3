// Stand-in for the FlashMagicARMNET library (not served by any registry): only the members this program uses.
// There is no device: the flash is an in-memory image of the selected LPC213x part, which Erase, Program
// and Verify work on from an Intel HEX file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FlashMagicARMNET
{
    public enum Devices { LPC2131, LPC2138, LPC213x_500 }
    public enum HardwareConfigurations { Config1 }
    public enum Interfaces { Standard }
    public enum EraseTypes { EraseAllUsedSectors }
    public enum ProgrammingFinishingOptions { DoNotModifyVector }
    public enum ProgrammingOptions { DoNotVerify }
    public enum OperationStatus { Erasing, Programming, Verifying }

    // Value is the sector (Erasing) or block address (Programming, Verifying), Value2 the last one.
    // Returning 0 cancels the operation.
    public delegate Int32 ProgressCallback(OperationStatus Status, UInt32 Value, UInt32 Value2, object CallbackParam);

    public class COMOptions
    {
        public int port;
        public int baudrate;
        public int maxbaudrate;
        public double osc;
        public Devices selecteddevice;
        public int halfduplex;
        public int highspeed;
        public HardwareConfigurations hwconfig;
        public Interfaces interfacetype;
        public int hwt1;
        public int hwt2;
        public int usinginterface;
    }

    public class FlashMagic
    {
        private const uint BlockSize = 0x1000;
        private const int DefaultShortTimeout = 1, DefaultLongTimeout = 2;

        // Part id (answered by ReadSignature) and usable flash size of each device.
        private static readonly Dictionary<Devices, uint[]> _deviceTable = new Dictionary<Devices, uint[]>
        {
            { Devices.LPC2131, new uint[] { 0x0002FF01, 0x8000 } },
            { Devices.LPC2138, new uint[] { 0x0002FF25, 0x7D000 } },
            { Devices.LPC213x_500, new uint[] { 0x0201FF13, 0x7D000 } },
        };

        private COMOptions _options;
        private byte[] _flash;
        private int _shortTimeout = DefaultShortTimeout, _longTimeout = DefaultLongTimeout;

        public void Connect(COMOptions options)
        {
            if (!_deviceTable.ContainsKey(options.selecteddevice))
                throw new ArgumentException("Unknown device " + options.selecteddevice);
            if (options.port < 1)
                throw new ArgumentException("Invalid COM port " + options.port);
            if (options.baudrate <= 0 || options.baudrate > options.maxbaudrate)
                throw new ArgumentException("Invalid baud rate " + options.baudrate);
            if (options.osc <= 0)
                throw new ArgumentException("Invalid oscillator frequency " + options.osc);
            _options = options;
            _flash = Enumerable.Repeat((byte)0xFF, (int)_deviceTable[options.selecteddevice][1]).ToArray();
        }

        public void Disconnect()
        {
            _options = null;
            _flash = null;
            SetDefaultTimeouts();
        }

        public String ReadSignature()
        {
            CheckConnected();
            return _deviceTable[_options.selecteddevice][0].ToString();
        }

        public void SetTimeouts(int ShortTimeout, int LongTimeout)
        {
            _shortTimeout = ShortTimeout;
            _longTimeout = LongTimeout;
        }

        public void SetDefaultTimeouts()
        {
            SetTimeouts(DefaultShortTimeout, DefaultLongTimeout);
        }

        // StartSector and EndSector are for range erases, which this program does not use.
        public void Erase(EraseTypes Type, int StartSector, int EndSector, ProgressCallback Callback, object CallbackParam, String HexFile)
        {
            SortedDictionary<uint, byte> image = ReadImage(HexFile);
            List<uint> sectors = image.Keys.Select(SectorOf).Distinct().ToList();
            foreach (uint s in sectors)
            {
                uint end = Math.Min(SectorStart(s + 1), (uint)_flash.Length);
                for (uint a = SectorStart(s); a < end; a++)
                    _flash[a] = 0xFF;
                Report(Callback, OperationStatus.Erasing, s, sectors.Last(), CallbackParam);
            }
        }

        // Flash bits can only be cleared, so programming a byte that was not erased leaves the
        // AND of old and new, which Verify then reports. Reserved1 to Reserved5 (passed as 0 or null
        // by this program) have no meaning here.
        public void Program(String HexFile, uint Reserved1, int FillUnused, byte FillByte, uint Reserved2,
            object Reserved3, object Reserved4, int Reserved5, ProgrammingFinishingOptions Finishing,
            ProgrammingOptions Options, ProgressCallback Callback, object CallbackParam)
        {
            SortedDictionary<uint, byte> image = ReadImage(HexFile);
            List<uint> blocks = Blocks(image);
            foreach (uint block in blocks)
            {
                uint end = Math.Min(block + BlockSize, (uint)_flash.Length);
                for (uint a = block; a < end; a++)
                {
                    byte b;
                    if (image.TryGetValue(a, out b))
                        _flash[a] &= b;
                    else if (FillUnused != 0)
                        _flash[a] &= FillByte;
                }
                Report(Callback, OperationStatus.Programming, block, blocks.Last(), CallbackParam);
            }
        }

        // Mode is 1 from this program; the stand-in has only the one way of verifying.
        public void Verify(String HexFile, int Mode, ProgressCallback Callback, object CallbackParam)
        {
            SortedDictionary<uint, byte> image = ReadImage(HexFile);
            List<uint> blocks = Blocks(image);
            foreach (uint block in blocks)
            {
                uint end = Math.Min(block + BlockSize, (uint)_flash.Length);
                for (uint a = block; a < end; a++)
                {
                    byte b;
                    if (image.TryGetValue(a, out b) && _flash[a] != b)
                        throw new Exception(String.Format("Verify failed at 0x{0:X8}: expected 0x{1:X2}, read 0x{2:X2}",
                            a, b, _flash[a]));
                }
                Report(Callback, OperationStatus.Verifying, block, blocks.Last(), CallbackParam);
            }
        }

        private void CheckConnected()
        {
            if (_flash == null)
                throw new InvalidOperationException("Not connected");
        }

        private SortedDictionary<uint, byte> ReadImage(String hexFile)
        {
            CheckConnected();
            SortedDictionary<uint, byte> image = ReadHex(hexFile);
            if (image.Count > 0 && image.Keys.Last() >= _flash.Length)
                throw new Exception(String.Format("{0} has data at 0x{1:X8}, beyond the device's 0x{2:X} bytes of flash",
                    hexFile, image.Keys.Last(), _flash.Length));
            return image;
        }

        private static List<uint> Blocks(SortedDictionary<uint, byte> image)
        {
            return image.Keys.Select(a => a - a % BlockSize).Distinct().ToList();
        }

        private static void Report(ProgressCallback callback, OperationStatus status, uint value, uint last, object param)
        {
            if (callback != null && callback(status, value, last, param) == 0)
                throw new OperationCanceledException(status + " cancelled");
        }

        // LPC213x sector map: eight 4 KiB sectors, then 32 KiB sectors up to 0x78000, then 4 KiB sectors.
        private static uint SectorStart(uint sector)
        {
            if (sector < 8)
                return sector * 0x1000;
            if (sector < 22)
                return 0x8000 + (sector - 8) * 0x8000;
            return 0x78000 + (sector - 22) * 0x1000;
        }

        private static uint SectorOf(uint address)
        {
            uint s = 0;
            while (SectorStart(s + 1) <= address)
                s++;
            return s;
        }

        // Reads an Intel HEX file into address -> byte. Start address records (03, 05) are skipped.
        private static SortedDictionary<uint, byte> ReadHex(String file)
        {
            SortedDictionary<uint, byte> image = new SortedDictionary<uint, byte>();
            uint baseAddress = 0;
            int lineNo = 0;
            foreach (String line in File.ReadLines(file))
            {
                lineNo++;
                String error = null;
                if (line.Length < 11 || line[0] != ':')
                    error = "record does not start with ':'";
                else if (!line.Skip(1).All(Uri.IsHexDigit))
                    error = "not a hex digit";
                else if (line.Length != 11 + 2 * Convert.ToInt32(line.Substring(1, 2), 16))
                    error = "byte count does not match the record length";
                if (error != null)
                    throw new FormatException(String.Format("{0} line {1}: {2}", file, lineNo, error));

                byte[] rec = new byte[(line.Length - 1) / 2];
                for (int i = 0; i < rec.Length; i++)
                    rec[i] = Convert.ToByte(line.Substring(1 + 2 * i, 2), 16);
                int type = rec[3];
                if (rec.Sum(b => b) % 256 != 0)
                    error = "bad checksum";
                else if ((type == 2 || type == 4) && rec[0] != 2)
                    error = "address record must hold 2 bytes";
                else if (type > 5)
                    error = "unknown record type " + type;
                if (error != null)
                    throw new FormatException(String.Format("{0} line {1}: {2}", file, lineNo, error));

                if (type == 0)
                {
                    uint address = baseAddress + (uint)((rec[1] << 8) | rec[2]);
                    for (int i = 0; i < rec[0]; i++)
                        image[address + (uint)i] = rec[4 + i];
                }
                else if (type == 1)
                    return image;
                else if (type == 2)
                    baseAddress = (uint)((rec[4] << 8) | rec[5]) << 4;
                else if (type == 4)
                    baseAddress = (uint)((rec[4] << 8) | rec[5]) << 16;
            }
            throw new FormatException(file + ": no end-of-file record");
        }
    }
}
