namespace Telvibex.Common.App.Dto
{
    /// <summary>
    /// A time-limited licence that runs out soon (customer service of the web service).
    /// </summary>
    public class ZeitlichBegrenzteLizenz
    {
        public string SwUserEMail { get; set; }
    }

    /// <summary>
    /// A software user a news e-mail can be sent to.
    /// </summary>
    public class UserForEMail
    {
        public string SwUserEMail { get; set; }
    }

    /// <summary>
    /// A news e-mail the web service is asked to send.
    /// </summary>
    public class NewsEMail
    {
        public string SwUserEMail { get; set; }
        public string BccEMail { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
