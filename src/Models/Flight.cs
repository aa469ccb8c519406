/*
 * Flight row: key fid, route, departure and arrival times, seat count and two costs; every column
 * but fid is nullable.
 */
namespace WebApplication4.Models
{
    using System;
    
    public class Flight
    {
        public int fid { get; set; }
        public string source { get; set; }
        public string destination { get; set; }
        public Nullable<System.DateTime> dep_date { get; set; }
        public Nullable<System.DateTime> arr_date { get; set; }
        public Nullable<int> avaliable_seats { get; set; }
        public Nullable<int> flight_cost { get; set; }
        public Nullable<int> seat_cost { get; set; }
    }
}
