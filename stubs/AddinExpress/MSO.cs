// Stand-in for Add-in Express AddinExpress.MSO: the add-in module, its events, ribbon controls and keyboard shortcuts (plain host, no Office behind it).
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace AddinExpress.MSO
{
    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);
    public delegate void ADXError_EventHandler(ADXErrorEventArgs e);
    public delegate void ADXUninstallControls_EventHandler(object sender, ADXOfficeHostApp hostApp, object hostAppObj);

    [Flags]
    public enum ADXOfficeHostApp { ohaExcel = 1, ohaWord = 2, ohaPowerPoint = 4, ohaOutlook = 8 }

    public class ADXErrorEventArgs : EventArgs
    {
        public ADXErrorEventArgs(Exception error) { ADXError = error; }
        public Exception ADXError { get; }
        public bool Handled { get; set; }
    }

    // The module keeps every component (task-pane managers, ribbon controls, shortcuts, pane items) in its container;
    // the host (a test or an example) sets HostApplication and raises the events through the Raise* methods.
    public class ADXAddinModule : Component
    {
        private IContainer _container;

        public event ADXEvents_EventHandler AddinInitialize;
        public event ADXEvents_EventHandler AddinBeginShutdown;
        public event ADXEvents_EventHandler AddinFinalize;
        public event ADXError_EventHandler OnError;
        public event ADXUninstallControls_EventHandler BeforeUninstallControls;

        public string AddinName { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        public object HostApplication { get; set; }
        public bool HandleShortcuts { get; set; }

        public virtual IContainer GetContainer() => _container ?? (_container = new Container());

        public virtual void UninstallControls() => BeforeUninstallControls?.Invoke(this, SupportedApps, HostApplication);

        public static void ADXRegister(Type t) { }
        public static void ADXUnregister(Type t) { }

        public void RaiseAddinInitialize() => Raise(AddinInitialize);
        public void RaiseAddinBeginShutdown() => Raise(AddinBeginShutdown);
        public void RaiseAddinFinalize() => Raise(AddinFinalize);

        public bool RaiseError(Exception error)
        {
            var e = new ADXErrorEventArgs(error);
            OnError?.Invoke(e);
            return e.Handled;
        }

        private void Raise(ADXEvents_EventHandler handler)
        {
            try { handler?.Invoke(this, EventArgs.Empty); }
            catch (Exception ex) { if (!RaiseError(ex)) throw; }
        }
    }

    public interface IADXRibbonComponent
    {
        string Id { get; set; }
        string Caption { get; set; }
    }

    // The Office windows (ribbons) a control shows in.
    [Flags]
    public enum ADXRibbons { msrExcelWorkbook = 1, msrWordDocument = 2, msrPowerPointPresentation = 4, msrOutlookExplorer = 8, msrOutlookMailRead = 16 }

    public enum ADXRibbonXControlSize { Regular, Large }

    public enum ADXRibbonControlPropertyType { Enabled }

    public class ADXRibbonPropertyChangingEventArgs : EventArgs
    {
        public ADXRibbonPropertyChangingEventArgs(ADXRibbonControlPropertyType propertyType, object value) { PropertyType = propertyType; Value = value; }
        public ADXRibbonControlPropertyType PropertyType { get; }
        public object Value { get; set; }
    }

    public delegate void ADXRibbonPropertyChanging_EventHandler(object sender, ADXRibbonPropertyChangingEventArgs e);

    public class ADXRibbonControl : Component, IADXRibbonComponent
    {
        public ADXRibbonControl() { }
        public ADXRibbonControl(IContainer container) { container?.Add(this); }
        public string Id { get; set; }
        public string Caption { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
        public ADXRibbons Ribbons { get; set; }
        public List<ADXRibbonControl> Controls { get; } = new List<ADXRibbonControl>();

        // Raised when Office asks for a state of the control; the handlers may change the value.
        public event ADXRibbonPropertyChanging_EventHandler PropertyChanging;

        // What the host does when it refreshes the control: the enabled state as the handlers give it.
        public bool RefreshEnabled()
        {
            var e = new ADXRibbonPropertyChangingEventArgs(ADXRibbonControlPropertyType.Enabled, Enabled);
            PropertyChanging?.Invoke(this, e);
            return (bool)e.Value;
        }
    }

    public class ADXRibbonTab : ADXRibbonControl
    {
        public ADXRibbonTab() { }
        public ADXRibbonTab(IContainer container) : base(container) { }
    }

    public class ADXRibbonGroup : ADXRibbonControl
    {
        public ADXRibbonGroup() { }
        public ADXRibbonGroup(IContainer container) : base(container) { }
    }

    public delegate void ADXRibbonCreateMenu_EventHandler(object sender, ADXRibbonCreateMenuEventArgs e);

    // What the handlers of a dynamic menu's OnCreate fill the menu with.
    public class ADXRibbonCreateMenuEventArgs : EventArgs
    {
        private readonly ADXRibbonMenu _menu;
        public ADXRibbonCreateMenuEventArgs(ADXRibbonMenu menu) { _menu = menu; }
        public void AddControl(ADXRibbonControl control) => _menu.Controls.Add(control);
        public void Clear() => _menu.Controls.Clear();
    }

    public class ADXRibbonMenu : ADXRibbonControl
    {
        public ADXRibbonMenu() { }
        public ADXRibbonMenu(IContainer container) : base(container) { }

        // A dynamic menu is filled by the OnCreate handlers each time it opens.
        public bool Dynamic { get; set; }
        public event ADXRibbonCreateMenu_EventHandler OnCreate;

        // What the host does when the user opens the menu: a dynamic one raises OnCreate.
        public void PerformCreate()
        {
            if (Dynamic && Enabled && Visible) OnCreate?.Invoke(this, new ADXRibbonCreateMenuEventArgs(this));
        }
    }

    public class ADXRibbonContextMenu : ADXRibbonControl
    {
        public ADXRibbonContextMenu() { }
        public ADXRibbonContextMenu(IContainer container) : base(container) { }
    }

    public class ADXRibbonButton : ADXRibbonControl
    {
        public ADXRibbonButton() { }
        public ADXRibbonButton(IContainer container) : base(container) { }
        public System.Drawing.Image Glyph { get; set; }
        public ADXRibbonXControlSize Size { get; set; }
        public string ScreenTip { get; set; }
        public event EventHandler Click;

        // What the host does when the user clicks the button: disabled or hidden buttons do nothing.
        public void PerformClick()
        {
            if (Enabled && Visible) Click?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ADXKeyboardShortcut : Component
    {
        public ADXKeyboardShortcut(IContainer container) { container?.Add(this); }
        public bool Enabled { get; set; }
        public string ShortcutText { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
    }
}
