/*
 * Inserts a producer and a product, updates the product, adds property values and deletes all
 * images, then checks each change through the read calls.
 */
using System.Collections.Generic;
using System.Linq;
using Telvibex.Datamodel.Campus;
using Telvibex.ProducerProducts.DataService;
using Xunit;

namespace DataService.Tests
{
    /// <summary>
    /// It has its own class fixture, so its changes stay out of the database of
    /// DataServiceReadTests.
    /// </summary>
    public class DataServiceWriteTests : IClassFixture<SampleDatabaseFixture>
    {
        private readonly ProducerProductsDS _ds = ProducerProductsDS.Instance;

        /// <summary>
        /// Taking the fixture makes xUnit create the class database folder before the first test.
        /// </summary>
        public DataServiceWriteTests(SampleDatabaseFixture fixture)
        {
        }

        [Fact]
        public void InsertUpdateAndDelete_ChangeTheDatabase()
        {
            // Records are matched by name: the new product joins the stored producer "Delta".
            Assert.Equal(0, _ds.InsertProducers(new List<CampusProducer> { new CampusProducer { Name = "Delta Compounds" } }));
            // The producer is given only by its name.
            _ds.InsertProducts(new List<CampusProduct>
            {
                new CampusProduct { Name = "Deltalon D1", Family = "POM", Producer = new CampusProducer { Name = "Delta Compounds" } }
            });
            var product = _ds.ReadHerstellerProdukte("Delta Compounds").Single();
            Assert.Equal("POM", product.Family);

            product.Family = "PBT";
            // The test expects 0 from UpdateEntity, as from InsertProducers.
            Assert.Equal(0, _ds.UpdateEntity(product));
            var updated = _ds.ReadHerstellerProdukte("Delta Compounds").Single();
            Assert.Equal("PBT", updated.Family);
            // The update sets the Updated time stamp.
            Assert.NotNull(updated.Updated);

            // A value with a dry number only (conditioned null) does not stop the cleaning of the values after it.
            var tensile = _ds.ReadProperties("de").Single(m => m.Name == "Zugfestigkeit");
            _ds.InsertPropertyValues(new List<CampusPropertyValue>
            {
                new CampusPropertyValue { Value = "12.5", ValueDry = "12.5", Product = updated, Property = tensile, PropertyConditionValues = new List<CampusPropertyConditionValue>() },
                new CampusPropertyValue { Value = ">13", ValueDry = ">13", ValueCond = ">13", Product = updated, Property = tensile, PropertyConditionValues = new List<CampusPropertyConditionValue>() }
            });
            // The dry minimum drops from 28 in the sample data to 12.5, so the new dry-only value
            // is counted.
            Assert.True(_ds.ReadMinMaxOfPropertyValue(tensile.Id, true, out var min, out _, out _));
            Assert.Equal(12.5, (double)min);

            // The delete calls take the configured connection by name.
            _ds.DeleteAllImages("ProducersProducts");
            // After DeleteAllImages, both the producer image count and the distinct descriptions
            // are empty.
            Assert.Equal(0, _ds.ReadProducerImageCountByProductId(1));
            Assert.Empty(_ds.ReadProductImageDescriptionsDistinct("de"));
        }
    }
}
