/*
 * Carries one index field's value forward from document to document within a batch, as a
 * COM-visible control driven by the capture module through ActionEvent. Opening a batch reads the
 * field name from config.ini. Each opened document then either fills an empty field from the value
 * stored in that file or stores its own value there. Closing the batch or shutting down clears the
 * stored value. The host must set Application before documents open, and BatchOpened must run
 * before the other cases, since it sets ini and sMovedIndexName.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Kofax.AscentCaptureModule;
using PlusWorkflowModule.Control;
using log4net;

namespace PlusWorkflowModule
{
    [ProgId("PlusWorkflowModule.DocumentIndexMover"), Guid("B22BB30A-358D-4024-B8CA-1F36AFADD9F4"),
    ClassInterface(ClassInterfaceType.None)]
    public partial class DocumentIndexMover: UserControl, IDocumentIndexMover
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(DocumentIndexMover));
        private static readonly bool DEBUGMSG = false;
        private Kofax.AscentCaptureModule.Application m_oMyApp;
        private string sMovedIndexName;

        public string sTemp = "";
        
        private IniFile ini;
        
        public Kofax.AscentCaptureModule.Application Application
        {
            set { m_oMyApp = value;}
        }

        public void ActionEvent(int EventNumber, object Argument, out int Cancel)
        {
            try
            {
            Cancel = 0;
            switch ((Kofax.AscentCaptureModule.KfxOcxEvent)EventNumber)
            {
                case Kofax.AscentCaptureModule.KfxOcxEvent.KfxOcxEventBatchOpened:
                    if (DEBUGMSG)
                        MessageBox.Show("KfxOcxEventBatchOpened");

                    String sCurPath = System.AppDomain.CurrentDomain.BaseDirectory;
                    if (DEBUGMSG)
                        MessageBox.Show("sCurPath:" + sCurPath);

                    string path = "../../PlusMPM";
                    SystemLogger.InitSystemLogger();
                    SystemLogger.logDebug("KfxOcxEventBatchOpened", logger);
                    if (DEBUGMSG)
                        MessageBox.Show(string.Format("{0}/config.ini", path));
                    ini = new IniFile(string.Format("{0}/config.ini", path));
                    // Throws if the key is missing or empty; the catch below logs it and
                    // sMovedIndexName stays unset, so later document events end in the same catch.
                    sMovedIndexName = ini.IniSafeReadValue("DocumentIndexMover", "nazwaIndeksu");

                    if (DEBUGMSG)
                        MessageBox.Show("Start:");
                    break;
                case Kofax.AscentCaptureModule.KfxOcxEvent.KfxOcxEventBatchClosing:
                case Kofax.AscentCaptureModule.KfxOcxEvent.KfxOcxEventSystemTermination:
                    if (DEBUGMSG)
                        MessageBox.Show("KfxOcxEventBatchClosing");
                    // Empties the stored value so it is not copied into the first documents of the
                    // next batch.
                    ini.IniWriteValue(sMovedIndexName, "wartosc", "");
                    break;
                case Kofax.AscentCaptureModule.KfxOcxEvent.KfxOcxEventAppExiting:
                    // The only case that reports Cancel as 1 to the host.
                    Cancel = 1;
                    break;
                case Kofax.AscentCaptureModule.KfxOcxEvent.KfxOcxEventDocumentOpened:
                    if (DEBUGMSG)
                        MessageBox.Show("KfxOcxEventDocumentOpened");

                    SystemLogger.logDebug("KfxOcxEventDocumentOpened", logger);

                    InitControls();

                    SystemLogger.logDebug("KfxOcxEventDocumentOpened OK", logger);
                    break;
                case Kofax.AscentCaptureModule.KfxOcxEvent.KfxOcxEventDocumentClosing:
                    break;               
            }
            }
            catch (Exception ex)
            {
                if (DEBUGMSG)
                    MessageBox.Show("ActionEvent:"+ex.Message);
                SystemLogger.logError("ActionEvent:"+ex.Message, logger);
                SystemLogger.logError("ActionEvent:" + ex.StackTrace, logger);
                // Any exception is logged and reported as Cancel 0.
                Cancel = 0;
            }
        }

        private void InitControls()
        {
            Kofax.AscentCaptureModule.IndexField oField = m_oMyApp.ActiveBatch.ActiveDocument.IndexFields[sMovedIndexName];
            // The stored value lives in a section named after the field itself, under key
            // "wartosc".
            string sStored = ini.IniReadValue(sMovedIndexName, "wartosc");
            // Example: document 1 has "A", so "A" is stored; document 2 arrives empty and gets
            // "A"; document 3 has "B", which replaces the stored value for later documents.
            if (String.IsNullOrEmpty(oField.Value) && sStored != "")
                oField.Value = sStored;
            else
                ini.IniWriteValue(sMovedIndexName, "wartosc", oField.Value);
        }
    }
}
