namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Marks the contacts service that serves the phone's own address book (not the service's contacts).
    /// </summary>
    public interface INativeContactsService
    {
    }
}
