/*
 * Holds two untyped values, a comment and a GroeserMaxPossible flag, with no logic.
 */
namespace Telvibex.ProducerProducts.Wpf.DataExchange
{
    public class DexValuePair
    {
        public object Value1 { get; set; }
        public object Value2 { get; set; }
        public string Comment { get; set; }
        public bool GroeserMaxPossible { get; set; }
    }
}
