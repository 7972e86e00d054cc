/*
 * Managed layout of the Win32 find-data structure used by the FindFirstFile and FindNextFile
 * calls. It is a class, so it is marshalled by reference, and CharSet.Auto picks the platform's
 * character width for the two inline name buffers.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace NORNERIO.Utility
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public class WIN32_FIND_DATA
	{
		public FileAttributes dwFileAttributes;
		public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
		public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
		public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
		/// <summary>
		/// The file size is split into 32-bit halves, size = (nFileSizeHigh &lt;&lt; 32) |
		/// nFileSizeLow; high 1 and low 0 give 4294967296 bytes.
		/// </summary>
		public uint nFileSizeHigh;
		public uint nFileSizeLow;
		public uint dwReserved0;
		public uint dwReserved1;
		/// <summary>
		/// Fixed-length inline character buffers of 260 and 14 characters; the marshaller reads
		/// each as a string up to its terminator.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string cFileName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
		public string cAlternateFileName;
	}
}
