/*
 * Runs the main window of a screen-capture editor, where a ribbon, a context menu and keyboard
 * shortcuts drive captures, clipboard copy and paste, zoom, drawing tools and image transforms on
 * a single ImagePanel. Most edits follow one path: store the current bitmap with the UndoManager,
 * replace or draw on the panel image, then call ImageManipulated with flag enums that set the
 * saved mark, the Save buttons, the tool states and the title bar. Drawing tools share one
 * DrawingManager. It exists only while a tool is toggled on and holds a Graphics over the current
 * bitmap, so it is rebuilt when that bitmap is replaced. Settings are read at startup and written
 * back as options change and when the window closes.
 */
namespace SnipSnip.Forms {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Threading;
    using System.Windows.Forms;
    using ExternalAPIs;
    using Helpers;
    using Managers;
    using Properties;
    using RibbonLib;
    using RibbonLib.Controls;
    using RibbonLib.Controls.Events;
    using RibbonLib.Controls.Properties;
    using RibbonLib.Interop;

    /// <summary>
    /// Hosts the ribbon through IRibbonForm, whose WindowHandle and RibbonHeightUpdated members the
    /// ribbon library calls. The ribbon markup is loaded from the resource named in
    /// InitializeComponent.
    /// </summary>
    public sealed class MainWindow : Form, IRibbonForm {
        // Ribbon Code

        private RibbonApplicationMenu ApplicationMenu;
        private RibbonButton buttonSave;
        private RibbonButton buttonSaveAs;
        private RibbonButton buttonSettings;
        private RibbonButton buttonAbout;
        private RibbonButton buttonExit;
        private RibbonButton buttonHelp;
        private RibbonButton buttonCaptureAll;
        private RibbonButton buttonCaptureArea;
        private RibbonButton buttonCaptureWindow;
        private RibbonButton buttonCaptureObject;
        private RibbonButton buttonCaptureAllDelay;
        private RibbonButton buttonCaptureAreaDelay;
        private RibbonButton buttonCaptureWindowDelay;
        private RibbonButton buttonCaptureObjectDelay;
        private RibbonCheckBox checkboxCursor;
        private RibbonCheckBox checkboxLayeredWindows;
        private RibbonCheckBox checkboxCleanBackground;
        private RibbonButton buttonZoomIn;
        private RibbonButton buttonZoomOut;
        private RibbonButton buttonZoomReset;
        private RibbonButton buttonCopy;
        private RibbonButton buttonPaste;
        private RibbonCheckBox checkboxPasteAsNew;
        private RibbonToggleButton toggleButtonPen;
        private RibbonToggleButton toggleButtonRectangle;
        private RibbonToggleButton toggleButtonEllipse;
        private RibbonToggleButton toggleButtonText;
        private RibbonToggleButton toggleButtonCrop;
        private RibbonButton buttonResize;
        private RibbonButton buttonTrim;
        private RibbonDropDownButton dropdownButtonRotate;
        private RibbonButton buttonRotate90;
        private RibbonButton buttonRotate270;
        private RibbonButton buttonFlipVertically;
        private RibbonButton buttonFlipHorizontally;
        private RibbonDropDownColorPicker dropdownColorPicker;
        /// <summary>
        /// Holds the bitmap states for Undo and Redo. UndoAdd returns true when a state was stored,
        /// and each caller then enables Undo and disables Redo, because a fresh edit leaves nothing
        /// to redo.
        /// </summary>
        private readonly UndoManager undoManager;
        /// <summary>
        /// Null whenever no drawing tool is active. StartingDrawing creates it with a Graphics over
        /// the panel bitmap and disposes it when the tool is switched off, and the mouse handlers
        /// test it for null before drawing.
        /// </summary>
        private DrawingManager drawingManager;
        /// <summary>
        /// Set only when automatic update checking is on. OnFormClosing aborts it if it is set and
        /// the close goes ahead.
        /// </summary>
        private Thread updateThread;
        private IContainer components;
        private ContextMenuStrip CapturePanelContextMenu;
        private ToolStripMenuItem ContextItemCapturePanelCopy;
        private ToolStripMenuItem ContextItemCapturePanelPaste;
        private ToolStripSeparator ContextItemCapturePanelDivider1;
        private ToolStripStatusLabel StatusItemResolution;
        private StatusStrip StatusBarMainWindow;
        private ToolStripMenuItem ContextItemCapturePanelUndo;
        private ToolStripMenuItem ContextItemCapturePanelRedo;
        private ToolStripStatusLabel StatusItemCursorPosition;
        private ToolStripStatusLabel StatusItemSelectedTool;
        /// <summary>
        /// The single panel that shows the capture; ActiveCapture returns this same field.
        /// </summary>
        private Controls.ImagePanel ImagePanel;
        private ToolStripSeparator ContextItemCapturePanelDivider2;
        private ToolStripMenuItem ContextItemZoomIn;
        private ToolStripMenuItem ContextItemZoomOut;
        private ToolStripMenuItem ContextItemZoomReset;
        private ToolStripStatusLabel StatusItemZoom;
        private SplitContainer splitContainer;
        /// <summary>
        /// Ribbon controls that need an image to act on. They start disabled and EnableRibbonTools
        /// turns them all on. The toggle buttons among them are the five drawing tools that
        /// ToggleOffRibbonDrawingTools unchecks together.
        /// </summary>
        System.Collections.Generic.List<IEnabledPropertiesProvider> toolControls = new System.Collections.Generic.List<IEnabledPropertiesProvider>();
        private Ribbon ribbon;

        /// <summary>
        /// Binds each ribbon control to its command id from the markup and hooks its handler. It
        /// needs this.ribbon, so it runs after InitializeComponent, and LoadOptions in turn needs
        /// the clean-background checkbox created here.
        /// </summary>
        private void InitializeRibbon() {

            this.ApplicationMenu = new RibbonApplicationMenu(this.ribbon, (uint)RibbonMarkupCommands.ApplicationMenu);

            this.buttonSave = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonSave);
            this.buttonSaveAs = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonSaveAs);
            this.buttonSettings = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonSettings);
            this.buttonAbout = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonAbout);
            this.buttonExit = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonExit);
            this.buttonHelp = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonHelp);

            this.buttonCaptureAll = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonCaptureAll);
            this.buttonCaptureArea = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonCaptureArea);
            this.buttonCaptureWindow = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonCaptureWindow);
            this.buttonCaptureObject = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonCaptureObject);
            this.buttonCaptureAllDelay = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonCaptureAllDelay);
            this.buttonCaptureAreaDelay = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonCaptureAreaDelay);
            this.buttonCaptureWindowDelay = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonCaptureWindowDelay);
            this.buttonCaptureObjectDelay = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonCaptureObjectDelay);

            this.checkboxCursor = new RibbonCheckBox(this.ribbon, (uint)RibbonMarkupCommands.CheckboxCursor);
            this.checkboxLayeredWindows = new RibbonCheckBox(this.ribbon, (uint)RibbonMarkupCommands.CheckboxLayeredWindows);
            this.checkboxCleanBackground = new RibbonCheckBox(this.ribbon, (uint)RibbonMarkupCommands.CheckboxCleanBackground);

            this.buttonZoomIn = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonZoomIn);
            this.buttonZoomOut = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonZoomOut);
            this.buttonZoomReset = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonZoomReset);

            this.buttonCopy = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonCopy);
            this.buttonPaste = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonPaste);

            this.checkboxPasteAsNew = new RibbonCheckBox(this.ribbon, (uint)RibbonMarkupCommands.CheckboxPasteAsNew);

            this.toggleButtonPen = new RibbonToggleButton(this.ribbon, (uint)RibbonMarkupCommands.ToggleButtonPen);
            this.toggleButtonRectangle = new RibbonToggleButton(this.ribbon, (uint)RibbonMarkupCommands.ToggleButtonRectangle);
            this.toggleButtonEllipse = new RibbonToggleButton(this.ribbon, (uint)RibbonMarkupCommands.ToggleButtonEllipse);
            this.toggleButtonText = new RibbonToggleButton(this.ribbon, (uint)RibbonMarkupCommands.ToggleButtonText);
            this.toggleButtonCrop = new RibbonToggleButton(this.ribbon, (uint)RibbonMarkupCommands.ToggleButtonCrop);

            this.buttonResize = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonResize);
            this.buttonTrim = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonTrim);
            this.dropdownButtonRotate = new RibbonDropDownButton(this.ribbon, (uint)RibbonMarkupCommands.DropdownButtonRotate);
            this.buttonRotate90 = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonRotate90);
            this.buttonRotate270 = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonRotate270);
            this.buttonFlipVertically = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonFlipVertically);
            this.buttonFlipHorizontally = new RibbonButton(this.ribbon, (uint)RibbonMarkupCommands.ButtonFlipHorizontally);

            this.dropdownColorPicker = new RibbonDropDownColorPicker(this.ribbon, (uint)RibbonMarkupCommands.DropdownColorPicker);

            this.buttonSave.ExecuteEvent += this.buttonSave_ExecuteEvent;
            this.buttonSave.Enabled = this.SaveEnabled;

            this.buttonSaveAs.ExecuteEvent += this.buttonSaveAs_ExecuteEvent;
            this.buttonSaveAs.Enabled = this.SaveAsEnabled;

            this.buttonSettings.ExecuteEvent += this.buttonSettings_ExecuteEvent;
            this.buttonAbout.ExecuteEvent += this.buttonAbout_ExecuteEvent;
            this.buttonExit.ExecuteEvent += this.buttonExit_ExecuteEvent;
            this.buttonHelp.ExecuteEvent += this.buttonHelp_ExecuteEvent;

            this.buttonCaptureAll.ExecuteEvent += this.buttonCaptureAll_ExecuteEvent;
            this.buttonCaptureArea.ExecuteEvent += this.buttonCaptureArea_ExecuteEvent;
            this.buttonCaptureWindow.ExecuteEvent += this.buttonCaptureWindow_ExecuteEvent;
            this.buttonCaptureObject.ExecuteEvent += this.buttonCaptureObject_ExecuteEvent;
            this.buttonCaptureAllDelay.ExecuteEvent += this.buttonCaptureAllDelayed_ExecuteEvent;
            this.buttonCaptureAreaDelay.ExecuteEvent += this.buttonCaptureAreaDelayed_ExecuteEvent;
            this.buttonCaptureWindowDelay.ExecuteEvent += this.buttonCaptureWindowDelayed_ExecuteEvent;
            this.buttonCaptureObjectDelay.ExecuteEvent += this.buttonCaptureObjectDelayed_ExecuteEvent;

            this.checkboxCursor.ExecuteEvent += this.checkboxCursor_ExecuteEvent;
            // The three capture checkboxes and the paste checkbox start from the saved settings,
            // and their handlers write each change straight back.
            this.checkboxCursor.BooleanValue = Settings.Default.CaptureMouseCursor;

            this.checkboxLayeredWindows.ExecuteEvent += this.checkboxLayeredWindows_ExecuteEvent;
            this.checkboxLayeredWindows.BooleanValue = Settings.Default.CaptureLayeredWindows;

            this.checkboxCleanBackground.ExecuteEvent += this.checkboxCleanBackground_ExecuteEvent;
            this.checkboxCleanBackground.BooleanValue = Settings.Default.CleanBackground;

            this.buttonZoomIn.ExecuteEvent += this.buttonZoomIn_ExecuteEvent;
            this.buttonZoomOut.ExecuteEvent += this.buttonZoomOut_ExecuteEvent;
            this.buttonZoomReset.ExecuteEvent += this.buttonZoomReset_ExecuteEvent;

            this.buttonCopy.ExecuteEvent += this.buttonCopy_ExecuteEvent;
            this.buttonPaste.ExecuteEvent += this.buttonPaste_ExecuteEvent;

            this.checkboxPasteAsNew.ExecuteEvent += this.checkboxPasteAsNew_ExecuteEvent;
            this.checkboxPasteAsNew.BooleanValue = Settings.Default.PasteAsNewCapture;

            this.toggleButtonPen.ExecuteEvent += this.buttonPen_ExecuteEvent;
            this.toggleButtonRectangle.ExecuteEvent += this.buttonRectangle_ExecuteEvent;
            this.toggleButtonEllipse.ExecuteEvent += this.buttonEllipse_ExecuteEvent;
            this.toggleButtonText.ExecuteEvent += this.buttonText_ExecuteEvent;
            this.toggleButtonCrop.ExecuteEvent += this.buttonCrop_ExecuteEvent;

            this.buttonResize.ExecuteEvent += this.buttonResize_ExecuteEvent;
            this.buttonTrim.ExecuteEvent += this.buttonTrim_ExecuteEvent;
            this.buttonRotate90.ExecuteEvent += this.buttonRotate90_ExecuteEvent;
            this.buttonRotate270.ExecuteEvent += this.buttonRotate270_ExecuteEvent;
            this.buttonFlipVertically.ExecuteEvent += this.buttonFlipVertically_ExecuteEvent;
            this.buttonFlipHorizontally.ExecuteEvent += this.buttonFlipHorizontally_ExecuteEvent;

            // Tool Group
            this.toolControls.Add(this.buttonCopy);
            this.toolControls.Add(this.buttonPaste);
            this.toolControls.Add(this.buttonZoomIn);
            this.toolControls.Add(this.buttonZoomOut);
            this.toolControls.Add(this.buttonZoomReset);
            this.toolControls.Add(this.toggleButtonPen);
            this.toolControls.Add(this.toggleButtonRectangle);
            this.toolControls.Add(this.toggleButtonEllipse);
            this.toolControls.Add(this.toggleButtonText);
            this.toolControls.Add(this.toggleButtonCrop);
            this.toolControls.Add(this.buttonResize);
            this.toolControls.Add(this.buttonTrim);
            this.toolControls.Add(this.buttonRotate90);
            this.toolControls.Add(this.buttonRotate270);
            this.toolControls.Add(this.buttonFlipVertically);
            this.toolControls.Add(this.buttonFlipHorizontally);
            this.toolControls.Add(this.dropdownButtonRotate);
            // Every tool control starts disabled, Copy, Paste and the zoom buttons among them,
            // because the panel has no image yet. ImageManipulated with an EnableTools flag turns
            // them on.
            this.toolControls.ForEach(x => { x.Enabled = false; });

            // The picker starts at the saved custom color, and its handler stores each new pick.
            this.dropdownColorPicker.Color = Settings.Default.CustomColor;
            this.dropdownColorPicker.ColorType = SwatchColorType.RGB;
            this.dropdownColorPicker.ExecuteEvent += this.dropdownColorPicker_ExecuteEvent;
        }

        // Ribbon Code

        private void buttonSave_ExecuteEvent(object sender, ExecuteEventArgs e) {
            // Save, Save As, Settings and Help pass this form to their helpers; About opens its
            // dialog without it.
            SaveHelper.CheckIfSaved(this);
        }

        private void buttonSaveAs_ExecuteEvent(object sender, ExecuteEventArgs e) {
            SaveHelper.SavePanelImageAs(this);
        }

        private void buttonSettings_ExecuteEvent(object sender, ExecuteEventArgs e) {
            FormHelper.CallOptionsDialog(this);
        }

        private void buttonAbout_ExecuteEvent(object sender, ExecuteEventArgs e) {
            FormHelper.CallAboutBoxDialog();
        }

        private void buttonExit_ExecuteEvent(object sender, ExecuteEventArgs e) {
            // BeginInvoke queues Application.Exit on the UI thread instead of calling it inside
            // the ribbon callback, so the exit runs after this handler has returned.
            this.BeginInvoke((MethodInvoker)Application.Exit);
        }

        private void buttonHelp_ExecuteEvent(object sender, ExecuteEventArgs e) {
            HelpHelper.OpenHelp(this);
        }

        private void buttonCaptureAll_ExecuteEvent(object sender, ExecuteEventArgs e) {
            // The helper receives the form and the capture mode, and its bitmap replaces the panel
            // image. The delayed handlers below differ only in passing the Delay variants of the
            // same modes.
            this.ImagePanel.Image = CaptureHelper.CaptureFullScreen(this, Enums.MenuItems.Capture.CaptureAll);
        }

        private void buttonCaptureArea_ExecuteEvent(object sender, ExecuteEventArgs e) {
            this.ImagePanel.Image = CaptureHelper.CaptureAreaScreen(this, Enums.MenuItems.Capture.CaptureArea);
        }

        private void buttonCaptureWindow_ExecuteEvent(object sender, ExecuteEventArgs e) {
            // Window and object captures share one helper, and the mode value tells it which kind
            // to take.
            this.ImagePanel.Image = CaptureHelper.CaptureObjectOrWindow(this, Enums.MenuItems.Capture.CaptureWindow);
        }

        private void buttonCaptureObject_ExecuteEvent(object sender, ExecuteEventArgs e) {
            this.ImagePanel.Image = CaptureHelper.CaptureObjectOrWindow(this, Enums.MenuItems.Capture.CaptureObject);
        }

        private void buttonCaptureAllDelayed_ExecuteEvent(object sender, ExecuteEventArgs e) {
            this.ImagePanel.Image = CaptureHelper.CaptureFullScreen(this, Enums.MenuItems.Capture.CaptureAllDelay);
        }

        private void buttonCaptureAreaDelayed_ExecuteEvent(object sender, ExecuteEventArgs e) {
            this.ImagePanel.Image = CaptureHelper.CaptureAreaScreen(this, Enums.MenuItems.Capture.CaptureAreaDelay);
        }

        private void buttonCaptureWindowDelayed_ExecuteEvent(object sender, ExecuteEventArgs e) {
            this.ImagePanel.Image = CaptureHelper.CaptureObjectOrWindow(this, Enums.MenuItems.Capture.CaptureWindowDelay);
        }

        private void buttonCaptureObjectDelayed_ExecuteEvent(object sender, ExecuteEventArgs e) {
            this.ImagePanel.Image = CaptureHelper.CaptureObjectOrWindow(this, Enums.MenuItems.Capture.CaptureObjectDelay);
        }

        private void checkboxCursor_ExecuteEvent(object sender, ExecuteEventArgs e) {
            // The sender is cast back to read its new checked state. The setting is saved at once
            // rather than at close; a sender of another type changes nothing.
            RibbonCheckBox checkbox = sender as RibbonCheckBox;
            if(checkbox != null) {
                Settings.Default.CaptureMouseCursor = checkbox.BooleanValue;
                Settings.Default.Save( );
            }
        }

        private void checkboxLayeredWindows_ExecuteEvent(object sender, ExecuteEventArgs e) {
            RibbonCheckBox checkbox = sender as RibbonCheckBox;
            if(checkbox != null) {
                Settings.Default.CaptureLayeredWindows = checkbox.BooleanValue;
                Settings.Default.Save( );
            }
        }

        private void checkboxCleanBackground_ExecuteEvent(object sender, ExecuteEventArgs e) {
            RibbonCheckBox checkbox = sender as RibbonCheckBox;
            if(checkbox != null) {
                Settings.Default.CleanBackground = checkbox.BooleanValue;
                Settings.Default.Save( );
            }
        }

        private void buttonZoomIn_ExecuteEvent(object sender, ExecuteEventArgs e) {
            // The zoom buttons act on the panel directly, with no undo state and no change to the
            // saved mark.
            this.ActiveCapture.ZoomIn( );
        }

        private void buttonZoomOut_ExecuteEvent(object sender, ExecuteEventArgs e) {
            this.ActiveCapture.ZoomOut( );
        }

        private void buttonZoomReset_ExecuteEvent(object sender, ExecuteEventArgs e) {
            this.ActiveCapture.ZoomReset( );
        }

        private void buttonCopy_ExecuteEvent(object sender, ExecuteEventArgs e) {
            this.CopyImageToClipBoard( );
        }

        private void buttonPaste_ExecuteEvent(object sender, ExecuteEventArgs e) {
            this.PasteImageFromClipBoard( );
        }

        private void checkboxPasteAsNew_ExecuteEvent(object sender, ExecuteEventArgs e) {
            RibbonCheckBox checkbox = sender as RibbonCheckBox;
            if(checkbox != null) {
                Settings.Default.PasteAsNewCapture = checkbox.BooleanValue;
                Settings.Default.Save( );
            }
        }

        /// <summary>
        /// Pen color and size are static on DrawingManager and are set before the manager is made.
        /// Other tools are unchecked first so only this one stays on. A new Graphics over the
        /// current bitmap is created on every press; StartingDrawing gives it to a new manager when
        /// the button is now checked and disposes it when unchecked, and the cursor follows the
        /// same checked state.
        /// </summary>
        private void buttonPen_ExecuteEvent(object sender, ExecuteEventArgs e) {
            RibbonToggleButton button = sender as RibbonToggleButton;
            if(button != null) {
                DrawingManager.PenColor = Settings.Default.CustomColor;
                DrawingManager.PenSize = ( int )Settings.Default.CustomToolSize;
                this.ToggleOffRibbonDrawingTools(button, "Pen");
                this.StartingDrawing(Graphics.FromImage(this.ActiveCapture.Image), button.BooleanValue);
                this.ToggleCursor(Cursors.Cross, button.BooleanValue);
            }
        }

        /// <summary>
        /// Follows the same path as the pen; only the status text differs, and the shape itself is
        /// drawn on mouse up.
        /// </summary>
        private void buttonRectangle_ExecuteEvent(object sender, ExecuteEventArgs e) {
            RibbonToggleButton button = sender as RibbonToggleButton;
            if(button != null) {
                DrawingManager.PenColor = Settings.Default.CustomColor;
                DrawingManager.PenSize = ( int )Settings.Default.CustomToolSize;
                this.ToggleOffRibbonDrawingTools(button, "Rectangle");
                this.StartingDrawing(Graphics.FromImage(this.ActiveCapture.Image), button.BooleanValue);
                this.ToggleCursor(Cursors.Cross, button.BooleanValue);
            }
        }

        private void buttonEllipse_ExecuteEvent(object sender, ExecuteEventArgs e) {
            RibbonToggleButton button = sender as RibbonToggleButton;
            if(button != null) {
                DrawingManager.PenColor = Settings.Default.CustomColor;
                DrawingManager.PenSize = ( int )Settings.Default.CustomToolSize;
                this.ToggleOffRibbonDrawingTools(button, "Ellipse");
                this.StartingDrawing(Graphics.FromImage(this.ActiveCapture.Image), button.BooleanValue);
                this.ToggleCursor(Cursors.Cross, button.BooleanValue);
            }
        }

        /// <summary>
        /// Text and Crop skip setting pen color and size, and the I-beam cursor marks the text
        /// tool.
        /// </summary>
        private void buttonText_ExecuteEvent(object sender, ExecuteEventArgs e) {
            RibbonToggleButton button = sender as RibbonToggleButton;
            if(button != null) {
                this.ToggleOffRibbonDrawingTools(button, "Text");
                this.StartingDrawing(Graphics.FromImage(this.ActiveCapture.Image), button.BooleanValue);
                this.ToggleCursor(Cursors.IBeam, button.BooleanValue);
            }
        }

        /// <summary>
        /// Crop uses the manager only for the rubber band and the start point; the image is cut in
        /// PanelCapture_MouseUp.
        /// </summary>
        private void buttonCrop_ExecuteEvent(object sender, ExecuteEventArgs e) {
            RibbonToggleButton button = sender as RibbonToggleButton;
            if(button != null) {
                this.ToggleOffRibbonDrawingTools(button, "Crop");
                this.StartingDrawing(Graphics.FromImage(this.ActiveCapture.Image), button.BooleanValue);
                this.ToggleCursor(Cursors.Cross, button.BooleanValue);
            }
        }

        private void buttonResize_ExecuteEvent(object sender, ExecuteEventArgs e) {
            this.ResizeImage( );
        }

        private void buttonTrim_ExecuteEvent(object sender, ExecuteEventArgs e) {
            this.TrimImage( );
        }

        private void buttonRotate90_ExecuteEvent(object sender, ExecuteEventArgs e) {
            this.FlipOrRotate(RotateFlipType.Rotate90FlipNone);
        }

        private void buttonRotate270_ExecuteEvent(object sender, ExecuteEventArgs e) {
            this.FlipOrRotate(RotateFlipType.Rotate270FlipNone);
        }

        private void buttonFlipVertically_ExecuteEvent(object sender, ExecuteEventArgs e) {
            // Rotate180FlipX turns the image half round and mirrors it left to right, and together
            // these mirror it top to bottom, the same result as RotateNoneFlipY.
            this.FlipOrRotate(RotateFlipType.Rotate180FlipX);
        }

        private void buttonFlipHorizontally_ExecuteEvent(object sender, ExecuteEventArgs e) {
            // RotateNoneFlipX mirrors the image left to right without turning it.
            this.FlipOrRotate(RotateFlipType.RotateNoneFlipX);
        }

        /// <summary>
        /// The pick is saved and copied to the static pen color, so the next pen, rectangle or
        /// ellipse uses it. LoadOptions then reapplies the saved background color.
        /// </summary>
        private void dropdownColorPicker_ExecuteEvent(object sender, ExecuteEventArgs e) {
            Settings.Default.CustomColor = this.dropdownColorPicker.Color;
            DrawingManager.PenColor = this.dropdownColorPicker.Color;
            Settings.Default.Save( );
            this.LoadOptions( );
        }

        /// <summary>
        /// The undo state is taken before the bitmap changes, so Undo brings back the earlier
        /// orientation.
        /// </summary>
        private void FlipOrRotate(RotateFlipType action) {
            if(this.undoManager.UndoAdd(this.ImagePanel.Image)) {
                this.UndoEnabled = true;
                this.RedoEnabled = false;
            }

            // The panel bitmap is cloned, the panel's own bitmap is disposed, and the clone is
            // rotated in place. The panel receives a second clone because the using block disposes
            // the working copy on exit. For example, an 800×600 image rotated by 90 degrees comes
            // back as 600×800.
            using(Bitmap workingImage = ( Bitmap )this.ActiveCapture.Image.Clone( )) {
                this.ActiveCapture.Image.Dispose( );
                workingImage.RotateFlip(action);
                this.ActiveCapture.Image = ( Bitmap )workingImage.Clone( );
            }

            // UpdateStatus is passed without AddUndo because the state was already stored above.
            // UncheckTools switches off the drawing toggles, and UpdateTitleBar adds the unsaved
            // mark to the title.
            this.ImageManipulated(Enums.ImageManipulation.ImageAction.MarkImageAsNotSaved, Enums.ImageManipulation.SaveAction.EnableSave, Enums.ImageManipulation.UndoAction.UpdateStatus, Enums.Action.None, Enums.ImageManipulation.PanelAction.InvalidateAndCheckSize, Enums.ImageManipulation.PathAction.None, Enums.ImageManipulation.ToolsAction.UncheckTools, Enums.ImageManipulation.TitleBarAction.UpdateTitleBar);
        }

        /// <summary>
        /// The zoom entries of the context menu are enabled along with the ribbon tools; Copy and
        /// Paste there are set each time the menu opens instead.
        /// </summary>
        private void EnableRibbonTools() {
            this.toolControls.ForEach(x => { x.Enabled = true; });
            this.ContextItemZoomIn.Enabled = true;
            this.ContextItemZoomOut.Enabled = true;
            this.ContextItemZoomReset.Enabled = true;
        }

        /// <summary>
        /// When the given button is checked, all toggles are cleared and this one is checked again,
        /// so at most one drawing tool stays on, and the status bar names it. When the button was
        /// just unchecked, the status bar only shows the no-tool text. Example: with Pen on,
        /// pressing Rectangle clears both, sets Rectangle back on, and the status reads Rectangle.
        /// </summary>
        private void ToggleOffRibbonDrawingTools(RibbonToggleButton button, string statusbarToolText) {
            if(button != null && button.BooleanValue == true) {
                this.ToggleOffRibbonDrawingTools( );
                button.BooleanValue = true;
                this.StatusItemSelectedTool.Enabled = button.BooleanValue;
                this.StatusItemSelectedTool.Text = statusbarToolText;
            }
            else
                this.StatusItemSelectedTool.Text = Properties.Const.STATUSBAR_NOTOOL_TEXT;
        }

        /// <summary>
        /// Unchecks each toggle button in the tool list and resets the status text and the panel
        /// cursor. It does not dispose the DrawingManager; StartingDrawing and the mouse handlers
        /// handle that.
        /// </summary>
        internal void ToggleOffRibbonDrawingTools() {
            this.toolControls.FindAll(x => x is RibbonToggleButton).ConvertAll<RibbonToggleButton>(y => y as RibbonToggleButton).ForEach(control => { control.BooleanValue = false; });
            this.StatusItemSelectedTool.Text = Properties.Const.STATUSBAR_NOTOOL_TEXT;
            this.ActiveCapture.Cursor = Cursors.Default;
        }

        /// <summary>
        /// The DrawingManager is not one of the container components, so it is disposed here
        /// separately.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing && this.components != null) {
                this.components.Dispose( );
            }

            if(disposing) {
                if(this.drawingManager != null) {
                    this.drawingManager.Dispose( );
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The Tag strings of the context items are what EditMenu_Click and
        /// ViewMenu_Click turn into enum values, so each Tag has to match an enum name. KeyDown is
        /// wired on the form, the panel and the ribbon so that shortcuts reach MainWindow_KeyDown
        /// from any of them.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            this.CapturePanelContextMenu = new ContextMenuStrip(this.components);
            this.ContextItemCapturePanelUndo = new ToolStripMenuItem();
            this.ContextItemCapturePanelRedo = new ToolStripMenuItem();
            this.ContextItemCapturePanelDivider1 = new ToolStripSeparator();
            this.ContextItemCapturePanelCopy = new ToolStripMenuItem();
            this.ContextItemCapturePanelPaste = new ToolStripMenuItem();
            this.ContextItemCapturePanelDivider2 = new ToolStripSeparator();
            this.ContextItemZoomIn = new ToolStripMenuItem();
            this.ContextItemZoomOut = new ToolStripMenuItem();
            this.ContextItemZoomReset = new ToolStripMenuItem();
            this.StatusBarMainWindow = new StatusStrip();
            this.StatusItemResolution = new ToolStripStatusLabel();
            this.StatusItemCursorPosition = new ToolStripStatusLabel();
            this.StatusItemSelectedTool = new ToolStripStatusLabel();
            this.StatusItemZoom = new ToolStripStatusLabel();
            this.splitContainer = new SplitContainer();
            this.ImagePanel = new Controls.ImagePanel();
            this.ribbon = new Ribbon();
            this.CapturePanelContextMenu.SuspendLayout();
            this.StatusBarMainWindow.SuspendLayout();
            (( ISupportInitialize )(this.splitContainer)).BeginInit();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // CapturePanelContextMenu
            this.CapturePanelContextMenu.Items.AddRange(new ToolStripItem[] {
            this.ContextItemCapturePanelUndo,
            this.ContextItemCapturePanelRedo,
            this.ContextItemCapturePanelDivider1,
            this.ContextItemCapturePanelCopy,
            this.ContextItemCapturePanelPaste,
            this.ContextItemCapturePanelDivider2,
            this.ContextItemZoomIn,
            this.ContextItemZoomOut,
            this.ContextItemZoomReset});
            this.CapturePanelContextMenu.Name = "contextPreviewPicture";
            this.CapturePanelContextMenu.Size = new Size(138, 170);
            this.CapturePanelContextMenu.Opened += new EventHandler(this.ContextMenu_Opening);
            // ContextItemCapturePanelUndo
            this.ContextItemCapturePanelUndo.Enabled = false;
            this.ContextItemCapturePanelUndo.Image = global::SnipSnip.Properties.Resources.Undo;
            this.ContextItemCapturePanelUndo.Name = "ContextItemCapturePanelUndo";
            this.ContextItemCapturePanelUndo.Size = new Size(137, 22);
            this.ContextItemCapturePanelUndo.Tag = "Undo";
            this.ContextItemCapturePanelUndo.Text = "Undo";
            this.ContextItemCapturePanelUndo.Click += new EventHandler(this.EditMenu_Click);
            // ContextItemCapturePanelRedo
            this.ContextItemCapturePanelRedo.Enabled = false;
            this.ContextItemCapturePanelRedo.Image = global::SnipSnip.Properties.Resources.Redo;
            this.ContextItemCapturePanelRedo.Name = "ContextItemCapturePanelRedo";
            this.ContextItemCapturePanelRedo.Size = new Size(137, 22);
            this.ContextItemCapturePanelRedo.Tag = "Redo";
            this.ContextItemCapturePanelRedo.Text = "Redo";
            this.ContextItemCapturePanelRedo.Click += new EventHandler(this.EditMenu_Click);
            // ContextItemCapturePanelDivider1
            this.ContextItemCapturePanelDivider1.Name = "ContextItemCapturePanelDivider1";
            this.ContextItemCapturePanelDivider1.Size = new Size(134, 6);
            // ContextItemCapturePanelCopy
            this.ContextItemCapturePanelCopy.Image = global::SnipSnip.Properties.Resources.Copy;
            this.ContextItemCapturePanelCopy.Name = "ContextItemCapturePanelCopy";
            this.ContextItemCapturePanelCopy.Size = new Size(137, 22);
            this.ContextItemCapturePanelCopy.Tag = "Copy";
            this.ContextItemCapturePanelCopy.Text = "Copy";
            this.ContextItemCapturePanelCopy.Click += new EventHandler(this.EditMenu_Click);
            // ContextItemCapturePanelPaste
            this.ContextItemCapturePanelPaste.Image = global::SnipSnip.Properties.Resources.Paste;
            this.ContextItemCapturePanelPaste.Name = "ContextItemCapturePanelPaste";
            this.ContextItemCapturePanelPaste.Size = new Size(137, 22);
            this.ContextItemCapturePanelPaste.Tag = "Paste";
            this.ContextItemCapturePanelPaste.Text = "Paste";
            this.ContextItemCapturePanelPaste.Click += new EventHandler(this.EditMenu_Click);
            // ContextItemCapturePanelDivider2
            this.ContextItemCapturePanelDivider2.Name = "ContextItemCapturePanelDivider2";
            this.ContextItemCapturePanelDivider2.Size = new Size(134, 6);
            // ContextItemZoomIn
            this.ContextItemZoomIn.Enabled = false;
            this.ContextItemZoomIn.Image = global::SnipSnip.Properties.Resources.ZoomIn;
            this.ContextItemZoomIn.Name = "ContextItemZoomIn";
            this.ContextItemZoomIn.Size = new Size(137, 22);
            this.ContextItemZoomIn.Tag = "ZoomIn";
            this.ContextItemZoomIn.Text = "Zoom In";
            this.ContextItemZoomIn.Click += new EventHandler(this.ViewMenu_Click);
            // ContextItemZoomOut
            this.ContextItemZoomOut.Enabled = false;
            this.ContextItemZoomOut.Image = global::SnipSnip.Properties.Resources.ZoomOut;
            this.ContextItemZoomOut.Name = "ContextItemZoomOut";
            this.ContextItemZoomOut.Size = new Size(137, 22);
            this.ContextItemZoomOut.Tag = "ZoomOut";
            this.ContextItemZoomOut.Text = "Zoom Out";
            this.ContextItemZoomOut.Click += new EventHandler(this.ViewMenu_Click);
            // ContextItemZoomReset
            this.ContextItemZoomReset.Enabled = false;
            this.ContextItemZoomReset.Image = global::SnipSnip.Properties.Resources.ZoomDefault;
            this.ContextItemZoomReset.Name = "ContextItemZoomReset";
            this.ContextItemZoomReset.Size = new Size(137, 22);
            this.ContextItemZoomReset.Tag = "ZoomReset";
            this.ContextItemZoomReset.Text = "Reset Zoom";
            this.ContextItemZoomReset.Click += new EventHandler(this.ViewMenu_Click);
            // StatusBarMainWindow
            this.StatusBarMainWindow.Items.AddRange(new ToolStripItem[] {
            this.StatusItemResolution,
            this.StatusItemCursorPosition,
            this.StatusItemSelectedTool,
            this.StatusItemZoom});
            this.StatusBarMainWindow.LayoutStyle = ToolStripLayoutStyle.Flow;
            this.StatusBarMainWindow.Location = new Point(0, 336);
            this.StatusBarMainWindow.Name = "StatusBarMainWindow";
            this.StatusBarMainWindow.RenderMode = ToolStripRenderMode.Professional;
            this.StatusBarMainWindow.Size = new Size(384, 25);
            this.StatusBarMainWindow.TabIndex = 8;
            this.StatusBarMainWindow.Text = "statusStrip";
            // StatusItemResolution
            this.StatusItemResolution.BorderSides = ToolStripStatusLabelBorderSides.Right;
            this.StatusItemResolution.BorderStyle = Border3DStyle.SunkenOuter;
            this.StatusItemResolution.Enabled = false;
            this.StatusItemResolution.Image = global::SnipSnip.Properties.Resources.CaptureSize;
            this.StatusItemResolution.Margin = new Padding(0, 2, 0, 0);
            this.StatusItemResolution.Name = "StatusItemResolution";
            this.StatusItemResolution.Padding = new Padding(1, 1, 3, 1);
            this.StatusItemResolution.RightToLeft = RightToLeft.No;
            this.StatusItemResolution.Size = new Size(83, 22);
            this.StatusItemResolution.Text = "No image";
            this.StatusItemResolution.TextDirection = ToolStripTextDirection.Horizontal;
            // StatusItemCursorPosition
            this.StatusItemCursorPosition.BorderSides = ToolStripStatusLabelBorderSides.Right;
            this.StatusItemCursorPosition.BorderStyle = Border3DStyle.SunkenOuter;
            this.StatusItemCursorPosition.Enabled = false;
            this.StatusItemCursorPosition.Image = global::SnipSnip.Properties.Resources.CursorPosition;
            this.StatusItemCursorPosition.Margin = new Padding(0, 2, 0, 0);
            this.StatusItemCursorPosition.Name = "StatusItemCursorPosition";
            this.StatusItemCursorPosition.Padding = new Padding(1, 1, 3, 1);
            this.StatusItemCursorPosition.Size = new Size(49, 22);
            this.StatusItemCursorPosition.Text = "0, 0";
            // StatusItemSelectedTool
            this.StatusItemSelectedTool.BorderSides = ToolStripStatusLabelBorderSides.Right;
            this.StatusItemSelectedTool.BorderStyle = Border3DStyle.SunkenOuter;
            this.StatusItemSelectedTool.Enabled = false;
            this.StatusItemSelectedTool.Margin = new Padding(0, 3, 0, 0);
            this.StatusItemSelectedTool.Name = "StatusItemSelectedTool";
            this.StatusItemSelectedTool.Padding = new Padding(1, 1, 3, 1);
            this.StatusItemSelectedTool.Size = new Size(101, 21);
            this.StatusItemSelectedTool.Text = "No tool selected";
            // StatusItemZoom
            this.StatusItemZoom.BorderSides = ToolStripStatusLabelBorderSides.Right;
            this.StatusItemZoom.BorderStyle = Border3DStyle.SunkenOuter;
            this.StatusItemZoom.Enabled = false;
            this.StatusItemZoom.Image = global::SnipSnip.Properties.Resources.ZoomDefault;
            this.StatusItemZoom.Name = "StatusItemZoom";
            this.StatusItemZoom.Size = new Size(55, 20);
            this.StatusItemZoom.Text = "100%";
            // splitContainer
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.FixedPanel = FixedPanel.Panel1;
            this.splitContainer.IsSplitterFixed = true;
            this.splitContainer.Location = new Point(0, 0);
            this.splitContainer.Margin = new Padding(0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = Orientation.Horizontal;
            // splitContainer.Panel2
            this.splitContainer.Panel2.Controls.Add(this.ImagePanel);
            this.splitContainer.Size = new Size(384, 336);
            this.splitContainer.SplitterDistance = 99;
            this.splitContainer.SplitterWidth = 1;
            this.splitContainer.TabIndex = 10;
            // ImagePanel
            this.ImagePanel.AutoScroll = true;
            this.ImagePanel.BackgroundImageLayout = ImageLayout.None;
            this.ImagePanel.BorderStyle = BorderStyle.FixedSingle;
            this.ImagePanel.ContextMenuStrip = this.CapturePanelContextMenu;
            this.ImagePanel.Dock = DockStyle.Fill;
            this.ImagePanel.ForeColor = SystemColors.Window;
            this.ImagePanel.Image = null;
            this.ImagePanel.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            this.ImagePanel.Location = new Point(0, 0);
            this.ImagePanel.Name = "ImagePanel";
            this.ImagePanel.Size = new Size(384, 236);
            this.ImagePanel.SizeMode = PictureBoxSizeMode.Normal;
            this.ImagePanel.TabIndex = 9;
            this.ImagePanel.Text = "ImagePanel";
            this.ImagePanel.Zoom = 1F;
            this.ImagePanel.KeyDown += new KeyEventHandler(this.MainWindow_KeyDown);
            this.ImagePanel.MouseDown += new MouseEventHandler(this.PanelCapture_MouseDown);
            this.ImagePanel.MouseMove += new MouseEventHandler(this.PanelCapture_MouseMove);
            this.ImagePanel.MouseUp += new MouseEventHandler(this.PanelCapture_MouseUp);
            // ribbon
            this.ribbon.Location = new Point(0, 0);
            this.ribbon.Margin = new Padding(0);
            this.ribbon.Minimized = false;
            this.ribbon.Name = "ribbon";
            this.ribbon.ResourceName = "SnipSnip.RibbonMarkup.ribbon";
            this.ribbon.ShortcutTableResourceName = null;
            this.ribbon.Size = new Size(384, 23);
            this.ribbon.TabIndex = 11;
            this.ribbon.KeyDown += new KeyEventHandler(this.MainWindow_KeyDown);
            // MainWindow
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.ClientSize = new Size(384, 361);
            this.Controls.Add(this.ribbon);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.StatusBarMainWindow);
            this.Cursor = Cursors.Default;
            this.DoubleBuffered = true;
            this.MinimumSize = new Size(350, 350);
            this.Name = "MainWindow";
            this.Text = "SnipSnip";
            this.KeyDown += new KeyEventHandler(this.MainWindow_KeyDown);
            this.CapturePanelContextMenu.ResumeLayout(false);
            this.StatusBarMainWindow.ResumeLayout(false);
            this.StatusBarMainWindow.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            (( ISupportInitialize )(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Order matters: the controls come first, then the ribbon controls that live on the ribbon
        /// created there, then LoadOptions, which touches both the panel and a ribbon checkbox.
        /// </summary>
        internal MainWindow() {
            this.InitializeComponent();
            this.InitializeRibbon();
            this.LoadOptions( );

            this.undoManager = new UndoManager();

            // The title is built from SaveHelper's saved state and path.
            this.Text = GetTitleBarText();
            this.FirstRun(Settings.Default.FirstRun);
            // The window icon is taken from the executable file when that file exists on disk.
            if(File.Exists(Assembly.GetExecutingAssembly().Location)) {
                string executingAssemblyPath = Assembly.GetExecutingAssembly().Location;
                if(executingAssemblyPath != null) {
                    this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(executingAssemblyPath);
                }
            }
            // These handlers keep the status bar in step with the panel's image and zoom.
            this.ImagePanel.ImageChanged += ImagePanel_ImageChanged;
            this.ImagePanel.ZoomedChanged += ImagePanel_ZoomedChanged;

            // Check for update
            if(Settings.Default.AutomaticUpdate) {
                // The check runs on its own thread and builds an About dialog there to do the
                // work. The thread keeps the default foreground setting, and OnFormClosing aborts
                // it when the window closes.
                this.updateThread = new Thread(this.CheckForUpdate);
                this.updateThread.Start( );
            }
        }

        /// <summary>
        /// The Save and Save As states live on the ribbon buttons themselves; these properties let
        /// ImageManipulated set them.
        /// </summary>
        internal bool SaveEnabled {
            get {
                return this.buttonSave.Enabled;
            }
            set {
                this.buttonSave.Enabled = value;
            }
        }

        internal bool SaveAsEnabled {
            get {
                return this.buttonSaveAs.Enabled;
            }
            set {
                this.buttonSaveAs.Enabled = value;
            }
        }

        /// <summary>
        /// The Undo and Redo states live only on the context menu items; the shortcuts call Undo
        /// and Redo without checking them.
        /// </summary>
        internal bool UndoEnabled {
            get {
                return this.ContextItemCapturePanelUndo.Enabled;
            }
            set {
                this.ContextItemCapturePanelUndo.Enabled = value;
            }
        }

        internal bool RedoEnabled {
            get {
                return this.ContextItemCapturePanelRedo.Enabled;
            }
            set {
                this.ContextItemCapturePanelRedo.Enabled = value;
            }
        }

        /// <summary>
        /// These read and write the ribbon checkboxes directly, not the settings; the checkbox
        /// handlers are what persist a change.
        /// </summary>
        internal bool CaptureLayeredWindows {
            get {
                return this.checkboxLayeredWindows.BooleanValue;
            }
            set {
                this.checkboxLayeredWindows.BooleanValue = value;
            }
        }

        internal bool CaptureMouseCursor {
            get {
                return this.checkboxCursor.BooleanValue;
            }
            set {
                this.checkboxCursor.BooleanValue = value;
            }
        }

        /// <summary>
        /// Setting this replaces only the field that the form's code uses. It does not add the new
        /// panel to the window or move the event handlers.
        /// </summary>
        internal Controls.ImagePanel ActiveCapture {
            get {
                return this.ImagePanel;
            }
            set {
                this.ImagePanel = value;
            }
        }

        /// <summary>
        /// parameters[0] is overwritten before use, so the mark depends only on ImageIsSaved.
        /// Example: an unsaved image at shot.png with assembly title T gives "* shot.png - T", and
        /// once saved it gives "shot.png - T".
        /// </summary>
        internal static string GetTitleBarText() {
            string[] parameters = new string[] { "* ", SaveHelper.FullSavedImagePath, AssemblyHelper.AssemblyTitle };
            parameters[0] = SaveHelper.ImageIsSaved ? string.Empty : "* ";
            return string.Format(CultureInfo.InvariantCulture, "{0}{1} - {2}", parameters);
        }

        /// <summary>
        /// Returns true only when the clipboard image has replaced the panel image. It returns
        /// false when the clipboard holds no image, and also when reading it fails, after showing
        /// the error.
        /// </summary>
        private Boolean CheckClipboardForImage() {
            Boolean clipboardCheck = true;

            try {
                if(ClipboardHoldsImage( ))
                {
                    // The current image is disposed once the clipboard image has replaced it. If
                    // the read fails, the panel keeps it.
                    Bitmap shownImage = this.ActiveCapture.Image;

                    Bitmap clipboardImage = null;
                    try {
                        // The standard bitmap format is tried first, then the type-name format.
                        // Any failure here becomes an InvalidDataException for the outer catch,
                        // including a null result whose Clone throws.
                        clipboardImage = ( Bitmap )(Clipboard.GetData(DataFormats.Bitmap) ?? Clipboard.GetData(typeof(Bitmap).FullName));
                        // The panel gets a clone because the bitmap read from the clipboard is
                        // disposed in the finally block.
                        this.ActiveCapture.Image = ( Bitmap )clipboardImage.Clone( );
                        if(shownImage != null) {
                            shownImage.Dispose( );
                        }
                    }
                    catch(Exception clipboardException) {
                        throw new System.IO.InvalidDataException(clipboardException.Message);
                    }
                    finally {
                        if(clipboardImage != null) {
                            clipboardImage.Dispose( );
                        }
                    }
                } else {
                    // With no image on the clipboard, the panel is left as it was.
                    clipboardCheck = false;
                }
            }
            catch(InvalidDataException exception) {
                // Could not cast clipboard value to bitmap
                MessageBox.Show(exception.Message, AssemblyHelper.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
                clipboardCheck = false;
            }

            return clipboardCheck;
        }

        private void SetStatusbarResolutionText() {
            if(this.ActiveCapture.Image != null) {
                this.StatusItemResolution.Enabled = true;
                // Example: a 1920×1080 image fills the STATUSBAR_RESOLUTION_BY pattern with 1920
                // and 1080. With no image the label is only greyed out and keeps its last text.
                this.StatusItemResolution.Text = string.Format(CultureInfo.InvariantCulture, Properties.Const.STATUSBAR_RESOLUTION_BY, this.ActiveCapture.Image.Width.ToString(CultureInfo.InvariantCulture), this.ActiveCapture.Image.Height.ToString(CultureInfo.InvariantCulture));
            } else {
                this.StatusItemResolution.Enabled = false;
            }
        }

        private void SetStatusbarCursorPositionText(Point position) {
            if(this.ImagePanel.Image != null) {
                // The caller passes image coordinates. The no-image branch resets the label to 0,0
                // and greys it out.
                this.StatusItemCursorPosition.Text = string.Format(CultureInfo.InvariantCulture, Properties.Const.STATUSBAR_CURSOR_POSITION, position.X, position.Y);
                this.StatusItemCursorPosition.Enabled = true;
            } else {
                this.StatusItemCursorPosition.Text = @"0,0";
                this.StatusItemCursorPosition.Enabled = false;
            }
        }

        /// <summary>
        /// Reapplies the saved background color, and enables the clean-background option only while
        /// desktop composition is on.
        /// </summary>
        internal void LoadOptions() {
            this.ActiveCapture.BackColor = Settings.Default.BackGroundColor;
            this.checkboxCleanBackground.Enabled = DwmApi.IsAeroEnabled( );
        }

        internal void ImageManipulated(Enums.ImageManipulation.ImageAction imageAction, Enums.ImageManipulation.SaveAction saveAction, Enums.ImageManipulation.UndoAction undoAction, Enums.Action action, Enums.ImageManipulation.ClipboardAction clipboardAction, Enums.ImageManipulation.PanelAction panelAction, Enums.ImageManipulation.PathAction pathAction, Enums.ImageManipulation.ToolsAction toolsAction, Enums.ImageManipulation.TitleBarAction titleBarAction) {
            // Only the CheckClipboard action continues. If the clipboard has no image, nothing
            // else happens: no undo, no flags, no title change. The undo state is the picture
            // shown before the clipboard image replaces it, so Undo gives that picture back.
            if(clipboardAction == Enums.ImageManipulation.ClipboardAction.CheckClipboard) {
                // The state is stored only when the clipboard actually holds an image and AddUndo
                // is set, and always before CheckClipboardForImage swaps the picture.
                if(ClipboardHoldsImage( ) && (undoAction & Enums.ImageManipulation.UndoAction.AddUndo) == Enums.ImageManipulation.UndoAction.AddUndo && this.undoManager.UndoAdd(this.ImagePanel.Image)) {
                    this.UndoEnabled = true;
                    this.RedoEnabled = false;
                }

                if(this.CheckClipboardForImage( )) {
                    // The AddUndo bit is cleared before the flags are passed on; otherwise the
                    // other overload would store the pasted image as a further undo state. The
                    // remaining undo bits pass through unchanged.
                    this.ImageManipulated(imageAction, saveAction, undoAction & ~Enums.ImageManipulation.UndoAction.AddUndo, action, panelAction, pathAction, toolsAction, titleBarAction);
                }
            }
        }

        /// <summary>
        /// Applies each flag group in turn. A test such as (x &amp; F) == F needs every bit of F to
        /// be set, so a combined value triggers each action whose bits it contains in full.
        /// </summary>
        internal void ImageManipulated(Enums.ImageManipulation.ImageAction imageAction, Enums.ImageManipulation.SaveAction saveAction, Enums.ImageManipulation.UndoAction undoAction, Enums.Action action, Enums.ImageManipulation.PanelAction panelAction, Enums.ImageManipulation.PathAction pathAction, Enums.ImageManipulation.ToolsAction toolsAction, Enums.ImageManipulation.TitleBarAction titleBarAction) {
            // When AddUndo is set, the panel image as it is now is stored. Callers that have
            // already changed the image store their state themselves and pass UpdateStatus
            // instead.
            if((undoAction & Enums.ImageManipulation.UndoAction.AddUndo) == Enums.ImageManipulation.UndoAction.AddUndo) {
                if(this.undoManager.UndoAdd(this.ImagePanel.Image)) {
                    this.UndoEnabled = true;
                    this.RedoEnabled = false;
                }
            }

            // Only values that include all the InvalidatePanel bits cause a redraw here.
            if((panelAction & Enums.ImageManipulation.PanelAction.InvalidatePanel) == Enums.ImageManipulation.PanelAction.InvalidatePanel) {
                this.ImagePanel.Invalidate( );
            }

            // The saved state is set before the title is rebuilt at the end, so the title reflects
            // it.
            switch(imageAction) {
                case Enums.ImageManipulation.ImageAction.MarkImageAsNotSaved:
                    SaveHelper.ImageIsSaved = false;
                    break;
                case Enums.ImageManipulation.ImageAction.MarkImageAsSaved:
                    SaveHelper.ImageIsSaved = true;
                    break;
            }

            switch(pathAction) {
                case Enums.ImageManipulation.PathAction.EmptyImagePath:
                    SaveHelper.EmptyCurrentFileProperties( );
                    break;
            }

            // Enable wins when both EnableSave and DisableSave are set, and with neither the
            // button stays as it is. Save As follows the same rule.
            if((saveAction & Enums.ImageManipulation.SaveAction.EnableSave) == Enums.ImageManipulation.SaveAction.EnableSave) {
                this.SaveEnabled = true;
            }
            else
                if((saveAction & Enums.ImageManipulation.SaveAction.DisableSave) == Enums.ImageManipulation.SaveAction.DisableSave) {
                    this.SaveEnabled = false;
                }

            if((saveAction & Enums.ImageManipulation.SaveAction.EnableSaveAs) == Enums.ImageManipulation.SaveAction.EnableSaveAs) {
                this.SaveAsEnabled = true;
            }
            else
                if((saveAction & Enums.ImageManipulation.SaveAction.DisableSaveAs) == Enums.ImageManipulation.SaveAction.DisableSaveAs) {
                    this.SaveAsEnabled = false;
                }

            // Enabling runs before unchecking, so a value with both turns the tools on and leaves
            // every drawing toggle off.
            if((toolsAction & Enums.ImageManipulation.ToolsAction.EnableTools) == Enums.ImageManipulation.ToolsAction.EnableTools) {
                this.EnableRibbonTools( );
            }

            if((toolsAction & Enums.ImageManipulation.ToolsAction.UncheckTools) == Enums.ImageManipulation.ToolsAction.UncheckTools) {
                this.ToggleOffRibbonDrawingTools( );
            }

            // The title is rebuilt last so that it sees the saved mark and the path set above.
            switch(titleBarAction) {
                case Enums.ImageManipulation.TitleBarAction.UpdateTitleBar:
                    this.Text = GetTitleBarText();
                    break;
            }
        }

        /// <summary>
        /// Runs on the update thread. It creates an About dialog kept out of the taskbar, asks it
        /// to check for an update with true, then closes it.
        /// </summary>
        internal void CheckForUpdate() {
            DialogAbout aboutDialog = new DialogAbout();
            aboutDialog.ShowInTaskbar = false;
            aboutDialog.CheckForUpdate(true);
            aboutDialog.Close( );
        }

        /// <summary>
        /// Monitor bounds are found first because the clamping below uses them. A saved position is
        /// used only when both location and size are non-zero, so a first start keeps the default
        /// placement.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            MonitorHelper.FindBounds( );
            if(Settings.Default.LocationAndSize.Location != new Point(0, 0) && Settings.Default.LocationAndSize.Size != new Size(0, 0)) {
                Point startingPoint = Settings.Default.LocationAndSize.Location;
                this.Location = Settings.Default.LocationAndSize.Location;
                this.Size = Settings.Default.LocationAndSize.Size;
                this.WindowState = Settings.Default.WindowStateMaximized;
                // Each edge is tested against the saved point. Example: saved X 5000, right bound
                // 3840 and width 400 move the window to X 3440. Top and bottom use <= and >=, so a
                // point exactly on either edge is also moved.
                if(startingPoint.X > MonitorHelper.Right) {
                    this.DesktopLocation = new Point(MonitorHelper.Right - this.Size.Width, this.Location.Y);
                }

                if(startingPoint.X < MonitorHelper.Left) {
                    this.DesktopLocation = new Point(MonitorHelper.Left, this.Location.Y);
                }

                if(startingPoint.Y <= MonitorHelper.Top) {
                    this.DesktopLocation = new Point(this.Location.X, MonitorHelper.Top);
                }

                if(startingPoint.Y >= MonitorHelper.Bottom) {
                    this.DesktopLocation = new Point(this.Location.X, MonitorHelper.Bottom - this.Size.Height);
                }
            }

            // Focus goes to the panel after the base load so that its KeyDown handler receives
            // shortcuts.
            base.OnLoad(e);
            this.ImagePanel.Select( );
        }

        protected override void WndProc(ref Message m) {
            switch(m.Msg) {
                // Composition can be switched on or off while the program runs, so the
                // clean-background option is re-evaluated on this message.
                case DwmApi.WM_DWMCOMPOSITIONCHANGED: // Windows Vista and 7
                    this.checkboxCleanBackground.Enabled = DwmApi.IsAeroEnabled( );
                    break;
            }

            base.WndProc(ref m);
        }

        protected override void OnFormClosing(FormClosingEventArgs e) {
            // The settings below are saved even when the close is cancelled.
            e.Cancel = !SaveHelper.CheckIfSavedBeforeQuit(this);

            Settings.Default.LocationAndSize = new Rectangle(this.Location, this.Size);
            // A minimized window is stored as Normal so the next start does not open minimized;
            // OnLoad reapplies the stored state.
            Settings.Default.WindowStateMaximized = this.WindowState == FormWindowState.Minimized ? FormWindowState.Normal : this.WindowState;
            Settings.Default.Save( );
            if(this.updateThread != null && !e.Cancel) {
                // The update check runs on its own thread, so it is aborted here rather than left
                // running after the window closes; a cancelled close leaves it running.
                this.updateThread.Abort( );
            }

            base.OnFormClosing(e);
        }

        /// <summary>
        /// promptForUpgrade is the saved FirstRun flag. On a first run, a save location that no
        /// longer exists is replaced by the user's documents folder.
        /// </summary>
        private void FirstRun(bool promptForUpgrade) {
            if(promptForUpgrade) {
                // Ensure that the custom save location persists
                if(!Directory.Exists(Settings.Default.DefaultSaveLocation)) {
                    Settings.Default.DefaultSaveLocation = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
            }

            // GetPreviousVersion returns null when no earlier install stored this setting. With an
            // earlier version on a first run, Upgrade copies the earlier settings in and FirstRun
            // is cleared. Without one, FirstRun is cleared and saved on every start. With an
            // earlier version on a later run, nothing changes.
            object previousVersion = Settings.Default.GetPreviousVersion(Properties.Const.UPGRADE_SETTINGCHECK);
            if(previousVersion != null)
            {
                if(promptForUpgrade) {
                    Settings.Default.Upgrade( );
                    Settings.Default.FirstRun = false;
                    Settings.Default.Save( );
                }
            }
            else {
                Settings.Default.FirstRun = false;
                Settings.Default.Save( );
            }
        }

        private void CopyImageToClipBoard() {
            // Without an image nothing is placed on the clipboard, and whatever it held stays.
            if(this.ActiveCapture.Image != null) {
                // A clone goes to the clipboard so later edits or disposal of the panel image do
                // not affect it. Wrapped in a DataObject, it is also held under its type's name, the one
                // form of an image that mono's X11 clipboard carries.
                Clipboard.SetDataObject(new DataObject(this.ActiveCapture.Image.Clone( )));
            }
        }

        // Mono's X11 clipboard carries an image only under its type's name (see CopyImageToClipBoard).
        private static Boolean ClipboardHoldsImage() {
            return Clipboard.ContainsImage( ) || Clipboard.ContainsData(typeof(Bitmap).FullName);
        }

        private void PasteImageFromClipBoard() {
            // Pasting goes through the clipboard overload of ImageManipulated. When
            // PasteAsNewCapture is on, the stored file path is emptied so the pasted image has
            // none; otherwise it keeps the path of the image it replaced.
            this.ImageManipulated(Enums.ImageManipulation.ImageAction.MarkImageAsNotSaved, Enums.ImageManipulation.SaveAction.EnableSave, Enums.ImageManipulation.UndoAction.AddUndoAndUpdateStatus, Enums.Action.Paste, Enums.ImageManipulation.ClipboardAction.CheckClipboard, Enums.ImageManipulation.PanelAction.InvalidateAndCheckSize, Settings.Default.PasteAsNewCapture ? Enums.ImageManipulation.PathAction.EmptyImagePath : Enums.ImageManipulation.PathAction.None, Enums.ImageManipulation.ToolsAction.EnableAndUncheckTools, Enums.ImageManipulation.TitleBarAction.UpdateTitleBar);
        }

        private void Undo() {
            // The undo manager receives the current image and returns an earlier state, or null
            // when none is left, in which case nothing changes. The returned bitmap is disposed by
            // the using block, so the panel takes a clone.
            using(Bitmap changes = this.undoManager.UndoChanges(this.ActiveCapture.Image)) {
                if(changes != null) {
                    this.ActiveCapture.Image = ( Bitmap )changes.Clone( );
                    this.RedoEnabled = true;

                    // determine the number of undo's remaining and disable the undo button if there are no more undo's to do
                    if(this.undoManager.UndoStates == 1) {
                        this.UndoEnabled = false;
                    }

                    // refresh the drawing manager (if available)
                    if(this.drawingManager != null) {
                        // The pen, rectangle, text and ellipse tools hold a Graphics over the
                        // replaced bitmap, so their manager is rebuilt over the restored one; a
                        // crop manager is kept as it is.
                        if(this.toggleButtonPen.BooleanValue || this.toggleButtonRectangle.BooleanValue || this.toggleButtonText.BooleanValue || this.toggleButtonEllipse.BooleanValue) {
                            this.drawingManager.Dispose( );
                            this.drawingManager = new DrawingManager(Graphics.FromImage(this.ActiveCapture.Image));
                        }
                    }
                }
            }
        }

        private void Redo() {
            // Mirror of Undo: a restored state enables Undo, and Redo is disabled once no redo
            // states remain.
            using(Bitmap changes = this.undoManager.RedoChanges(this.ActiveCapture.Image)) {
                if(changes != null) {
                    this.ActiveCapture.Image = ( Bitmap )changes.Clone( );
                    this.UndoEnabled = true;

                    if(this.undoManager.RedoStates == 0) {
                        this.RedoEnabled = false;
                    }

                    // refresh the drawing manager (if available)
                    if(this.drawingManager != null) {
                        if(this.toggleButtonPen.BooleanValue || this.toggleButtonRectangle.BooleanValue || this.toggleButtonText.BooleanValue || this.toggleButtonEllipse.BooleanValue) {
                            this.drawingManager.Dispose( );
                            this.drawingManager = new DrawingManager(Graphics.FromImage(this.ActiveCapture.Image));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives the new Graphics to a manager when the tool is now checked, disposing any earlier
        /// manager first. When the tool is unchecked, it disposes the manager, if any, and unchecks
        /// all tools. Example: with Pen on, pressing Rectangle disposes the pen's manager and
        /// builds a new one on the new Graphics.
        /// </summary>
        private void StartingDrawing(Graphics graphicsObject, bool isToolChecked) {
            if(this.drawingManager == null) {
                if(isToolChecked) {
                    this.drawingManager = new DrawingManager(graphicsObject);
                }
            } else
                if(this.drawingManager != null) {
                    if(isToolChecked) {
                        this.drawingManager.Dispose( );
                        this.drawingManager = null;
                        this.drawingManager = new DrawingManager(graphicsObject);
                    }
                }

            // Reached only when a manager exists and the pressed tool was just switched off.
            if(this.drawingManager != null && !isToolChecked) {
                this.ActiveCapture.Cursor = Cursors.Default;
                this.drawingManager.Dispose( );
                this.drawingManager = null;

                // Uncheck all drawing tools
                this.ToggleOffRibbonDrawingTools( );
            }

            // A Graphics that no manager took is not needed.
            if(!isToolChecked) {
                graphicsObject.Dispose( );
            }
        }

        private void ToggleCursor(Cursor cursor, bool enabled) {
            this.ActiveCapture.Cursor = enabled ? cursor : Cursors.Default;
        }

        /// <summary>
        /// Each menu item carries its action name in Tag; a Tag that the helper cannot map to an
        /// Edit value does nothing.
        /// </summary>
        private void EditMenu_Click(object sender, EventArgs e) {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if(item != null) {
                if(EnumHelper.ObjectIsEnum<Enums.MenuItems.Edit>(item.Tag)) {
                    switch(EnumHelper.GetEnumFromObject<Enums.MenuItems.Edit>(item.Tag)) {
                        case Enums.MenuItems.Edit.Copy:
                            this.CopyImageToClipBoard( );
                            break;
                        case Enums.MenuItems.Edit.Paste:
                            this.PasteImageFromClipBoard( );
                            break;
                        case Enums.MenuItems.Edit.Undo:
                            this.Undo( );
                            break;
                        case Enums.MenuItems.Edit.Redo:
                            this.Redo( );
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Same Tag lookup as EditMenu_Click, mapped to View values for the three zoom items.
        /// </summary>
        private void ViewMenu_Click(object sender, EventArgs e) {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if(item != null) {
                if(EnumHelper.ObjectIsEnum<Enums.MenuItems.View>(item.Tag)) {
                    switch(EnumHelper.GetEnumFromObject<Enums.MenuItems.View>(item.Tag)) {
                        case Enums.MenuItems.View.ZoomIn:
                            this.ActiveCapture.ZoomIn( );
                            break;
                        case Enums.MenuItems.View.ZoomOut:
                            this.ActiveCapture.ZoomOut( );
                            break;
                        case Enums.MenuItems.View.ZoomReset:
                            this.ActiveCapture.ZoomReset( );
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Every shortcut is tested in its own if, not in an else chain, so two settings bound to
        /// the same key both run. Escape unchecks the tools on top of any shortcut bound to it.
        /// </summary>
        private void MainWindow_KeyDown(object sender, KeyEventArgs e) {
            if(e.KeyCode == Keys.Escape) {
                this.ToggleOffRibbonDrawingTools( );
            }

            // The capture shortcuts mirror the ribbon capture handlers.
            if(e.KeyData == Settings.Default.ShortcutCaptureAll) {
                this.ImagePanel.Image = CaptureHelper.CaptureFullScreen(this, Enums.MenuItems.Capture.CaptureAll);
            }

            if(e.KeyData == Settings.Default.ShortcutCaptureArea) {
                this.ImagePanel.Image = CaptureHelper.CaptureAreaScreen(this, Enums.MenuItems.Capture.CaptureArea);
            }

            if(e.KeyData == Settings.Default.ShortcutCaptureObject) {
                this.ImagePanel.Image = CaptureHelper.CaptureObjectOrWindow(this, Enums.MenuItems.Capture.CaptureObject);
            }

            if(e.KeyData == Settings.Default.ShortcutCaptureWindow) {
                this.ImagePanel.Image = CaptureHelper.CaptureObjectOrWindow(this, Enums.MenuItems.Capture.CaptureWindow);
            }

            if(e.KeyData == Settings.Default.ShortcutCopy) {
                this.CopyImageToClipBoard( );
            }

            if(e.KeyData == Settings.Default.ShortcutCrop && this.toggleButtonCrop.Enabled) {
                // Shortcuts flip the toggle themselves before reusing the ribbon path, because no
                // ribbon event fires for a key press; like the ribbon, they wait for an image.
                this.toggleButtonCrop.BooleanValue = !this.toggleButtonCrop.BooleanValue;
                this.ToggleOffRibbonDrawingTools(this.toggleButtonCrop, "Crop");
                this.StartingDrawing(Graphics.FromImage(this.ActiveCapture.Image), this.toggleButtonCrop.BooleanValue);
                this.ToggleCursor(Cursors.Cross, this.toggleButtonCrop.BooleanValue);
            }

            if(e.KeyData == Settings.Default.ShortcutDelayedCaptureAll) {
                this.ImagePanel.Image = CaptureHelper.CaptureFullScreen(this, Enums.MenuItems.Capture.CaptureAllDelay);
            }

            if(e.KeyData == Settings.Default.ShortcutDelayedCaptureArea) {
                this.ImagePanel.Image = CaptureHelper.CaptureAreaScreen(this, Enums.MenuItems.Capture.CaptureAreaDelay);
            }

            if(e.KeyData == Settings.Default.ShortcutDelayedCaptureObject) {
                this.ImagePanel.Image = CaptureHelper.CaptureObjectOrWindow(this, Enums.MenuItems.Capture.CaptureObjectDelay);
            }

            if(e.KeyData == Settings.Default.ShortcutDelayedCaptureWindow) {
                this.ImagePanel.Image = CaptureHelper.CaptureObjectOrWindow(this, Enums.MenuItems.Capture.CaptureWindowDelay);
            }

            // The pen, rectangle and ellipse shortcuts set the pen color and size first, as their
            // ribbon handlers do.
            if(e.KeyData == Settings.Default.ShortcutEllipse && this.toggleButtonEllipse.Enabled) {
                DrawingManager.PenColor = Settings.Default.CustomColor;
                DrawingManager.PenSize = ( int )Settings.Default.CustomToolSize;
                this.toggleButtonEllipse.BooleanValue = !this.toggleButtonEllipse.BooleanValue;
                this.ToggleOffRibbonDrawingTools(this.toggleButtonEllipse, "Ellipse");
                this.StartingDrawing(Graphics.FromImage(this.ActiveCapture.Image), this.toggleButtonEllipse.BooleanValue);
                this.ToggleCursor(Cursors.Cross, this.toggleButtonEllipse.BooleanValue);
            }

            if(e.KeyData == Settings.Default.ShortcutHelp) {
                HelpHelper.OpenHelp(this);
            }

            if(e.KeyData == Settings.Default.ShortcutPaste) {
                this.PasteImageFromClipBoard( );
            }

            if(e.KeyData == Settings.Default.ShortcutPen && this.toggleButtonPen.Enabled) {
                DrawingManager.PenColor = Settings.Default.CustomColor;
                DrawingManager.PenSize = ( int )Settings.Default.CustomToolSize;
                this.toggleButtonPen.BooleanValue = !this.toggleButtonPen.BooleanValue;
                this.ToggleOffRibbonDrawingTools(this.toggleButtonPen, "Pen");
                this.StartingDrawing(Graphics.FromImage(this.ActiveCapture.Image), this.toggleButtonPen.BooleanValue);
                this.ToggleCursor(Cursors.Cross, this.toggleButtonPen.BooleanValue);
            }

            if(e.KeyData == Settings.Default.ShortcutQuickCapture) {
                Enums.MenuItems.Capture quickSnipMode = EnumHelper.GetEnumFromObject<Enums.MenuItems.Capture>(Settings.Default.QuickSnipMode);
                // & binds tighter than ^, so this is quickSnipMode ^ (quickSnipMode & Delay): the
                // Delay bits are cleared and the base mode is left for the switch, while the
                // helper still gets the full mode, delay included. A result that matches none of
                // the four cases does nothing.
                Enums.MenuItems.Capture quickCaptureMode = quickSnipMode ^ quickSnipMode & Enums.MenuItems.Capture.Delay;
                switch(quickCaptureMode) {
                    case Enums.MenuItems.Capture.CaptureAll:
                        this.ImagePanel.Image = CaptureHelper.CaptureFullScreen(this, quickSnipMode);
                        break;
                    case Enums.MenuItems.Capture.CaptureArea:
                        this.ImagePanel.Image = CaptureHelper.CaptureAreaScreen(this, quickSnipMode);
                        break;
                    case Enums.MenuItems.Capture.CaptureWindow:
                        this.ImagePanel.Image = CaptureHelper.CaptureObjectOrWindow(this, quickSnipMode);
                        break;
                    case Enums.MenuItems.Capture.CaptureObject:
                        this.ImagePanel.Image = CaptureHelper.CaptureObjectOrWindow(this, quickSnipMode);
                        break;
                }
            }

            if(e.KeyData == Settings.Default.ShortcutRectangle && this.toggleButtonRectangle.Enabled) {
                DrawingManager.PenColor = Settings.Default.CustomColor;
                DrawingManager.PenSize = ( int )Settings.Default.CustomToolSize;
                this.toggleButtonRectangle.BooleanValue = !this.toggleButtonRectangle.BooleanValue;
                this.ToggleOffRibbonDrawingTools(this.toggleButtonRectangle, "Rectangle");
                this.StartingDrawing(Graphics.FromImage(this.ActiveCapture.Image), this.toggleButtonRectangle.BooleanValue);
                this.ToggleCursor(Cursors.Cross, this.toggleButtonRectangle.BooleanValue);
            }

            if(e.KeyData == Settings.Default.ShortcutRedo) {
                this.Redo( );
            }

            // Resize, trim, save, undo and redo shortcuts have no Enabled check, unlike the
            // drawing tool shortcuts.
            if(e.KeyData == Settings.Default.ShortcutResize) {
                this.ResizeImage( );
            }

            if(e.KeyData == Settings.Default.ShortcutSave) {
                SaveHelper.CheckIfSaved(this);
            }

            if(e.KeyData == Settings.Default.ShortcutSaveAs) {
                SaveHelper.SavePanelImageAs(this);
            }

            if(e.KeyData == Settings.Default.ShortcutText && this.toggleButtonText.Enabled) {
                this.toggleButtonText.BooleanValue = !this.toggleButtonText.BooleanValue;
                this.ToggleOffRibbonDrawingTools(this.toggleButtonText, "Text");
                this.StartingDrawing(Graphics.FromImage(this.ActiveCapture.Image), this.toggleButtonText.BooleanValue);
                this.ToggleCursor(Cursors.IBeam, this.toggleButtonText.BooleanValue);
            }

            if(e.KeyData == Settings.Default.ShortcutTrim) {
                this.TrimImage( );
            }

            if(e.KeyData == Settings.Default.ShortcutUndo) {
                this.Undo( );
            }
        }

        /// <summary>
        /// Left button only. The pen stores its undo state when a stroke starts because it draws on
        /// the bitmap as the mouse moves; the shape tools and crop store theirs on mouse up.
        /// </summary>
        private void PanelCapture_MouseDown(object sender, MouseEventArgs e) {
            if(e.Button == MouseButtons.Left) {
                if(this.drawingManager != null && this.toggleButtonPen.BooleanValue) {
                    this.drawingManager.MouseDown = true;
                    this.drawingManager.AddUndoState = true;

                    if(this.undoManager.UndoAdd(this.ImagePanel.Image)) {
                        this.UndoEnabled = true;
                        this.RedoEnabled = false;
                    }
                }

                if(this.drawingManager != null) {
                    if(this.toggleButtonCrop.BooleanValue || this.toggleButtonRectangle.BooleanValue || this.toggleButtonEllipse.BooleanValue) {
                        // The rubber band keeps panel coordinates for drawing on screen, while the
                        // drawing start keeps image coordinates, which MouseCoordinates derives
                        // from the panel point.
                        this.drawingManager.ClickCoordsRubberband = e.Location;
                        this.drawingManager.ClickCoordsDrawing = this.ImagePanel.MouseCoordinates(e.Location);
                        this.drawingManager.MouseDown = true;
                    }
                }
            }
        }

        private void PanelCapture_MouseMove(object sender, MouseEventArgs e) {
            // Drawing updates require the line be drawn in this event to appear on screen as they are moving the mouse (not the point that was clicked)
            if(this.drawingManager != null && this.toggleButtonPen.BooleanValue) {
                this.drawingManager.DrawPen(this.ImagePanel.MouseCoordinates(e.Location));
                this.ImagePanel.Invalidate( );
            }

            if(this.drawingManager != null) {
                if(this.toggleButtonCrop.BooleanValue || this.toggleButtonRectangle.BooleanValue) {
                    // The crop and rectangle previews are XOR outlines drawn through a temporary
                    // Graphics of the panel, not on the bitmap, so they need no undo state.
                    using(Graphics graphics = this.ActiveCapture.CreateGraphics( )) {
                        this.drawingManager.DrawXorRectangle(graphics, e.Location);
                    }
                }
            }

            if(this.drawingManager != null && this.toggleButtonEllipse.BooleanValue) {
                using(Graphics graphics = this.ActiveCapture.CreateGraphics( )) {
                    this.drawingManager.DrawXorEllipse(graphics, e.Location);
                }
            }

            // The cursor position is shown only while the point lies inside the image. Example:
            // for an 800×600 image, (799, 599) is shown but (800, 10) is not, because X must stay
            // below Width; the label then keeps its last value.
            if(this.ImagePanel.Image != null) {
                Point imageCoordinates = this.ImagePanel.MouseCoordinates(e.Location);
                if(imageCoordinates.X >= 0 && imageCoordinates.X < this.ImagePanel.Image.Width && imageCoordinates.Y >= 0 && imageCoordinates.Y < this.ImagePanel.Image.Height) {
                    this.SetStatusbarCursorPositionText(imageCoordinates);
                }
            }
        }

        /// <summary>
        /// Each tool is tested in turn, and each branch tests the manager for null, because the
        /// text branch sets it to null.
        /// </summary>
        private void PanelCapture_MouseUp(object sender, MouseEventArgs e) {
            if(e.Button == MouseButtons.Left) {
                if(this.drawingManager != null && this.toggleButtonPen.BooleanValue) {
                    this.drawingManager.MouseDown = false;
                    // The last pen point is reset so the next stroke does not join this one.
                    // UpdateStatus is passed without AddUndo because the state was stored on mouse
                    // down.
                    this.drawingManager.LastPenDrawingPoint = Point.Empty;
                    this.ImageManipulated(Enums.ImageManipulation.ImageAction.MarkImageAsNotSaved, Enums.ImageManipulation.SaveAction.EnableSave, Enums.ImageManipulation.UndoAction.UpdateStatus, Enums.Action.None, Enums.ImageManipulation.PanelAction.InvalidatePanel, Enums.ImageManipulation.PathAction.None, Enums.ImageManipulation.ToolsAction.None, Enums.ImageManipulation.TitleBarAction.UpdateTitleBar);
                }

                if(this.drawingManager != null && this.toggleButtonCrop.BooleanValue) {
                    this.drawingManager.MouseDown = false;
                    // The crop area comes from the start and end image points. An area with zero
                    // width or height crops nothing and leaves the tool on.
                    Rectangle area = DrawingManager.CalculateRectangle(this.drawingManager.ClickCoordsDrawing, this.ImagePanel.MouseCoordinates(e.Location));
                    if(area.Width > 0 && area.Height > 0) {
                        if(this.undoManager.UndoAdd(this.ImagePanel.Image)) {
                            this.UndoEnabled = true;
                            this.RedoEnabled = false;
                        }

                        // CropHelper returns the bitmap that replaces the panel image. The manager
                        // is then disposed, and UncheckTools switches the toggles off.
                        this.ActiveCapture.Image = CropHelper.CropImage(this.ActiveCapture.Image, area);
                        this.drawingManager.UnClickCoordsRubberband = Point.Empty;
                        this.drawingManager.Dispose( );
                        this.ImageManipulated(Enums.ImageManipulation.ImageAction.MarkImageAsNotSaved, Enums.ImageManipulation.SaveAction.EnableSave, Enums.ImageManipulation.UndoAction.UpdateStatus, Enums.Action.None, Enums.ImageManipulation.PanelAction.InvalidateAndCheckSize, Enums.ImageManipulation.PathAction.None, Enums.ImageManipulation.ToolsAction.UncheckTools, Enums.ImageManipulation.TitleBarAction.UpdateTitleBar);
                    }
                }

                if(this.drawingManager != null && this.toggleButtonRectangle.BooleanValue) {
                    Point imageCoordinates = this.ImagePanel.MouseCoordinates(e.Location);

                    // Both X and Y must differ from the start point, so a drag along a straight
                    // line draws nothing. Example: from (10, 10) to (50, 10) keeps Y equal and
                    // nothing is drawn, while from (10, 10) to (50, 40) draws.
                    if(this.drawingManager.ClickCoordsDrawing.X != imageCoordinates.X && this.drawingManager.ClickCoordsDrawing.Y != imageCoordinates.Y) {
                        if(this.undoManager.UndoAdd(this.ImagePanel.Image)) {
                            this.UndoEnabled = true;
                            this.RedoEnabled = false;
                        }

                        this.drawingManager.DrawRectangle(this.ImagePanel.MouseCoordinates(e.Location));
                        this.ImageManipulated(Enums.ImageManipulation.ImageAction.MarkImageAsNotSaved, Enums.ImageManipulation.SaveAction.EnableSave, Enums.ImageManipulation.UndoAction.UpdateStatus, Enums.Action.None, Enums.ImageManipulation.PanelAction.InvalidatePanel, Enums.ImageManipulation.PathAction.None, Enums.ImageManipulation.ToolsAction.None, Enums.ImageManipulation.TitleBarAction.UpdateTitleBar);
                    }

                    // The press is ended and the rubber band cleared whether or not a shape was
                    // drawn, so the rectangle tool stays ready for the next drag.
                    this.drawingManager.MouseDown = false;
                    this.drawingManager.UnClickCoordsRubberband = Point.Empty;
                }

                if(this.drawingManager != null && this.toggleButtonEllipse.BooleanValue) {
                    Point imageCoordinates = this.ImagePanel.MouseCoordinates(e.Location);

                    // Same straight-line rule as the rectangle branch.
                    if(this.drawingManager.ClickCoordsDrawing.X != imageCoordinates.X && this.drawingManager.ClickCoordsDrawing.Y != imageCoordinates.Y) {
                        if(this.undoManager.UndoAdd(this.ImagePanel.Image)) {
                            this.UndoEnabled = true;
                            this.RedoEnabled = false;
                        }

                        this.drawingManager.DrawEllipse(this.ImagePanel.MouseCoordinates(e.Location));
                        this.ImageManipulated(Enums.ImageManipulation.ImageAction.MarkImageAsNotSaved, Enums.ImageManipulation.SaveAction.EnableSave, Enums.ImageManipulation.UndoAction.UpdateStatus, Enums.Action.None, Enums.ImageManipulation.PanelAction.InvalidatePanel, Enums.ImageManipulation.PathAction.None, Enums.ImageManipulation.ToolsAction.None, Enums.ImageManipulation.TitleBarAction.UpdateTitleBar);
                    }

                    this.drawingManager.MouseDown = false;
                    this.drawingManager.UnClickCoordsRubberband = Point.Empty;
                }

                if(this.drawingManager != null && this.toggleButtonText.BooleanValue) {
                    // The text dialog opens modally at the screen point of the click; the text and
                    // font are read back from DrawingManager's static fields after it closes.
                    using(ToolDialogText textDialog = new ToolDialogText(this.ImagePanel.PointToScreen(e.Location))) {
                        textDialog.ShowDialog( );
                    }

                    // Empty text draws nothing and stores no undo state.
                    if(DrawingManager.InputText.Length > 0) {
                        if(this.undoManager.UndoAdd(this.ImagePanel.Image)) {
                            this.UndoEnabled = true;
                            this.RedoEnabled = false;
                        }

                        this.drawingManager.DrawText(this.ImagePanel.MouseCoordinates(e.Location), DrawingManager.InputText, DrawingManager.InputFont);
                        this.ImageManipulated(Enums.ImageManipulation.ImageAction.MarkImageAsNotSaved, Enums.ImageManipulation.SaveAction.EnableSave, Enums.ImageManipulation.UndoAction.UpdateStatus, Enums.Action.None, Enums.ImageManipulation.PanelAction.InvalidatePanel, Enums.ImageManipulation.PathAction.None, Enums.ImageManipulation.ToolsAction.None, Enums.ImageManipulation.TitleBarAction.UpdateTitleBar);
                    }

                    // The text tool acts on one click: its manager is disposed and all tools are
                    // unchecked afterwards, whether or not text was drawn.
                    this.drawingManager.Dispose( );
                    this.drawingManager = null;
                    this.ToggleOffRibbonDrawingTools( );
                }
            }
        }

        /// <summary>
        /// Copy depends on an image in the panel and Paste on an image in the clipboard, so both
        /// are set each time the menu opens; Undo and Redo keep the state set by the edit paths.
        /// </summary>
        private void ContextMenu_Opening(object sender, EventArgs e) {
            bool enabled = this.ActiveCapture.Image != null;
            this.ContextItemCapturePanelCopy.Enabled = enabled;
            this.ContextItemCapturePanelPaste.Enabled = ClipboardHoldsImage( );
        }

        /// <summary>
        /// A new image resets the zoom and the status labels, and new Point() gives (0, 0). Visible
        /// owned forms are then brought forward and this form is selected.
        /// </summary>
        void ImagePanel_ImageChanged(object sender, EventArgs e)
        {
            this.ActiveCapture.ZoomReset();
            this.SetStatusbarResolutionText();
            this.SetStatusbarCursorPositionText(new Point());
            foreach (var child in this.OwnedForms)
            {
                if (child != null)
                {
                    if (child.Visible)
                    {
                        child.BringToFront();
                    }
                }
            }
            this.Select();
        }

        void ImagePanel_ZoomedChanged(object sender, EventArgs e) {
            if(this.ActiveCapture.Image != null) {
                this.StatusItemZoom.Enabled = true;
                if(this.ActiveCapture.Zoom > 1.0F) {
                    // The format "0." shows no decimals. Example: zoom 1.5 gives 150%, 1.333 gives
                    // 133% and 0.25 gives 25%.
                    this.StatusItemZoom.Text = (this.ActiveCapture.Zoom * 100).ToString("0.") + "%";
                }
                else
                    this.StatusItemZoom.Text = (this.ActiveCapture.Zoom * 100).ToString("0.") + "%";
            }
        }

        /// <summary>
        /// Supplied to the ribbon library through IRibbonForm so that it can attach to this window.
        /// </summary>
        public IntPtr WindowHandle {
            get {
                return this.Handle;
            }
        }

        public void RibbonHeightUpdated(int newHeight) {
            // Called by the ribbon library when its height changes, so the split line sits just
            // below the ribbon. Example: height 100 with splitter width 1 gives a distance of 99,
            // the starting value set in InitializeComponent.
            this.splitContainer.SplitterDistance = newHeight - this.splitContainer.SplitterWidth;
        }

        /// <summary>
        /// The dialog helper receives the current bitmap and returns a bitmap or null, and a null
        /// result shows the no-image error. The returned bitmap is disposed when the using block
        /// ends, so the panel always takes a clone of it.
        /// </summary>
        private void ResizeImage() {
            using(Bitmap workingImage = FormHelper.CallResizeDialog(this.ActiveCapture.Image)) {
                if(workingImage != null) {
                    // When a different bitmap comes back, the current one is passed to UndoAdd,
                    // then disposed and replaced. When the same bitmap comes back, the panel gets
                    // a copy with no undo or saved-state change, and the using block then disposes
                    // the returned bitmap.
                    if(this.ActiveCapture.Image != workingImage) {
                        if(this.undoManager.UndoAdd(this.ActiveCapture.Image)) {
                            this.UndoEnabled = true;
                            this.RedoEnabled = false;
                        }

                        this.ActiveCapture.Image.Dispose( );
                        this.ActiveCapture.Image = ( Bitmap )workingImage.Clone( );
                        this.ImageManipulated(Enums.ImageManipulation.ImageAction.MarkImageAsNotSaved, Enums.ImageManipulation.SaveAction.EnableSave, Enums.ImageManipulation.UndoAction.UpdateStatus, Enums.Action.Resize, Enums.ImageManipulation.PanelAction.CheckPanelSize, Enums.ImageManipulation.PathAction.None, Enums.ImageManipulation.ToolsAction.UncheckTools, Enums.ImageManipulation.TitleBarAction.UpdateTitleBar);
                    }
                    else {
                        this.ActiveCapture.Image = ( Bitmap )workingImage.Clone( );
                    }
                }
                else {
                    MessageBox.Show(this, Properties.Const.DIALOG_ERROR_NOIMAGE_TEXT, AssemblyHelper.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
                }
            }
        }

        private void TrimImage() {
            // Trim follows the same path as ResizeImage, with Trim as the action passed to
            // ImageManipulated.
            using(Bitmap workingImage = FormHelper.CallTrimDialog(this.ActiveCapture.Image)) {
                if(workingImage != null) {
                    if(this.ActiveCapture.Image != workingImage) {
                        if(this.undoManager.UndoAdd(this.ActiveCapture.Image)) {
                            this.UndoEnabled = true;
                            this.RedoEnabled = false;
                        }

                        this.ActiveCapture.Image.Dispose( );
                        this.ActiveCapture.Image = ( Bitmap )workingImage.Clone( );
                        this.ImageManipulated(Enums.ImageManipulation.ImageAction.MarkImageAsNotSaved, Enums.ImageManipulation.SaveAction.EnableSave, Enums.ImageManipulation.UndoAction.UpdateStatus, Enums.Action.Trim, Enums.ImageManipulation.PanelAction.CheckPanelSize, Enums.ImageManipulation.PathAction.None, Enums.ImageManipulation.ToolsAction.UncheckTools, Enums.ImageManipulation.TitleBarAction.UpdateTitleBar);
                    }
                    else {
                        this.ActiveCapture.Image = ( Bitmap )workingImage.Clone( );
                    }
                }
                else {
                    MessageBox.Show(this, Properties.Const.DIALOG_ERROR_NOIMAGE_TEXT, AssemblyHelper.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
                }
            }
        }
    }
}
