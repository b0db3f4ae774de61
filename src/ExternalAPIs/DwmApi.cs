using System;
using System.Runtime.InteropServices;
using SnipSnip.Helpers;

namespace SnipSnip.ExternalAPIs
{
	/// <summary>
	/// This is a class for the Desktop Window Manager's external API declarations.
	/// </summary>
	internal static class DwmApi
	{
		/// <summary>
		/// Sent to every top-level window when desktop composition is switched on or off.
		/// </summary>
		internal const int WM_DWMCOMPOSITIONCHANGED = 0x031E;

		internal const int DWM_TNP_RECTDESTINATION = 0x00000001;
		internal const int DWM_TNP_OPACITY = 0x00000004;
		internal const int DWM_TNP_VISIBLE = 0x00000008;

		[DllImport("dwmapi.dll", EntryPoint = "DwmRegisterThumbnail")]
		internal static extern int DwmRegisterThumbnail(IntPtr destinationWindow, IntPtr sourceWindow, out IntPtr thumbnail);

		[DllImport("dwmapi.dll", EntryPoint = "DwmUnregisterThumbnail")]
		internal static extern int DwmUnregisterThumbnail(IntPtr thumbnail);

		[DllImport("dwmapi.dll", EntryPoint = "DwmQueryThumbnailSourceSize")]
		internal static extern int DwmQueryThumbnailSourceSize(IntPtr thumbnail, out PSIZE size);

		[DllImport("dwmapi.dll", EntryPoint = "DwmUpdateThumbnailProperties")]
		internal static extern int DwmUpdateThumbnailProperties(IntPtr thumbnail, ref DWM_THUMBNAIL_PROPERTIES properties);

		[DllImport("dwmapi.dll", EntryPoint = "DwmIsCompositionEnabled")]
		private static extern int DwmIsCompositionEnabled(out bool enabled);

		/// <summary>
		/// Determines whether desktop composition (Aero) is on. The DWM thumbnail calls need it,
		/// and they exist from Windows 7 on.
		/// </summary>
		internal static bool IsAeroEnabled()
		{
			bool enabled = false;
			if (OsVersionHelper.IsWindows7OrNewer())
			{
				DwmIsCompositionEnabled(out enabled);
			}

			return enabled;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct PSIZE
		{
			public int x;
			public int y;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct DWM_THUMBNAIL_PROPERTIES
		{
			public int dwFlags;
			public User32Api.Rect rcDestination;
			public User32Api.Rect rcSource;
			public byte opacity;
			public bool fVisible;
			public bool fSourceClientAreaOnly;
		}
	}
}
