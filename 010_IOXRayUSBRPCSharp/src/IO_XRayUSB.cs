/*
 * Wraps a native X-ray USB sensor library for managed callers. Public extern declarations with the
 * Api suffix bind each exported C function using the cdecl convention, and public static methods
 * without the suffix call them inside a try block. Most wrappers turn a managed exception thrown
 * during the native call, such as a missing DLL or entry point, into a return value of 0, so a
 * caller cannot tell a caught exception from a native 0. Device-level calls share the IntPtr
 * handle produced by XRay_OpenDevice. Where the native side fills caller buffers, the wrappers
 * allocate unmanaged memory with AllocHGlobal, copy the results into managed strings or byte
 * arrays, and free that memory.
 */
using System;
using System.Runtime.InteropServices;

namespace IO_XRayUSB_RP_CSharp
{
    public class IO_XRayUSB
    {
        // DLL name
        private const string XRAY_DLL_NAME = "IO_XRayUSB_RP_MD_VC80.dll";

        // Auto-test constants
        public const Int32 XRAY_AUTO_TEST_1 = 1;
        
        // Usb plugged status
        public  const Int32 XRAY_USB_PLUGGED_DEVICE = 0x0000;
        public  const Int32 XRAY_USB_UNPLUGGED_DEVICE = 0x0001;

        // Event status
        public const Int32 EVENT_XRAY_DETECTED = 0x1;
        
        // Search flags
        public const Int32 XRAY_FLAGS_SENSOR_IO_900 = 0x00000001;
        /// <summary>
        /// Sensor-type bits fill the low byte (mask 0xFF), and each equals 1 shifted left by the
        /// matching tSensorType value: eDemoniac750 is 1, so its flag is 1 &lt;&lt; 1 = 0x2.
        /// </summary>
        public const Int32 XRAY_FLAGS_SENSOR_IO_750 = 0x00000002;
        public const Int32 XRAY_FLAGS_SENSOR_IO_600 = 0x00000004;
        public const Int32 XRAY_FLAGS_ALL_SENSORS = 0x000000FF;

        /// <summary>
        /// Device-state bits sit in bits 8 to 11 (mask 0xF00), apart from the sensor bits, so the
        /// two groups combine with OR. For example, XRAY_FLAGS_ALL_SENSORS |
        /// XRAY_FLAGS_FREE_DEVICES gives 0x1FF, which can be passed as ulFlags to
        /// XRay_SearchDevices.
        /// </summary>
        public const Int32 XRAY_FLAGS_FREE_DEVICES = 0x00000100;
        public const Int32 XRAY_FLAGS_USED_DEVICES = 0x00000200;
        public const Int32 XRAY_FLAGS_ALL_DEVICES = 0x00000F00;
        
        // XRay_AutoTest
        public const Int32 XRayAutoTest1 = 0x00000001;
        
        //XRay_ArmDevice & XRay_DisarmDevice
        public const Int32 XRAY_USB_NORMAL = 0;
        /// <summary>
        /// These are plain values from 0 to 3, not bit flags. OR-ing LIGHT (1) with DARK (2) gives
        /// 3, which is XRAY_USB_TEST_IMAGE, so pass exactly one of them as nMode.
        /// </summary>
        public const Int32 XRAY_USB_LIGHT_IMAGE_ONLY = 1;
        public const Int32 XRAY_USB_DARK_IMAGE_ONLY = 2;
        public const Int32 XRAY_USB_TEST_IMAGE = 3;

        // device name length
        private const int gDeviceNameLength = 260;

        // tSensorvalue
        public enum tSensorType
        {
            /// <summary>
            /// Marshaled as a 32-bit int, both as the last field of XRay_DEVICE_INFO and as the
            /// eSensorType argument of XRay_GetParameters and XRay_SetParameters.
            /// </summary>
            eDemoniac900 = 0,       // Demoniac900
            eDemoniac750 = 1,       // Demoniac750
            eDemoniac600 = 2,       // Demoniac600
        };

        // Device Infos Structures
        public struct XRay_DEVICE_INFO {
            /// <summary>
            /// Fixed-size inline arrays. Under the struct's default ANSI marshaling each Char takes
            /// one byte, so the name occupies 260 bytes and the model 32. The managed array always
            /// has the full length, so trim at the first '\0' when building a string.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = gDeviceNameLength)]
            public System.Char[] pcDeviceName;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public System.Char[] pcModelName;
            /// <summary>
            /// Each of these two Char fields marshals as a single byte under ANSI rules.
            /// </summary>
            public System.Char LinkSpeedUsb;
            public System.Char cInUse;
            public tSensorType eSensorType;
        }

        // Callback structure
        public struct XRay_CALLBACK {
            /// <summary>
            /// Same 260-byte name slot as in XRay_DEVICE_INFO; this struct is what CallbackDelegate
            /// receives by reference.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = gDeviceNameLength)]
            public char[] pcDeviceName;
            public int    nState;
        }
        /// <summary>
        /// The delegate type taken by XRay_RegisterCallBackPlugDevice and XRay_UnregisterCallBack.
        /// </summary>
        public delegate void CallbackDelegate( ref XRay_CALLBACK CallBackInfo, int nCallBackCount);

        // Device callback function
        public delegate void CallbackDeviceDelegate(int nEventId, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] Byte[] pCallbackData, UInt32 unSize);

        // Auto-test xml types
        public const Int32 X_FILTER_DETECTION_ADDRESS = 1;
        public const Int32 CLOCK_PIXEL_TO_DETX_RATIO_ADDRESS = 2;

        // Exposure status
        public enum tExposureStatus
        {
            /// <summary>
            /// eInvalidParameter is 0, and it is also the value XRay_GetStatistics leaves in its
            /// out argument when the call throws.
            /// </summary>
            eInvalidParameter = 0,       // Inavlid parameter
            eUnderExposure = 1,                // UnderExposure
            eOverExposure = 2,                 // OverExposure
            eGoodExposure = 3,               // GoodExposure
        };

        // EEPROM information structure
        public struct XRay_EEPROM_INFO {
            /// <summary>
            /// Three ANSI byte arrays of 16, 16 and 32 chars, 64 bytes in all. XRay_SetSensorInfo
            /// takes this block alone and passes it by value.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public Char[] pcUserName;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public Char[] pcSpare1;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public Char[] pcSpare2;
        }

        // Sensor information structure
        public struct XRay_SENSOR_INFO {
            /// <summary>
            /// Image dimensions as 16-bit unsigned values, so each is at most 65535.
            /// </summary>
            public UInt16 usWidth;
            public UInt16 usHeight;
            /// <summary>
            /// The identification fields are fixed-width char arrays of 3, 1, 2, 2, 4, 4 and 8, 24
            /// bytes under ANSI marshaling. Read each at its full width, for example with new
            /// string(array).
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public Char[] pcChipNumber;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
            public Char[] pcChipVersion;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public Char[] pcClientCode;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public Char[] pcClientVar;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public Char[] pcSerialNumber;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public Char[] pcID;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public Char[] pcLaserUnicID;
            /// <summary>
            /// Embedded by value, so XRay_GetSensorInfo returns the 64-byte EEPROM data inline
            /// after the chip fields.
            /// </summary>
            public XRay_EEPROM_INFO EepromInfo;
        }

        // Device parameters structure
        public struct XRay_PARAM_DEMONIAC {
            // General parameters
            public Int32 nIntegerMode;
            public Int32 nIntegrationTime;
            public Int32 nBiningMode;
            public Int32 nTriggerMode;
            public Int32 nTriggeringLevel;
            
            // Precision parameters
            public Int32 nChainOffsetSelection;
            public Int32 nManualChainOffset;
            
            // Autorearm parameters
            public Int32 nAutoRearm;
            
            // Gain parameter
            public Int32 nGain;
            
            // Spare parameters
            public Int32 nReserved1;
            /// <summary>
            /// The eight reserved fields keep the structure at 17 Int32 values, 68 bytes with no
            /// padding. The native side reads and writes through a pointer to it, so field count
            /// and order must stay as they are.
            /// </summary>
            public Int32 nReserved2;
            public Int32 nReserved3;
            public Int32 nReserved4;
            public Int32 nReserved5;
            public Int32 nReserved6;
            public Int32 nReserved7;
            public Int32 nReserved8;
        }

        // Status structure
        public struct XRay_STATUS {
            /// <summary>
            /// A 64-bit status word wrapped in a struct so XRay_GetStatus can return it through an
            /// out parameter.
            /// </summary>
            public UInt64 ulStatus;
        }

        // DLL API declarations
        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_InitLib", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_InitLibApi();

        /// <summary>
        /// Every import sets SetLastError, so Marshal.GetLastWin32Error is captured after each
        /// call, and uses Cdecl, where the caller removes the arguments. The library's own error
        /// code comes from XRay_GetLastError instead.
        /// </summary>
        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_TerminateLib", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_TerminateLibApi();

        /// <summary>
        /// pDeviceList is a raw buffer rather than a string array; the wrapper reads fixed 260-byte
        /// name slots out of it. pDeviceCount carries the capacity in and the count back out.
        /// </summary>
        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_SearchDevices", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_SearchDevicesApi(IntPtr pDeviceList, ref Int32 pDeviceCount, UInt32 ulFlags);

        /// <summary>
        /// Names cross as ANSI (LPStr) strings here and in every string import below except
        /// XRay_CreateLogFile, which sends UTF-16 (LPWStr).
        /// </summary>
        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_GetDeviceInfo", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_GetDeviceInfoApi([MarshalAs(UnmanagedType.LPStr)]string pcDeviceName, out XRay_DEVICE_INFO pDeviceInfo);

        /// <summary>
        /// The handle returned through hDevice is the first argument of every per-device import
        /// below.
        /// </summary>
        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_OpenDevice", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_OpenDeviceApi([MarshalAs(UnmanagedType.LPStr)]string pcDeviceName, out IntPtr hDevice);

        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_CloseDevice", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_CloseDeviceApi(IntPtr hDevice);
        
        /// <summary>
        /// Get uses out and Set uses ref; both pass a pointer to the 68-byte parameter struct
        /// together with the sensor type.
        /// </summary>
        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_GetParameters", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_GetParametersApi(IntPtr hDevice, out XRay_PARAM_DEMONIAC pParams, tSensorType eSensorType);

        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_SetParameters", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_SetParametersApi(IntPtr hDevice, ref XRay_PARAM_DEMONIAC pParams, tSensorType eSensorType);

        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_ArmDevice", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_ArmDeviceApi(IntPtr hDevice, Int32 nMode);

        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_DisarmDevice", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_DisarmDeviceApi(IntPtr hDevice);

        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_WaitForImage", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_WaitForImageApi(IntPtr hDevice, Int32 nTimeout);

        /// <summary>
        /// These two size queries report values that can size the two buffers XRay_GetImageFile
        /// takes.
        /// </summary>
        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_GetImageFileSize", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_GetImageFileSizeApi(IntPtr hDevice,out Int32 pFileSize);

        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_GetContextualDatasSize", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_GetContextualDatasSizeApi(IntPtr hDevice,out Int32 pFileSize);

        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_GetSensorInfo", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_GetSensorInfoApi(IntPtr hDevice, out XRay_SENSOR_INFO pSensorInfo);

        /// <summary>
        /// The EEPROM struct is passed by value, not by pointer.
        /// </summary>
        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_SetSensorInfo", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_SetSensorInfoApi(IntPtr hDevice, XRay_EEPROM_INFO pSensorInfo);

        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_GetStatus", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_GetStatusApi(IntPtr hDevice, out XRay_STATUS Status);

        /// <summary>
        /// Takes two caller-allocated native buffers, each with its size in bytes; the wrapper
        /// below allocates both.
        /// </summary>
        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_GetImageFile", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_GetImageFileApi(IntPtr hDevice, IntPtr pImageFile, Int32 nBufferImageSize, IntPtr pContextualDatas, Int32 nContextualDatasSize );

        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_GetLastError", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_GetLastErrorApi();

        /// <summary>
        /// Writes into a caller buffer of nBufferSize bytes.
        /// </summary>
        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_GetLastErrorText", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_GetLastErrorTextApi(IntPtr pcBuffer, Int32 nBufferSize);

        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_LoadCorrectionImageFile", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_LoadCorrectionImageFileApi(IntPtr hDevice, [MarshalAs(UnmanagedType.LPStr)]string pcCorrectionImageFile);

        /// <summary>
        /// Takes a native pointer and a byte count rather than a managed array; the wrapper copies
        /// the array into native memory first.
        /// </summary>
        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_LoadCorrectionImageBuffer", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_LoadCorrectionImageBufferApi(IntPtr hDevice, IntPtr pucCorrectionImageBuffer, Int32 nBufferSize);

        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_ApplyCorrectionToImage", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_ApplyCorrectionToImageApi(IntPtr hDevice, [MarshalAs(UnmanagedType.LPStr)]string pcImageFile, Int32 nBinning);

        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_AutoTest", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_AutoTestApi(IntPtr hDevice, Int32 nAutoTestMode, out Int32 pnTestResult);

        /// <summary>
        /// MulticastDelegate arguments are marshaled as native function pointers.
        /// </summary>
        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_RegisterCallBackPlugDevice", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_RegisterCallBackPlugDeviceApi(MulticastDelegate pCallBack);

        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_UnregisterCallBack", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_UnregisterCallBackApi(MulticastDelegate pCallBack);

        /// <summary>
        /// Per-device counterpart of the plug callback, bound to a handle.
        /// </summary>
        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_RegisterDeviceCallback", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_RegisterDeviceCallbackApi(IntPtr hDevice, MulticastDelegate pfnDeviceCallBack);

        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_UnregisterDeviceCallback", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_UnregisterDeviceCallbackApi(IntPtr hDevice, MulticastDelegate pfnDeviceCallBack);

        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_SetStatisticsParameters", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_SetStatisticsParametersApi(IntPtr hDevice, Int32 nRoiX, Int32 nRoiY, Int32 nRoiWidth, Int32 nRoiHeight, Int32 nMinExposureLsb, Int32 nMaxExposureLsb, Int32 nExcludeCutCorners);

        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_GetStatisticsParameters", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_GetStatisticsParametersApi(IntPtr hDevice, out Int32 nRoiX, out Int32 nRoiY, out Int32 nRoiWidth, out Int32 nRoiHeight, out Int32 nMinExposureLsb, out Int32 nMaxExposureLsb, out Int32 nExcludeCutCorners);

        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_EnableStatistics", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_EnableStatisticsApi(IntPtr hDevice, Int32 nEnable);

        /// <summary>
        /// Five outputs: integer min and max, double mean and standard deviation, and the exposure
        /// classification.
        /// </summary>
        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_GetStatistics", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_GetStatisticsApi(IntPtr hDevice, out Int32 nMin, out Int32 nMax, out double dMean, out double dStdDev, out tExposureStatus eExposureStatus);

        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_GetParametersExt", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_GetParametersExtApi(IntPtr hDevice, Int32 nAddress, out Int32 nValue);

        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_SetParametersExt", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_SetParametersExtApi(IntPtr hDevice, Int32 nAddress, Int32 nValue);

        /// <summary>
        /// The only import that sends its string as UTF-16.
        /// </summary>
        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_CreateLogFile", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_CreateLogFileApi([MarshalAs(UnmanagedType.LPWStr)] String strFullPath, Int32 nTruncFileAtDllOpen, Int32 nEnableLimitFileSize, Int32 nMaxFileSizeInKbytes);

        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_CloseLogFile", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_CloseLogFileApi();

        [DllImport(XRAY_DLL_NAME, EntryPoint = "XRay_ActivateLog", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 XRay_ActivateLogApi(Int32 nEnable);

        /////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Exposed functions
        /////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////

        public static Int32 XRay_InitLib()
        {
            // Same shape as every wrapper below. An exception from the call, such as
            // DllNotFoundException or EntryPointNotFoundException, is swallowed and reported as 0.
            Int32 lReturn;
            try
            {
                lReturn = XRay_InitLibApi();
            }
            catch( Exception)
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_TerminateLib()
        {
            Int32 lReturn;
            try
            {
                lReturn = XRay_TerminateLibApi();
            }
            catch( Exception)
            {
                lReturn = 0;
            }
            return lReturn;
        }

        /// <summary>
        /// Reads device names out of one native buffer of fixed-width slots. nDeviceCount goes in
        /// as the number of slots to allocate and comes back as the count the DLL reports.
        /// </summary>
        public static Int32 XRay_SearchDevices(ref String[] DeviceList, ref Int32 nDeviceCount,UInt32 ulFlags)
        {
            Int32 lReturn;
            // With a null array or a capacity of 0 or less, the DLL is not called and 0 is
            // returned. DeviceList is never replaced, so it must already hold at least
            // nDeviceCount entries.
            if (DeviceList != null && nDeviceCount > 0)
            {
                try
                {
 
                    // 260 bytes per name: for nDeviceCount = 4 that is 1040 bytes.
                    IntPtr iptr = Marshal.AllocHGlobal(gDeviceNameLength * nDeviceCount);
                    // After this call nDeviceCount holds what the DLL wrote back, and that value,
                    // not the array length, bounds the loop below.
                    lReturn = XRay_SearchDevicesApi(iptr, ref nDeviceCount, ulFlags);
                    for (int i = 0; i < nDeviceCount; i++)
                    {
                        // Entry i starts at i * 260, so entry 2 of the example sits at offset 520.
                        // ToInt64 keeps the address arithmetic valid on 64-bit processes.
                        IntPtr dest = new IntPtr(iptr.ToInt64() + i * gDeviceNameLength);
                        // PtrToStringAnsi reads up to the first NUL, so each name must end within
                        // its own slot.
                        DeviceList[i] = Marshal.PtrToStringAnsi(dest);
                    }
                    Marshal.FreeHGlobal(iptr);
                }
                catch (Exception)
                {
                    lReturn = 0;
                }
            }
            else
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_GetDeviceInfo(string DeviceName, out XRay_DEVICE_INFO DeviceInfo)
        {
            Int32 lReturn;
            // DeviceInfo is set first because an out parameter must be assigned on every path,
            // including the catch. After an exception the caller gets a struct whose arrays are
            // null.
            DeviceInfo = new XRay_DEVICE_INFO();
            try
            {
                lReturn = XRay_GetDeviceInfoApi(DeviceName, out DeviceInfo);
            }
            catch (Exception)
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_OpenDevice(String DeviceName, out IntPtr hDevice)
        {
            Int32 lReturn;
            // hDevice starts as IntPtr.Zero, so a caught exception leaves a zero handle. Check the
            // return value before using the handle.
            hDevice = new IntPtr();
            try
            {
                lReturn = XRay_OpenDeviceApi(DeviceName, out hDevice);
            }
            catch (Exception)
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_CloseDevice(IntPtr hDevice)
        {
            Int32 lReturn;
            try
            {
                lReturn = XRay_CloseDeviceApi(hDevice);
            }
            catch (Exception )
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_GetSensorInfo(IntPtr hDevice, out XRay_SENSOR_INFO SensorInfo)
        {
            Int32 lReturn;
            // Default struct with null arrays if the call throws.
            SensorInfo = new XRay_SENSOR_INFO();
            try
            {
                lReturn = XRay_GetSensorInfoApi(hDevice, out SensorInfo);
            }
            catch (Exception )
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_SetSensorInfo(IntPtr hDevice, XRay_EEPROM_INFO SensorInfo)
        {
            Int32 lReturn;
            try
            {
                // Only the EEPROM block is passed, not a full XRay_SENSOR_INFO.
                lReturn = XRay_SetSensorInfoApi(hDevice, SensorInfo);
            }
            catch (Exception )
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_GetStatus(IntPtr hDevice, out XRay_STATUS Status)
        {
            Int32 lReturn;
            Status = new XRay_STATUS();
            try
            {
                lReturn = XRay_GetStatusApi(hDevice, out Status);
            }
            catch (Exception )
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_GetParameters(IntPtr hDevice, out XRay_PARAM_DEMONIAC Param, tSensorType eSensorType)
        {
            Int32 lReturn;
            // On an exception Param stays all zeros.
            Param = new XRay_PARAM_DEMONIAC();
            try
            {
                lReturn = XRay_GetParametersApi(hDevice, out Param, eSensorType);
            }
            catch (Exception)
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_SetParameters(IntPtr hDevice, ref XRay_PARAM_DEMONIAC Param, tSensorType eSensorType)
        {
            Int32 lReturn;
            try
            {
                // ref passes a pointer to the caller's struct along with the sensor type that
                // selects its interpretation.
                lReturn = XRay_SetParametersApi(hDevice, ref Param, eSensorType);
            }
            catch (Exception )
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_ArmDevice(IntPtr hDevice,Int32 nMode)
        {
            Int32 lReturn;
            try
            {
                // nMode takes one of the XRAY_USB_* acquisition values.
                lReturn = XRay_ArmDeviceApi(hDevice, nMode);
            }
            catch (Exception)
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_DisarmDevice(IntPtr hDevice)
        {
            Int32 lReturn;
            try
            {
                lReturn = XRay_DisarmDeviceApi(hDevice);
            }
            catch (Exception)
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_WaitForImage(IntPtr hDevice, Int32 nTimeout)
        {
            Int32 lReturn;
            try
            {
                lReturn = XRay_WaitForImageApi(hDevice, nTimeout);
            }
            catch (Exception)
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_GetImageFileSize(IntPtr hDevice, out Int32 nFileSize)
        {
            Int32 lReturn;
            // nFileSize stays 0 if the call throws.
            nFileSize = 0;
            try
            {
                lReturn = XRay_GetImageFileSizeApi(hDevice, out nFileSize);
            }
            catch (Exception )
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_GetContextualDatasSize(IntPtr hDevice, out Int32 nContextualDatasSize)
        {
            Int32 lReturn;
            // nContextualDatasSize stays 0 if the call throws.
            nContextualDatasSize = 0;
            try
            {
                lReturn = XRay_GetContextualDatasSizeApi(hDevice, out nContextualDatasSize);
            }
            catch (Exception )
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_GetImageFile(IntPtr hDevice, out Byte[] ImageFile, Int32 nFileSize, out Byte[] ContextualDatas, Int32 nContextualDatasSize)
        {
            // The arrays are created before the try, so after a failed native call the caller
            // still gets zero-filled arrays of the requested sizes. A negative size throws
            // OverflowException here, and that exception is not caught.
            ImageFile = new Byte[nFileSize];
            ContextualDatas = new Byte[nContextualDatasSize];
            Int32 lReturn;
            try
            {
                // Separate native buffers for the image and the contextual data; the inner finally
                // frees both whether the call or the copies throw.
                IntPtr tIntPtrFile = Marshal.AllocHGlobal(nFileSize);
                IntPtr tIntPtrContext = Marshal.AllocHGlobal(nContextualDatasSize);
                try
                {
                    lReturn = XRay_GetImageFileApi(hDevice, tIntPtrFile, nFileSize, tIntPtrContext, nContextualDatasSize);
                    // Only a nonzero result triggers the copies; with 0 the managed arrays keep
                    // their zeros.
                    if (lReturn != 0) // Call dll return OK
                    {
                        // Retreive values from memory
                        Marshal.Copy(tIntPtrFile, ImageFile, 0, nFileSize);
                        // Copies exactly the requested sizes, so the arrays always match nFileSize
                        // and nContextualDatasSize, whatever amount the DLL filled.
                        Marshal.Copy(tIntPtrContext, ContextualDatas, 0, nContextualDatasSize);
                    }
                }
                finally
                {
                    // Free unmanaged memory
                    Marshal.FreeHGlobal(tIntPtrFile);
                    Marshal.FreeHGlobal(tIntPtrContext);
                }
            }
            catch (Exception )
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_GetLastError()
        {
            Int32 lReturn;
            try
            {
                // Returns the library's own error code; a caught exception also yields 0.
                lReturn = XRay_GetLastErrorApi();
            }
            catch (Exception)
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_GetLastErrorText(out String strError)
        {
            Int32 lReturn;
            // XRAY_FLAGS_USED_DEVICES (0x200 = 512) serves as the error buffer size here. strError
            // starts as 512 NUL characters and keeps that value if an exception occurs.
            strError = new string('\0', XRAY_FLAGS_USED_DEVICES);
            try
            {
                IntPtr tIntPtrError = Marshal.AllocHGlobal(XRAY_FLAGS_USED_DEVICES);
                // The native side receives the same 512 as its limit.
                lReturn = XRay_GetLastErrorTextApi(tIntPtrError, XRAY_FLAGS_USED_DEVICES);
                // Reads up to the first NUL, so the returned string is usually shorter than the
                // 512-byte buffer.
                strError = Marshal.PtrToStringAnsi(tIntPtrError);
                Marshal.FreeHGlobal(tIntPtrError);
            }
            catch (Exception)
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_LoadCorrectionImageFile(IntPtr hDevice, string CorrectionImageFile)
        {
            Int32 lReturn;
            try
            {
                lReturn = XRay_LoadCorrectionImageFileApi(hDevice, CorrectionImageFile);
            }
            catch (Exception)
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_LoadCorrectionImageBuffer(IntPtr hDevice, Byte[] CorrectionImageBuffer, Int32 nBufferSize)
        {
            Int32 lReturn;
            // Allocated before the try and sized by nBufferSize, not by the array's length.
            IntPtr tIntPtrImage = Marshal.AllocHGlobal(nBufferSize);
            try
            {
                try
                {
                    // If CorrectionImageBuffer is null or holds fewer than nBufferSize bytes,
                    // Marshal.Copy throws, the finally frees the native buffer, and the outer
                    // catch returns 0.
                    Marshal.Copy(CorrectionImageBuffer, 0, tIntPtrImage, nBufferSize);
                    lReturn = XRay_LoadCorrectionImageBufferApi(hDevice, tIntPtrImage, nBufferSize);
                }
                finally
                {
                    Marshal.FreeHGlobal(tIntPtrImage);
                }
            }
            catch (Exception)
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_ApplyCorrectionToImage(IntPtr hDevice, String ImageFile, Int32 nBinning)
        {
            Int32 lReturn;
            try
            {
                // Takes an image file path and a binning value rather than a buffer.
                lReturn = XRay_ApplyCorrectionToImageApi(hDevice, ImageFile, nBinning);
            }
            catch (Exception)
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_AutoTest(IntPtr hDevice, Int32 nAutoTestMode, out Int32 TestResult)
        {
            Int32 lReturn;
            // TestResult stays 0 if the call throws.
            TestResult = 0;
            try
            {
                lReturn = XRay_AutoTestApi(hDevice, nAutoTestMode, out TestResult);
            }
            catch (Exception )
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_RegisterCallBackPlugDevice(ref CallbackDelegate Delegate)
        {
            Int32 lReturn;
            try
            {
                // The delegate is taken by ref but only its current value is handed over; the
                // wrapper never reassigns it.
                lReturn = XRay_RegisterCallBackPlugDeviceApi(Delegate);
            }
            catch (Exception)
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_UnregisterCallBack(ref CallbackDelegate Delegate)
        {
            Int32 lReturn;
            try
            {
                lReturn = XRay_UnregisterCallBackApi(Delegate);
            }
            catch (Exception)
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_RegisterDeviceCallback(IntPtr hDevice, ref CallbackDeviceDelegate DeviceCallBack)
        {
            Int32 lReturn;
            try
            {
                // Handlers of this type receive nEventId (EVENT_XRAY_DETECTED is 1) and a byte
                // array whose length the marshaler takes from unSize, the third parameter
                // (SizeParamIndex = 2).
                lReturn = XRay_RegisterDeviceCallbackApi(hDevice, DeviceCallBack);
            }
            catch (Exception)
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_UnregisterDeviceCallback(IntPtr hDevice, ref CallbackDeviceDelegate DeviceCallBack)
        {
            Int32 lReturn;
            try
            {
                lReturn = XRay_UnregisterDeviceCallbackApi(hDevice, DeviceCallBack);
            }
            catch (Exception)
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_SetStatisticsParameters(IntPtr hDevice, Int32 nRoiX, Int32 nRoiY, Int32 nRoiWidth, Int32 nRoiHeight, Int32 nMinExposureLsb, Int32 nMaxExposureLsb, Int32 nExcludeCutCorners)
        {
            Int32 lReturn;
            try
            {
                // Region origin and size, the min and max exposure bounds in LSB, and the
                // cut-corner flag are passed through unchanged.
                lReturn = XRay_SetStatisticsParametersApi(hDevice, nRoiX, nRoiY, nRoiWidth, nRoiHeight, nMinExposureLsb, nMaxExposureLsb, nExcludeCutCorners);
            }
            catch (Exception )
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_GetStatisticsParameters(IntPtr hDevice, out Int32 nRoiX, out Int32 nRoiY, out Int32 nRoiWidth, out Int32 nRoiHeight, out Int32 nMinExposureLsb, out Int32 nMaxExposureLsb, out Int32 nExcludeCutCorners)
        {
            Int32 lReturn;
            // All seven outputs are zeroed first so each is assigned on the catch path; after an
            // exception the caller sees zeros.
            nRoiX = 0;
            nRoiY = 0;
            nRoiWidth = 0;
            nRoiHeight = 0;
            nMinExposureLsb = 0;
            nMaxExposureLsb = 0;
            nExcludeCutCorners = 0;
            try
            {
                lReturn = XRay_GetStatisticsParametersApi(hDevice, out nRoiX, out nRoiY, out nRoiWidth, out nRoiHeight, out nMinExposureLsb, out nMaxExposureLsb, out nExcludeCutCorners);
            }
            catch (Exception )
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_EnableStatistics(IntPtr hDevice, Int32 nEnable)
        {
            Int32 lReturn;
            try
            {
                // nEnable is passed through unchanged as an integer.
                lReturn = XRay_EnableStatisticsApi(hDevice, nEnable);
            }
            catch (Exception )
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_GetStatistics(IntPtr hDevice, out Int32 nMin, out Int32 nMax, out double dMean, out double dStdDev, out tExposureStatus eExposureStatus)
        {
            Int32 lReturn;
            nMin = 0;
            nMax = 0;
            dMean = 0;
            dStdDev = 0;
            // Numeric outputs start at 0 and the status at eInvalidParameter, which is what the
            // caller sees after an exception.
            eExposureStatus = tExposureStatus.eInvalidParameter;
            try
            {
                lReturn = XRay_GetStatisticsApi(hDevice, out nMin, out nMax, out dMean, out dStdDev, out eExposureStatus);
            }
            catch (Exception)
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_GetParametersExt(IntPtr hDevice, Int32 nAddress, out Int32 nValue)
        {
            Int32 lReturn;
            // nValue stays 0 if the call throws.
            nValue = 0;
            try
            {
                lReturn = XRay_GetParametersExtApi(hDevice, nAddress, out nValue);
            }
            catch (Exception )
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_SetParametersExt(IntPtr hDevice, Int32 nAddress, Int32 nValue)
        {
            Int32 lReturn;
            try
            {
                // nAddress and nValue are passed through unchanged.
                lReturn = XRay_SetParametersExtApi(hDevice, nAddress, nValue);
            }
            catch (Exception )
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_CreateLogFile(String strFullPath, Int32 nTruncFileAtDllOpen, Int32 nEnableLimitFileSize, Int32 nMaxFileSizeInKbytes)
        {
            Int32 lReturn;
            try
            {
                // The path is sent as UTF-16; the truncate flag, size-limit flag and kilobyte
                // limit pass through unchanged.
                lReturn = XRay_CreateLogFileApi(strFullPath, nTruncFileAtDllOpen, nEnableLimitFileSize, nMaxFileSizeInKbytes);
            }
            catch (Exception)
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_CloseLogFile()
        {
            Int32 lReturn;
            try
            {
                // Takes no arguments; a caught exception returns 0.
                lReturn = XRay_CloseLogFileApi();
            }
            catch (Exception)
            {
                lReturn = 0;
            }
            return lReturn;
        }

        public static Int32 XRay_ActivateLog(Int32 nEnable)
        {
            Int32 lReturn;
            try
            {
                // nEnable is passed through unchanged; a caught exception returns 0.
                lReturn = XRay_ActivateLogApi(nEnable);
            }
            catch (Exception)
            {
                lReturn = 0;
            }
            return lReturn;
        }
    }
}
