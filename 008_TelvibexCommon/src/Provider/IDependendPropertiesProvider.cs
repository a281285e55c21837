using System;
using System.Collections.Generic;

namespace Telvibex.Common.Provider
{
    /// <summary>
    /// Source of the notes (Hinweise) shown in the notes view: it calls <see cref="OnHinweise"/>
    /// with the current notes whenever they change.
    /// </summary>
    public interface IDependendPropertiesProvider
    {
        Action<List<string>> OnHinweise { get; set; }
    }
}
