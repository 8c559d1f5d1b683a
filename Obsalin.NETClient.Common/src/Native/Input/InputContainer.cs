/*
 * Managed layout of the Win32 INPUT record passed to SendInput: InputContainer holds the input
 * kind in Type and an InputData union in which the mouse part and the keyboard part share the same
 * memory, so Type decides which of the two is meaningful.
 */
using System;
using System.Runtime.InteropServices;

namespace Obsalin.NETClient.Common.Native.Input
{
    /// <summary>
    /// Win32 INPUT structure for SendInput (type and mouse/keyboard data).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct InputContainer
    {
        public uint Type;
        public InputData Data;
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct InputData
    {
        /// <summary>
        /// Both fields start at offset zero, so the union takes the size of its larger part,
        /// MouseInput, and writing one part overwrites the other.
        /// </summary>
        [FieldOffset(0)] public MouseInput Mouse;
        [FieldOffset(0)] public KeyboardInput Keyboard;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct MouseInput
    {
        public int X;
        public int Y;
        public uint MouseData;
        public uint Flags;
        public uint Time;
        public IntPtr ExtraInfo;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct KeyboardInput
    {
        public ushort VirtualKey;
        public ushort ScanCode;
        public uint Flags;
        public uint Time;
        public IntPtr ExtraInfo;
    }
}
