/*
 * COM dispatch interface the host calls DocumentIndexMover through; the fixed DispIds give
 * Application and ActionEvent stable dispatch numbers.
 */
using System;
using System.Runtime.InteropServices;

namespace PlusWorkflowModule
{
    [Guid("7BED6FD8-905A-43e3-8ACE-929F3B05DF5B"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDocumentIndexMover
    {
        [DispId(1)]
        Kofax.AscentCaptureModule.Application Application
        {
            set;
        }

        [DispId(2)]
        void ActionEvent(int EventNumber, object Argument, out int Cancel);
    }
}
