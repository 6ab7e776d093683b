/*
 * Drives the instrument's history handler the way the host does, against real files. Each test
 * instance creates its own GUID-named folder under the temp path, holding files A ("a") and B
 * ("b"), a path that is never created, and an empty target folder. It also registers its own
 * DocViewApp as MainApp.App. Run builds a fresh instrument per call. Copy answers the folder
 * dialog automatically and returns whatever was written to stderr during the copy.
 */
namespace CalroVex.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using CalroVex.AppCommonContainer;
    using CalroVex.General;
    using CalroVex.InstrumentSupport;
    using CalroVex.MercuryCommonApplicationService;
    using CalroVex.MercuryCommonHistoryService;
    using CalroVex.RheoCommonContainer;
    using Xunit;
    using Record = CalroVex.MercuryCommonHistoryService.Record;

    /// <summary>
    /// The history actions, run through the instrument as the host calls it.
    /// </summary>
    public class RheoCommonInstrumentTests
    {
        /// <summary>
        /// The random name keeps each test's files apart from every other test's files.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        private readonly DocViewApp app = new DocViewApp();

        private readonly string fileA;

        private readonly string fileB;

        private readonly string missing;

        private readonly string target;

        /// <summary>
        /// Initializes a new instance of the <see cref="RheoCommonInstrumentTests" /> class.
        /// </summary>
        public RheoCommonInstrumentTests()
        {
            // MainApp.App is static, so each test instance must point it at its own app before
            // running.
            MainApp.App = this.app;
            this.fileA = this.Write("A", "a");
            this.fileB = this.Write("B", "b");
            // This path is never created, so LoadFileSynchronous gives null for it and it is
            // skipped.
            this.missing = Path.Combine(this.folder, "missing");
            this.target = Directory.CreateDirectory(Path.Combine(this.folder, "target")).FullName;
        }

        [Fact]
        public void LoadOpensTheFilesThatLoadInRecordOrder()
        {
            // The order B, missing, A checks two things: documents follow record order rather than
            // name order, and the missing path is dropped, giving [B, A].
            this.Run(Actions.Load, this.fileB, this.missing, this.fileA);

            Assert.Equal(new[] { this.fileB, this.fileA }, this.app.Documents);
            Assert.Empty(this.app.Queue);
        }

        [Fact]
        public void LoadToQueueSendsEachLoadedTestToTheQueue()
        {
            // Each file that loads is also queued, in the same order. The missing path is neither
            // opened nor queued.
            this.Run(Actions.LoadToQueue, this.fileA, this.missing, this.fileB);

            Assert.Equal(new[] { this.fileA, this.fileB }, this.app.Documents);
            Assert.Equal(new[] { this.fileA, this.fileB }, this.app.Queue);
        }

        [Fact]
        public void LoadAndLoadToQueueDoNothingWithoutADocumentViewApp()
        {
            // MainApp.App is replaced with a plain object, so this.app can only stay empty.
            MainApp.App = new object();

            this.Run(Actions.Load, this.fileA);
            this.Run(Actions.LoadToQueue, this.fileA);

            Assert.Empty(this.app.Documents);
        }

        [Fact]
        public void CopyCopiesIntoTheChosenFolderAndReportsEachFailure()
        {
            // A pre-existing B holding "old" makes B's copy fail. The asserts expect A copied, B
            // left unchanged, and one report carrying code 10450 and B's path but not A's.
            File.WriteAllText(Path.Combine(this.target, "B"), "old");
            string errors = this.Copy(true);

            Assert.Equal("a", File.ReadAllText(Path.Combine(this.target, "A")));
            Assert.Equal("old", File.ReadAllText(Path.Combine(this.target, "B")));
            Assert.Contains("10450", errors);
            Assert.Contains(this.fileB, errors);
            Assert.DoesNotContain(this.fileA, errors);
        }

        [Fact]
        public void CopyCopiesNothingWhenTheFolderDialogIsCancelled()
        {
            this.Copy(false);

            Assert.Empty(Directory.GetFiles(this.target));
        }

        private string Write(string name, string text)
        {
            string path = Path.Combine(this.folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        private void Run(Actions action, params string[] paths)
        {
            IApplicationServiceTriosPluginDelegate instrument = new RheoCommonInstrument(InstrumentType.Rheometer, true, new UIHandler(), null);
            instrument.TheHistoryService_HistoryEvent(action, paths.Select(path => new Record { ItemPath = path }).ToList());
        }

        /// <summary>
        /// Runs Copy of B and A with the folder dialog opening at the target and answered with OK or Cancel.
        /// </summary>
        private string Copy(bool ok)
        {
            // The handler is declared before it is assigned so that the lambda can unsubscribe
            // itself.
            EventHandler answer = null;
            answer = (sender, e) =>
            {
                // The handler runs on each idle of the message loop. Until a form is open it does
                // nothing. Once a form is found, it detaches itself before clicking, so the click
                // happens only once.
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault();
                if (dialog != null)
                {
                    Application.Idle -= answer;
                    (ok ? dialog.AcceptButton : dialog.CancelButton).PerformClick();
                }
            };
            Application.Idle += answer;
            var errors = new StringWriter();
            TextWriter stderr = Console.Error;
            // The current directory is saved because the folder dialog starts there; setting it to
            // the target makes OK choose the target.
            string current = Environment.CurrentDirectory;
            // Notifications go to stderr, so redirecting it captures the error reports that the
            // test returns.
            Console.SetError(errors);
            Environment.CurrentDirectory = this.target;
            try
            {
                this.Run(Actions.Copy, this.fileB, this.fileA);
            }
            finally
            {
                // Both settings are process-wide, so they are restored even if Run throws, leaving
                // later tests unaffected.
                Environment.CurrentDirectory = current;
                Console.SetError(stderr);
            }

            return errors.ToString();
        }
    }
}
