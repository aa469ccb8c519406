/*
 * Jet row keyed by jid, with capacities kept as free-form strings.
 */
namespace WebApplication4.Models
{
    public class Jet
    {
        public int jid { get; set; }
        public string j_capacity { get; set; }
        public string luggage_capacity { get; set; }
        public string fuel_capacity { get; set; }
    }
}
