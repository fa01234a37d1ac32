/*
 * Declares access to conversation facades: listing all of them, finding one by OID or by its
 * participants' identities, and creating group conversations either from scratch or by extending
 * an existing one-to-one conversation.
 */
using System.Collections.Generic;

namespace Cyvotra.Services.Interfaces
{
    public interface IConversationRepository
    {
        IEnumerable<IConversationFacade> GetAll();

        IConversationFacade GetByOid(uint oid);

        IConversationFacade GetByParticipantIdentities(IEnumerable<string> identities);

        IConversationFacade CreateGroupConversation(string[] identities);

        IConversationFacade CreateGroupConversationFromOneToOne(
            string oneToOneConversationWithContactId, string[] identitiesToAdd);
    }
}
