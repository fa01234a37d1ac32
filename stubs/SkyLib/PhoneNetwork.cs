// Stand-in glue of the engine (not part of SkyLibInterop's API): the phone's own network link, for the phone's host.
// Engines that the host starts for far-end accounts are other devices and keep theirs.
namespace SkyLibInterop
{
    using System;
    using System.Linq;
    using System.Threading;

    public static class PhoneNetwork
    {
        private static readonly AsyncLocal<bool> creatingRemote = new AsyncLocal<bool>();
        private static bool available = true;

        /// <summary>Gets or sets whether the phone has a network: the engines on the phone go offline or online with it.</summary>
        public static bool Available
        {
            get
            {
                return available;
            }

            set
            {
                lock (Network.Lock)
                {
                    available = value;
                    foreach (var engine in Network.Engines.Where(e => e.IsOnThePhone).ToList())
                    {
                        engine.FollowPhoneNetwork();
                    }
                }
            }
        }

        /// <summary>Marks the engines created until the result is disposed as other devices (the far ends).</summary>
        public static IDisposable CreatingRemoteEngines()
        {
            creatingRemote.Value = true;
            return new Scope();
        }

        internal static bool IsCreatingRemote => creatingRemote.Value;

        private sealed class Scope : IDisposable
        {
            public void Dispose() => creatingRemote.Value = false;
        }
    }
}
