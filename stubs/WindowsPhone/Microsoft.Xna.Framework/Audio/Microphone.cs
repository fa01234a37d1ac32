// Stand-in for Microsoft.Xna.Framework.Audio.Microphone: inert (the phone's microphone, never recorded from).
namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>
    /// The phone's microphone.
    /// </summary>
    public sealed class Microphone
    {
        private static readonly Microphone defaultMicrophone = new Microphone();

        private Microphone()
        {
        }

        /// <summary>
        /// Gets the phone's microphone.
        /// </summary>
        public static Microphone Default
        {
            get { return defaultMicrophone; }
        }
    }
}
