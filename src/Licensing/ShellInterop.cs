/*
 * Declares managed shapes for native COM interop: plain structs, enums, and two IUnknown-based
 * interfaces. None of it contains logic; it only fixes memory layouts, vtable slot order and
 * return conventions so that native code and .NET agree. Data moves through IHostService calls
 * that pass ItemInfo and ImageDescriptor by reference and return ResultCode values. IHostEvents
 * hands an IHostService implementation to native code through Subscribe.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Licensing
{
    internal class ShellInterop
    {
        /// <summary>
        /// C# structs use sequential layout by default, so field order and types here define the
        /// native layout. Reordering them changes which bytes native code reads. The two strings
        /// are marshalled as BSTRs, and only Revision is exposed to managed code.
        /// </summary>
        public struct ItemInfo
        {
            private uint size;
            private uint revision;
            private uint doubleClick;
            [MarshalAs(UnmanagedType.BStr)]
            private string hostCss;
            [MarshalAs(UnmanagedType.BStr)]
            private string hostNamespace;

            public uint Revision
            {
                get { return this.revision; }
                set { this.revision = value; }
            }
        }

        /// <summary>
        /// Numbered by default, so Off is 0 and On is 1.
        /// </summary>
        public enum ToggleState
        {
            Off,
            On
        }

        /// <summary>
        /// Each member is one distinct power-of-two bit whose name gives its exponent, for example
        /// Bit10 = 2^10 = 1024. Members can therefore be combined with | and tested with &amp;.
        /// </summary>
        public enum ComFlags
        {
            Bit0 = 1,
            Bit1 = 2,
            Bit2 = 4,
            Bit3 = 8,
            Bit4 = 16,
            Bit5 = 32,
            Bit6 = 64,
            Bit7 = 128,
            Bit8 = 256,
            Bit9 = 512,
            Bit10 = 1024,
            Bit11 = 2048,
            Bit12 = 4096,
            Bit13 = 8192,
            Bit14 = 16384,
            Bit16 = 65536,
            Bit17 = 131072,
            Bit18 = 262144,
            Bit19 = 524288,
            Bit20 = 1048576,
            Bit21 = 2097152,
            Bit22 = 4194304
        }

        /// <summary>
        /// The IntPtr and UIntPtr fields take 4 bytes in a 32-bit process and 8 in a 64-bit one, so
        /// the struct's size depends on the process. It is passed by reference to
        /// IHostService.Create.
        /// </summary>
        public struct ImageDescriptor
        {
            private IntPtr handle;
            private int id;
            private UIntPtr flags;
            private IntPtr data;
            private uint time;
            private uint extra;
        }

        /// <summary>
        /// Because the interface is IUnknown-based, the declaration order of the methods sets their
        /// vtable slots. Inserting, removing or reordering a method shifts every later slot and
        /// calls the wrong native function. PreserveSig returns each native result as a ResultCode
        /// instead of turning failures into exceptions, so callers must check the returned value.
        /// </summary>
        [ComImport, Guid("bd3f23c0-d43e-11cf-893b-00aa00bdce1a"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IHostService
        {
            [return: MarshalAs(UnmanagedType.I4)][MethodImpl(MethodImplOptions.PreserveSig)]
            ResultCode Advise(uint id, ref IntPtr point, [MarshalAs(UnmanagedType.IUnknown)] object target, [MarshalAs(UnmanagedType.IDispatch)] object reserved);
            [return: MarshalAs(UnmanagedType.I4)][MethodImpl(MethodImplOptions.PreserveSig)]
            ResultCode GetInfo(ref ItemInfo info);
            [return: MarshalAs(UnmanagedType.I4)][MethodImpl(MethodImplOptions.PreserveSig)]
            ResultCode Invoke(uint id, IntPtr site, IntPtr frame, IntPtr document, IntPtr window);
            [return: MarshalAs(UnmanagedType.I4)][MethodImpl(MethodImplOptions.PreserveSig)]
            ResultCode Start();
            [return: MarshalAs(UnmanagedType.I4)][MethodImpl(MethodImplOptions.PreserveSig)]
            ResultCode Stop();
            [return: MarshalAs(UnmanagedType.I4)][MethodImpl(MethodImplOptions.PreserveSig)]
            ResultCode Show(int enable);
            [return: MarshalAs(UnmanagedType.I4)][MethodImpl(MethodImplOptions.PreserveSig)]
            ResultCode Hide(int enable);
            [return: MarshalAs(UnmanagedType.I4)][MethodImpl(MethodImplOptions.PreserveSig)]
            ResultCode Resize(int enable);
            [return: MarshalAs(UnmanagedType.I4)][MethodImpl(MethodImplOptions.PreserveSig)]
            ResultCode Bind(ref IntPtr bounds, [MarshalAs(UnmanagedType.Interface)] IntPtr frame, int isFrame);
            [return: MarshalAs(UnmanagedType.I4)][MethodImpl(MethodImplOptions.PreserveSig)]
            ResultCode Create(ref ImageDescriptor descriptor, ref System.Guid group, uint id);
            [return: MarshalAs(UnmanagedType.I4)][MethodImpl(MethodImplOptions.PreserveSig)]
            ResultCode Read(ref string key, uint reserved);
            [return: MarshalAs(UnmanagedType.I4)][MethodImpl(MethodImplOptions.PreserveSig)]
            ResultCode Lookup(IntPtr target, out IntPtr result);
            [return: MarshalAs(UnmanagedType.I4)][MethodImpl(MethodImplOptions.PreserveSig)]
            ResultCode Fetch(ref object external);
            [return: MarshalAs(UnmanagedType.I4)][MethodImpl(MethodImplOptions.PreserveSig)]
            ResultCode Write(uint translate, ref ushort url, IntPtr result);
            [return: MarshalAs(UnmanagedType.I4)][MethodImpl(MethodImplOptions.PreserveSig)]
            ResultCode Release(IntPtr source, ref IntPtr target);
        }

        /// <summary>
        /// Default numbering gives Normal 0, Minimized 1 and Maximized 2.
        /// </summary>
        public enum WindowState
        {
            Normal,
            Minimized,
            Maximized
        }

        /// <summary>
        /// Only two values are named. Any other native result arrives as an unnamed ResultCode
        /// value, so test for Success rather than switching over the named members.
        /// </summary>
        public enum ResultCode : uint
        {
            Error = 2147500033u,
            Success = 0u
        }

        /// <summary>
        /// The single method uses PreserveSig with a void return, so the native result of Subscribe
        /// is not visible to the caller.
        /// </summary>
        [ComImport, Guid("3050f3f0-98b5-11cf-bb82-00aa00bdce0b"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IHostEvents
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            void Subscribe(IHostService handler);
        }
    }
}
