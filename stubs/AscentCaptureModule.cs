// Stand-in for the capture host's interop assembly: the host program itself is not rebuilt here.
// It holds only what the module and the example call; the example plays the host's part.
using System.Collections.Generic;

namespace Kofax.AscentCaptureModule
{
    public enum KfxOcxEvent
    {
        KfxOcxEventBatchOpened,
        KfxOcxEventBatchClosing,
        KfxOcxEventSystemTermination,
        KfxOcxEventAppExiting,
        KfxOcxEventDocumentOpened,
        KfxOcxEventDocumentClosing
    }

    public class Application
    {
        public Batch ActiveBatch = new Batch();
    }

    public class Batch
    {
        public Document ActiveDocument;
    }

    public class Document
    {
        public Dictionary<string, IndexField> IndexFields = new Dictionary<string, IndexField>();
    }

    public class IndexField
    {
        public string Value;
    }
}
