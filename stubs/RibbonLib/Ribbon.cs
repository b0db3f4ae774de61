// STAND-IN: this file replaces the ribbon wrapper library and the Windows Ribbon Framework under
// it, which exist only on Windows. It is not the ribbon's renderer. It reads the ribbon markup
// named by ResourceName from the form's assembly and shows the application menu and each tab as a
// menu whose items are the markup's commands, labelled from the markup and enabled and checked as
// their controls say. Choosing an item does what the framework does: a toggle or check box flips
// BooleanValue, the colour picker lets the user choose a colour, then ExecuteEvent is raised.
namespace RibbonLib
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using RibbonLib.Controls;

    /// <summary>The form that hosts the ribbon.</summary>
    public interface IRibbonForm
    {
        /// <summary>
        /// WindowHandle is never read in this stub, while the ribbon library passes the form's
        /// handle to the Windows Ribbon Framework to host the ribbon in that window.
        /// </summary>
        IntPtr WindowHandle { get; }

        void RibbonHeightUpdated(int newHeight);
    }

    /// <summary>The ribbon control: a menu bar built from the markup.</summary>
    public class Ribbon : Control
    {
        private readonly Dictionary<uint, BaseRibbonControl> controls = new Dictionary<uint, BaseRibbonControl>();
        private readonly MenuStrip menu = new MenuStrip();

        public Ribbon()
        {
            this.Dock = DockStyle.Top;
            this.menu.Dock = DockStyle.Fill;
            this.menu.KeyDown += (sender, e) => this.OnKeyDown(e);
            this.Controls.Add(this.menu);
        }

        /// <summary>
        /// Minimized is only stored here and nothing reads it, so setting it leaves the menu as it
        /// is, whereas in the ribbon library it collapses or restores the ribbon.
        /// </summary>
        public bool Minimized { get; set; }

        public string ResourceName { get; set; }

        public string ShortcutTableResourceName { get; set; }

        internal void Register(BaseRibbonControl control)
        {
            this.controls[control.CommandId] = control;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            Form form = this.FindForm();
            if (this.menu.Items.Count > 0 || form == null || this.ResourceName == null)
            {
                return;
            }

            XDocument markup;
            using (var stream = form.GetType().Assembly.GetManifestResourceStream(this.ResourceName))
            {
                markup = XDocument.Load(stream);
            }

            var labels = markup.Descendants().Where(e => e.Name.LocalName == "Command").ToDictionary(e => (string)e.Attribute("Name"));
            foreach (XElement view in markup.Descendants().Where(e => e.Name.LocalName == "ApplicationMenu" || e.Name.LocalName == "Tab" || e.Name.LocalName == "HelpButton"))
            {
                ToolStripMenuItem top = this.CreateItem(view, labels);
                foreach (XElement group in view.Elements().Where(e => e.Name.LocalName.EndsWith("Group", StringComparison.Ordinal)))
                {
                    if (top.DropDownItems.Count > 0)
                    {
                        top.DropDownItems.Add(new ToolStripSeparator());
                    }

                    if (group.Attribute("CommandName") != null)
                    {
                        top.DropDownItems.Add(new ToolStripLabel(Label(group, labels)) { Name = (string)group.Attribute("CommandName"), Font = new System.Drawing.Font(this.menu.Font, System.Drawing.FontStyle.Bold) });
                    }

                    top.DropDownItems.AddRange(group.Elements().Select(e => (ToolStripItem)this.CreateItem(e, labels)).ToArray());
                }

                top.DropDownOpening += (sender, e) => this.Refresh(top.DropDownItems);
                this.menu.Items.Add(top);
            }

            this.Height = this.menu.PreferredSize.Height;
            var ribbonForm = form as IRibbonForm;
            if (ribbonForm != null)
            {
                ribbonForm.RibbonHeightUpdated(this.Height);
            }
        }

        private static string Label(XElement element, Dictionary<string, XElement> labels)
        {
            XElement command = labels[(string)element.Attribute("CommandName")];
            return (string)command.Attribute("LabelTitle") ?? (string)command.Attribute("Name");
        }

        private ToolStripMenuItem CreateItem(XElement element, Dictionary<string, XElement> labels)
        {
            XElement command = labels[(string)element.Attribute("CommandName")];
            var item = new ToolStripMenuItem(Label(element, labels)) { Name = (string)command.Attribute("Name"), Tag = (uint)command.Attribute("Id") };
            if (element.Name.LocalName == "DropDownButton")
            {
                item.DropDownItems.AddRange(element.Elements().Select(e => (ToolStripItem)this.CreateItem(e, labels)).ToArray());
                item.DropDownOpening += (sender, e) => this.Refresh(item.DropDownItems);
            }
            else if (element.Name.LocalName != "ApplicationMenu" && element.Name.LocalName != "Tab")
            {
                // A command with no control in the program still toggles, as the framework does.
                item.CheckOnClick = !this.controls.ContainsKey((uint)item.Tag) && element.Name.LocalName == "ToggleButton";
                item.Click += (sender, e) =>
                {
                    BaseRibbonControl control;
                    if (this.controls.TryGetValue((uint)item.Tag, out control) && control.Enabled)
                    {
                        // The command runs once the menu has closed, as the ribbon's do.
                        this.BeginInvoke((MethodInvoker)control.Execute);
                    }
                };
            }

            return item;
        }

        private void Refresh(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                BaseRibbonControl control;
                if (item.Tag is uint && this.controls.TryGetValue((uint)item.Tag, out control))
                {
                    item.Enabled = control.Enabled;
                    var toggle = control as IBooleanValueProvider;
                    if (toggle != null)
                    {
                        ((ToolStripMenuItem)item).Checked = toggle.BooleanValue;
                    }
                }
            }
        }
    }
}

namespace RibbonLib.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using RibbonLib.Controls.Events;
    using RibbonLib.Controls.Properties;
    using RibbonLib.Interop;

    /// <summary>What every command control shares: its id, its state and its execute event.</summary>
    public abstract class BaseRibbonControl : IEnabledPropertiesProvider
    {
        protected BaseRibbonControl(Ribbon ribbon, uint commandId)
        {
            this.CommandId = commandId;
            this.Enabled = true;
            ribbon.Register(this);
        }

        public event EventHandler<ExecuteEventArgs> ExecuteEvent;

        public uint CommandId { get; private set; }

        public bool Enabled { get; set; }

        internal virtual void Execute()
        {
            if (this.ExecuteEvent != null)
            {
                this.ExecuteEvent(this, new ExecuteEventArgs());
            }
        }
    }

    internal interface IBooleanValueProvider
    {
        bool BooleanValue { get; }
    }

    public class RibbonApplicationMenu : BaseRibbonControl
    {
        public RibbonApplicationMenu(Ribbon ribbon, uint commandId) : base(ribbon, commandId)
        {
        }
    }

    public class RibbonButton : BaseRibbonControl
    {
        public RibbonButton(Ribbon ribbon, uint commandId) : base(ribbon, commandId)
        {
        }
    }

    public class RibbonDropDownButton : BaseRibbonControl
    {
        public RibbonDropDownButton(Ribbon ribbon, uint commandId) : base(ribbon, commandId)
        {
        }
    }

    public class RibbonToggleButton : BaseRibbonControl, IBooleanValueProvider
    {
        public RibbonToggleButton(Ribbon ribbon, uint commandId) : base(ribbon, commandId)
        {
        }

        public bool BooleanValue { get; set; }

        internal override void Execute()
        {
            this.BooleanValue = !this.BooleanValue;
            base.Execute();
        }
    }

    public class RibbonCheckBox : RibbonToggleButton
    {
        public RibbonCheckBox(Ribbon ribbon, uint commandId) : base(ribbon, commandId)
        {
        }
    }

    public class RibbonDropDownColorPicker : BaseRibbonControl
    {
        public RibbonDropDownColorPicker(Ribbon ribbon, uint commandId) : base(ribbon, commandId)
        {
        }

        public Color Color { get; set; }

        public SwatchColorType ColorType { get; set; }

        internal override void Execute()
        {
            using (var dialog = new ColorDialog { Color = this.Color })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.Color = dialog.Color;
                    base.Execute();
                }
            }
        }
    }
}

namespace RibbonLib.Controls.Events
{
    using System;

    public class ExecuteEventArgs : EventArgs
    {
    }
}

namespace RibbonLib.Controls.Properties
{
    public interface IEnabledPropertiesProvider
    {
        bool Enabled { get; set; }
    }
}

namespace RibbonLib.Interop
{
    public enum SwatchColorType
    {
        NoColor,
        Automatic,
        RGB
    }
}
