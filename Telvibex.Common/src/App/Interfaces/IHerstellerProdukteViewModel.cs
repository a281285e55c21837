using System;

namespace Telvibex.Common.App.Interfaces
{
    /// <summary>
    /// The producer-products view model as the shell sees it: the shell answers whether the note
    /// about the producer products was already shown and stores that it was.
    /// </summary>
    public interface IHerstellerProdukteViewModel
    {
        Func<bool> OnTheNoteWasShown { get; set; }

        Action<bool> OnSetTheNoteWasShown { get; set; }
    }
}
