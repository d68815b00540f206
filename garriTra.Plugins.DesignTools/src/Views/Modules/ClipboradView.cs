namespace garriTra.Plugins.DesignTools.Views.Modules;

public class ClipboradView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
    internal ClipboradView RootControl;
    internal System.Windows.Controls.Button PasteShapesButton;
    private bool _contentLoaded;

    public ClipboradView() {
        this.InitializeComponent();
    }
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public void InitializeComponent() {
        if (this._contentLoaded) {
            return;
        }

        this._contentLoaded = true;
        var resourceLocater = new System.Uri("/garriTra.Plugins.DesignTools;component/views/modules/clipboradview.xaml", System.UriKind.Relative);
        System.Windows.Application.LoadComponent(this, resourceLocater);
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
        switch (connectionId) {
            case 1: {
                    this.RootControl = ((ClipboradView)(target));
                    return;
                }
            case 2: {
                    this.PasteShapesButton = ((System.Windows.Controls.Button)(target));
                    return;
                }
            default: {
                    this._contentLoaded = true;
                    return;
                }
        }
    }
}
