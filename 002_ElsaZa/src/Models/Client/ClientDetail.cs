/*
 * Plain data holder for one client's profile: a numeric Id, text fields for level, card, location,
 * route, join date and contact details, and a ClientStatus. Every string property starts as a
 * single space rather than null or empty, so an unfilled field still holds text.
 */
namespace ElsaZa.Models.Client
{
    public class ClientDetail
    {
        public long Id { get; set; }
        public string Level { get; set; } = " ";
        public string LevelImage { get; set; } = " ";
        public string Name { get; set; } = " ";
        public string Card { get; set; } = " ";
        public string Region { get; set; } = " ";
        public string Territory { get; set; } = " ";
        public string SubTerritory { get; set; } = " ";
        public string CEDI { get; set; } = " ";
        public string Route { get; set; } = " ";
        public string JoinDate { get; set; } = " ";
        public string Address { get; set; } = " ";
        public string Mobile { get; set; } = " ";
        public string Email { get; set; } = " ";
        public ClientStatus Status { get; set; }
    }
}
