/*
 * Drives the document index mover through its event entry point as the host would, against a copy
 * of the shipped configuration, checking the value carried between documents, the configuration
 * left behind, the log and the returned cancel flag. The helpers send one event, open one
 * document, or capture the log text one event adds.
 */
using System;
using System.IO;
using System.Linq;
using Kofax.AscentCaptureModule;
using Xunit;

namespace PlusWorkflowModule.Tests
{
    /// <summary>
    /// Each test runs in a temp folder laid out like the host's: the working directory two below a
    /// copy of the shipped PlusMPM/. log4net is configured once a process, and its log file lies two
    /// below the test assembly's folder, so a test reads only what the log gains meanwhile.
    /// </summary>
    public class DocumentIndexMoverTests : IDisposable
    {
        private static readonly string sBase = AppDomain.CurrentDomain.BaseDirectory;
        private static readonly string sLog = Path.Combine(sBase, "../../PlusMPM/PlusWorkflowModule.log");
        /// <summary>
        /// A fresh folder name per instance; xUnit makes a new instance for every test, so tests
        /// never share configuration copies.
        /// </summary>
        private readonly string sRoot = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly Application oApp = new Application();
        private readonly IDocumentIndexMover oMover = new DocumentIndexMover();

        public DocumentIndexMoverTests()
        {
            Directory.CreateDirectory(Path.Combine(sRoot, "PlusMPM"));
            Directory.CreateDirectory(Path.Combine(sRoot, "host/bin"));
            foreach (string sName in new[] { "config.ini", "PlusWorkflowModule.dll.config" })
                File.Copy(Path.Combine(sBase, "../../../../PlusMPM", sName), Path.Combine(sRoot, "PlusMPM", sName));
            // Relative paths such as the tests' ../../PlusMPM/config.ini resolve from here to the
            // copies made above.
            Environment.CurrentDirectory = Path.Combine(sRoot, "host/bin");
            oMover.Application = oApp;
        }

        public void Dispose()
        {
            // Leaving the temp tree first matters on Windows, which will not delete a process's
            // current directory.
            Environment.CurrentDirectory = sBase;
            Directory.Delete(sRoot, true);
        }

        private int Send(KfxOcxEvent eEvent)
        {
            int iCancel;
            oMover.ActionEvent((int)eEvent, null, out iCancel);
            return iCancel;
        }

        /// <summary>
        /// Returns the field's value after the opened event, so the caller sees whatever the mover
        /// wrote into it.
        /// </summary>
        private string Open(string sValue)
        {
            Document oDoc = new Document();
            oDoc.IndexFields["NrSprawy"] = new IndexField { Value = sValue };
            oApp.ActiveBatch.ActiveDocument = oDoc;
            Send(KfxOcxEvent.KfxOcxEventDocumentOpened);
            return oDoc.IndexFields["NrSprawy"].Value;
        }

        private string LoggedBy(KfxOcxEvent eEvent, out int iCancel)
        {
            long lBefore = File.Exists(sLog) ? new FileInfo(sLog).Length : 0;
            iCancel = Send(eEvent);
            // ReadWrite sharing lets this open the log while log4net still holds it for writing;
            // reading from lBefore, e.g. 500 when the log had 500 bytes, returns only this event's
            // lines.
            using (FileStream oLog = new FileStream(sLog, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                oLog.Position = lBefore;
                return new StreamReader(oLog).ReadToEnd();
            }
        }

        [Fact]
        public void ValueMovesOnUntilADocumentBringsItsOwn()
        {
            Send(KfxOcxEvent.KfxOcxEventBatchOpened);
            // Select is lazy, so the documents open one by one, in order, as Assert.Equal
            // enumerates: A1 is stored, the two empty ones receive A1, B2 replaces it, and the
            // last empty one receives B2.
            Assert.Equal(new[] { "A1", "A1", "A1", "B2", "B2" }, new[] { "A1", "", "", "B2", "" }.Select(Open));
        }

        [Fact]
        public void BatchClosingLeavesTheStoredValueEmptyWithItsKey()
        {
            string sShipped = File.ReadAllText("../../PlusMPM/config.ini");
            Send(KfxOcxEvent.KfxOcxEventBatchOpened);
            Open("A1");
            Send(KfxOcxEvent.KfxOcxEventBatchClosing);
            Assert.Equal(sShipped, File.ReadAllText("../../PlusMPM/config.ini"));
        }

        [Fact]
        public void BatchOpeningIsLogged()
        {
            int iCancel;
            Assert.Contains("KfxOcxEventBatchOpened", LoggedBy(KfxOcxEvent.KfxOcxEventBatchOpened, out iCancel));
        }

        [Fact]
        public void MissingIndexNameIsLoggedAndTheDocumentStaysAsItWas()
        {
            // Replaces only the temp copy with a file that has no DocumentIndexMover section, so
            // reading the index name fails.
            File.WriteAllText("../../PlusMPM/config.ini", "[NrSprawy]\nwartosc=A1\n");
            int iCancel;
            string sLogged = LoggedBy(KfxOcxEvent.KfxOcxEventBatchOpened, out iCancel);
            Assert.Equal(0, iCancel);
            Assert.Contains("Brak wartości dla klucza \"nazwaIndeksu\" w sekcji \"DocumentIndexMover\"", sLogged);
            Assert.Equal("", Open(""));
            Assert.Equal(0, Send(KfxOcxEvent.KfxOcxEventBatchClosing));
        }

        [Fact]
        public void ClosingBeforeAnyBatchOpenReturnsZero()
        {
            Assert.Equal(0, Send(KfxOcxEvent.KfxOcxEventBatchClosing));
        }

        [Fact]
        public void OnlyAppExitingAsksToCancel()
        {
            Assert.Equal(1, Send(KfxOcxEvent.KfxOcxEventAppExiting));
            Assert.Equal(0, Send(KfxOcxEvent.KfxOcxEventDocumentClosing));
        }
    }
}
