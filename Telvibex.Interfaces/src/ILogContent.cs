namespace Telvibex.Interfaces
{
    /// <summary>
    /// Owner of log lines that the log view reads (Telvibex.Common.App.UI CommonAppMainViewModel implements it).
    /// </summary>
    public interface ILogContent
    {
        /// <returns>0 if the lines were read, otherwise non-zero</returns>
        int ReadTraces(bool useLocalTraces, ref string[] traces);
    }
}
