/*
 * View model for one logged entry that holds namespace, context and timestamp and compares a last
 * calculated value against a compare value. Every setter raises a change notification through the
 * base class. Both compared values also notify ForegroundIsEqual, which is computed on each read
 * and never stored.
 */
using Telvibex.MVVM;
using System;
using System.Windows.Media;

namespace Telvibex.Common.Wpf.Applications.ItemViewModels
{
    public class LoggingItemViewModel : BaseViewmodel
    {
        string _context;
        object _valueForCompare;
        DateTime _timeStamp;
        object _lastCalculatedValue;
        private string _nameSpace;

        public string Namespace
        {
            get { return _nameSpace; }
            set 
            { 
                _nameSpace = value; 
                NotifyPropertyChanged(m => Namespace);
            }
        }


        public string Context
        {
            get { return _context; }
            set 
            { 
                _context = value; 
                NotifyPropertyChanged(m => Context);
            }
        }

        public Brush ForegroundIsEqual
        {
            get
            {
                Brush returnVal = Brushes.Black;

                // Until a calculated value exists the brush stays black, whatever the compare
                // value is.
                if (LastCalculatedValue != null)
                {
                    // Uses the calculated value's Equals, so a boxed int 5 against a boxed long 5
                    // shows red, as does any non-null value against a null compare value.
                    if (!LastCalculatedValue.Equals(_valueForCompare))
                        returnVal = Brushes.Red;
                }

                return returnVal;

            }
        }

        public object ValueForCompare
        {
            get { return _valueForCompare; }
            set 
            { 
                _valueForCompare = value; 
                NotifyPropertyChanged(m => ValueForCompare);
                // ForegroundIsEqual has no setter, so bound views only recolour when each compared
                // value raises it too.
                NotifyPropertyChanged(m => ForegroundIsEqual);
            }
        }

        public DateTime TimeStamp
        {
            get { return _timeStamp; }
            set 
            {
                _timeStamp = value;
                NotifyPropertyChanged(m => TimeStamp);
            }
        }

        public object LastCalculatedValue
        {
            get { return _lastCalculatedValue; }
            set 
            { 
                _lastCalculatedValue = value; 
                NotifyPropertyChanged(m => LastCalculatedValue);
                NotifyPropertyChanged(m => ForegroundIsEqual);
            }
        }

        public void SetCompareValue(object compareValue)
        {
            ValueForCompare = compareValue;
            // The ValueForCompare setter already raises ForegroundIsEqual, so this call raises it
            // a second time.
            NotifyPropertyChanged(m => ForegroundIsEqual);
        }

    }
}
