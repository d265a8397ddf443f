/*
 * Pedometer statistics: an integer step count, a summary, a flag for QR use, and several message
 * and button texts.
 */
namespace Carousel.Models
{
    public class GetPedometerStatsResponse
    {
        public string CompletedMessage { get; set; }
        public string DeskInfoMessage { get; set; }
        public string FinishButtonText { get; set; }
        public int StepCount { get; set; }
        public string Summary { get; set; }
        public bool UseQR { get; set; }
        public string WinButtonText { get; set; }
    }
}
