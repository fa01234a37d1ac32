/*
 * Implements IAsyncLoadStarter with a StartAsyncLoad that does nothing.
 */
using System.Diagnostics.CodeAnalysis;
using Cyvotra.Common;

namespace Cyvotra.Services.Stubs
{
    public class EarlyTasksStub : IAsyncLoadStarter
    {
        public void StartAsyncLoad()
        {
        }
        
    }
}
