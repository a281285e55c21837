/*
 * Reads from the ProducerProductsDS singleton against the sample database that
 * SampleDatabaseFixture creates for this class. The tests cover property groups with their
 * parents, English property names, products with their producers, per-product values, the
 * data-sheet read with its out lists, the min/max of a property, the search by value ranges, and
 * the image search by description and family.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Telvibex.Datamodel.Campus;
using Telvibex.ProducerProducts.DataService;
using Xunit;

namespace DataService.Tests
{
    /// <summary>
    /// The data-service reads the module's jobs rest on, against the sample database.
    /// </summary>
    public class DataServiceReadTests : IClassFixture<SampleDatabaseFixture>
    {
        /// <summary>
        /// Used only for the path of the database file.
        /// </summary>
        private readonly SampleDatabaseFixture _fixture;
        /// <summary>
        /// The singleton; its database is the one in the folder the fixture set as DataDirectory.
        /// </summary>
        private readonly ProducerProductsDS _ds = ProducerProductsDS.Instance;

        /// <summary>
        /// xUnit passes the same fixture instance to every test of this class.
        /// </summary>
        public DataServiceReadTests(SampleDatabaseFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void Reads_SubGroupsEnglishPropertiesAndProductsWithTheirProducer()
        {
            // The module's start-up reads (families, producers, top groups, product IDs) run in its start-up and demo tests (ProductListTests).
            var subGroup = Assert.Single(_ds.ReadPropertyGroups(1));
            // Checked after the first read, since the file is made by the data service's first
            // use.
            Assert.True(File.Exists(_fixture.DatabaseFile));
            // ReadPropertyGroups(1) returns exactly one subgroup, with its ParentGroup filled in.
            Assert.Equal("Zugversuch", subGroup.Name);
            Assert.Equal("Mechanik", subGroup.ParentGroup.Name);

            // A null first argument with "en" gives English names, including the names of the
            // property groups.
            var propertiesEn = _ds.ReadPropertiesDistinctByName(null, "en");
            Assert.Equal("Tensile test", propertiesEn.Single(m => m.Name == "Tensile strength").PropertyGroup.Name);

            // A null producer name reads all products, each with its Producer filled in.
            Assert.All(_ds.ReadHerstellerProdukte(null), m => Assert.NotNull(m.Producer));
            // OrderBy makes the comparison independent of the read order.
            Assert.Equal(new[] { "Betalen P10", "Betalen P20 T20" }, _ds.ReadHerstellerProdukte("Beta Plast").Select(m => m.Name).OrderBy(m => m));
        }

        [Fact]
        public void ProductValuesAndDataSheet_AreReadWithConditionsResistancesAndImages()
        {
            // The values of product 1 in German; ValueDry and ValueCond stay text.
            var tensile = _ds.ReadPropertyValuesByProductId(1, "de").Single(m => m.Property.Name == "Zugfestigkeit");
            Assert.Equal(("80", "55"), (tensile.ValueDry, tensile.ValueCond));
            Assert.Equal("Prüfgeschwindigkeit", Assert.Single(tensile.PropertyConditionValues).PropertyCondition.Name);

            _ds.ReadAllDataForDataSheet(1, "en", out var product, out var svgImages, out var resistances, out var propertyValues);
            Assert.Equal("Acme Polymers", product.Producer.Name);
            // Only SVG chart images go into svgImages, and their Designation is in English.
            Assert.Equal(CampusImage.ETypeOfImage.ChartPropertyImageSvg, Assert.Single(svgImages).TypeOfImage);
            Assert.Equal("Stress-strain 23°C", svgImages[0].Designation);
            var resistance = Assert.Single(resistances);
            Assert.Equal(CampusMediumResistance.ETypeOfResistance.NotResistance, resistance.TypeOfResistance);
            Assert.Equal("Hydrochloric acid 10%", resistance.Medium.Medium);
            // The medium's group has a parent flagged as the chemical-resistance group.
            Assert.True(resistance.Medium.PropertyGroup.ParentGroup.IsChemikalienBestaendigkeitsGruppe);
            // Product 1 has four values in English.
            Assert.Equal(4, propertyValues.Count);
            Assert.Equal("Test speed", propertyValues.Single(m => m.Property.Name == "Tensile strength").PropertyConditionValues[0].PropertyCondition.Name);

            // Only images of type Diagramm are counted.
            Assert.Single(_ds.ReadProductImagesByProductId(1, CampusImage.ETypeOfImage.Diagramm));
            Assert.Equal(2, _ds.ReadProducerImageCountByProductId(1));

            // Families "PA;PP" keep the tensile strength of products 1, 2, 3, 20 and 60.
            var byName = _ds.ReadPropertyValues("Tensile strength", "PA;PP", "en");
            Assert.Equal(new long[] { 1, 2, 3, 20, 60 }, byName.Select(m => m.Product.Id).OrderBy(m => m));
        }

        [Fact]
        public void MinMaxAndSearchByValues_WithTwoProperties_IntersectTheProducts()
        {
            // Properties are looked up by their German names to get the Ids that the calls below
            // need.
            var tensile = _ds.ReadProperties("de").Single(m => m.Name == "Zugfestigkeit");
            var density = _ds.ReadProperties("de").Single(m => m.Name == "Dichte");

            // The second argument selects dry (true) or conditioned (false) values: dry spans 28
            // to 170, conditioned 28 to 120.
            Assert.True(_ds.ReadMinMaxOfPropertyValue(tensile.Id, true, out var min, out var max, out _));
            Assert.Equal((28.0, 170.0), ((double)min, (double)max));
            Assert.True(_ds.ReadMinMaxOfPropertyValue(tensile.Id, false, out min, out max, out _));
            Assert.Equal((28.0, 120.0), ((double)min, (double)max));

            // Each tuple holds a property with its lower and upper bound; tensile strength 50 to
            // 80 matches products 1, 40 and 41.
            var oneProperty = _ds.SearchByValues(new List<(CampusProperty, double?, double?)> { (tensile, 50, 80) }, true);
            Assert.Equal(new long[] { 1, 40, 41 }, oneProperty.Select(m => m.Id).OrderBy(m => m));
            // Adding density 1.0 to 1.2 removes 41, so a product must meet every pair.
            var twoProperties = _ds.SearchByValues(new List<(CampusProperty, double?, double?)> { (tensile, 50, 80), (density, 1.0, 1.2) }, true);
            Assert.Equal(new long[] { 1, 40 }, twoProperties.Select(m => m.Id).OrderBy(m => m));
        }

        [Fact]
        public void ImageSearch_InEnglish_FiltersByFamily()
        {
            // The search in German without families runs in the module's diagram search test (DiagramSearchTests).
            var pp = Assert.Single(_ds.ReadProductImagesByDescription("STRESS-STRAIN", "PP", "en", null));
            // "STRESS-STRAIN" in upper case finds the image, so the description match ignores
            // case; the family "PP" leaves only product 3, and the returned Description is the
            // English text.
            Assert.Equal(3, pp.Product.Id);
            Assert.Equal("Stress-strain", pp.Description);
        }
    }
}
