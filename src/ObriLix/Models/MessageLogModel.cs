/*
 * Describes one logged message and derives a short relative age for display from its sent date.
 */
using System;

namespace ObriLix.Models
{
    public class MessageLogModel
    {
        public string Subject { get; set; }
        public string Reference1No { get; set; }
        public int? Reference2No { get; set; }
        public string CronExpression { get; set; }
        public string MessageTo { get; set; }
        public string MessageBCC { get; set; }
        public string Body { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime? SentDate { get; set; }
        public MessageLogSentState SentState { get; set; }
        public string ResultCode { get; set; }
        public string ResultDescription { get; set; }

        /// <summary>
        /// Worked example: sent 26 hours ago gives Days 1, so "1 gün əvvəl"; 90 minutes ago gives
        /// Days 0, Hours 1, so "1 saat əvvəl"; under a minute ago, or a future date whose parts are
        /// negative, falls through to the full date text. A null or MinValue date returns an empty
        /// string.
        /// </summary>
        public string DateDesc
        {
            get
            {
                if (SentDate.HasValue && SentDate != DateTime.MinValue)
                {
                    if (DateTime.Now.Subtract(SentDate.Value).Days > 0) return DateTime.Now.Subtract(SentDate.Value).Days + " gün əvvəl";
                    if (DateTime.Now.Subtract(SentDate.Value).Hours > 0) return DateTime.Now.Subtract(SentDate.Value).Hours + " saat əvvəl";
                    if (DateTime.Now.Subtract(SentDate.Value).Minutes > 0) return DateTime.Now.Subtract(SentDate.Value).Minutes + " dəqiqə əvvəl";
                    else return SentDate.Value.ToString();
                }
                else
                {
                    return "";
                }
            }
        }
    }
}
