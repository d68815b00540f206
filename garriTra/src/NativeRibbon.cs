/*
 * Handles a ribbon invocation message: the add-in resolves a target object and method name from
 * the message's id, and that method is invoked with a ribbon control built from the same id.
 */
using garriTra.Helpers.ComHelper;
using garriTra.Models.Plugin;
using Microsoft.Office.Core;
using System;
using System.Threading.Tasks;

namespace garriTra;

public class NativeRibbon
{
    readonly IAddin Addin;

    public NativeRibbon(IAddin addin)
    {
        Addin = addin;
    }

    public object Execute(INative.Message config) =>
        //Try handle the invocation
        NativeHelper.Try<RibbonExecuteConfig>(config, async a =>
        {
            object? target = null;
            string? methodName = null;
            ((ThisAddin)Addin).OnCallEvent(a.Id, null, a.Id, ref target, ref methodName);
            // When no target is resolved, nothing is invoked.
            if (target != null)
            {
                target.InvokeMethod(methodName, new object[] { new NativeRibbonControl(a.Id, null, a.Id) });
            }
            await Task.CompletedTask;
        });

    public record RibbonExecuteConfig(string Id);
    public record NativeRibbonControl(string Id, object? Context, string? Tag) : IRibbonControl;
}
