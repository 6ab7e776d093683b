// A stand-in for the host application: only the members that the plug-in and its start call.
namespace CalroVex.AppCommonContainer
{
    using System;
    using System.ComponentModel;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.InstrumentSupport;

    public abstract class AppCommonInstrument : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public abstract IMercuryInstrument TheMercuryInstrument { get; }

        public abstract InstrumentType InstrumentType { get; }

        public abstract IAppViewFactory AppViewFactory { get; }

        public IUIHandler UIHandler { get; protected set; }

        public void Dispose()
        {
        }
    }

    public interface IAppViewFactory
    {
    }

    public interface IUIHandler
    {
        AppCommonInstrument Instrument { get; set; }

        IAppViewFactory AppViewFactory { get; }
    }

    public class UIHandler : IUIHandler
    {
        public AppCommonInstrument Instrument { get; set; }

        public IAppViewFactory AppViewFactory { get; }
    }
}

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IMercuryInstrument
    {
    }
}

namespace CalroVex.InstrumentSupport
{
    public enum InstrumentType
    {
        Rheometer,
    }

    public enum InstrumentModels
    {
    }
}

namespace CalroVex.Utils
{
    public enum MercuryTestStatus
    {
        Test,
        Queue,
    }
}

namespace CalroVex.MercuryCommonApplicationService
{
    using System.Collections.Generic;
    using CalroVex.MercuryCommonHistoryService;

    public interface IService
    {
    }

    public interface IApplicationServiceTriosPluginDelegate
    {
        void TheHistoryService_HistoryEvent(Actions action, List<Record> records);
    }
}

namespace CalroVex.MercuryCommonHistoryService
{
    public enum Actions
    {
        Load,
        Copy,
        LoadToQueue,
    }

    public class Record
    {
        public string ItemPath { get; set; }
    }
}

namespace CalroVex.PrismUtility
{
    public interface ICmdConsumer
    {
        bool HandleCmd(MenuItemWrapper item);
    }

    public class MenuItemWrapper
    {
        public MenuItemWrapper(string name)
        {
            this.Name = name;
        }

        public string Name { get; }
    }
}

namespace CalroVex.UIComponents
{
    using System;
    using System.Windows.Forms;
    using CalroVex.PublicInterfaces.Utils.Enums;

    public class TAFolderBrowser
    {
        private readonly FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = Environment.CurrentDirectory };

        public string SelectedDirectory => this.dialog.SelectedPath;

        public DialogResult ShowDialog() => this.dialog.ShowDialog();
    }

    public static class MainAppNotify
    {
        public static void NotifyDialog(NotificationLevel level, int code, string message, Exception exception)
        {
            Console.Error.WriteLine($"{level} {code}: {message}");
        }
    }
}

namespace CalroVex.PublicInterfaces.Utils.Enums
{
    public enum NotificationLevel
    {
        Error,
    }
}

namespace CalroVex.ThermalResources.Properties
{
    public static class Resources
    {
        public static string FailedToSaveFile => "Failed to save file {0}: {1}";
    }
}

namespace CalroVex.General
{
    using System.Collections.Generic;
    using System.IO;
    using CalroVex.PrismUtility;

    public enum DocumentType
    {
        MercuryTestResults,
    }

    public interface IDocViewApp
    {
        object DocumentManager { get; }

        void LoadFiles(DocumentType type, string[] fileNames);

        string LoadFileSynchronous(DocumentType type, string fileName);

        void Add(string document);
    }

    public static class MainApp
    {
        public static object App { get; set; }
    }

    /// <summary>
    /// The document-view application: a document is the path of a results file that exists, and the
    /// app is its own document manager.
    /// </summary>
    public class DocViewApp : IDocViewApp, ICmdConsumer
    {
        public List<string> Documents { get; } = new List<string>();

        public List<string> Queue { get; } = new List<string>();

        public object DocumentManager => this;

        public void LoadFiles(DocumentType type, string[] fileNames)
        {
            foreach (string fileName in fileNames)
            {
                string document = this.LoadFileSynchronous(type, fileName);
                if (document != null)
                {
                    this.Add(document);
                }
            }
        }

        public string LoadFileSynchronous(DocumentType type, string fileName) => File.Exists(fileName) ? fileName : null;

        public void Add(string document) => this.Documents.Add(document);

        /// <summary>
        /// Copies the experiment of the newest open document into the test queue.
        /// </summary>
        public bool HandleCmd(MenuItemWrapper item)
        {
            if (item.Name != "FileCopyExperiment" || this.Documents.Count == 0)
            {
                return false;
            }

            this.Queue.Add(this.Documents[this.Documents.Count - 1]);
            return true;
        }
    }
}
