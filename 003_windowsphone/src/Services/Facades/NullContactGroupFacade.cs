/*
 * Gives an IContactGroupFacade with no members; GetContacts allocates a new empty array on each
 * call instead of returning null.
 */
using Cyvotra.Events;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Facades
{
    public class NullContactGroupFacade : IContactGroupFacade
    {
        public uint[] GetContacts()
        {
            return new uint[0];
        }

        public event System.EventHandler<ContactObjectChangedEventArgs> ContactGroupChanged;
    }
}
