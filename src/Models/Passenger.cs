/*
 * Holds one passenger's account details as freely settable properties, pid an int and the rest
 * strings, with nothing here checking their values.
 */
namespace WebApplication4.Models
{
    public class Passenger
    {
        public int pid { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string password { get; set; }
        public string phone { get; set; }
        public string cnic { get; set; }
        public string city { get; set; }
        public string country { get; set; }
    }
}
