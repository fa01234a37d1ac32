/*
 * Carries an account property change to event handlers: which property changed and the resulting
 * account status. The parameterless constructor leaves both at their enum defaults.
 */
namespace Cyvotra.Events
{
    using System;
    using Cyvotra.Services;

    public class AccountPropertyChangedEventArgs : EventArgs
    {
        public AccountPropertyChangedEventArgs() { }

        public AccountPropertyChangedEventArgs(PropertyType propertyType, AccountStatus newStatus)
        {
            this.PropertyType = propertyType;
            this.NewStatus = newStatus;
        }

        public PropertyType PropertyType { get; set; }
        public AccountStatus NewStatus { get; set; }

    }
}
