/*
 * States of the central contact list sync; Initializing is 0 and therefore the default.
 */
namespace Cyvotra.Services
{
    public enum CentralBuddyListSyncStatus
    {
        Initializing = 0,
        InitialSyncPending = 1,
        SyncPending = 2,
        SyncInProgress = 3,
        InSync = 4,
        SyncFailed = 5,
        RemoteSyncPending = 6
    }
}
