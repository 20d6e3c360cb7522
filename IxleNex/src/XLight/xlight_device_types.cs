/*
 * Sequential ANSI layouts for device data passed to and from native code. Every array is a
 * ByValArray with three slots, so the marshalled size of tDeviceInfo is fixed whatever nrOfDevices
 * holds. Each of its six arrays has the same three slots. String slots are LPStr, so they marshal
 * as pointers to ANSI strings, not as inline characters.
 */
using System;
using System.Runtime.InteropServices;

namespace IxleNex.XLight
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct tDeviceInfo
    {
        public UInt32 nrOfDevices;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public uint[] Flags;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public uint[] Type;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public uint[] ID;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public uint[] LocID;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3, ArraySubType = UnmanagedType.LPStr)]
        public string[] SerialNumbers;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3, ArraySubType = UnmanagedType.LPStr)]
        public string[] Description;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct tDeviceToIdmap
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public int[] idNr;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3, ArraySubType = UnmanagedType.LPStr)]
        public string[] acmSerialNr;
    }
}
