using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Threading;

using Telvibex.Datamodel.Campus;
using Telvibex.Common.Language.Messages;
using Telvibex.Common.Wpf.Helper;
using Telvibex.ProducerProducts.Wpf.ItemViewModels;

namespace Telvibex.ProducerProducts.Wpf
{
    /// <summary>
    /// Static helpers only; abstract so it is never instantiated.
    /// </summary>
    public abstract class UiHelper
    {
        #region public methods

        /// <summary>
        /// Erstellt eine Liste aus Items, die angezeigt werden können.
        /// Dabei werden alle Gruppen entfernt, die nichts mit dem aktuellen Context zu tun haben.
        /// Außerdem werden die Items entsprechend hierarchisch strukturiert.
        /// </summary>
        /// <param name="groups"></param>
        /// <param name="context"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public static List<ItemPropertyGroupViewModel> CreatePossiblePropertyGroupItems(
              List<CampusPropertyGroup> groups
            , ItemPropertyGroupViewModel.EContext context
            , string language
            , Func<long, List<CampusPropertyGroup>> onGetSubGroups)
        {
            // Filtering happens before building the tree, so excluded groups never become items
            // and their sub groups are never requested.
            groups = PropertyGroupsOhneChemikalienBestaendigkeit(groups);

            var result = new List<ItemPropertyGroupViewModel>();
            foreach(var validObj in groups)
            {
                var item = new ItemPropertyGroupViewModel(context, language) { PropertyGroup = validObj, Parent = null };
                result.Add(item);

                // A null callback or a null or empty result leaves the item without children; the
                // tree is only two levels deep.
                var subGroups = onGetSubGroups?.Invoke(validObj.Id);
                if (subGroups != null && subGroups.Any())
                {
                    foreach(var subGroup in subGroups)
                    {
                        // Sub groups returned by the callback are not filtered again, so
                        // chemical-resistance sub groups can still appear here.
                        var subItem = new ItemPropertyGroupViewModel(context, language) { PropertyGroup = subGroup, Parent = item };
                        item.ChildItems.Add(subItem);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Hinweis: Einstellungen in den Ressourcen der Haupt-Applikation werden normalerweise von Shell.xaml verwendet.
        /// Daher müssen die gleichen Einstellungen in den XAML-Ressourcen der View-Controls verfügbar sein.
        /// </summary>
        /// <param name="currentWindowResourceDictionary"></param>
        public static void MergeWithMainWindowResourceDictionary(ResourceDictionary currentWindowResourceDictionary)
        {
            try
            {
                // Without a main window there is nothing to copy, so the view keeps only its own
                // resources.
                if (Application.Current?.MainWindow == null)
                {
                    return;
                }

                foreach(var mergedDictionary in Application.Current.MainWindow.Resources.MergedDictionaries)
                {
                    // Adding the same dictionaries again shares them instead of copying entries,
                    // so styles stay identical to the main window.
                    currentWindowResourceDictionary?.MergedDictionaries.Add(mergedDictionary);
                }

                var mainWindowKeys = Application.Current.MainWindow.Resources.Keys;
                foreach (var mainWindowKey in mainWindowKeys)
                {
                    var element = Application.Current.MainWindow.Resources[mainWindowKey];
                    // Keys the view already defines itself are kept; only the remaining keys are copied.
                    if (currentWindowResourceDictionary != null && currentWindowResourceDictionary.Keys.Cast<object>().Contains(mainWindowKey))
                    {
                        continue;
                    }
                    currentWindowResourceDictionary?.Add(mainWindowKey, element);
                }
            }
            catch (Exception)
            {
                // ignore
            }
        }

        /// <summary>
        /// Diese Meldung soll eine Antwortzeit von mehr als x Sekunden verhindern, die beim Laden von sehr
        /// vielen Diagrammen auftritt.
        /// </summary>
        /// <param name="countItems"></param>
        /// <returns></returns>
        public static bool MessageManyDiagrams(int countItems)
        {
            var dispatcher = Application.Current.Dispatcher;
            // A message box must run on the UI thread, so calls from worker threads re-enter this
            // method through the dispatcher and wait for the answer.
            if (!dispatcher.CheckAccess())
            {
                return (bool)dispatcher.Invoke(new Func<int, bool>(MessageManyDiagrams), countItems);
            }

            var message = string.Format(Properties.Resources.MehrAls50Diagramme, countItems);
            // Only an explicit Yes returns true; No or closing the box cancels loading.
            return MessageBox.Show(WindowsHelper.GetAppMainWindow(), message, Properties.Resources.Hinweis, MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes;
        }        
        #endregion public methods

        #region private methods
        private static List<CampusPropertyGroup> PropertyGroupsOhneChemikalienBestaendigkeit(List<CampusPropertyGroup> groups)
        {
            groups = groups.Where(m => !m.IsChemikalienBestaendigkeitsGruppe).ToList();
            // Removes direct children of a chemical-resistance group; deeper descendants are only
            // removed if they carry the flag themselves.
            groups = groups.Where(m => m.ParentGroup == null || (m.ParentGroup != null && !m.ParentGroup.IsChemikalienBestaendigkeitsGruppe)).ToList();
              
            return groups;
        }
        #endregion private methods
    }
}
