/*
 * Holds one listing-site user record, whose data stays null until assigned.
 */
namespace Obsalin
{
    public class OlxUser
    {
        public OlxUserData data { get; set; } = null;
    }
}
