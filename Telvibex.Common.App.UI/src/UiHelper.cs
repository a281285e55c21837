/*
 * Copies the main window's merged dictionaries and top-level resources into another window's
 * resource dictionary, so that window can resolve the same resources.
 */
using System;
using System.Windows;

namespace Telvibex.Common.App.UI;

public abstract class UiHelper
{
    public static void MergeWithMainWindowResourceDictionary(ResourceDictionary currentWindowResourceDictionary)
    {
        try
        {
            // Returns without changes when there is no application or no main window yet.
            if (Application.Current?.MainWindow == null)
            {
                return;
            }

            foreach (var mainResource in Application.Current.MainWindow.Resources.MergedDictionaries)
            {
                currentWindowResourceDictionary?.MergedDictionaries.Add(mainResource);
            }

            foreach (var resourceKey in Application.Current.MainWindow.Resources.Keys)
            {
                var value = Application.Current.MainWindow.Resources[resourceKey];
                // Keys the target already defines are skipped, so the window's own resources win,
                // and Add cannot meet a duplicate key.
                if (currentWindowResourceDictionary?.Contains(resourceKey) == true)
                {
                    continue;
                }

                currentWindowResourceDictionary?.Add(resourceKey, value);
            }
        }
        catch (Exception)
        {
            // ignored
        }
    }
}
