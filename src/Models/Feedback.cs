/*
 * Feedback message row with optional submit date and optional fpid, listed on the admin Feedback
 * page.
 */
namespace WebApplication4.Models
{
    using System;
    
    public class Feedback
    {
        public int fbid { get; set; }
        public string message { get; set; }
        public Nullable<System.DateTime> subdate { get; set; }
        public Nullable<int> fpid { get; set; }
    }
}
