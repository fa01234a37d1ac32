/*
 * Holds a user's name and password, both starting as empty strings rather than null.
 */
namespace Cyvotra.Model
{
    public class User
    {
        public User()
        {
            this.CyvotraName = string.Empty;
            this.Password = string.Empty;
        }

        public string CyvotraName { get; set; }

        public string Password { get; set; }
    }
}
