namespace Telvibex.Common.App.Dto
{
    /// <summary>
    /// What the user enters to activate a licence file.
    /// </summary>
    public class LicenseActivation
    {
        public string EMail { get; set; }
        public string KundenNummer { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Lizenznehmer { get; set; }
    }
}
