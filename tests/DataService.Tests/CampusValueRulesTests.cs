/*
 * Checks how CampusPropertyValue splits a "dry / conditioned" text into four nullable numbers: dry
 * value, dry upper limit, conditioned value and conditioned upper limit.
 */
using Telvibex.Datamodel.Campus;
using Xunit;

namespace DataService.Tests
{
    public class CampusValueRulesTests
    {
        /// <summary>
        /// Seeds all four numbers with carriedOver so a test can see whether parsing overwrites
        /// them.
        /// </summary>
        private static (double?, double?, double?, double?) Parse(string value, double? carriedOver = null)
        {
            double? dry = carriedOver, dryUpper = carriedOver, cond = carriedOver, condUpper = carriedOver;
            CampusPropertyValue.ParseTrockenUndKonditioniertValues(value, ref dry, ref dryUpper, ref cond, ref condUpper);
            return (dry, dryUpper, cond, condUpper);
        }

        [Fact]
        public void DryAndConditionedTexts_AreParsedIntoValuesAndUpperLimits()
        {
            // A single number fills all four, and a comma works as the decimal mark. ">" sets only
            // the value, "<" only the limit, "a-b" both, and "b-" only the value. A trailing "C"
            // is ignored.
            Assert.Equal((80, 80, 55, 55), Parse("80 / 55"));
            Assert.Equal((1.14, 1.14, 1.14, 1.14), Parse("1.14"));
            Assert.Equal((1.5, 1.5, 1.5, 1.5), Parse("1,5"));
            Assert.Equal((50, null, 100, null), Parse(">50 / >100"));
            Assert.Equal((50, 60, 12.5, null), Parse("50-60 / 12.5-"));
            Assert.Equal((null, 5, 230, 230), Parse("<5 / 230C"));
            // A text without numbers leaves nothing of the previous value behind.
            Assert.Equal((null, null, null, null), Parse("n.b.", 7));

            // GetDoubleValue strips ">" and returns true; for text without a number it gives false
            // and null.
            Assert.True(CampusPropertyValue.GetDoubleValue(">50", out var number));
            Assert.Equal(50, number);
            Assert.False(CampusPropertyValue.GetDoubleValue("HB", out number));
            Assert.Null(number);
        }
    }
}
