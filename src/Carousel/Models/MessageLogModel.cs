/*
 * Record of one logged message with its recipients, body, cron schedule, date window, send time
 * and result, plus DateDesc, which turns SentDate into a relative age for display.
 */
using System;

namespace Carousel.Models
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
        /// Returns the largest non-zero whole unit of time since SentDate, followed by a localized
        /// suffix. Sent 2 days 5 hours ago gives "2" plus the day suffix; sent 3 hours 40 minutes
        /// ago gives "3" plus the hour suffix. Less than a minute ago, or a SentDate in the future
        /// (negative parts), falls through to SentDate's own ToString. A null or MinValue SentDate
        /// gives an empty string.
        /// </summary>
        public string DateDesc
        {
            get
            {
                if (SentDate != null && SentDate != DateTime.MinValue)
                {
                    if (DateTime.Now.Subtract(SentDate.Value).Days > 0)
                        return DateTime.Now.Subtract(SentDate.Value).Days + " gün əvvəl";
                    if (DateTime.Now.Subtract(SentDate.Value).Hours > 0)
                        return DateTime.Now.Subtract(SentDate.Value).Hours + " saat əvvəl";
                    if (DateTime.Now.Subtract(SentDate.Value).Minutes > 0)
                        return DateTime.Now.Subtract(SentDate.Value).Minutes + " dəqiqə əvvəl";
                    return SentDate.Value.ToString();
                }
                else
                    return "";
            }
        }
    }
}
