/*
 * Exposes shape docking to the native bridge: DockShape unpacks an incoming message into a
 * DockShapeConfig through NativeHelper.Try and passes it to DockShapeAsync, which runs the
 * instance's DockShapesManager inside Native.HandleWithUndoAndActive.
 */
using System;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Plugins.DesignTools.Models.Dock;

namespace garriTra.Plugins.DesignTools;

public class NativeDock : INativeDesignTools
{
    private readonly IAddin     addin;

    /// <summary>
    /// Created once in the constructor and shared by every DockShapeAsync call on this instance.
    /// </summary>
    private readonly DockShapesManager dock;

    public NativeDock(IAddin addin)
    {
        this.addin = addin;
        dock       = new();
    }

    public object DockShape(INative.Message config) => NativeHelper.Try<DockShapeConfig>(config, DockShapeAsync);

    /// <summary>
    /// Works on the active window's current selection; the undo message carries the chosen side.
    /// </summary>
    public async Task DockShapeAsync(DockShapeConfig config) => await Native.HandleWithUndoAndActive(addin.Application, () => this.dock.Apply(addin.Application.ActiveWindow.Selection.ShapeRange, config.DockShapeOrientation), message: $"上排形状{config.DockShapeOrientation}");

    /// <summary>
    /// Carries only the side that the selected shapes are docked to.
    /// </summary>
    public record DockShapeConfig(DockShapeOrientation DockShapeOrientation);
}
