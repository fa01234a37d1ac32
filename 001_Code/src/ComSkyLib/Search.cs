/*
 * Builds a query over a chosen target through a native object made by the shared factory, and
 * exposes term setup, extension and result retrieval. Terms and an age range are passed to the
 * native search, Extend asks it to continue, and GetResults fills an out array of object IDs for a
 * requested range. Each overload that omits a bound fills it with 0 or uint.MaxValue.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using SkyLibInterop;

namespace ComSkyLib
{
    public class Search : ObjectInterface
    {
        internal SkyLibInterop.ISearch NativeSearch
        {
            get
            {
                return (this.m_NativeSearch);
            }
        }

        /// <summary>
        /// Cast to uint before it is passed to the factory, so for example CALLHISTORY travels as
        /// 4.
        /// </summary>
        public enum TARGET
        {
            REMOTEUSERS = 0,
            LOCALUSERS = 1,
            CHATHISTORY = 2,
            CHATMSGHISTORY = 3,
            CALLHISTORY = 4,
            VOICEMAILHISTORY = 5,
            SMSHISTORY = 6,
            TRANSFERHISTORY = 7,
            ALERTHISTORY = 8,
            CONVERSATIONHISTORY = 9,
            MESSAGEHISTORY = 10
        }

        public enum STATUS
        {
            UNSUBMITTED = 0,
            PENDING = 1,
            EXTENDABLE = 2,
            FINISHED = 3,
            FAILED = 4
        }


        internal SkyLibInterop.ISearch m_NativeSearch;
        /// <summary>
        /// The base constructor receives the factory result, so NativeObject is already set when
        /// the ISearch view is taken.
        /// </summary>
        public Search(TARGET target, uint nrofResultsPerStep) :
            base(Utility.cyvotraFactory.Search226((uint)target, nrofResultsPerStep))
        {
            this.m_NativeSearch = (this.NativeObject as SkyLibInterop.ISearch);
        }


        /// <summary>
        /// Uses uint.MaxValue as the number of results per step.
        /// </summary>
        public Search(TARGET target) : this(target, uint.MaxValue)
        {
        }

        public void AddTerm(Term term)
        {
            // Passes the term's native object rather than the wrapper, so a null term throws
            // NullReferenceException before any native call.
            m_NativeSearch.AddTerm223(term.m_NativeTerm);
        }
        
        public void Extend()
        {
            m_NativeSearch.Extend224();
        }
        
        public void GetResults(out uint[] objectIDList, uint from, uint count)
        {
            m_NativeSearch.GetResults225(out objectIDList, from, count);
        }
        
        /// <summary>
        /// Requests from index 0 with a count of uint.MaxValue, the widest range the parameters
        /// allow.
        /// </summary>
        public void GetResults(out uint[] objectIDList)
        {
            GetResults(out objectIDList, 0, uint.MaxValue);
        }
        
        public void GetResults(out uint[] objectIDList, uint from)
        {
            // Only the count is defaulted, to uint.MaxValue.
            GetResults(out objectIDList, from, uint.MaxValue);
        }
        
        public bool IsValid()
        {
            bool e = m_NativeSearch.IsValid221();
            return e;
        }
        
        public void SetAgeRangeTerm(uint minAgeInYears, uint maxAgeInYears)
        {
            m_NativeSearch.SetAgeRangeTerm222(minAgeInYears, maxAgeInYears);
        }
        
        /// <summary>
        /// Sets 0 to uint.MaxValue years, the widest range the parameters can express.
        /// </summary>
        public void SetAgeRangeTerm()
        {
            SetAgeRangeTerm(0, uint.MaxValue);
        }
        
        public void SetAgeRangeTerm(uint minAgeInYears)
        {
            SetAgeRangeTerm(minAgeInYears, uint.MaxValue);
        }
    }
}
