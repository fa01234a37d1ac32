namespace Cyvotra.Common
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Checks that code meant only for the designer runs only there.
    /// </summary>
    public static class Verify
    {
        /// <summary>
        /// Throws unless the code runs in the designer (as the view models' parameterless constructors require).
        /// </summary>
        public static void IsInDesignTool()
        {
            // Throws at run time on the phone, so a parameterless view model constructor cannot be
            // used outside the designer.
            if (!DesignerProperties.IsInDesignTool)
            {
                throw new InvalidOperationException("This constructor is meant for the designer only.");
            }
        }
    }
}
