/*
 * Lists the drives that hardlink work can use: each drive from DriveInfo.GetDrives that is ready,
 * fixed and formatted with NTFS is logged and returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AbLog.Commons.Interfaces;

namespace FusionLogic.Helper
{
    public static class NtfsDriveHelper
    {
        /*
         * The ready fixed drives formatted with NTFS, the only ones that support hardlinks here
         */
        public static List<DriveInfo> getNtfsDrives(IAbLog log)
        {
            List<DriveInfo> drives = new List<DriveInfo>();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                try
                {
                    // IsReady comes first because the && stops before DriveFormat, which cannot be
                    // read on a drive that is not ready; the format is compared ignoring case, and
                    // an exception only skips that one drive.
                    if (drive.IsReady && drive.DriveType == DriveType.Fixed && drive.DriveFormat.Equals("NTFS", StringComparison.OrdinalIgnoreCase))
                    {
                        log.Info("NTFS drive: " + drive.Name);
                        drives.Add(drive);
                    }
                }
                catch (Exception ex)
                {
                    log.Error("Drive " + drive.Name + " cannot be read: " + ex.Message);
                }
            }
            return drives;
        }
    }
}
