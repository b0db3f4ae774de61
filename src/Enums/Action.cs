/*
 * Lists every action a user can request, each with its own value and no [Flags] attribute. Capture
 * kinds use one high bit each, and their delayed forms add the lowest bit. Editing actions
 * continue in sequence from 34 (Pen) to 45 (Paste).
 */
using System;

namespace SnipSnip.Enums
{
	/// <summary>
	/// Defines all actions that can be requested by an user.
	/// </summary>
	internal enum Action
	{
        None					= 0b000000,
		CaptureAll				= 0b000010,
		CaptureMonitor			= 0b000100,
		CaptureArea				= 0b001000,
		CaptureWindow			= 0b010000,
		CaptureObject			= 0b100000,
		CaptureAllDelay			= 0b000011,
		CaptureMonitorDelay		= 0b000101,
		CaptureAreaDelay		= 0b001001,
		CaptureWindowDelay		= 0b010001,
        CaptureObjectDelay      = 0b100001,
		Pen						= 0b100010,
		Rectangle				= 0b100011,
		Ellipse					= 0b100100,
		Text					= 0b100101,
		Trim					= 0b100110,
		Crop					= 0b100111,
        Resize					= 0b101000,
		FlipVertically			= 0b101001,
		FlipHorizontally		= 0b101010,
		Rotate90Cw				= 0b101011,
		Rotate90Ccw				= 0b101100,
        Paste                   = 0b101101
	}
}
