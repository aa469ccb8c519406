/*
 * Ticket row: key tid, route, nullable cost and arrival and departure dates, a required tpid and a
 * tcnic string.
 */
namespace WebApplication4.Models
{
    using System;
    
    public class Ticket
    {
        public int tid { get; set; }
        public string source { get; set; }
        public string destination { get; set; }
        public Nullable<int> cost { get; set; }
        public int tpid { get; set; }
        public string tcnic { get; set; }
        public Nullable<System.DateTime> a_date { get; set; }
        public Nullable<System.DateTime> d_date { get; set; }
    }
}
