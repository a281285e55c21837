/*
 * Looks up a resource by key in the running WPF application and returns it as T. It returns
 * default(T) when the resource is missing, is of another type, or the lookup throws.
 */
using System;
using System.Windows;
using Telvibex.Interfaces;

namespace Telvibex.Common.Wpf.Provider
{
    public class WpfResourceProvider : IResourceProvider
    {
        public T GetResource<T>(string key)
        {
            try
            {
                object result = Application.Current.TryFindResource(key);

                return result is T ? (T)result : default(T);

            }
            catch (Exception)
            {
                return default(T);
            }

        }
    }
}
