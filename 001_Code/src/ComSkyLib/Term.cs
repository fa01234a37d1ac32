/*
 * Builds search conditions as native objects from the shared factory, either empty or from a uint
 * key, a CONDITION and a value that is a uint, byte array or string. Each constructor hands the
 * new native object to the Metatag base and keeps an ITerm view, which Search.AddTerm passes on.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using SkyLibInterop;

namespace ComSkyLib
{
    public class Term : Metatag
    {
        internal SkyLibInterop.ITerm NativeTerm
        {
            get
            {
                return (this.m_NativeTerm);
            }
        }

        /// <summary>
        /// Cast to uint for the factory, so for example PREFIX_EQ travels as 5.
        /// </summary>
        public enum CONDITION
        {
            EQ = 0,
            GT = 1,
            GE = 2,
            LT = 3,
            LE = 4,
            PREFIX_EQ = 5,
            PREFIX_GE = 6,
            PREFIX_LE = 7,
            CONTAINS_WORDS = 8,
            CONTAINS_WORD_PREFIXES = 9
        }


        internal SkyLibInterop.ITerm m_NativeTerm;
        /// <summary>
        /// Created by the parameterless factory call, with no key, condition or value.
        /// </summary>
        public Term() :
            base(Utility.cyvotraFactory.Term459())
        {
            this.m_NativeTerm = (this.NativeObject as SkyLibInterop.ITerm);
        }


        public Term(uint key, CONDITION cond, uint value) :
            base(Utility.cyvotraFactory.Term460(key, (uint)cond, value))
        {
            this.m_NativeTerm = (this.NativeObject as SkyLibInterop.ITerm);
        }


        public Term(uint key, CONDITION cond, byte[] value) :
            base(Utility.cyvotraFactory.Term461(key, (uint)cond, value))
        {
            this.m_NativeTerm = (this.NativeObject as SkyLibInterop.ITerm);
        }


        public Term(uint key, CONDITION cond, string value) :
            base(Utility.cyvotraFactory.Term462(key, (uint)cond, value))
        {
            this.m_NativeTerm = (this.NativeObject as SkyLibInterop.ITerm);
        }
    }
}
