/*
 * Builds a machine fingerprint from hardware and OS details read through WMI, and also offers
 * standalone getters for many individual hardware facts. Value reads CPU, motherboard, disk, BIOS
 * serial and OS data into static fields, hashes a chosen subset through GetHash, and caches the
 * result, so the first call fixes the fingerprint for the rest of the process. Value(int) can also
 * fold in the text of an install file from the Windows folder, but only after CheckInstallDate has
 * checked the date embedded in that file against a SHA1 hash. The identifier helpers and the
 * public Get methods each query one WMI class and fall back to a default such as an empty string,
 * zero, null or an "Unknown" label when the query or property read fails.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Text;
using System.Globalization;
using System.Data;

namespace NorbeNex
{
    static public class HardCheck
    {
        /// <summary>
        /// Appended to the text before MD5 and passed to General.EncryptImg in GetHash, so changing
        /// it changes every fingerprint this class produces.
        /// </summary>
        static private string salt = "SALT_PLACEHOLDER";

        /// <summary>
        /// Cache for the computed fingerprint; an empty value means Value has not run yet. Once
        /// set, it is never cleared by the shown code.
        /// </summary>
        static string fingerPrint = string.Empty;

        /// <summary>
        /// These hold the raw readings from the last Value call and stay null until Value or
        /// Value(int) has computed the fingerprint.
        /// </summary>
        static string processorInfo;
        static string motherBoardInfo;
        static string diskInfo;
        static string biosSerialNumber;
        static string installHash ;
        static string osHardInfo;

        static public string ProcessorInfo
        {
            get { return HardCheck.processorInfo; }
        }

        static public string MotherBoardInfo
        {
            get { return HardCheck.motherBoardInfo; }
        }

        static public string DiskInfo
        {
            get { return HardCheck.diskInfo; }
        }

        /// <summary>
        /// Assigning through this setter or the other setters only changes the stored reading. The
        /// cached fingerprint is not recomputed.
        /// </summary>
        static public string BiosSerialNumber
        {
            get { return HardCheck.biosSerialNumber; }
            set { HardCheck.biosSerialNumber = value; }
        }

        static public string InstallHash
        {
            get { return HardCheck.installHash; }
            set { HardCheck.installHash = value; }
        }

        static public string OsHardInfo
        {
            get { return HardCheck.osHardInfo; }
            set { HardCheck.osHardInfo = value; }
        }

        /// <summary>
        /// Returns the version-0 fingerprint: an MD5 hex string built from CPU, motherboard and
        /// BIOS serial. Disk and OS readings are collected as side effects but do not enter the
        /// hash. The WMI queries run only on the first call.
        /// </summary>
        static public string Value()
        {
            if (string.IsNullOrEmpty(fingerPrint))
            {
                processorInfo = cpuId();
                motherBoardInfo = baseId();
                diskInfo = diskId();
                biosSerialNumber = GetBIOSserNo();
                osHardInfo = GetOsHardInfo();

                // The label text and field order are part of the hashed input, so changing either
                // changes every resulting fingerprint.
                fingerPrint
                    = GetHash("CPU == " + processorInfo
                    + ", MotherBoard == " + motherBoardInfo
                    + ", BiosSN == " + biosSerialNumber);


            }
       
            return fingerPrint;
        }

        /// <summary>
        /// Like Value(), but for iVersao 1 or more the hash also covers the install file content
        /// and the OS name, and the whole text is upper-cased first. Version 0 or less hashes the
        /// same string as Value(). Because the cache is shared, whichever overload or version runs
        /// first decides the result for all later calls.
        /// </summary>
        static public string Value(int iVersao)
        {
            if (string.IsNullOrEmpty(fingerPrint))
            {
                processorInfo = cpuId();
                motherBoardInfo = baseId();
                diskInfo = diskId();
                biosSerialNumber = GetBIOSserNo();

                // Empty unless the install file passes CheckInstallDate, so a machine with a
                // missing or altered file hashes with an empty InstallHash.
                InstallHash = "";

                //if hash found set as installation date
                if (CheckInstallDate() != new DateTime(1, 1, 1))
                {
                    // Re-reads the same file that CheckInstallDate just validated and stores its
                    // full text, including the date characters, not the stripped hash.
                    InstallHash = System.IO.File.ReadAllText(
                    Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\MiLicImg.bin");
                }

                osHardInfo = GetOsHardInfo();
                if (iVersao >= 1)
                {
                    fingerPrint
                        = GetHash(("CPU == " + processorInfo
                        + ", MotherBoard == " + motherBoardInfo
                        + ", BiosSN == " + biosSerialNumber
                        + ", InstallHash == " + InstallHash
                        + ", osHardInfo == " + osHardInfo).ToUpper());
                }
                else
                {
                    fingerPrint
                        = GetHash("CPU == " + processorInfo
                        + ", MotherBoard == " + motherBoardInfo
                        + ", BiosSN == " + biosSerialNumber);
                }
            }

            return fingerPrint;
        }

        /// <summary>
        /// Reads the install file and pulls a date out of hex digit pairs scattered through it: day
        /// at offset 3, month at 38, year at 12, hour at 43, minute at 24 and second at 28. For
        /// example, "1F" at offset 3 becomes day "31". The pairs are then removed, and the
        /// remaining text must equal the SHA1 hex of "SetupMiImg_" plus the date string. It returns
        /// the date on a match and DateTime(1,1,1) for any mismatch, parse failure or exception.
        /// </summary>
        private static DateTime CheckInstallDate()
        {
            DateTime result;
            try
            {
                //load install file
                string s = System.IO.File.ReadAllText(
                    Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\MiLicImg.bin");

                //build date string
                string sDate =
                    //day
                    Convert.ToInt32(s.Substring(3, 2), 16).ToString("00") + "/" +
                    //month
                    Convert.ToInt32(s.Substring(38, 2), 16).ToString("00") + "/" +
                    //year
                    Convert.ToInt32(s.Substring(12, 2), 16).ToString("00") + " " +
                    //new hour
                    Convert.ToInt32(s.Substring(43, 2), 16).ToString("00") + ":" +
                    //new minute
                    Convert.ToInt32(s.Substring(24, 2), 16).ToString("00") + ":" +
                    //new second
                    Convert.ToInt32(s.Substring(28, 2), 16).ToString("00");

                //remove date chars to check hash
                s = s.Remove(43, 2).Remove(38, 2).Remove(28, 2).Remove(24, 2).Remove(12, 2).Remove(3, 2);

                // The year is two digits ("yy"), so the culture's two-digit year rule picks the
                // century. Values such as month "13" fail the parse and fall through to the
                // sentinel date.
                DateTime installDate;
                if (DateTime.TryParseExact(sDate, "dd/MM/yy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out installDate))
                {
                    //generate hash
                    Byte[] b = System.Text.Encoding.Default.GetBytes("SetupMiImg_" + sDate);
                    SHA1CryptoServiceProvider sol = new SHA1CryptoServiceProvider();
                    // Hex of the 20-byte SHA1 digest with dashes removed gives 40 characters. The
                    // comparison ignores case.
                    string s1 = BitConverter.ToString(sol.ComputeHash(b)).Replace("-", "");
                    if (s1.ToUpper() == s.ToUpper())
                    {
                        result = installDate;
                    }
                    else
                    {
                        result = new DateTime(1, 1, 1);
                    }
                }
                else
                {
                    result = new DateTime(1, 1, 1);
                }
            }
            catch
            {
                result = new DateTime(1, 1, 1);
            }
            return result;
        }

        /// <summary>
        /// Derives the fingerprint by running the input and the salt through General.EncryptImg,
        /// appending the salt again, and MD5-hashing the ASCII bytes of that text. The 16-byte
        /// digest is formatted by GetHexString as eight dash-separated groups of four hex digits.
        /// </summary>
        static string GetHash(string s)
        {
            MD5 sec = new MD5CryptoServiceProvider();
            ASCIIEncoding enc = new ASCIIEncoding();
            byte[] bt = enc.GetBytes(s);

            string hashString = General.EncryptImg(s, salt);
            hashString = hashString + salt;
            bt = enc.GetBytes(hashString);
            return GetHexString(sec.ComputeHash(bt));
        }

        /// <summary>
        /// Formats bytes as upper-case hex, high nibble first, and adds a dash after every second
        /// byte except the last. For example, {0xAF, 0x01, 0x2B} gives "AF01-2B", and a 16-byte MD5
        /// digest gives 39 characters with seven dashes.
        /// </summary>
        public static string GetHexString(byte[] bt)
        {
            string s = string.Empty;
            for (int i = 0; i < bt.Length; i++)
            {
                byte b = bt[i];
                int n, n1, n2;
                n = (int)b;
                // n1 is the low nibble and n2 the high nibble. For 0xAF, n2 = 10 becomes 'A' and
                // n1 = 15 becomes 'F'.
                n1 = n & 15;
                n2 = (n >> 4) & 15;
                if (n2 > 9)
                    s += ((char)(n2 - 10 + (int)'A')).ToString();
                else
                    s += n2.ToString();
                if (n1 > 9)
                    s += ((char)(n1 - 10 + (int)'A')).ToString();
                else
                    s += n1.ToString();
                if ((i + 1) != bt.Length && (i + 1) % 2 == 0) s += "-";
            }
            return s;
        }

        #region Original Device ID Getting Code
        //Return a hardware identifier
        static string identifier
        (string wmiClass, string wmiProperty, string wmiMustBeTrue)
        {
            // Returns the property from the first instance whose wmiMustBeTrue property reads
            // "True" and whose value can be read. If a value read throws, the loop moves on to the
            // next instance. It returns an empty string when no instance qualifies.
            string result = "";
            System.Management.ManagementClass mc =
            new System.Management.ManagementClass(wmiClass);
            System.Management.ManagementObjectCollection moc = mc.GetInstances();
            foreach (System.Management.ManagementObject mo in moc)
            {
                if (mo[wmiMustBeTrue].ToString() == "True")
                {
                    //Only get the first one
                    if (result == "")
                    {
                        try
                        {
                            result = mo[wmiProperty].ToString();
                            break;
                        }
                        catch
                        {
                        }
                    }
                }
            }
            return result;
        }
        //Return a hardware identifier
        static string identifier(string wmiClass, string wmiProperty)
        {
            // Returns the trimmed property value of the first instance that can be read without
            // throwing, or an empty string if none can.
            string result = "";
            System.Management.ManagementClass mc =
            new System.Management.ManagementClass(wmiClass);
            System.Management.ManagementObjectCollection moc = mc.GetInstances();
            foreach (System.Management.ManagementObject mo in moc)
            {
                //Only get the first one
                if (result == "")
                {
                    try
                    {
                        result = mo[wmiProperty].ToString().Trim();
                        break;
                    }
                    catch
                    {
                    }
                }
            }
            // Disk serials are post-processed by swapping each adjacent character pair. A trailing
            // odd character is kept: "ABCDE" becomes "BADCE" and "ABCD" becomes "BADC".
            // GetHDDSerialNo applies the same swap.
            if ((wmiClass == "Win32_DiskDrive") && (wmiProperty == "SerialNumber"))
            {
                string result1 = "";
                // Walks odd indices i and emits result[i] then result[i-1]. When i+1 is the last
                // index of an odd-length string, that final character is appended unswapped.
                for (int i = 1; i < result.Trim().Length; i += 2)
                {
                    result1 += result[i] + result[i - 1].ToString();
                    if ((i + 1) == result.Trim().Length - 1)
                    {
                        result1 += result[i + 1].ToString();
                    }
                }
                result = result1;
            }
            return result;

        }
        /// <summary>
        /// Takes the first non-empty value in order: UniqueId, ProcessorId, Name, then
        /// Manufacturer. Each step is a separate WMI query, so later ones run only when earlier
        /// ones come back empty.
        /// </summary>
        static string cpuId()
        {
            //Uses first CPU identifier available in order of preference
            //Don't get all identifiers, as it is very time consuming
            string retVal = identifier("Win32_Processor", "UniqueId");
            if (retVal == "") //If no UniqueID, use ProcessorID
            {
                retVal = identifier("Win32_Processor", "ProcessorId");
                if (retVal == "") //If no ProcessorId, use Name
                {
                    retVal = identifier("Win32_Processor", "Name");
                    if (retVal == "") //If no Name, use Manufacturer
                    {
                        retVal = identifier("Win32_Processor", "Manufacturer");
                    }
                    //Add clock speed for extra security
                    retVal += identifier("Win32_Processor", "MaxClockSpeed");
                }
            }
            return retVal;
        }
        //BIOS Identifier
        static string biosId()
        {
            // Concatenates six Win32_BIOS properties with no separator. An empty property simply
            // contributes nothing.
            return identifier("Win32_BIOS", "Manufacturer")
            + identifier("Win32_BIOS", "SMBIOSBIOSVersion")
            + identifier("Win32_BIOS", "IdentificationCode")
            + identifier("Win32_BIOS", "SerialNumber")
            + identifier("Win32_BIOS", "ReleaseDate")
            + identifier("Win32_BIOS", "Version");
        }
        //Main physical hard drive ID
        static string diskId()
        {
            // Model, manufacturer, pair-swapped serial, signature and head count of the first
            // readable drive instance for each property, joined with no separator. Each property
            // is queried separately, so the parts may come from different drives.
            return identifier("Win32_DiskDrive", "Model")
            + identifier("Win32_DiskDrive", "Manufacturer")
            + identifier("Win32_DiskDrive", "SerialNumber")
            + identifier("Win32_DiskDrive", "Signature")
            + identifier("Win32_DiskDrive", "TotalHeads");
        }

        //Motherboard ID
        static string baseId()
        {
            // Model, manufacturer and serial of the board, each from its own query, joined with no
            // separator.
            return identifier("Win32_BaseBoard", "Model")
            + identifier("Win32_BaseBoard", "Manufacturer")
            + identifier("Win32_BaseBoard", "SerialNumber");
        }
        //Primary video controller ID
        static string videoId()
        {
            // Driver version followed by name of the first readable video controller.
            return identifier("Win32_VideoController", "DriverVersion")
            + identifier("Win32_VideoController", "Name");
        }

        //First enabled network card ID
        static string macId()
        {
            // MAC of the first adapter whose IPEnabled property is "True", with the colons kept.
            return identifier("Win32_NetworkAdapterConfiguration", "MACAddress", "IPEnabled");
        }
        #endregion
        /// <summary>
        /// Reads ProcessorId from the first processor instance. It returns "ID No.: Unknown" if
        /// reading that value throws, and an empty string if the WMI class itself cannot be
        /// queried.
        /// </summary>
        public static string GetProcessorId()
        {
            string str = string.Empty;
            try
            {
                ManagementClass management = new ManagementClass("win32_processor");
                ManagementObjectCollection moc = management.GetInstances();
                try
                {
                    foreach (ManagementObject manage in moc)
                    {
                        str = manage.Properties["processorID"].Value.ToString();
                        break;
                    }
                }
                catch
                {
                    str = "ID No.: Unknown";
                }
            }
            catch
            {
            }
            return str;
        }

        /// <summary>
        /// Concatenates VolumeSerialNumber from every logical disk with no separator.
        /// Convert.ToString turns a null value into an empty string, so disks without a serial add
        /// nothing.
        /// </summary>
        public static string GetHDDVolumeSerialNo()
        {
            string dev = "";
            try
            {
                ManagementClass mangnmt = new ManagementClass("Win32_LogicalDisk");
                ManagementObjectCollection mcol = mangnmt.GetInstances();
                foreach (ManagementObject strt in mcol)
                {
                    dev += (Convert.ToString(strt["VolumeSerialNumber"]));
                }
            }
            catch
            {
            }
            return dev;
        }

        /// <summary>
        /// Returns the Model of the first disk drive instance, or an empty string on failure.
        /// </summary>
        public static string GetHDDModel()
        {
            string model = "";
            try
            {
                ManagementClass mangnmt = new ManagementClass("Win32_DiskDrive");
                ManagementObjectCollection mcol = mangnmt.GetInstances();
                foreach (ManagementObject strt in mcol)
                {
                    if (model == string.Empty)
                    {
                        model = Convert.ToString(strt["Model"]);
                        break;
                    }
                }
            }
            catch
            {
            }
            return model;
        }

        /// <summary>
        /// Takes the SerialNumber of the first drive that yields a non-empty result after the pair
        /// swap, applies the same swap as identifier, and returns it trimmed. Any exception gives
        /// "Serial No.: Unknown".
        /// </summary>
        public static string GetHDDSerialNo()
        {
            string dev = "";
            try
            {
                ManagementClass mangnmt = new ManagementClass("Win32_DiskDrive");
                ManagementObjectCollection mcol = mangnmt.GetInstances();
                foreach (ManagementObject strt in mcol)
                {
                    if (dev == string.Empty)
                    {
                        dev += (Convert.ToString(strt["SerialNumber"]));
                        string result1 = "";
                        for (int i = 1; i < dev.Trim().Length; i += 2)
                        {
                            result1 += dev[i] + dev[i - 1].ToString();
                            if ((i + 1) == dev.Trim().Length - 1)
                            {
                                result1 += dev[i + 1].ToString();
                            }
                        }
                        dev = result1;
                    }
                }
            }
            catch
            {
                dev = "Serial No.: Unknown";
            }
            return dev.Trim();
        }

        /// <summary>
        /// Decodes hex in groups of four digits, writing the two bytes of each group in swapped
        /// order. For example, "41424344" gives bytes 0x42, 0x41, 0x44, 0x43, which is "BADC".
        /// Odd-length input is rejected with ArgumentException.
        /// </summary>
        public static string GetStringFromAsciiHex(string input)
        {
            if (input.Length % 2 != 0)
            {
                throw new ArgumentException("input");
            }

            byte[] dataBytes = new byte[input.Length / 2];
            for (int i = 0; i < input.Length; i += 4)
            {
                string hexSubstring = input.Substring(i, 2);
                dataBytes[i / 2 + 1] = Convert.ToByte(hexSubstring, 16);
                hexSubstring = input.Substring(i + 2, 2);
                dataBytes[i / 2] = Convert.ToByte(hexSubstring, 16);
            }

            return Encoding.ASCII.GetString(dataBytes);
        }

        /// <summary>
        /// MAC of the first adapter with IPEnabled true, with colons removed, e.g.
        /// "00:1A:2B:3C:4D:5E" becomes "001A2B3C4D5E". Each management object is disposed after it
        /// is inspected. The result is empty when no adapter qualifies or the query fails.
        /// </summary>
        public static string GetMACAddress()
        {
            string mac = string.Empty;
            try
            {
                ManagementClass management = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = management.GetInstances();
                foreach (ManagementObject manage in moc)
                {
                    if (mac == string.Empty)
                    {
                        if ((bool)manage["IPEnabled"] == true)
                        {
                            mac = manage["MacAddress"].ToString();
                        }
                    }
                    manage.Dispose();
                }
            }
            catch
            {
            }
            mac = mac.Replace(":", "");
            return mac;
        }

        /// <summary>
        /// Returns Manufacturer from the first Win32_BaseBoard instance whose value can be read. If
        /// the query fails or no value is readable, it returns the fixed label. The following Get
        /// methods use the same first-readable pattern with their own class, property and label.
        /// </summary>
        public static string GetBoardMaker()
        {
            string result;
            try
            {
                ManagementObjectSearcher s = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BaseBoard");
                foreach (ManagementObject o in s.Get())
                {
                    try
                    {
                        result = o.GetPropertyValue("Manufacturer").ToString();
                        return result;
                    }
                    catch { }
                }
            }
            catch { }
            return "Board Maker: Unknown";
        }
        public static string GetBoardProductId()
        {
            string result;
            try
            {
                ManagementObjectSearcher s = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BaseBoard");
                foreach (ManagementObject o in s.Get())
                {
                    try
                    {
                        result = o.GetPropertyValue("Product").ToString();
                        return result;
                    }
                    catch { }
                }
            }
            catch { }
            return "Product: Unknown";
        }
        /// <summary>
        /// A null SerialNumber makes ToString throw, which is caught, so the next board is tried
        /// before falling back to the label.
        /// </summary>
        public static string GetBoardSerialNo()
        {
            string result;
            try
            {
                ManagementObjectSearcher s = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BaseBoard");
                foreach (ManagementObject o in s.Get())
                {
                    try
                    {
                        result = o.GetPropertyValue("SerialNumber").ToString();
                        return result;
                    }
                    catch { }
                }
            }
            catch { }
            return "Serial No.: Unknown";
        }
        /// <summary>
        /// Drive letter of the first CD-ROM drive, or the label when the machine has none.
        /// </summary>
        public static string GetCdRomDrive()
        {
            string result;
            try
            {
                ManagementObjectSearcher s = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_CDROMDrive");
                foreach (ManagementObject o in s.Get())
                {
                    try
                    {
                        result = o.GetPropertyValue("Drive").ToString();
                        return result;
                    }
                    catch { }
                }
            }
            catch { }
            return "CD ROM Drive Letter: Unknown";
        }
        public static string GetBIOSmaker()
        {
            string result;
            try
            {
                ManagementObjectSearcher s = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BIOS");
                foreach (ManagementObject o in s.Get())
                {
                    try
                    {
                        result = o.GetPropertyValue("Manufacturer").ToString();
                        return result;
                    }
                    catch { }
                }
            }
            catch { }
            return "BIOS Maker: Unknown";
        }
        /// <summary>
        /// This value is part of every fingerprint. On a machine where it cannot be read, the
        /// fallback label is hashed in its place.
        /// </summary>
        public static string GetBIOSserNo()
        {
            string result;
            try
            {
                ManagementObjectSearcher s = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BIOS");
                foreach (ManagementObject o in s.Get())
                {
                    try
                    {
                        result = o.GetPropertyValue("SerialNumber").ToString();
                        return result;
                    }
                    catch { }
                }
            }
            catch { }
            return "BIOS Serial Number: Unknown";
        }
        public static string GetBIOScaption()
        {
            string result;
            try
            {
                ManagementObjectSearcher s = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BIOS");
                foreach (ManagementObject o in s.Get())
                {
                    try
                    {
                        result = o.GetPropertyValue("Caption").ToString();
                        return result;
                    }
                    catch { }
                }
            }
            catch { }
            return "BIOS Caption: Unknown";
        }
        /// <summary>
        /// Name of the first account returned by Win32_UserAccount, not necessarily the user
        /// running the program.
        /// </summary>
        public static string GetAccountName()
        {
            string result;
            try
            {
                ManagementObjectSearcher s = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_UserAccount");
                foreach (ManagementObject o in s.Get())
                {
                    try
                    {
                        result = o.GetPropertyValue("Name").ToString();
                        return result;
                    }
                    catch { }
                }
            }
            catch { }
            return "User Account Name: Unknown";
        }
        /// <summary>
        /// Sums Capacity in bytes across all memory modules, then converts to mebibytes by dividing
        /// by 1024 twice. For example, two 8589934592-byte modules give 16384, returned as
        /// "16384MB". A total of zero or less yields "Memory: Unknown".
        /// </summary>
        public static string GetPhysicalMemory()
        {
            long size = 0;
            try
            {
                ManagementScope oMs = new ManagementScope();
                ObjectQuery oQuery = new ObjectQuery("SELECT Capacity FROM Win32_PhysicalMemory");

                //Execute the query
                ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, oQuery);

                ManagementObjectCollection oReturnCollection = oSearcher.Get();

                long deviceCapacity = 0;

                try
                {
                    foreach (ManagementObject oReturn in oReturnCollection)
                    {
                        deviceCapacity = Convert.ToInt64(oReturn["Capacity"]);
                        size += deviceCapacity;
                    }
                    size = size / 1024 / 1024;
                }
                catch
                { }

            }
            catch { }
            return (size <= 0) ? "Memory: Unknown" : (size.ToString() + "MB");
        }
        /// <summary>
        /// Returns MemoryDevices of the last memory array enumerated, as text. It returns "0" if
        /// there are none or the query fails.
        /// </summary>
        public static string GetNoRamSlots()
        {
            int no = 0;
            try
            {
                ManagementScope oMs = new ManagementScope();
                ObjectQuery oQuery = new ObjectQuery("SELECT MemoryDevices FROM Win32_PhysicalMemoryArray");

                //Execute the query
                ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, oQuery);

                //Get the results
                ManagementObjectCollection oReturnCollection = oSearcher.Get();
                foreach (ManagementObject oReturn in oReturnCollection)
                {
                    no = Convert.ToInt32(oReturn["MemoryDevices"]);
                }
            }
            catch { }
            return no.ToString();
        }
        /// <summary>
        /// Manufacturer of the first processor that has a non-empty value; later processors are
        /// skipped once one is found.
        /// </summary>
        public static string GetCPUManufacturer()
        {
            string cpuMan = string.Empty;
            try
            {
                ManagementClass management = new ManagementClass("Win32_Processor");
                ManagementObjectCollection moc = management.GetInstances();
                foreach (ManagementObject manage in moc)
                {
                    if (cpuMan == string.Empty)
                    {
                        cpuMan = manage.Properties["Manufacturer"].Value.ToString();
                    }
                }
            }
            catch
            {

            }
            return cpuMan;
        }
        /// <summary>
        /// CurrentClockSpeed in MHz of the first processor reporting a non-zero value. Zero means
        /// the value is unknown or the query failed.
        /// </summary>
        public static int GetCPUCurrentClockSpeed()
        {
            int cpuMaxSpeed = 0;
            try
            {
                ManagementClass management = new ManagementClass("Win32_Processor");
                ManagementObjectCollection moc = management.GetInstances();
                foreach (ManagementObject manage in moc)
                {
                    if (cpuMaxSpeed == 0)
                    {
                        cpuMaxSpeed = Convert.ToInt32(manage.Properties["CurrentClockSpeed"].Value.ToString());
                    }
                }
            }
            catch
            {

            }
            return cpuMaxSpeed;
        }
        /// <summary>
        /// First default gateway of the first IP-enabled adapter that has one, with colons removed.
        /// An empty string means no gateway was found.
        /// </summary>
        public static string GetDefaultIPGateway()
        {
            string mac = string.Empty;
            try
            {
                ManagementClass management = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = management.GetInstances();
                foreach (ManagementObject manage in moc)
                {
                    if (mac == string.Empty)
                    {
                        if ((bool)manage["IPEnabled"] == true)
                        {
                            string[] gateways = manage["DefaultIPGateway"] as string[];
                            if (gateways != null && gateways.Length > 0)
                            {
                                mac = gateways[0];
                            }
                        }
                    }
                    manage.Dispose();
                }
                mac = mac.Replace(":", "");
            }
            catch
            {
            }
            return mac;
        }
        /// <summary>
        /// Converts the first processor's CurrentClockSpeed from MHz to GHz, e.g. 3400 becomes 3.4.
        /// The unboxing cast requires the value to be a uint. Any failure or missing processor
        /// leaves the result null.
        /// </summary>
        public static double? GetCpuSpeedInGHz()
        {
            double? GHz = null;
            try
            {
                using (ManagementClass mc = new ManagementClass("Win32_Processor"))
                {
                    foreach (ManagementObject mo in mc.GetInstances())
                    {
                        GHz = 0.001 * (UInt32)mo.Properties["CurrentClockSpeed"].Value;
                        break;
                    }
                }
            }
            catch
            {
            }
            return GHz;
        }
        /// <summary>
        /// CurrentLanguage of the first BIOS instance whose value can be read.
        /// </summary>
        public static string GetCurrentLanguage()
        {
            string result;
            try
            {
                ManagementObjectSearcher s = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BIOS");
                foreach (ManagementObject o in s.Get())
                {
                    try
                    {
                        result = o.GetPropertyValue("CurrentLanguage").ToString();
                        return result;
                    }
                    catch { }
                }
            }
            catch { }
            return "BIOS Maker: Unknown";
        }
        /// <summary>
        /// Returns "Caption, Version, OSArchitecture" for the first operating system entry, with
        /// the caption trimmed. If any part cannot be cast or trimmed, the exception is caught and
        /// the next entry is tried.
        /// </summary>
        public static string GetOSInformation()
        {
            string result;
            try
            {
                ManagementObjectSearcher wmiLocalOperatingSystems
                    = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");

                foreach (ManagementObject wmiObject in wmiLocalOperatingSystems.Get())
                {
                    try
                    {
                        result = ((string)wmiObject["Caption"]).Trim() + ", "
                            + (string)wmiObject["Version"] + ", "
                            + (string)wmiObject["OSArchitecture"];
                        return result;
                    }
                    catch { }
                }
            }
            catch { }
            return "BIOS Maker: Unknown";
        }
        /// <summary>
        /// Loops over every processor, so the last one enumerated determines the result. The name
        /// has (TM), (R) and (C) in either case turned into ™, ® and ©, and runs of spaces
        /// shortened, e.g. "Intel(R) Core(TM)" becomes "Intel® Core™". Caption and socket are then
        /// appended. Any exception replaces the whole result with "Processor Info: Unknown".
        /// </summary>
        public static string GetProcessorInformation()
        {
            string processor_name = string.Empty;
            try
            {
                ManagementClass mn = new ManagementClass("win32_processor");
                ManagementObjectCollection moc = mn.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    string name = (string)mo["Name"];
                    // Each Replace runs once, so four spaces become one, and longer runs are only
                    // partly collapsed.
                    name = name.Replace("(TM)", "™").Replace("(tm)", "™").Replace("(R)", "®").Replace("(r)", "®").Replace("(C)", "©").Replace("(c)", "©").Replace("    ", " ").Replace("  ", " ");

                    processor_name = name + ", "
                        + (string)mo["Caption"] + ", "
                        + (string)mo["SocketDesignation"];

                }
            }
            catch
            {
                processor_name = "Processor Info: Unknown";
            }
            return processor_name;
        }
        /// <summary>
        /// Returns the Name of the last Win32_ComputerSystem instance, or an empty string on
        /// failure.
        /// </summary>
        public static string GetComputerName()
        {
            string computerName = string.Empty;
            try
            {
                ManagementClass management = new ManagementClass("Win32_ComputerSystem");
                ManagementObjectCollection moc = management.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    computerName = (string)mo["Name"];
                }
            }
            catch
            {

            }
            return computerName;
        }
        /// <summary>
        /// Picks the SerialNumber property from the operating system entries. FirstOrDefault gives
        /// null when no entry exists, while an exception leaves the empty string.
        /// </summary>
        public static string GetWindowsSerNo()
        {
            string windowsSerNo = "";
            try
            {
                windowsSerNo =
        (from ManagementObject managementObject in
            new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_OperatingSystem").Get().Cast<ManagementObject>()
                                               from PropertyData propertyData in managementObject.Properties.Cast<PropertyData>()
                                               select new { managementObject, propertyData }
   into e
   where e.propertyData.Name == "SerialNumber"
   select (string)e.propertyData.Value).FirstOrDefault<string>();
            }
            catch { }
            return windowsSerNo;
        }
        /// <summary>
        /// Returns the Name of the last operating system entry. This value is part of the version-1
        /// fingerprint in Value(int), so a change in it changes that fingerprint.
        /// </summary>
        public static string GetOsHardInfo()
        {
            string result = "";

            try
            {
                ManagementObjectSearcher objSearcher = new ManagementObjectSearcher("Select * from Win32_OperatingSystem");
                foreach (ManagementObject wmi_HD in objSearcher.Get())
                {
                    result = wmi_HD["Name"].ToString();
                }

            }
            catch { }
            return result;
        }
    }
}
