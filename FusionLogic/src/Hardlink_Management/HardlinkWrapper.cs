/*
 * Creates, removes and counts hardlinks, choosing per call between the kernel32 functions on
 * Windows and Mono.Unix on other systems. CreateHardlink and GetFileInfo log every failure through
 * the injected log and turn it into a false result or a link count of 0 instead of an exception.
 * RemoveHardlink has no catch, so exceptions from File.Delete reach the caller. The private struct
 * is the record that GetFileInformationByHandle fills, so its layout decides which bytes
 * NumberOfLinks reads.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using AbLog.Commons.Interfaces;
using Microsoft.Win32.SafeHandles;
using Mono.Unix;

namespace FusionLogic.Hardlink_Management
{
    /*
     * Link information of a file
     */
    public class HardlinkInfo
    {
        /* Names the file's content has; 0 when the file cannot be read */
        public long NumberOfLinks { get; set; }
    }

    /*
     * Hardlinks through kernel32 on Windows and through Mono.Unix elsewhere
     */
    public class HardlinkWrapper
    {
        private IAbLog log;

        /// <summary>
        /// CharSet.Unicode passes the paths as UTF-16, and SetLastError keeps the native error code
        /// for Marshal.GetLastWin32Error in CreateHardlink.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CreateHardLink(string lpFileName, string lpExistingFileName, IntPtr lpSecurityAttributes);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetFileInformationByHandle(SafeFileHandle hFile, out BY_HANDLE_FILE_INFORMATION lpFileInformation);

        /// <summary>
        /// Sequential layout with 4-byte packing puts the 8-byte times right after FileAttributes
        /// with no padding; reordering or resizing any field would shift NumberOfLinks onto other
        /// bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        private struct BY_HANDLE_FILE_INFORMATION
        {
            public uint FileAttributes;
            public long CreationTime, LastAccessTime, LastWriteTime;
            public uint VolumeSerialNumber, FileSizeHigh, FileSizeLow, NumberOfLinks, FileIndexHigh, FileIndexLow;
        }

        public HardlinkWrapper(IAbLog log)
        {
            this.log = log;
        }

        /*
         * Gives existingFile the additional name newLinkPath
         */
        public bool CreateHardlink(string newLinkPath, string existingFile)
        {
            try
            {
                // The native call reports failure by its return value, so its error code is logged
                // here; on the Mono.Unix path a failure arrives as an exception and is handled by
                // the catch.
                if (OperatingSystem.IsWindows())
                {
                    if (CreateHardLink(newLinkPath, existingFile, IntPtr.Zero))
                    {
                        return true;
                    }
                    this.log.Error("CreateHardLink failed with error " + Marshal.GetLastWin32Error() + ": " + newLinkPath);
                    return false;
                }
                // The existing file is the target and newLinkPath the added name, the same roles
                // the kernel32 call gets.
                new UnixFileInfo(existingFile).CreateLink(newLinkPath);
                return true;
            }
            catch (Exception ex)
            {
                this.log.Error("Hardlink " + newLinkPath + " cannot be created: " + ex.Message);
                return false;
            }
        }

        /*
         * Removes one name of a file; the content stays while other names remain
         */
        public bool RemoveHardlink(string path)
        {
            // File.Delete does not throw for a missing file, so a path that is already gone also
            // gives true.
            File.Delete(path);
            return !File.Exists(path);
        }

        public HardlinkInfo GetFileInfo(string path)
        {
            HardlinkInfo info = new HardlinkInfo();
            try
            {
                if (OperatingSystem.IsWindows())
                {
                    // Read access is enough for the query, and sharing ReadWrite and Delete lets
                    // the handle open while other processes hold the file open.
                    using (SafeFileHandle handle = File.OpenHandle(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                    {
                        // When the call fails, NumberOfLinks stays 0, the same value an unreadable
                        // file gives.
                        if (GetFileInformationByHandle(handle, out BY_HANDLE_FILE_INFORMATION data))
                        {
                            info.NumberOfLinks = data.NumberOfLinks;
                        }
                    }
                }
                else
                {
                    info.NumberOfLinks = new UnixFileInfo(path).LinkCount;
                }
            }
            catch (Exception ex)
            {
                this.log.Error("Link count of " + path + " cannot be read: " + ex.Message);
            }
            return info;
        }
    }
}
