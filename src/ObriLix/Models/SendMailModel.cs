using AlneTra.Models;

namespace ObriLix.Models
{
    /// <summary>
    /// A support message the web service mails on.
    /// </summary>
    public class SendMailModel : OperationRequest
    {
        public string From { get; set; }
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
