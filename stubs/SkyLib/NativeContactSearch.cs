// Stand-in for the native engine's contact search object (SkyLibInterop.IContactSearch): search over the network's accounts.
namespace SkyLibInterop
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>A contact search: its terms match part of an account's name, full name or e-mail; results come one by one, then FINISHED.</summary>
    public sealed class NativeContactSearch : NativeObject, IContactSearch
    {
        private readonly List<string> terms = new List<string>();
        private readonly List<uint> results = new List<uint>();

        /// <summary>Gets the search's listener.</summary>
        internal IContactSearchListener SearchListener { get; private set; }

        public void SetListener(IContactSearchListener listener) => this.SearchListener = listener;

        public bool AddStrTerm87(uint prop, uint cond, string value, bool add_to_subs) => this.AddTerm(value);

        public bool AddEmailTerm79(string email, bool add_to_subs) => this.AddTerm(email);

        /// <summary>
        /// Language, integer and age terms are accepted here but leave the search unchanged, unlike
        /// the engine, which narrows its results by each of them.
        /// </summary>
        public bool AddLanguageTerm89(string language, bool add_to_subs) => true;

        public bool AddIntTerm85(uint prop, uint cond, uint value, bool add_to_subs) => true;

        public bool AddMinAgeTerm83(uint min_age_in_years, bool add_to_subs) => true;

        public bool AddMaxAgeTerm81(uint max_age_in_years, bool add_to_subs) => true;

        /// <summary>
        /// Does nothing in this stub, where any one term is enough for a match; in the engine,
        /// terms are joined by AND and AddOr starts a group joined by OR.
        /// </summary>
        public void AddOr84()
        {
        }

        public bool IsValid82() => this.Record != null && this.terms.Count > 0;

        public void Submit80() => this.Do(r =>
        {
            var engine = r.Engine;
            r.Set(Keys.CONTACTSEARCH_STATUS, Keys.CS_PENDING);
            var words = this.terms.Select(t => t.ToLowerInvariant()).ToList();
            Network.PostWork(() =>
            {
                var found = Network.Accounts.Values.Where(a => words.Any(w =>
                    a.Name.ToLowerInvariant().Contains(w) ||
                    (a.Profile.GetValueOrDefault(Keys.CONTACT_FULLNAME) as string ?? string.Empty).ToLowerInvariant().Contains(w) ||
                    (a.Profile.GetValueOrDefault(Keys.CONTACT_EMAILS) as string ?? string.Empty).ToLowerInvariant().Contains(w))).ToList();
                var rank = (uint)found.Count;
                foreach (var a in found)
                {
                    var id = engine.Contact(a.Name).Id;
                    this.results.Add(id);
                    var rankValue = rank--;
                    engine.PostTo<NativeContactSearch>(r, h => h.SearchListener?.OnNewResult(id, rankValue));
                }

                r.Set(Keys.CONTACTSEARCH_STATUS, Keys.CS_FINISHED);
            });
            return true;
        });

        public void Extend78()
        {
        }

        public void Release88()
        {
        }

        public void GetResults86(out uint[] contactObjectIDList, uint from, uint count)
        {
            lock (Network.Lock)
            {
                contactObjectIDList = this.results.Skip((int)from).Take(count == 0 ? int.MaxValue : (int)count).ToArray();
            }
        }

        private bool AddTerm(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            this.terms.Add(value.Trim());
            return true;
        }
    }
}
