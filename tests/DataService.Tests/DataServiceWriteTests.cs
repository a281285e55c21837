using System.Collections.Generic;
using System.Linq;
using Telvibex.Datamodel.Campus;
using Telvibex.ProducerProducts.DataService;
using Xunit;

namespace DataService.Tests
{
    public class DataServiceWriteTests : IClassFixture<SampleDatabaseFixture>
    {
        private readonly ProducerProductsDS _ds = ProducerProductsDS.Instance;

        public DataServiceWriteTests(SampleDatabaseFixture fixture)
        {
        }

        [Fact]
        public void InsertUpdateAndDelete_ChangeTheDatabase()
        {
            // Records are matched by name: the new product joins the stored producer "Delta".
            Assert.Equal(0, _ds.InsertProducers(new List<CampusProducer> { new CampusProducer { Name = "Delta Compounds" } }));
            _ds.InsertProducts(new List<CampusProduct>
            {
                new CampusProduct { Name = "Deltalon D1", Family = "POM", Producer = new CampusProducer { Name = "Delta Compounds" } }
            });
            var product = _ds.ReadHerstellerProdukte("Delta Compounds").Single();
            Assert.Equal("POM", product.Family);

            product.Family = "PBT";
            Assert.Equal(0, _ds.UpdateEntity(product));
            var updated = _ds.ReadHerstellerProdukte("Delta Compounds").Single();
            Assert.Equal("PBT", updated.Family);
            Assert.NotNull(updated.Updated);

            // The delete calls take the configured connection by name.
            _ds.DeleteAllImages("ProducersProducts");
            Assert.Equal(0, _ds.ReadProducerImageCountByProductId(1));
            Assert.Empty(_ds.ReadProductImageDescriptionsDistinct("de"));
        }
    }
}
