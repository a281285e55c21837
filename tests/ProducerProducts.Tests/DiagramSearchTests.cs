/*
 * Runs the diagram search through a ModuleHost holding the demo licence, where only product IDs
 * that are multiples of 20 are usable. Then it copies one image row 198 times for product 20
 * directly in SQLite, and checks the question asked for large result sets: a "no" returns null, a
 * "yes" returns the list.
 */
using System.Data.SQLite;
using System.Linq;
using DataService.Tests;
using Telvibex.ProducerProducts.Wpf.ViewModels;
using Xunit;

namespace ProducerProducts.Tests
{
    /// <summary>
    /// The diagram search by description, the demo's diagrams of usable products only, and the
    /// question asked above 200 diagrams (own class: it adds diagrams to its database).
    /// </summary>
    public class DiagramSearchTests : IClassFixture<SampleDatabaseFixture>
    {
        private readonly SampleDatabaseFixture _database;
        /// <summary>
        /// xUnit creates a new class instance per test, so each test gets a fresh host and its
        /// registrations.
        /// </summary>
        private readonly ModuleHost _host = new ModuleHost();

        public DiagramSearchTests(SampleDatabaseFixture database)
        {
            _database = database;
        }

        [Fact]
        public void SearchDiagrams_ByDescription_AskingAbove200()
        {
            var viewModel = new SearchChartsViewModel("de");
            viewModel.Init(_host, _host.GetBaseData(), false);
            // The distinct chart descriptions come from the base data passed to Init.
            Assert.Equal(new[] { "Spannung-Dehnung", "Viskosität-Schergeschwindigkeit" }, viewModel.AllChartPropertyItemsDistinct);
            // PlusUseable is false under the demo licence.
            Assert.False(viewModel.PlusUseable);

            // CmdSearch_Execute, case-insensitive description; in the demo only diagrams of usable products
            Assert.Equal(new long[] { 40 }, _host.OnGetProductImagesByDescription("viskosität-schergeschwindigkeit", "de").Select(m => m.Product.Id));
            // No usable product has a Spannung-Dehnung diagram before rows are added.
            Assert.Empty(_host.OnGetProductImagesByDescription("Spannung-Dehnung", "de"));

            // Writes straight into the fixture's database file.
            using (var connection = new SQLiteConnection("Data Source=" + _database.DatabaseFile))
            {
                connection.Open();
                using var command = connection.CreateCommand();
                // Each run copies image row 1 with TypeOfImage 20 for product 20, which is usable
                // in the demo.
                command.CommandText = "INSERT INTO Images (TypeOfImage, BinaryData, Description, DescriptionEn, Product_Id) " +
                                      "SELECT 20, BinaryData, Description, DescriptionEn, 20 FROM Images WHERE Id = 1";
                for (var i = 0; i < 198; i++)
                {
                    command.ExecuteNonQuery();
                }
            }

            int? asked = null;
            _host.AnswerManyDiagrams = count => { asked = count; return false; };
            // A "no" answer gives null. The count passed is 201, more than the 198 returned after
            // a "yes", so it counts matches before the usable-product limit.
            Assert.Null(_host.OnGetProductImagesByDescription("Spannung-Dehnung", "de"));
            Assert.Equal(201, asked);
            _host.AnswerManyDiagrams = count => true;
            // A "yes" returns the 198 copies of the usable product.
            Assert.Equal(198, _host.OnGetProductImagesByDescription("Spannung-Dehnung", "de").Count);
        }
    }
}
