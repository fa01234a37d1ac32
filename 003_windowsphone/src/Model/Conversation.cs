/*
 * Plain data for one conversation: its id, display name, flags and last activity time. The
 * participant list is created once and cannot be replaced, but its contents can be changed.
 */
using System;
using System.Collections.Generic;

namespace Cyvotra.Model
{
    public class Conversation
    {
        private readonly List<string> participants = new List<string>();

        public uint Oid { get; set; }

        public string DisplayName { get; set; }

        public bool IsDialog { get; set; }

        public bool IsContactRequest { get; set; }

        public bool HasLeft { get; set; }

        public List<string> Participants
        {
            // Callers add and remove ids through this same list instance.
            get { return this.participants; }
        }

        public DateTime LastActivityTimestamp { get; set; }
    }
}
