using System;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace MelmeVia
{
    /// <summary>
    /// A named block of shared memory through which the first instance publishes its main window
    /// handle, so that a second instance can show that window instead of starting.
    /// </summary>
    public class MemoryMappedFile
    {
        public enum FileAccess
        {
            ReadOnly,
            ReadWrite
        }

        /// <summary>
        /// Kept open for the life of the instance, so the name stays valid for readers.
        /// </summary>
        private System.IO.MemoryMappedFiles.MemoryMappedFile m_oMap;
        private MemoryMappedViewAccessor m_oView;

        public static MemoryMappedFile CreateMMF(string oName, FileAccess eAccess, int iSize)
        {
            MemoryMappedFileAccess eMapAccess = (eAccess == FileAccess.ReadWrite) ? MemoryMappedFileAccess.ReadWrite : MemoryMappedFileAccess.Read;
            MemoryMappedFile oSharedMemory = new MemoryMappedFile();
            oSharedMemory.m_oMap = System.IO.MemoryMappedFiles.MemoryMappedFile.CreateOrOpen(oName, iSize, eMapAccess);
            oSharedMemory.m_oView = oSharedMemory.m_oMap.CreateViewAccessor(0, iSize, eMapAccess);
            return oSharedMemory;
        }

        public void WriteHandle(IntPtr hWnd)
        {
            this.m_oView.Write(0, hWnd.ToInt64());
        }

        /// <summary>
        /// Zero when no block of that name exists or nothing was written to it yet.
        /// </summary>
        public static IntPtr ReadHandle(string oName)
        {
            System.IO.MemoryMappedFiles.MemoryMappedFile oMap;
            try
            {
                oMap = System.IO.MemoryMappedFiles.MemoryMappedFile.OpenExisting(oName, MemoryMappedFileRights.Read);
            }
            catch (FileNotFoundException)
            {
                return IntPtr.Zero;
            }
            using (oMap)
            using (MemoryMappedViewAccessor oView = oMap.CreateViewAccessor(0, 8, MemoryMappedFileAccess.Read))
            {
                return new IntPtr(oView.ReadInt64(0));
            }
        }
    }
}
