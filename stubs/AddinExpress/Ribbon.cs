// Stand-in for Add-in Express ribbon controls (AddinExpress.MSO.2005): components holding their properties; a host calls PerformClick/PerformChange for a user's click or choice.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);
    public delegate void ADXRibbonOnActionChange_EventHandler(object sender, IRibbonControl Control, string text);

    [System.Flags]
    public enum ADXRibbons { msrOutlookMailRead = 0x100, msrOutlookAppointment = 0x400, msrOutlookExplorer = 0x200000 }
    public enum ADXRibbonXControlSize { RibbonXControlSizeRegular, RibbonXControlSizeLarge }

    /// <summary>What a ribbon callback hands over: the control's id and tag and the window (or item) it acts in.</summary>
    public interface IRibbonControl
    {
        object Context { get; }
        string Id { get; }
        string Tag { get; }
    }

    public class ADXRibbonControl : IRibbonControl
    {
        public ADXRibbonControl(ADXRibbonCustomControl owner, object context)
        {
            Context = context;
            Id = owner.Id;
            Tag = owner.Tag == null ? "" : owner.Tag.ToString();
        }
        public object Context { get; private set; }
        public string Id { get; private set; }
        public string Tag { get; private set; }
    }

    public class ADXRibbonCustomControl : Component
    {
        public ADXRibbonCustomControl(IContainer container)
        {
            if (container != null) container.Add(this);
            Visible = true;
            Enabled = true;
        }
        public string Id { get; set; }
        public string Caption { get; set; }
        public string ScreenTip { get; set; }
        public object Tag { get; set; }
        public bool Visible { get; set; }
        public bool Enabled { get; set; }
        public ADXRibbons Ribbons { get; set; }
        public Color ImageTransparentColor { get; set; }
        public int InvalidateCount { get; private set; }

        /// <summary>Asks the host to query the control's properties again.</summary>
        public void Invalidate()
        {
            InvalidateCount++;
        }
    }

    public class ADXRibbonControlCollection : List<ADXRibbonCustomControl>
    {
    }

    public class ADXRibbonTab : ADXRibbonCustomControl
    {
        public ADXRibbonTab(IContainer container) : base(container) { }
        public ADXRibbonControlCollection Controls { get; } = new ADXRibbonControlCollection();
        public string IdMso { get; set; }
        public string Context { get; set; }
    }

    public class ADXRibbonGroup : ADXRibbonCustomControl
    {
        public ADXRibbonGroup(IContainer container) : base(container) { }
        public ADXRibbonControlCollection Controls { get; } = new ADXRibbonControlCollection();
        public string InsertAfterIdMso { get; set; }
        public string InsertBeforeIdMso { get; set; }
    }

    public class ADXRibbonBox : ADXRibbonCustomControl
    {
        public ADXRibbonBox(IContainer container) : base(container) { }
        public ADXRibbonControlCollection Controls { get; } = new ADXRibbonControlCollection();
    }

    public class ADXRibbonLabel : ADXRibbonCustomControl
    {
        public ADXRibbonLabel(IContainer container) : base(container) { }
    }

    public class ADXRibbonButton : ADXRibbonCustomControl
    {
        public ADXRibbonButton(IContainer container) : base(container) { }
        public int Image { get; set; } = -1;
        public ImageList ImageList { get; set; }
        public ADXRibbonXControlSize Size { get; set; }
        public event ADXRibbonOnAction_EventHandler OnClick;

        public void PerformClick(object context)
        {
            if (Visible && Enabled) OnClick?.Invoke(this, new ADXRibbonControl(this, context), false);
        }
    }

    public class ADXRibbonItem
    {
        public ADXRibbonItem(string caption, string id)
        {
            Caption = caption;
            Id = id;
        }
        public string Caption { get; set; }
        public string Id { get; set; }
    }

    public class ADXRibbonItemCollection : List<ADXRibbonItem>
    {
    }

    public class ADXRibbonComboBox : ADXRibbonCustomControl
    {
        public ADXRibbonComboBox(IContainer container) : base(container) { }
        public ADXRibbonItemCollection Items { get; } = new ADXRibbonItemCollection();
        public string Text { get; set; }
        public event ADXRibbonOnActionChange_EventHandler OnChange;

        /// <summary>The user types or picks text in the box.</summary>
        public void PerformChange(string text, object context)
        {
            if (!Visible || !Enabled) return;
            Text = text;
            OnChange?.Invoke(this, new ADXRibbonControl(this, context), text);
        }
    }
}
