using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace SnipSnip.ExternalAPIs
{
	/// <summary>
	/// This is a class for all User32-based external API declarations.
	/// </summary>
	internal static class User32Api
	{
		private const int MaxNameLength = 256;

		/// <summary>
		/// SetWindowPos flags: keep the size, do not redraw and do not activate.
		/// </summary>
		private const uint SWP_NOSIZE = 0x0001;
		private const uint SWP_NOREDRAW = 0x0008;
		private const uint SWP_NOACTIVATE = 0x0010;

		/// <summary>
		/// A zero window handle gives the device context of the whole screen; it must be given back
		/// with ReleaseDC.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetDC")]
		internal static extern IntPtr GetDC(IntPtr windowHandle);

		[DllImport("user32.dll", EntryPoint = "ReleaseDC")]
		internal static extern int ReleaseDC(IntPtr windowHandle, IntPtr handleContext);

		[DllImport("user32.dll", EntryPoint = "GetCursorPos")]
		internal static extern bool GetCursorPos(out POINT point);

		[DllImport("user32.dll", EntryPoint = "WindowFromPoint")]
		internal static extern IntPtr WindowFromPoint(POINT point);

		/// <summary>
		/// The flag 3 (GA_ROOTOWNER) gives the top-level window that owns the given one.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetAncestor")]
		internal static extern IntPtr GetAncestor(IntPtr windowHandle, uint flags);

		[DllImport("user32.dll", EntryPoint = "GetWindowRect")]
		internal static extern bool GetWindowRect(IntPtr windowHandle, ref Rect rectangle);

		/// <summary>
		/// The modifiers are the MOD_ flags: Alt 1, Control 2, Shift 4. WM_HOTKEY is posted to the
		/// window with the id in WParam.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "RegisterHotKey")]
		internal static extern bool RegisterHotKey(IntPtr windowHandle, int id, int modifiers, Keys key);

		[DllImport("user32.dll", EntryPoint = "UnregisterHotKey")]
		internal static extern bool UnregisterHotKey(IntPtr windowHandle, int id);

		[DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
		internal static extern bool SetForegroundWindow(IntPtr windowHandle);

		[DllImport("user32.dll", EntryPoint = "GetCursorInfo")]
		internal static extern bool GetCursorInfo(out CURSORINFO cursorInfo);

		/// <summary>
		/// The copy belongs to the caller, who must free it with DestroyIcon.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "CopyIcon")]
		internal static extern IntPtr CopyIcon(IntPtr iconHandle);

		/// <summary>
		/// Both bitmaps of the ICONINFO are made for the caller, who must delete them.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetIconInfo")]
		internal static extern bool GetIconInfo(IntPtr iconHandle, out ICONINFO iconInfo);

		[DllImport("user32.dll", EntryPoint = "DestroyIcon")]
		internal static extern bool DestroyIcon(IntPtr iconHandle);

		[DllImport("user32.dll", EntryPoint = "GetClassName", CharSet = CharSet.Unicode)]
		private static extern int GetClassName(IntPtr windowHandle, StringBuilder className, int maxCount);

		[DllImport("user32.dll", EntryPoint = "GetWindowText", CharSet = CharSet.Unicode)]
		private static extern int GetWindowText(IntPtr windowHandle, StringBuilder text, int maxCount);

		[DllImport("user32.dll", EntryPoint = "SetWindowPos")]
		private static extern bool SetWindowPos(IntPtr windowHandle, IntPtr insertAfter, int x, int y, int width, int height, uint flags);

		/// <summary>
		/// Gets the class name of the window
		/// </summary>
		internal static string GetClassName(IntPtr windowHandle)
		{
			var className = new StringBuilder(MaxNameLength);
			GetClassName(windowHandle, className, className.Capacity);
			return className.ToString();
		}

		/// <summary>
		/// Gets the title of the window
		/// </summary>
		internal static string GetWindowText(IntPtr windowHandle)
		{
			var text = new StringBuilder(MaxNameLength);
			GetWindowText(windowHandle, text, text.Capacity);
			return text.ToString();
		}

		/// <summary>
		/// Puts the window right behind the one in front, at the given place, keeping its size
		/// and without redrawing it.
		/// </summary>
		internal static bool SetBehindWindow(IntPtr frontWindowHandle, IntPtr windowHandle, int x, int y, int width, int height)
		{
			return SetWindowPos(windowHandle, frontWindowHandle, x, y, width, height, SWP_NOSIZE | SWP_NOREDRAW | SWP_NOACTIVATE);
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct Rect
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;

			public Rect(int left, int top, int right, int bottom)
			{
				Left = left;
				Top = top;
				Right = right;
				Bottom = bottom;
			}

			public System.Drawing.Rectangle ToRectangle()
			{
				return System.Drawing.Rectangle.FromLTRB(Left, Top, Right, Bottom);
			}
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct POINT
		{
			public int X;
			public int Y;
		}

		/// <summary>
		/// Size must be set to the size of the structure before GetCursorInfo; Flags is 1 while the
		/// cursor is showing.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct CURSORINFO
		{
			public int Size;
			public int Flags;
			public IntPtr CursorHandle;
			public POINT Position;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct ICONINFO
		{
			public bool IsIcon;
			public int HotspotX;
			public int HotspotY;
			public IntPtr HBitmapMask;
			public IntPtr HBitmapColor;
		}
	}
}
