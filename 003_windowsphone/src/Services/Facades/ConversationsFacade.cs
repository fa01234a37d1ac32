/*
 * Keeps a lock-guarded cache of conversation facades keyed by object id, filled from the SkyLib
 * library on demand, by a one-shot background fetch of the inbox list and by SkyLib conversation
 * list change events. Lookups and creations go through GetOrCreate under conversationsLockObject,
 * passing RaiseConversationAddedEvent so subscribers hear about real facades; a
 * NullConversationFacade is produced instead of a real one when SkyLib fails while the service
 * reports an invalid state. StartObserving must be called for the initial fetch to run. Dispose
 * stops that fetch, unhooks the SkyLib event and disposes the cached facades.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ComSkyLib;
using Cyvotra.Common;
using Cyvotra.Services.Implementation;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Facades
{
  public sealed class ConversationsFacade : IConversationCollection, IConversationRepository
  {
    private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("ConversationsFacade");

    private readonly SkyLib skylib;
    private readonly ISkyLibService skyLibService;

    /// <summary>
    /// Backing delegates start as no-op handlers (InitializeEvents), so raising them needs no null
    /// check even with no subscribers.
    /// </summary>
    private event EventHandler<ConversationsChangedEventArgs> added;
    private event EventHandler<ConversationsChangedEventArgs> removed;

    private readonly DelegatingDisposable delegatedDisposables = new DelegatingDisposable();

    private readonly object conversationsLockObject = new object();
    /// <summary>
    /// Guarded by conversationsLockObject, except in DisposeAllConversations, which runs after the
    /// fetch thread has been joined.
    /// </summary>
    private readonly Dictionary<uint, IConversationFacade> conversations = new Dictionary<uint, IConversationFacade>();
    private readonly Thread fetchConversationsThread;
    private readonly OneTimeAction startObserving = new OneTimeAction();
    /// <summary>
    /// Checked by the fetch thread before each oid so Dispose can end the loop early.
    /// </summary>
    private bool objectDisposed;

    public event EventHandler<ConversationsChangedEventArgs> Added
    {
      add
      {
        added += value;
      }

      remove
      {
        added -= value;
      }
    }

    public event EventHandler<ConversationsChangedEventArgs> Removed
    {
      add
      {
        removed += value;
      }

      remove
      {
        removed -= value;
      }
    }
    /// <summary>
    /// Exposes the cache lock so callers can hold it across several operations.
    /// </summary>
    public object SyncRoot
    {
      get { return conversationsLockObject; }
    }

    public ConversationsFacade(ISkyLibService skyLibService)
    {
      VerifyArgument.IsNotNull(skyLibService, "skylibService");

      this.skyLibService = skyLibService;
      // Needs the concrete SkyLibService for its SkyLib instance; any other ISkyLibService
      // implementation makes this cast throw InvalidCastException.
      skylib = ((SkyLibService)skyLibService).SkyLib;
      // Created here but only started by StartObserving.
      fetchConversationsThread = new Thread(FetchAllExistingConversations);

      this.InitializeEvents();
      this.InitializeEventHandlers();
    }

    /// <summary>
    /// Chooses between an inert facade and a real one wrapping the SkyLib conversation.
    /// </summary>
    private IConversationFacade FacadeCreator(Conversation conversation, bool createNullFacade)
    {
      if (createNullFacade)
        return new NullConversationFacade();

      return new ConversationFacade(skyLibService, conversation);
    }

    
    /// <summary>
    /// Returns the createNullFacade flag for FacadeCreator: false when the fetch succeeds; on
    /// failure it throws if the service is still in a valid state, else returns true. For example,
    /// a failed fetch during invalid state yields true and a NullConversationFacade.
    /// </summary>
    private bool ConversationFetcher( Func<bool> skyLibConversationFetcher) 
    {
      if (skyLibConversationFetcher())
        return false;
      
      if (skyLibService.IsValidState)
        throw new InvalidOperationException("Could not fetch Conversation");

      return true;
    }

    public void StartObserving()
    {
      // A Thread can be started only once, so the start goes through the startObserving
      // OneTimeAction.
      startObserving.ExecuteOnce(() => fetchConversationsThread.Start());
    }

    public IEnumerator<IConversationFacade> GetEnumerator()
    {
      return GetAll().GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    public IEnumerable<IConversationFacade> GetAll()
    {
      // Returns a snapshot array, so callers can enumerate without holding the lock while the
      // cache changes.
      lock (conversationsLockObject)
        return conversations.Values.ToArray();
    }

    public IConversationFacade GetByOid(uint oid)
    {
      lock (conversationsLockObject)
        return conversations.GetOrCreate(oid, () => GetByOidImpl(oid), RaiseConversationAddedEvent);
    }

    public IConversationFacade CreateGroupConversationFromOneToOne(string oneToOneConversationWithContactId, string[] identitiesToAdd)
    {
      VerifyArgument.IsNotNullOrEmpty(oneToOneConversationWithContactId, "oneToOneConversationWithContactId");
      VerifyArgument.IsNotNull(identitiesToAdd, "identitiesToAdd");

      // The existing one-to-one conversation is found or created from the single contact identity;
      // SpawnConference then yields the oid of the new group conversation.
      var existingOneToOneConversation = GetByParticipantIdentities(new[] { oneToOneConversationWithContactId });

      var newConversationOid = existingOneToOneConversation.SpawnConference(identitiesToAdd);

      lock (conversationsLockObject)
        return conversations.GetOrCreate(newConversationOid, () => GetByOidImpl(newConversationOid), RaiseConversationAddedEvent);
    }

    public IConversationFacade CreateGroupConversation(string[] identities)
    {
      VerifyArgument.IsNotNull(identities, "identities");

      // SkyLib creation happens outside the lock; only the cache insert is locked.
      var conversation = CreateGroupConversationImpl(identities);

      lock (conversationsLockObject)
        return conversations.GetOrCreate(conversation.Oid, () => conversation, RaiseConversationAddedEvent);
    }

    public IConversationFacade GetByParticipantIdentities(IEnumerable<string> identities)
    {
      VerifyArgument.IsNotNull(identities,"identities");
      // Contact type is taken from the first identity only; an empty sequence makes First throw
      // InvalidOperationException.
      var contactType = skylib.GetContactType(identities.First());

      var skyLibConversation = new Conversation();

      bool shallCreateNullFacade;

      lock(conversationsLockObject)
      {
        if (contactType == Contact.TYPE.UNRECOGNIZED)
        {
          shallCreateNullFacade = true;
        }
        else if ((identities.Count() == 1) &&
                 ((contactType == Contact.TYPE.UNDISCLOSED_PSTN) ||
                  (contactType == Contact.TYPE.EMERGENCY_PSTN) ||
                  (contactType == Contact.TYPE.PSTN) ||
                  (contactType == Contact.TYPE.FREE_PSTN)))
        {
          // One PSTN-type identity is resolved by identity lookup; every other case is resolved by
          // participant list.
          shallCreateNullFacade = ConversationFetcher(() => skylib.GetConversationByIdentity(identities.First(), ref skyLibConversation, true));
        }
        else
        {
          shallCreateNullFacade = ConversationFetcher(() => skylib.GetConversationByParticipants(identities.ToArray(), ref skyLibConversation, true));
        }

        // The cache key is the object id of whatever SkyLib placed in skyLibConversation.
        return conversations.GetOrCreate(skyLibConversation.GetObjectID(), () => FacadeCreator(skyLibConversation, shallCreateNullFacade), RaiseConversationAddedEvent);
      }
    }

    public void Dispose()
    {
      DebugHelper.TraceEnter();
      if (disposeGuard.CanDispose)
      {
        // Set before joining so the fetch loop stops at its next oid instead of walking the whole
        // list.
        objectDisposed = true;

        if (fetchConversationsThread != null && fetchConversationsThread.IsAlive)
          fetchConversationsThread.Join();

        // Unhooks ConversationListChangeEvent before the facades are disposed.
        delegatedDisposables.Dispose();

        DisposeAllConversations();
      }
      DebugHelper.TraceExit();
    }

    private void DisposeAllConversations()
    {
      foreach (var conversation in conversations)
      {
        var disposable = conversation.Value as IDisposable;

        if (disposable != null)
          disposable.Dispose();
      }
    }

    private List<uint> GetConversationOids()
    {
      uint[] conversationOids;
      skylib.GetConversationList(out conversationOids, Conversation.LIST_TYPE.INBOX_CONVERSATIONS);
      // A null list from SkyLib is treated as empty.
      return (conversationOids ?? new uint[0]).ToList();
    }

    private void RaiseConversationAddedEvent(IConversationFacade conversation)
    {
      // Null facades are cached but never announced to Added subscribers.
      if(conversation is NullConversationFacade)
        return;

      this.added(this, new ConversationsChangedEventArgs(conversation));
    }

    private void RemoveConversation(IConversationFacade conversation)
    {
      lock (conversationsLockObject)
      {
        // Removed is raised only if the oid was actually in the cache, and still inside the lock.
        if (this.conversations.Remove(conversation.Oid))
          this.removed(this, new ConversationsChangedEventArgs(conversation));
      }
    }

    private IConversationFacade GetByOidImpl(uint oid)
    {
      var conversation = new Conversation();

      // On failure, a valid service state means a real error and throws; otherwise an inert facade
      // is returned.
      if (!skylib.GetConversation(oid, ref conversation))
      {
        if (skyLibService.IsValidState)
          throw new InvalidOperationException("Cannot get a conversation with oid=" + oid + ".");

        return new NullConversationFacade();
      }

      return new ConversationFacade(skyLibService, conversation);
    }

    private IConversationFacade CreateGroupConversationImpl(string[] identities)
    {
      var conversation = new Conversation();

      // Two SkyLib steps, creating the conference and then adding consumers; failure of either is
      // handled like GetByOidImpl.
      if (!skylib.CreateConference(ref conversation))
      {
        if (skyLibService.IsValidState)
          throw new InvalidOperationException("Could not create a new conversation.");

        return new NullConversationFacade();
      }

      if (!conversation.AddConsumers(identities))
      {
        if (skyLibService.IsValidState)
          throw new InvalidOperationException("Could not add all participants to conversation.");

        return new NullConversationFacade();
      }

      return new ConversationFacade(skyLibService, conversation);
    }

    private void InitializeEvents()
    {
      this.added = (sender, args) => { };
      this.removed = (sender, args) => { };
    }

    private void InitializeEventHandlers()
    {
      skylib.ConversationListChangeEvent += this.ConversationListChangeEvent;
      // Registers the matching unsubscribe so Dispose can undo it.
      this.delegatedDisposables.Add(() => skylib.ConversationListChangeEvent -= this.ConversationListChangeEvent);
    }

    private void ConversationListChangeEvent(SkyLib sender, SkyLib.OnConversationListChangeEventArgs e)
    {
      try
      {
        // An added conversation is pulled into the cache through GetByOid, which raises Added if
        // it was new.
        if (e.added)
          this.GetByOid(e.conversationObjectID);
        else
        {
          var conversation = new Conversation();

          bool conversationExists = skylib.GetConversation(e.conversationObjectID, ref conversation);

          // A removal is acted on only if SkyLib still returns the conversation and the list type
          // is the inbox; GetByOid may first create and announce it, then RemoveConversation drops
          // it and raises Removed.
          if (conversationExists)
          {
            var conversationFacade = this.GetByOid(e.conversationObjectID);
            if (e.type == Conversation.LIST_TYPE.INBOX_CONVERSATIONS)
              this.RemoveConversation(conversationFacade);
          }
        }
      }
      catch (Exception exception)
      {
        ExceptionLogger.Instance.LogExceptionInSkyLibEventHandler(exception);
        // Logged and rethrown to the SkyLib event source.
        throw;
      }
    }

    /// <summary>
    /// Body of the background fetch thread; the lock is taken per oid so other callers are not
    /// blocked for the whole list.
    /// </summary>
    private void FetchAllExistingConversations()
    {
      foreach (var oid in GetConversationOids())
      {
        if (objectDisposed)
          break;

        lock (conversationsLockObject)
        {
          // Local copy gives the lambda its own oid for this iteration.
          var unmodifiedOid = oid;
          this.conversations.GetOrCreate(unmodifiedOid, () => GetByOidImpl(unmodifiedOid), RaiseConversationAddedEvent);
        }
      }
    }
  }
}
