/*
 * Exposes fixed entry points of a native library as managed strings or 16-byte arrays. Each public
 * wrapper calls one private extern, reads the memory behind the returned pointer and turns a null
 * pointer or any exception into an empty result. Strings come back as string.Empty and byte arrays
 * as null, except GetContent, which has no null check. Nothing is cached, so every wrapper call
 * enters native code again. No call order is required between the wrappers.
 */
using System;
using System.Runtime.InteropServices;

namespace Telvibex.Common
{
    /// <summary>
    /// Wrapper for the functions of the native FN library.
    /// </summary>
    public class FnWrapper
    {
        #region DLL Imports

        /// <summary>
        /// Gets the a x sdfr t tz7.
        /// </summary>
        /// <returns></returns>
        [DllImport("FN.Dll.dll", EntryPoint = "_GetAXsdfrTTz7")]
        static extern IntPtr _GetAXsdfrTTz7();

        /// <summary>
        /// Gets the bla xy54689z.
        /// </summary>
        /// <returns></returns>
        [DllImport("FN.Dll.dll", EntryPoint = "_GetBlaXy54689z")]
        static extern IntPtr _GetBlaXy54689z();

        /// <summary>
        /// Gets the content.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        [DllImport("FN.Dll.dll", EntryPoint = "_GetContent")]
        static extern IntPtr _GetContent(int id);

        /// <summary>
        /// Gets the joiju wfdupw.
        /// </summary>
        /// <returns></returns>
        [DllImport("FN.Dll.dll", EntryPoint = "_GetJoijuWfdupw")]
        static extern IntPtr _GetJoijuWfdupw();

        /// <summary>
        /// Gets the k kr4.
        /// </summary>
        /// <returns></returns>
        [DllImport("FN.Dll.dll", EntryPoint = "_GetKKr4")]
        static extern IntPtr _GetKKr4();

        /// <summary>
        /// Gets the l9opft5789.
        /// </summary>
        /// <returns></returns>
        [DllImport("FN.Dll.dll", EntryPoint = "_GetL9opft5789")]
        static extern IntPtr _GetL9opft5789();

        /// <summary>
        /// Gets the t56ff g HM.
        /// </summary>
        /// <returns></returns>
        [DllImport("FN.Dll.dll", EntryPoint = "_GetT56ffgHm")]
        static extern IntPtr _GetT56ffgHm();

        /// <summary>
        /// Gets the tdimvfttfm.
        /// </summary>
        /// <returns></returns>
        [DllImport("FN.Dll.dll", EntryPoint = "_GetTdimvfttfm")]
        static extern IntPtr _GetTdimvfttfm();

        /// <summary>
        /// Gets the x5689034.
        /// </summary>
        /// <returns></returns>
        [DllImport("FN.Dll.dll", EntryPoint = "_GetX5689034")]
        static extern IntPtr _GetX5689034();

        /// <summary>
        /// Gets the u8k265r3.
        /// </summary>
        /// <returns></returns>
        [DllImport("FN.Dll.dll", EntryPoint = "_GetU8k265r3")]
        static extern IntPtr _GetU8k265r3();

        /// <summary>
        /// Gets the xcfr45 Z Zt9.
        /// </summary>
        /// <returns></returns>
        [DllImport("FN.Dll.dll", EntryPoint = "_GetXcfr45ZZt9")]
        static extern IntPtr _GetXcfr45ZZt9();

        /// <summary>
        /// Gets the z uTT freed543.
        /// </summary>
        /// <returns></returns>
        [DllImport("FN.Dll.dll", EntryPoint = "_GetZuTTfreed543")]
        static extern IntPtr _GetZuTTfreed543();

        /// <summary>
        /// Gets the TFG6778912.
        /// </summary>
        /// <returns></returns>
        [DllImport("FN.Dll.dll", EntryPoint = "_GetTfg6778912")]
        static extern IntPtr _GetTfg6778912();

        /// <summary>
        /// Gets the 89 Z Z67t54.
        /// </summary>
        /// <returns></returns>
        [DllImport("FN.Dll.dll", EntryPoint = "_Get89ZZ67t54")]
        static extern IntPtr _Get89ZZ67t54();

        #endregion
        
        #region Wrapper functions

        /// <summary>
        /// This method sets the pattern most wrappers repeat: call the export, check for a null
        /// pointer, convert the pointed-to text, and fall back to string.Empty on any failure.
        /// </summary>
        public static string GetAXsdfrTTz7()
        {
            try
            {
                // The native library is loaded lazily on the first extern call from this class, so
                // a missing DLL or entry point throws here and is caught below.
                IntPtr ptr = _GetAXsdfrTTz7();
                // A null pointer means the native side returned nothing, and it is mapped to
                // string.Empty so callers never receive null from this method.
                if (ptr == IntPtr.Zero)
                {
                    return string.Empty;
                }

                // PtrToStringAnsi copies bytes up to the first zero byte using the system ANSI
                // code page; the native memory behind the pointer is not released by this method.
                return Marshal.PtrToStringAnsi(ptr);
            }
            catch
            {
                // The bare catch makes a load failure, a missing export and a conversion error all
                // look like an empty result, so callers cannot tell them apart.
                return string.Empty;
            }
        }

        /// <summary>
        /// Follows the same pattern; each call re-enters native code instead of reusing an earlier
        /// result.
        /// </summary>
        public static string Get89ZZ67t54()
        {
            try
            {
                IntPtr ptr = _Get89ZZ67t54();
                if (ptr == IntPtr.Zero)
                {
                    return string.Empty;
                }
                return Marshal.PtrToStringAnsi(ptr);
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string GetBlaXy54689z()
        {
            try
            {
                IntPtr ptr = _GetBlaXy54689z();
                if (ptr == IntPtr.Zero)
                {
                    return string.Empty;
                }
                return Marshal.PtrToStringAnsi(ptr);
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string GetTfg6778912()
        {
            try
            {
                IntPtr ptr = _GetTfg6778912();
                if (ptr == IntPtr.Zero)
                {
                    return string.Empty;
                }
                return Marshal.PtrToStringAnsi(ptr);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The id is passed through unchanged, and no range check on it happens in managed code.
        /// </summary>
        public static string GetContent(int id)
        {
            try
            {
                // Without a null check, a zero pointer gives null, because PtrToStringAnsi returns
                // null for IntPtr.Zero; only an exception yields string.Empty.
                return Marshal.PtrToStringAnsi(_GetContent(id));
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// This export has only a byte form here and no string form, and null stands for a null
        /// pointer or a failure.
        /// </summary>
        public static byte[] GetJoijuWfdupw()
        {
            try
            {
                IntPtr ptr = _GetJoijuWfdupw();
                if (ptr == IntPtr.Zero)
                {
                    return null;
                }

                // The length is fixed at 16, so the native buffer must hold at least 16 readable
                // bytes, or the copy reads past it.
                byte[] bytes = new byte[16];
                // Marshal.Copy takes the raw bytes, zeros included, and does not stop at the first
                // zero byte the way the string conversion does.
                Marshal.Copy(ptr, bytes, 0, 16);
                return bytes;
            }
            catch
            {
                return null;
            }
        }

        public static string GetKKr4()
        {
            try
            {
                IntPtr ptr = _GetKKr4();
                if (ptr == IntPtr.Zero)
                {
                    return string.Empty;
                }

                return Marshal.PtrToStringAnsi(ptr);
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string GetL9opft5789()
        {
            try
            {
                IntPtr ptr = _GetL9opft5789();
                if (ptr == IntPtr.Zero)
                {
                    return string.Empty;
                }

                return Marshal.PtrToStringAnsi(ptr);
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string GetT56ffgHm()
        {
            try
            {
                IntPtr ptr = _GetT56ffgHm();
                if (ptr == IntPtr.Zero)
                {
                    return string.Empty;
                }

                return Marshal.PtrToStringAnsi(ptr);
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string GetTdimvfttfm()
        {
            try
            {
                IntPtr ptr = _GetTdimvfttfm();
                if (ptr == IntPtr.Zero)
                {
                    return string.Empty;
                }

                return Marshal.PtrToStringAnsi(ptr);
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string GetX5689034()
        {
            try
            {
                IntPtr ptr = _GetX5689034();
                if (ptr == IntPtr.Zero)
                {
                    return string.Empty;
                }

                return Marshal.PtrToStringAnsi(ptr);
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Calls the same export as GetX5689034 but keeps all 16 bytes; for example, if byte 5 is
        /// zero, the string form returns 5 characters while this returns 16 bytes.
        /// </summary>
        public static byte[] GetX5689034AsBytes()
        {
            try
            {
                IntPtr ptr = _GetX5689034();
                if (ptr == IntPtr.Zero)
                {
                    return null;
                }

                byte[] bytes = new byte[16];
                Marshal.Copy(ptr, bytes, 0, 16);
                return bytes;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Byte counterpart of GetTdimvfttfm that calls the same export and copies exactly 16
        /// bytes.
        /// </summary>
        public static byte[] GetTdimvfttfmAsBytes()
        {
            try
            {
                IntPtr ptr = _GetTdimvfttfm();
                if (ptr == IntPtr.Zero)
                {
                    return null;
                }

                byte[] bytes = new byte[16];
                Marshal.Copy(ptr, bytes, 0, 16);
                return bytes;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Follows the standard string pattern: a null pointer or an exception yields string.Empty.
        /// </summary>
        public static string GetU8k265r3()
        {
            try
            {
                IntPtr ptr = _GetU8k265r3();
                if (ptr == IntPtr.Zero)
                {
                    return string.Empty;
                }

                return Marshal.PtrToStringAnsi(ptr);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// String form of an export that GetXcfr45ZZt9AsBytes also calls.
        /// </summary>
        public static string GetXcfr45ZZt9()
        {
            try
            {
                IntPtr ptr = _GetXcfr45ZZt9();
                if (ptr == IntPtr.Zero)
                {
                    return string.Empty;
                }
                return Marshal.PtrToStringAnsi(ptr);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Byte form of the same export, fixed at 16 bytes, with null on a null pointer or a
        /// failure.
        /// </summary>
        public static byte[] GetXcfr45ZZt9AsBytes()
        {
            try
            {
                IntPtr ptr = _GetXcfr45ZZt9();
                if (ptr == IntPtr.Zero)
                {
                    return null;
                }

                byte[] bytes = new byte[16];
                Marshal.Copy(ptr, bytes, 0, 16);
                return bytes;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// String form of an export that GetZuTTfreed543AsBytes also reads.
        /// </summary>
        public static string GetZuTTfreed543()
        {
            try
            {
                IntPtr ptr = _GetZuTTfreed543();
                if (ptr == IntPtr.Zero)
                {
                    return string.Empty;
                }

                return Marshal.PtrToStringAnsi(ptr);
            }
            catch
            {
                return string.Empty;
            }
        }

        public static byte[] GetZuTTfreed543AsBytes()
        {
            try
            {
                IntPtr ptr = _GetZuTTfreed543();
                if (ptr == IntPtr.Zero)
                {
                    return null;
                }

                // The same 16-byte precondition applies, and any zero bytes inside the buffer are
                // kept.
                byte[] bytes = new byte[16];
                Marshal.Copy(ptr, bytes, 0, 16);
                return bytes;
            }
            catch
            {
                // Byte wrappers signal failure with null rather than an empty array, so callers
                // must check for null before using the result.
                return null;
            }
        }

        #endregion
    }
}
