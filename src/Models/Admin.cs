/*
 * Admin account row: key aid, login name and stored password.
 */
namespace WebApplication4.Models
{
    public class Admin
    {
        public int aid { get; set; }
        public string name { get; set; }
        public string password { get; set; }
    }
}
