/*
 * Runs one history action from the command line. The first argument names an Actions member, and
 * each further argument becomes a Record path, handed in that order to a new instrument's history
 * handler. It then prints the documents and queue of the app registered as MainApp.App.
 */
namespace CalroVex.Example
{
    using System;
    using System.Linq;
    using CalroVex.AppCommonContainer;
    using CalroVex.General;
    using CalroVex.InstrumentSupport;
    using CalroVex.MercuryCommonApplicationService;
    using CalroVex.MercuryCommonHistoryService;
    using CalroVex.RheoCommonContainer;

    /// <summary>
    /// The start: does the host's part, `Load|Copy|LoadToQueue FILE...`.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            var app = new DocViewApp();
            MainApp.App = app;
            IApplicationServiceTriosPluginDelegate instrument = new RheoCommonInstrument(InstrumentType.Rheometer, true, new UIHandler(), null);
            // With no arguments, args[0] throws. A name that is not in Actions makes Enum.Parse
            // throw.
            var action = (Actions)Enum.Parse(typeof(Actions), args[0]);
            instrument.TheHistoryService_HistoryEvent(action, args.Skip(1).Select(file => new Record { ItemPath = file }).ToList());
            Console.WriteLine("Documents: " + string.Join(", ", app.Documents));
            Console.WriteLine("Queue: " + string.Join(", ", app.Queue));
        }
    }
}
