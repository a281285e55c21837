/*
 * Sets up Entity Framework code-first migrations for ProducerProductsDbContext, requiring explicit
 * migrations and seeding no data.
 */
using System.Data.Entity;
using System.Data.Entity.Migrations;

namespace Telvibex.ProducerProducts.DataService.Migrations
{
    internal sealed class Configuration : DbMigrationsConfiguration<ProducerProductsDbContext>
    {
        public Configuration()
        {
            // Schema changes must come from explicit migration classes, since model changes are
            // not applied to the database automatically.
            AutomaticMigrationsEnabled = false; 
        }

        protected override void Seed(ProducerProductsDbContext context)
        {
            // Veri tabanına ilk olarak eklenmesi gereken veriler buradan yapılabilir
        }
    }
}
