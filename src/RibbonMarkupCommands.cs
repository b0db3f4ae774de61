/*
 * Gives each Ribbon command and resource its numeric id, and turns off the missing XML comment
 * warning for the undocumented members. Ids are grouped by hundreds: the 1000s for the application
 * menu, 1100s for Capture, 1200s for View and 1300s for Edit. Within each tab, groups are numbered
 * from x01 and controls from x10.
 */
#pragma warning disable 1591


/// <summary>
/// Ids for commands and resources defined in Ribbon markup (.xml) file.<br />
/// Defined in: RibbonMarkup.xml<br />
/// </summary>
public enum RibbonMarkupCommands : uint
{
	ApplicationMenu							= 1000,
	ButtonSave								= 1003,
	ButtonSaveAs							= 1004,
	ButtonSettings							= 1005,
	ButtonAbout								= 1006,
	ButtonExit								= 1009,
	ButtonHelp								= 1010,
	
	TabCapture								= 1100,
	TabView									= 1200,
	TabEdit									= 1300,
						
	GroupCapture							= 1101,
	GroupOptions							= 1102,
	ButtonCaptureAll						= 1110,
	ButtonCaptureArea						= 1111,
	ButtonCaptureWindow						= 1112,
	ButtonCaptureObject						= 1113,
	/// <summary>
	/// The delayed capture buttons take 1118 to 1121, after the delay toggle and the three
	/// checkboxes at 1114 to 1117.
	/// </summary>
	ButtonCaptureAllDelay					= 1118,
	ButtonCaptureAreaDelay					= 1119,
	ButtonCaptureWindowDelay				= 1120,
	ButtonCaptureObjectDelay				= 1121,
	ToggleButtonCaptureDelay				= 1114,
    CheckboxCursor							= 1115,
    CheckboxLayeredWindows					= 1116,
    CheckboxCleanBackground					= 1117,
	
	GroupZoom								= 1201,
	GroupShowHide							= 1202,
	ButtonZoomIn							= 1210,
	ButtonZoomOut							= 1211,
	ButtonZoomReset							= 1212,
	ToggleButtonHideStatusbar				= 1213,
	
	/// <summary>
	/// Listed first among the Edit groups but numbered 1304, after the other three.
	/// </summary>
	GroupClipboard							= 1304,
	GroupTools								= 1301,
	GroupImage								= 1302,
	GroupColors								= 1303,
	/// <summary>
	/// Copy, Paste and the paste option follow the color picker at 1322.
	/// </summary>
	ButtonCopy								= 1323,
	ButtonPaste								= 1324,
	CheckboxPasteAsNew						= 1325,
	ToggleButtonPen							= 1310,
	ToggleButtonRectangle					= 1311,
	ToggleButtonEllipse						= 1312,
	ToggleButtonText						= 1313,
    ToggleButtonCrop                        = 1314,
    ButtonResize							= 1315,
	ButtonTrim								= 1316,
	DropdownButtonRotate					= 1317,
	ButtonRotate90							= 1318,
	ButtonRotate270							= 1319,
	ButtonFlipVertically					= 1320,
	ButtonFlipHorizontally					= 1321,	
	DropdownColorPicker						= 1322
}

#pragma warning restore 1591
