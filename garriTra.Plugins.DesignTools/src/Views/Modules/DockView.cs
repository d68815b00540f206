namespace garriTra.Plugins.DesignTools.Views.Modules;

public class DockView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
    private bool _contentLoaded;

    public DockView() {
        this.InitializeComponent();
    }
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public void InitializeComponent() {
        if (this._contentLoaded) {
            return;
        }
        this._contentLoaded = true;
        var d = new System.Uri("/garriTra.Plugins.DesignTools;component/views/modules/dockview.xaml", System.UriKind.Relative);
        System.Windows.Application.LoadComponent(this, d);
    }
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    internal System.Delegate _CreateDelegate(System.Type d, string o) {
        return System.Delegate.CreateDelegate(d, this, o);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
        this._contentLoaded = true;
    }
}
