// Stand-in for Add-in Express command-bar controls (AddinExpress.MSO.2005): components holding their properties; a host calls PerformClick/PerformChange for a user's click or choice.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    public delegate void ADXClick_EventHandler(object sender);
    public delegate void ADXChange_EventHandler(object sender);

    public enum ADXMsoButtonStyle { msoButtonAutomatic = 0, msoButtonIcon = 1, msoButtonCaption = 2, msoButtonIconAndCaption = 3 }
    public enum ADXMsoComboStyle { msoComboNormal = 0, msoComboLabel = 1 }

    public class ADXCommandBarControl : Component
    {
        public ADXCommandBarControl(IContainer container)
        {
            if (container != null) container.Add(this);
            Visible = true;
            Enabled = true;
        }
        public string Caption { get; set; }
        public string ControlTag { get; set; }
        public string Tag { get; set; }
        public string TooltipText { get; set; }
        public bool Temporary { get; set; }
        public int UpdateCounter { get; set; }
        public bool Visible { get; set; }
        public bool Enabled { get; set; }
    }

    public class ADXCommandBar : Component
    {
        public ADXCommandBar(IContainer container)
        {
            if (container != null) container.Add(this);
            Visible = true;
        }
        public string CommandBarName { get; set; }
        public string CommandBarTag { get; set; }
        public List<ADXCommandBarControl> Controls { get; } = new List<ADXCommandBarControl>();
        public ADXOfficeHostApp SupportedApps { get; set; }
        public bool Temporary { get; set; }
        public int UpdateCounter { get; set; }
        public bool UseForRibbon { get; set; }
        public bool Visible { get; set; }
    }

    public class ADXCommandBarButton : ADXCommandBarControl
    {
        public ADXCommandBarButton(IContainer container) : base(container) { }
        public int Image { get; set; } = -1;
        public ImageList ImageList { get; set; }
        public Color ImageTransparentColor { get; set; }
        public ADXMsoButtonStyle Style { get; set; }
        public event ADXClick_EventHandler Click;

        public void PerformClick()
        {
            if (Visible && Enabled) Click?.Invoke(this);
        }
    }

    public class ADXCommandBarComboBox : ADXCommandBarControl
    {
        public ADXCommandBarComboBox(IContainer container) : base(container) { }
        public List<string> Items { get; } = new List<string>();
        public string Text { get; set; }
        public ADXMsoComboStyle Style { get; set; }
        public event ADXChange_EventHandler Change;

        /// <summary>The user picks an entry (or types text) in the box.</summary>
        public void PerformChange(string text)
        {
            if (!Visible || !Enabled) return;
            Text = text;
            Change?.Invoke(this);
        }
    }
}
