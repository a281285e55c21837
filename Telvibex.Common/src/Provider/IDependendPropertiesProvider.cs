using System;
using System.Collections.Generic;

namespace Telvibex.Common.Provider
{
    /// <summary>
    /// Provider of the notes (Hinweise) that depend on the current properties; Telvibex.Common.Wpf.Applications HinweiseView
    /// scrolls its notes to the end whenever the provider raises them.
    /// </summary>
    public interface IDependendPropertiesProvider
    {
        event Action<List<string>> OnHinweise;
    }
}
