/*
 * Entity Framework database-first context: the constructor reads the connection string named
 * AirlineEntities from configuration. OnModelCreating throws UnintentionalCodeFirstException, so
 * the model comes from the mapping and not from code-first conventions, and each DbSet exposes one
 * table.
 */
namespace WebApplication4.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class AirlineEntities : DbContext
    {
        public AirlineEntities()
            : base("name=AirlineEntities")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        public virtual DbSet<Admin> Admins { get; set; }
        public virtual DbSet<Flight> Flights { get; set; }
        public virtual DbSet<Jet> Jets { get; set; }
        public virtual DbSet<Passenger> Passengers { get; set; }
        public virtual DbSet<Ticket> Tickets { get; set; }
        public virtual DbSet<Feedback> Feedbacks { get; set; }
    }
}
