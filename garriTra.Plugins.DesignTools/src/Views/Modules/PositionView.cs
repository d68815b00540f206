namespace garriTra.Plugins.DesignTools.Views.Modules;

public class PositionView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
    private bool _contentLoaded;

    public PositionView() {
        this.InitializeComponent();
    }
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public void InitializeComponent() {
        if (this._contentLoaded) {
            return;
        }

        this._contentLoaded = true;
        var resourceLocater = new System.Uri("/garriTra.Plugins.DesignTools;component/views/modules/positionview.xaml", System.UriKind.Relative);
        System.Windows.Application.LoadComponent(this, resourceLocater);
    }
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
        return System.Delegate.CreateDelegate(delegateType, this, handler);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
        this._contentLoaded = true;
    }
}
