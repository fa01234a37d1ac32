/*
 * Supplies the SkyLib service and its starter service, and can be disposed as a whole.
 */
using System;

namespace Cyvotra.Services.Interfaces
{
    public interface ISkyLibProvider : IDisposable
    {
        ISkyLibService SkyLibService { get; }

        ISkyLibStarterService SkyLibStarterService { get; }
    }
}
