/*
 * Holds one data point as four settable properties that have no validation or change notification,
 * so every value is stored exactly as given.
 */
namespace Telvibex.ProducerProducts.Wpf
{
    public class MyDataPoint
    {
        /// <summary>
        /// Dry and Cond are nullable, so a point can carry either value, both or neither; X is a
        /// plain double and is 0 until it is set.
        /// </summary>
        private double? _dry;
        private double? _cond;
        /// <summary>
        /// Stays null until Product is assigned.
        /// </summary>
        private string _product;
        private double _x;

        public double? Dry
        {
            get
            {
                return _dry;
            }

            set
            {
                _dry = value;
            }
        }

        public double? Cond
        {
            get
            {
                return _cond;
            }

            set
            {
                _cond = value;
            }
        }

        public string Product
        {
            get
            {
                return _product;
            }

            set
            {
                _product = value;
            }
        }

        public double X
        {
            get
            {
                return _x;
            }

            set
            {
                _x = value;
            }
        }
    }
}
