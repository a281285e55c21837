/*
 * Search criterion for one polymer property, holding the property's known value range
 * (WerteBereichVonValue and WerteBereichBisValue) and the user's search bounds (MinForSearch and
 * MaxForSearch). Setting a range bound seeds or clears the matching search bound, and every change
 * to any of the four reruns ValidateData, which writes a German message into Info. UseableForQuery
 * is true only when all four numbers exist and Info is blank, and Step gives a tenth of the range.
 */
namespace Telvibex.ProducerProducts.Wpf.ItemViewModels
{
    using Telvibex.Datamodel.Campus;
    using Telvibex.MVVM;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The item product viewmodel with polymer properties.
    /// </summary>
    public class ItemPropertyViewModel :
        BaseViewmodel
    {
        #region Fields

        /// <summary>
        /// Wrapped property; its TypeOfProperty decides whether search bounds are seeded and
        /// whether the order of minimum and maximum is checked.
        /// </summary>
        private CampusProperty _domainObject;
        private string _info;
        private double? _werteBereichBisValue;
        private double? _werteBereichVonValue;
        private double? _maxForSearch;
        private double? _minForSearch;
        private bool _selected;

        #endregion Fields

        #region Constructors

        public ItemPropertyViewModel(string language, CampusProperty property)
            : base(language)
        {
            this._domainObject = property;
        }

        #endregion Constructors

        #region Properties

        public CampusProperty DomainObject
        {
            get { return _domainObject; }
        }

        public string Info
        {
            get
            { return this._info; }

            set
            { SetField(ref _info, value, "Info"); }
        }

        public double? WerteBereichBisValue
        {
            get
            {
                return this._werteBereichBisValue;
            }
            set
            {
                if (SetField(ref _werteBereichBisValue, value, "WerteBereichBisValue"))
                {
                    // A new range upper bound seeds MaxForSearch only for value-type properties
                    // and only if no search maximum exists yet; clearing the range bound clears
                    // the search bound. Either assignment runs MaxForSearch's own setter, which
                    // validates too.
                    if (!this.MaxForSearch.HasValue && this.WerteBereichBisValue.HasValue &&
                         this._domainObject.TypeOfProperty == CampusProperty.ETypeOfProperty.Value)
                    {
                        MaxForSearch = WerteBereichBisValue.Value;
                    }
                    else if (this.MaxForSearch.HasValue && !this.WerteBereichBisValue.HasValue)
                    {
                        this.MaxForSearch = null;
                    }

                    // Runs again after the search bound may have changed, so Info reflects the
                    // final state; WerteBereichAsText and Step depend on the range and are
                    // re-announced.
                    this.ValidateData();
                    OnPropertyChanged("WerteBereichAsText");
                    OnPropertyChanged("Step");
                }
            }
        }

        public double? WerteBereichVonValue
        {
            get
            {
                return this._werteBereichVonValue;
            }
            set
            {
                if (SetField(ref _werteBereichVonValue, value, "WerteBereichVonValue"))
                {
                    // Mirrors the upper-bound setter: seeds MinForSearch from the lower range
                    // bound or clears it.
                    if (!this.MinForSearch.HasValue && this.WerteBereichVonValue.HasValue &&
                         this._domainObject.TypeOfProperty == CampusProperty.ETypeOfProperty.Value)
                    {
                        MinForSearch = this.WerteBereichVonValue.Value;
                    }
                    else if (this.MinForSearch.HasValue && !this.WerteBereichVonValue.HasValue)
                    {
                        this.MinForSearch = null;
                    }

                    this.ValidateData();
                    OnPropertyChanged("WerteBereichAsText");
                    OnPropertyChanged("Step");
                }
            }
        }

        public string WerteBereichAsText
        {
            get
            {
                // Uses current-culture formatting, and a missing bound prints as nothing, e.g. 0
                // and 100 give "0...100", null and 100 give "...100".
                return $"{this._werteBereichVonValue}...{this._werteBereichBisValue}";
            }
        }

        public double? MaxForSearch
        {
            get
            {
                return this._maxForSearch;
            }
            set
            {
                if (SetField(ref _maxForSearch, value, "MaxForSearch"))
                {
                    // A change re-validates at once, so Info updates with each new search bound.
                    this.ValidateData();
                    OnPropertyChanged("Step");
                }
            }
        }

        public double? MinForSearch
        {
            get
            {
                return this._minForSearch;
            }
            set
            {
                if (SetField(ref _minForSearch, value, "MinForSearch"))
                {
                    this.ValidateData();
                    OnPropertyChanged("Step");
                }
            }
        }

        public string PropertyName
        {
            get
            {
                if (!this.Language.ToLower().StartsWith("de"))
                {
                    return this._domainObject.NameEn;
                }
                else
                {
                    return this._domainObject.Name;
                }
            }
        }

        public bool Selected
        {
            get { return this._selected; }
            set { SetField(ref _selected, value, "Selected"); }
        }

        private bool _groeserMaxPossible;
        public bool GroeserMaxPossible
        {
            get
            { return this._groeserMaxPossible; }
            set
            { SetField(ref _groeserMaxPossible, value, "GroeserMaxPossible"); }
        }

        public double? Step
        {
            get
            {
                // Null unless both range bounds exist; otherwise a tenth of the span, e.g. 0 to
                // 100 gives 10 and 100 to 0 gives -10.
                if (!this._werteBereichBisValue.HasValue || !_werteBereichVonValue.HasValue)
                {
                    return null;
                }
                else
                {
                    return (this._werteBereichBisValue.Value - this._werteBereichVonValue.Value) / 10.0;
                }
            }
        }

        public bool UseableForQuery
        {
            get
            {
                // Computed on each read and never announced through property change, so a bound
                // view won't refresh it by itself.
                return this.WerteBereichBisValue.HasValue &&
                    this.WerteBereichVonValue.HasValue &&
                    this._maxForSearch.HasValue &&
                    this.MinForSearch.HasValue &&
                    string.IsNullOrWhiteSpace(_info);
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Shallow copies: each clone has its own field values but shares referenced objects such
        /// as DomainObject with its source item; a null list throws.
        /// </summary>
        public static List<ItemPropertyViewModel> MemberwiseClone(List<ItemPropertyViewModel> itemsToClone)
        {
            List<ItemPropertyViewModel> clone = new List<ItemPropertyViewModel>();

            foreach (var item in itemsToClone)
            {
                clone.Add(item.MemberwiseClone() as ItemPropertyViewModel);
            }

            return clone;
        }

        private void ValidateData()
        {
            // Info is cleared first so a message from an earlier check doesn't linger once the
            // inputs are corrected.
            this.Info = string.Empty;

            // A missing bound is reported before order is checked; only value-type properties
            // check that the minimum does not exceed the maximum, e.g. min 50 and max 20 set the
            // check message.
            if (!this.MaxForSearch.HasValue || !this.MinForSearch.HasValue)
            {
                this.Info = "fehlende Daten/Eingaben";
                return;
            }

            if (this._domainObject.TypeOfProperty == CampusProperty.ETypeOfProperty.Value)
            {
                if (this.MinForSearch > this.MaxForSearch)
                {
                    this.Info = "Überprüfen Sie Ihre Eingaben!";
                }
            }
        }

        #endregion Methods
    }
}
