namespace ComSkyLib
{
    /// <summary>
    /// The phone's devices as ComSkyLib uses them. Utility.Initialize calls Initialize once, before it loads the
    /// native engine; the devices themselves (sound, camera, proximity sensor) are driven by the engine afterwards.
    /// </summary>
    public static class Devices
    {
        private static bool initialized;

        /// <summary>
        /// Prepares the devices once per process, before the native engine is loaded.
        /// </summary>
        public static void Initialize()
        {
            // Only sets a flag, so repeated calls leave the same state.
            initialized = true;
        }
    }
}
