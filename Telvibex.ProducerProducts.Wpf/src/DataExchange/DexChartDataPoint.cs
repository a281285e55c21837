/*
 * One chart point holding an X position, a product string, and nullable cond and dry values.
 */
namespace Telvibex.ProducerProducts.Wpf.DataExchange
{
    public class DexChartDataPoint
    {
        public double? CondValue { get; set; }
        public double? DryValue { get; set; }
        public string Product { get; set; }
        public double X { get; set; }
    }
}
