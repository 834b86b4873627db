/*
 * Finds a process's parent by asking ntdll's NtQueryInformationProcess for basic information and
 * looking up the parent process id it reports.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using fenrivo.Exceptions;

namespace fenrivo.Utilities
{
    public static class ProcessUtilities
    {
        /// <summary>
        /// Sequential layout with pointer-sized fields, so the struct matches the native
        /// basic-information record that the call fills.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct PROCESS_BASIC_INFORMATION
        {
            public IntPtr ExitStatus;
            public IntPtr PebBaseAddress;
            public IntPtr AffinityMask;
            public IntPtr BasePriority;
            public IntPtr UniqueProcessId;
            public IntPtr InheritedFromUniqueProcessId;
        }

        [DllImport("ntdll.dll")]
        private static extern int NtQueryInformationProcess(IntPtr process_handle, int information_class,
            ref PROCESS_BASIC_INFORMATION information, int information_length, out int return_length);

        /// <summary>
        /// The process that started the given one (Windows only).
        /// </summary>
        /// <exception cref="ParentProcessGetException">The parent cannot be found.</exception>
        public static Process get_parent_process(Process process)
        {
            try
            {
                var info = new PROCESS_BASIC_INFORMATION();
                // Information class 0 asks for basic information; any nonzero status is treated as
                // a failure.
                int status = NtQueryInformationProcess(process.Handle, 0, ref info, Marshal.SizeOf(info), out _);
                if (status != 0)
                {
                    throw new Win32Exception(status);
                }

                // Throws if no process has that id anymore, for example when the parent has
                // exited.
                return Process.GetProcessById(info.InheritedFromUniqueProcessId.ToInt32());
            }
            catch (Exception ex)
            {
                // Every failure, including the status error above, reaches callers as
                // ParentProcessGetException.
                throw new ParentProcessGetException(ex);
            }
        }
    }
}
