/*
 * Filters a list of polymer families by space-separated text and lets the user tick families on or
 * off. The constructor builds one master list of name/checked pairs and a CollectionView over a
 * second list. FilterFamilies refills that second list with the master entries whose lower-cased
 * name contains every text part, or any part when UndVerknuepfung is false. Each refill or
 * selection change is followed by a Refresh of the view, and selection counts and names come from
 * the master list.
 */
using Telvibex.Common;
using Telvibex.Common.Wpf;
using Telvibex.MVVM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;

namespace Telvibex.ProducerProducts.Wpf.ViewModels
{
    /// <summary>
    /// Holds every family with its checked state; the view shows only the subset in
    /// _filteredFamilies, and selection counts are taken over all families.
    /// </summary>
    public class PolymerFamilyFilterViewModel : BaseViewmodel
    {
        /// <summary>
        /// Master list in display order, with checked families first; selection changes are made
        /// here, not in the filtered list.
        /// </summary>
        private readonly List<KeyValuePairExt<string, bool>> _allPolymerFamilies = new List<KeyValuePairExt<string, bool>>();
        /// <summary>
        /// Rebuilt from scratch by each FilterFamilies call; the CollectionView wraps this
        /// instance, so it must never be replaced.
        /// </summary>
        private readonly List<KeyValuePairExt<string, bool>> _filteredFamilies = new List<KeyValuePairExt<string, bool>>();
        private ICommand _cmdFilterTextFinished;
        private ICommand _cmdSearch;
        private ICommand _cmdSelectAll;
        private ICommand _cmdUnSelectAll;
        private CollectionView _collectionView;
        private string _familyTextPart;
        private int _selectedCount;
        private bool _undVerknuepfung;

        public PolymerFamilyFilterViewModel(List<string> allPolymerFamilies, List<string> selectedPolymerFamilies)
        {
            // Runs before the view exists, so the setter filters an empty list and its
            // null-conditional Refresh skips the view.
            UndVerknuepfung = true;
            
            #region input

            _collectionView = new CollectionView(_filteredFamilies);

            // Unchecked names are appended in input order; selected names missing from
            // allPolymerFamilies are never added.
            allPolymerFamilies.Where(m => !selectedPolymerFamilies.Contains(m)).ToList()
                              .ForEach(pf => _allPolymerFamilies.Add(new KeyValuePairExt<string, bool>(pf, false)));

            // Each checked name is inserted at index 0, so they end up first but reversed.
            // Example: all [A,B,C], selected [C,A]: B gives [B], A gives [A,B], C gives [C,A,B].
            allPolymerFamilies.Where(m => selectedPolymerFamilies.Contains(m)).ToList()
                              .ForEach(pf => _allPolymerFamilies.Insert(0, new KeyValuePairExt<string, bool>(pf, true)));

            FilterFamilies();

            _collectionView.Refresh();

            UpdateSelectionInfo();

            #endregion input
        }

        public ICommand CmdFilterTextFinished => _cmdFilterTextFinished ??= new RelayCommand(CmdFilterTextFinished_Execute);

        public ICommand CmdSearch => _cmdSearch ??= new RelayCommand(CmdSearch_Execute, CmdSearch_CanExecute);

        public ICommand CmdSelectAll => _cmdSelectAll ??= new RelayCommand(CmdSelectAll_Execute, CmdSelectAll_CanExecute);

        public ICommand CmdUnSelectAll => _cmdUnSelectAll ??= new RelayCommand(CmdUnSelectAll_Execute, CmdUnSelectAll_CanExecute);

        public string FamilyTextPart
        {
            get => _familyTextPart;
            set
            {
                _familyTextPart = value;
                // Only the derived flag is raised; the list is not refiltered until a command or
                // UndVerknuepfung change calls FilterFamilies.
                NotifyPropertyChanged(m => MehrAlsEinFilterPart);
            }
        }

        public CollectionView FilteredPolymerFamilies => _collectionView;

        /// <summary>
        /// Null text gives a null list, and null &gt; 1 is false.
        /// </summary>
        public bool MehrAlsEinFilterPart => GetFilterParts()?.Count > 1;

        public int SelectedCount
        {
            get => _selectedCount;
            set
            {
                _selectedCount = value;
                NotifyPropertyChanged(m => SelectedCount);
            }
        }

        public bool UndVerknuepfung
        {
            get => _undVerknuepfung;
            set
            {
                _undVerknuepfung = value;
                NotifyPropertyChanged(m => UndVerknuepfung);
                FilterFamilies();
                _collectionView?.Refresh();
            }
        }

        #region private

        #region public

        public void FilterFamilies()
        {
            BusyIndicator busyIndicator = null;
            try
            {
                _filteredFamilies.Clear();
                List<string> filterParts = GetFilterParts();
                busyIndicator = BusyIndicator.Start();

                // Null, empty or all-space text shows every family.
                if (filterParts is null || !filterParts.Any())
                {
                    _filteredFamilies.AddRange(_allPolymerFamilies);
                }
                else
                {
                    _allPolymerFamilies.ForEach(pf =>
                    {
                        if (UndVerknuepfung)
                        {
                            // Example: text "poly eth" gives parts poly and eth; Polyethylene
                            // matches both, Polyamide only poly, so AND keeps one and OR keeps
                            // both.
                            if (filterParts.All((m => pf.Key.ToLower().Contains(m))))
                                _filteredFamilies.Add(pf);
                        }
                        else
                        {
                            if (filterParts.Any((m => pf.Key.ToLower().Contains(m))))
                                _filteredFamilies.Add(pf);
                        }
                    });
                }
            }
            finally
            {
                busyIndicator?.Close();
            }
        }

        public List<string> GetSelectedPolymerFamilyName()
        {
            // Returns the checked names in master-list order, including families hidden by the
            // current filter.
            return GetSectedItems().Where(m => m.Value).ToList()
                                   .Select(x => x.Key)
                                   .ToList();
        }

        /// <summary>
        /// Counts checked families among all families, so hidden checked families are also
        /// included.
        /// </summary>
        public void UpdateSelectionInfo()
        {
            var selectedItems = GetSectedItems();
            // Setting the property raises SelectedCount so a bound counter updates.
            SelectedCount = selectedItems.Count();
        }

        #endregion public

        private void CmdFilterTextFinished_Execute(object obj)
        {
            FilterFamilies();
            _collectionView.Refresh();
        }

        private bool CmdSearch_CanExecute(object obj)
        {
            return true;
        }

        private void CmdSearch_Execute(object obj)
        {
            FilterFamilies();
            _collectionView.Refresh();
        }

        private bool CmdSelectAll_CanExecute(object obj)
        {
            return true;
        }

        private void CmdSelectAll_Execute(object obj)
        {
            // Checks every family, including ones the filter currently hides.
            _allPolymerFamilies.Where(m => !m.Value).ToList()
                .ForEach(m => m.Value = true);
            // The view needs Refresh to redraw the changed checked states.
            _collectionView.Refresh();
            UpdateSelectionInfo();
        }

        private bool CmdUnSelectAll_CanExecute(object obj)
        {
            return true;
        }

        private void CmdUnSelectAll_Execute(object obj)
        {
            // Clears checks on all families, hidden ones too.
            _allPolymerFamilies.Where(m => m.Value).ToList()
                .ForEach(m => m.Value = false);
            _collectionView.Refresh();
            UpdateSelectionInfo();
        }

        private List<string> GetFilterParts()
        {
            // Splits on single spaces only; RemoveEmptyEntries drops runs of spaces, and
            // lower-casing matches the ToLower applied to names in FilterFamilies.
            return _familyTextPart?.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim().ToLower()).ToList();
        }

        private List<KeyValuePairExt<string, bool>> GetSectedItems()
        {
            return _allPolymerFamilies.Where(m => m.Value)
                                      .ToList();
        }

        #endregion private
    }
}
