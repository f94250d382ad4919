/*
 * An Entity Framework DbContext that exposes the five entity sets the repositories query and save
 * through.
 */
using System.Data.Entity;

namespace Skup.Models
{
    public class Datagateway : DbContext
    {
        public Datagateway()
        {
            // Registers DataBaseInitializer for this context type each time a context is
            // constructed. EF applies it when the database is first used in the process.
            Database.SetInitializer(new DataBaseInitializer());
        }

        public DbSet<Client> Clients
        {
            get { return this.Set<Client>(); }
        }

        public DbSet<Product> Products
        {
            get { return Set<Product>(); }
        }

        public DbSet<Deal> Deals
        {
            get { return Set<Deal>(); }
        }

        public DbSet<DealPosition> DealPositions
        {
            get { return Set<DealPosition>(); }
        }

        public DbSet<Payment> Payments
        {
            get { return Set<Payment>(); }
        }

    }
}
