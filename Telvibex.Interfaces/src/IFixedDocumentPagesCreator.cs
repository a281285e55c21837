namespace Telvibex.Interfaces
{
    /// <summary>
    /// Creator of a fixed document's pages: the document viewer narrows the pages to the printed
    /// range before printing and selects all pages again afterwards.
    /// </summary>
    public interface IFixedDocumentPagesCreator
    {
        void SelectPages(int pageFrom, int pageTo);

        void SelectAllPages();
    }
}
