namespace CalroVex.RheoCommonContainer
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;
    using CalroVex.AppCommonContainer;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.General;
    using CalroVex.InstrumentSupport;
    using CalroVex.MercuryCommonApplicationService;
    using CalroVex.MercuryCommonHistoryService;
    using CalroVex.PrismUtility;
    using CalroVex.ThermalResources.Properties;
    using CalroVex.UIComponents;
    using CalroVex.Utils;

    /// <summary>
    /// The RheoCommonInstrument class
    /// </summary>
    public class RheoCommonInstrument : AppCommonInstrument, IApplicationServiceTriosPluginDelegate, INotifyPropertyChanged, IDisposable, IService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RheoCommonInstrument" /> class.
        /// </summary>
        /// <param name="type">The InstrumentType</param>
        /// <param name="isOfflineInstance">True if the instrument instance is for offline viewing, comparison, or reporting.</param>
        /// <param name="uiHandler">The UIHandler</param>
        /// <param name="instrument">The IMercuryInstrument</param>
        public RheoCommonInstrument(
            InstrumentType type,
            bool isOfflineInstance,
            IUIHandler uiHandler,
            IMercuryInstrument instrument)
        {
            this.TheMercuryInstrument = instrument;
            this.InstrumentType = type;
            this.IsOfflineInstance = isOfflineInstance;
            this.UIHandler = uiHandler;
            // The handler is pointed back at this instance, so AppViewFactory and other members
            // read through it see this instrument.
            this.UIHandler.Instrument = this;
        }

        #region IApplicationServiceTriosPluginDelegate Implementations

        /// <inheritdoc/>
        public virtual void TheHistoryService_HistoryEvent(Actions action, List<Record> records)
        {
            // Paths are gathered in record order, so every action handles the files in that order;
            // an empty record list gives an empty list and no work.
            List<string> filenames = new List<string>();
            foreach (Record rec in records)
            {
                filenames.Add(rec.ItemPath);
            }

            switch (action)
            {
                case Actions.Load:
                    // Loading needs a document-view application; in any other application the Load
                    // action does nothing.
                    var app = MainApp.App as IDocViewApp;
                    if(app != null)
                    {
                        app.LoadFiles(DocumentType.MercuryTestResults, filenames.ToArray());
                    }
                
                    break;
                case Actions.Copy:
                    TAFolderBrowser folderBrowser = new TAFolderBrowser();
                    // Cancelling the folder dialog ends the copy action with nothing copied and no
                    // message.
                    if (folderBrowser.ShowDialog() != DialogResult.OK)
                    {
                        break;
                    }

                    foreach (string srcfile in filenames)
                    {
                        string filename = Path.GetFileName(srcfile);
                        // Only the file name is kept, so two results with the same name from
                        // different folders end up at the same destination, and the second copy
                        // fails.
                        string destfile = Path.Combine(folderBrowser.SelectedDirectory, filename);
                        try
                        {
                            // File.Copy is called without overwrite, so a file that already exists
                            // in the chosen folder raises an exception and is reported here
                            // instead of being replaced.
                            File.Copy(srcfile, destfile);
                        }
                        catch (Exception e)
                        {
                            // Each failure is reported on its own and the loop goes on, so one bad
                            // file does not stop the remaining copies.
                            MainAppNotify.NotifyDialog(CalroVex.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 10450, string.Format(Resources.FailedToSaveFile, srcfile, e.Message), e);
                        }
                    }

                    break;

                case Actions.LoadToQueue:
                    this.SendTestsFromResultsFilesToQueue(MercuryTestStatus.Test, filenames, true);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Sends the tests of the given results files to the queue.
        /// </summary>
        /// <param name="status">The target status.</param>
        /// <param name="filenames">The results file paths.</param>
        /// <param name="populateSample">True to keep the sample information.</param>
        private void SendTestsFromResultsFilesToQueue(MercuryTestStatus status, List<string> filenames, bool populateSample)
        {
            // Any status other than Test or Queue is ignored and nothing is sent.
            if (status != MercuryTestStatus.Test && status != MercuryTestStatus.Queue)
            {
                return;
            }

            foreach (string filename in filenames)
            {
                // Each file is loaded and copied on its own, one after another; a file that fails
                // to load is skipped without a message.
                this.SendTestFromResultsFileToQueue(MercuryTestStatus.Test, filename, true);
            }
        }

        #region Properties

        /// <summary>
        /// Gets the mercury instrument
        /// </summary>
        public override IMercuryInstrument TheMercuryInstrument { get; }

        /// <summary>
        /// Gets the Rheology instrument type
        /// </summary>
        public override InstrumentType InstrumentType { get; }

        /// <summary>
        /// Gets the app view factory.
        /// </summary>
        public override IAppViewFactory AppViewFactory => this.UIHandler.AppViewFactory;

        /// <summary>
        /// Gets the model type of the mercury instrument.
        /// </summary>
        public InstrumentModels Model => default(InstrumentModels);

        /// <inheritdoc/>
        public bool IsOfflineInstance { get;  }
        #endregion
        #region Methods

        /// <summary>
        /// This method clones the Test Results file specified
        /// by a full file path parameter into the TestQueue
        /// and returns a boolean flag to indicate success.
        /// </summary>
        /// <param name="status">The status of the result file.</param>
        /// <param name="fileName">The file path for Results File</param>
        /// <param name="keepSampleInfo">True to keep the sample information from the results file.</param>
        /// <returns><c>true</c> if the copy command was handled.</returns>
        protected bool SendTestFromResultsFileToQueue(MercuryTestStatus status, string fileName, bool keepSampleInfo = true)
        {
            bool result = false;
            var app = MainApp.App as IDocViewApp;
            // When the running application is not a document-view application, nothing is loaded
            // and false is returned.
            if(app != null)
            {
                // The load is synchronous so the document exists before it is added and copied.
                var doc = app.LoadFileSynchronous(DocumentType.MercuryTestResults, fileName);
                if(doc != null)
                {
                    app.Add(doc);
                    // The document is added to the application before the copy command runs, so
                    // the command handler can work on it; the return value is whatever that
                    // handler reports.
                    result = (app.DocumentManager as ICmdConsumer).HandleCmd(new MenuItemWrapper("FileCopyExperiment"));
                }
            }

            return result;
        }
        #endregion
    }
}
