/*
 * Defines an Entity Framework 6 context over an encrypted SQLite database opened through the
 * Devart provider, exposing ten entity sets and mapping each to its own table. The parameterless
 * constructor builds the connection from the "ProducersProducts" configuration entry plus the
 * static cipher password and licence key, so those statics must be assigned before any context is
 * created that way. ModelCreatingCampus sets table names, required relationships, length limits,
 * unique indexes and one many-to-many join table, and keeps the EntityState property of every
 * configured entity out of the schema.
 */
using System.Data.Entity;
using Telvibex.Datamodel.Campus;
using static Telvibex.Datamodel.Common.ObjBase;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Infrastructure.Annotations;

namespace Telvibex.ProducerProducts.DataService
{
    public class ProducerProductsDbContext : DbContext
    {
        /// <summary>
        /// Static, so one key and one password are shared by every context instance in the process;
        /// they are read only when BuildConnection runs, so a later change affects only contexts
        /// created afterwards.
        /// </summary>
        private static string cipherLicenceKey;
        private static string cipherPassword;

        /// <summary>
        /// Passing true makes the context own the connection, so disposing the context also
        /// disposes the SQLite connection built below.
        /// </summary>
        public ProducerProductsDbContext() : base(BuildConnection(), true)
        {
            // With both off, queries return plain entity instances and navigation properties stay
            // unloaded unless requested with Include or loaded explicitly.
            Configuration.ProxyCreationEnabled = false;
            Configuration.LazyLoadingEnabled = false;
        }
        private static Devart.Data.SQLite.SQLiteConnection BuildConnection()
        {
            // Throws if the named entry is absent from the configuration file, because the indexer
            // then returns null.
            string sqliteConnection = System.Configuration.ConfigurationManager.ConnectionStrings["ProducersProducts"].ConnectionString;
            // Receives the configured connection string as it stands, before the encryption
            // keywords are appended.
            SampleDatabase.CreateIfMissing(sqliteConnection);
            // Appends the SQLCipher encryption keywords to the configured string; the connection
            // is returned unopened and handed to the base constructor.
            return new Devart.Data.SQLite.SQLiteConnection(sqliteConnection + ";Encryption=SQLCipher;password=" + cipherPassword + ";Encryption License Key=" + cipherLicenceKey);
        }
        /// <summary>
        /// Lets Entity Framework resolve the name or connection string itself; unlike the
        /// parameterless constructor it adds no encryption keywords and does not call
        /// SampleDatabase.CreateIfMissing.
        /// </summary>
        public ProducerProductsDbContext(string connectionName):base(connectionName) 
        {
            Configuration.ProxyCreationEnabled = false;
            Configuration.LazyLoadingEnabled = false;
        }

        public static string CipherLicenceKey
        {
            get
            {
                return cipherLicenceKey;
            }
            set
            {
                cipherLicenceKey = value;
            }
        }

        public static string CipherPassword
        {
            get
            {
                return cipherPassword;
            }
            set 
            {
                cipherPassword = value; 
            }
        }

        //campus tanitimi
        public DbSet<CampusImage> CampusImages { get; set; }
        public DbSet<CampusProducer> CampusProducers { get; set; }
        public DbSet<CampusProduct> CampusProducts { get; set; }
        public DbSet<CampusProperty> CampusProperties { get; set; }
        public DbSet<CampusPropertyGroup> CampusPropertyGroups { get; set; }
        public DbSet<CampusPropertyValue> CampusPropertyValues { get; set; }

        public DbSet<CampusMedium> CampusMedia { get; set; }
        public DbSet<CampusMediumResistance> CampusMediaResistances { get; set; }

        public DbSet<CampusPropertyCondition> PropertyConditions { get; set; }
        public DbSet<CampusPropertyConditionValue> PropertyConditionValues { get; set; }


        /// <summary>
        /// Entity Framework calls this when it first builds the model for this context type and
        /// then reuses that model, so the mapping is not rebuilt per instance.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            ModelCreatingCampus(modelBuilder);
        }

        private void ModelCreatingCampus(DbModelBuilder modelBuilder)
        {
            // Ignore keeps EntityState out of the table; each of the ten entity types configured
            // below repeats this call.
            modelBuilder.Entity<CampusProduct>().Ignore(m => m.EntityState);
            modelBuilder.Entity<CampusProduct>().ToTable("Products");
            // HasRequired makes the foreign key to the producer non-nullable, so a product cannot
            // be saved without one.
            modelBuilder.Entity<CampusProduct>().HasRequired(m => m.Producer);
            

            modelBuilder.Entity<CampusProducer>().Ignore(m => m.EntityState);
            modelBuilder.Entity<CampusProducer>().ToTable("Producers");
            // Unique index on producer names: saving a second producer with the same name fails at
            // the database when SaveChanges runs.
            modelBuilder.Entity<CampusProducer>()
                .Property(m => m.Name)
                .HasColumnAnnotation(IndexAnnotation.AnnotationName,
                    new IndexAnnotation(new IndexAttribute("UIDX_Name") { IsUnique = true, Order = 1 }));


            modelBuilder.Entity<CampusProperty>().Ignore(m => m.EntityState);
            modelBuilder.Entity<CampusProperty>().Property(m => m.Name).IsRequired().HasMaxLength(255);
            modelBuilder.Entity<CampusProperty>().ToTable("Properties");


            modelBuilder.Entity<CampusPropertyValue>().Ignore(m => m.EntityState);
            modelBuilder.Entity<CampusPropertyValue>().Property(m => m.Value).IsRequired().HasMaxLength(255);
            modelBuilder.Entity<CampusPropertyValue>().HasRequired(m => m.Product);
            modelBuilder.Entity<CampusPropertyValue>().HasRequired(m => m.Property);
            modelBuilder.Entity<CampusPropertyValue>().ToTable("PropertyValues");


            modelBuilder.Entity<CampusPropertyCondition>().Ignore(m => m.EntityState);
            modelBuilder.Entity<CampusPropertyCondition>().Property(m => m.Name).IsRequired().HasMaxLength(255);
            modelBuilder.Entity<CampusPropertyCondition>().ToTable("PropertyConditions");

            modelBuilder.Entity<CampusPropertyConditionValue>().Ignore(m => m.EntityState);
            modelBuilder.Entity<CampusPropertyConditionValue>().HasRequired(m => m.PropertyCondition);
            modelBuilder.Entity<CampusPropertyConditionValue>().Property(m => m.Value).IsRequired().HasMaxLength(255);
            modelBuilder.Entity<CampusPropertyConditionValue>().ToTable("PropertyConditionValues");

            // WithMany without an argument leaves the condition value without a back-reference;
            // the links live only in this join table, whose two key columns are named here.
            modelBuilder.Entity<CampusPropertyValue>().HasMany(tse => tse.PropertyConditionValues)
                .WithMany().Map(j =>
                {
                    j.MapLeftKey("CampusPropertyValue_Id");
                    j.MapRightKey("CampusPropertyConditionValue_Id");
                    j.ToTable("PropertyValue_2_PropertyConditionValue");
                });


            modelBuilder.Entity<CampusMedium>().Ignore(m => m.EntityState);
            modelBuilder.Entity<CampusMedium>().Property(m => m.Medium).IsRequired().HasMaxLength(255);
            modelBuilder.Entity<CampusMedium>().HasRequired(m => m.PropertyGroup);
            modelBuilder.Entity<CampusMedium>().ToTable("Media");

            modelBuilder.Entity<CampusMediumResistance>().Ignore(m => m.EntityState);
            modelBuilder.Entity<CampusMediumResistance>().Property(m => m.TypeOfResistance).IsRequired();
            modelBuilder.Entity<CampusMediumResistance>().HasRequired(m => m.Medium);
            modelBuilder.Entity<CampusMediumResistance>().HasRequired(m => m.Product);
            modelBuilder.Entity<CampusMediumResistance>().ToTable("MediaResistances");

            modelBuilder.Entity<CampusPropertyGroup>().Ignore(m => m.EntityState);
            // HasMaxLength(null) removes the length limit on the group name, while the unique
            // index still rejects two groups with the same name.
            modelBuilder.Entity<CampusPropertyGroup>()
                .Property(m => m.Name)
                .IsRequired()
                .HasMaxLength(null)
                .HasColumnAnnotation(IndexAnnotation.AnnotationName,
                    new IndexAnnotation(new IndexAttribute("UIDX_CampusPropGroup") { IsUnique = true, Order = 1 }));
            
            modelBuilder.Entity<CampusPropertyGroup>().ToTable("PropertyGroups");

            modelBuilder.Entity<CampusImage>().Ignore(m => m.EntityState);
            modelBuilder.Entity<CampusImage>().HasRequired(m => m.Product);
            modelBuilder.Entity<CampusImage>().Property(m => m.TypeOfImage).IsRequired();
            modelBuilder.Entity<CampusImage>().ToTable("Images");
        }
    }
}
