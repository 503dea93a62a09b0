// The start: does the host's part for one batch and no more. Arguments: the index field's name,
// then one value a document ("" for an empty one). Runs in example/bin, two below PlusMPM/.
using System;
using Kofax.AscentCaptureModule;

namespace PlusWorkflowModule
{
    class Program
    {
        static void Main(string[] args)
        {
            Application oApp = new Application();
            IDocumentIndexMover oMover = new DocumentIndexMover();
            int iCancel;
            oMover.Application = oApp;
            oMover.ActionEvent((int)KfxOcxEvent.KfxOcxEventBatchOpened, null, out iCancel);
            for (int i = 1; i < args.Length; i++)
            {
                Document oDoc = new Document();
                oDoc.IndexFields[args[0]] = new IndexField { Value = args[i] };
                oApp.ActiveBatch.ActiveDocument = oDoc;
                oMover.ActionEvent((int)KfxOcxEvent.KfxOcxEventDocumentOpened, null, out iCancel);
                oMover.ActionEvent((int)KfxOcxEvent.KfxOcxEventDocumentClosing, null, out iCancel);
                Console.WriteLine(oDoc.IndexFields[args[0]].Value);
            }
            oMover.ActionEvent((int)KfxOcxEvent.KfxOcxEventBatchClosing, null, out iCancel);
            oMover.ActionEvent((int)KfxOcxEvent.KfxOcxEventAppExiting, null, out iCancel);
            Console.WriteLine("Cancel: " + iCancel);
        }
    }
}
