/*
 * Each capture kind owns one bit and Delay is the lowest bit, so every delayed member equals its
 * kind OR Delay; for example 0b001000 | 0b000001 gives CaptureAreaDelay.
 */
using System;

namespace SnipSnip.Enums.MenuItems
{
	/// <summary>
	/// Defines all capture based menu items.
	/// </summary>
	[Flags]
	internal enum Capture
	{
        None					= 0b000000,
		Delay					= 0b000001,
		CaptureAll				= 0b000010,
		CaptureMonitor			= 0b000100,
		CaptureArea				= 0b001000,
		CaptureWindow			= 0b010000,
		CaptureObject			= 0b100000,
		CaptureAllDelay			= 0b000011,
		CaptureMonitorDelay		= 0b000101,
		CaptureAreaDelay		= 0b001001,
        CaptureWindowDelay      = 0b010001,
        CaptureObjectDelay      = 0b100001
	}
}
