using System;
using System.Linq;
using System.Xml.Linq;
using AddinExpress.MSO;
using garriTra.Core;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Host
{
    /// <summary>
    /// Does PowerPoint's part: creates the in-memory PowerPoint with a presentation, loads the add-in
    /// by its ProgId, starts it, calls the ribbon callback named on the command line
    /// ("ControlId_Callback", e.g. RibbonButtonAbout_OnAction) the way the ribbon XML names it, and
    /// shuts the add-in down. Prints how far it got and why it stopped.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var step = "creating PowerPoint";
            try
            {
                var application = new ApplicationClass();
                application.Presentations.Add().Slides.Add(1, PpSlideLayout.ppLayoutBlank);

                step = "creating the add-in " + ThisAddinRegistry.ProgId;
                var addin = (ThisAddin)ADXAddinModule.CreateFromProgId(ThisAddinRegistry.ProgId, typeof(ThisAddin).Assembly);

                step = "starting the add-in";
                addin.ConnectToHost(application);
                addin.Started.GetAwaiter().GetResult();
                Console.WriteLine($"started with {addin.Plugins.Count} plug-ins: "
                    + string.Join(", ", addin.Plugins.Select(plugin => plugin.GetType().FullName)));

                if (args.Length > 0)
                {
                    step = "calling " + args[0];
                    var result = Call(addin, args[0]);
                    Console.WriteLine($"{args[0]} returned {result ?? "nothing"}");
                }

                step = "shutting the add-in down";
                addin.DisconnectFromHost();
                Console.WriteLine("shut down");
                return 0;
            }
            catch (Exception ex)
            {
                var cause = ex.GetBaseException();
                Console.Error.WriteLine($"stopped while {step}: {cause.GetType().FullName}: {cause.Message}");
                return 1;
            }
        }

        /// <summary>
        /// Calls the add-in's method that the ribbon XML names for the control's callback.
        /// </summary>
        private static object Call(ThisAddin addin, string callback)
        {
            var separator = callback.LastIndexOf('_');
            var id = callback.Substring(0, separator);
            var kind = callback.Substring(separator + 1);
            var attribute = char.ToLowerInvariant(kind[0]) + kind.Substring(1);
            var control = XDocument.Parse(addin.GetCustomUI(ADXAddinModule.RibbonId)).Descendants()
                .FirstOrDefault(element => (string)element.Attribute("id") == id)
                ?? throw new ArgumentException($"the ribbon has no control {id}");
            var method = (string)control.Attribute(attribute)
                ?? throw new ArgumentException($"the control {id} has no {attribute} callback");
            try
            {
                return typeof(ThisAddin).GetMethod(method).Invoke(addin, new object[] { new RibbonControl(id) });
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        private sealed class RibbonControl : IRibbonControl
        {
            public RibbonControl(string id)
            {
                Id = id;
            }

            public string Id { get; }

            public object Context => null;

            public string Tag => null;
        }
    }
}
