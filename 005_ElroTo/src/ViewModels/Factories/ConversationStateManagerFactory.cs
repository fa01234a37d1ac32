namespace Cyvotra.ViewModels.Factories
{
using System.Collections.Generic;
using Cyvotra.Common;
using Cyvotra.Extensions;

/// <summary>
/// Despite the method names, instances are cached: a repeated key returns the same manager, and
/// nothing is ever removed.
/// </summary>
public class ConversationStateManagerFactory : IStateManagerFactory
{
    /// <summary>
    /// Contact ids and conversation oids are kept in separate maps, so they never collide.
    /// </summary>
    private readonly Dictionary<string, ConversationStateManager> instances = new Dictionary<string, ConversationStateManager>();

    private readonly Dictionary<uint, ConversationStateManager> groupInstances = new Dictionary<uint, ConversationStateManager>();

    /// <summary>
    /// Creates a new <see cref="ConversationStateManager"/> instance.
    /// </summary>
    /// <param name="contactId">Contact ID.</param>
    /// <returns>A <see cref="ConversationStateManager"/> instance.</returns>
    public IStateManager CreateStateManager(string contactId)
    {
        // Lookup and creation both run under the lock, so concurrent callers can't interleave them
        // on the dictionary.
        lock (this.instances.SyncRoot())
        {
            return this.instances.GetOrCreate(contactId, () => new ConversationStateManager());
        }
    }

    /// <summary>
    /// Creates a new <see cref="ConversationStateManager"/> instance.
    /// </summary>
    /// <param name="conversationOid">Conversation obect ID</param>
    /// <returns>A <see cref="ConversationStateManager"/> instance.</returns>
    public IStateManager CreateStateManager(uint conversationOid)
    {
        lock (this.groupInstances.SyncRoot())
        {
            return this.groupInstances.GetOrCreate(conversationOid, () => new ConversationStateManager());
        }
    }
}
}
