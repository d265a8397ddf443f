/*
 * One transaction log row for display, with ids, merchant and terminal data, amounts, card data
 * and result codes. Only IsExpanded and Animation raise PropertyChanged, so a bound view updates
 * when a row is expanded or collapsed, or when its Syncfusion expander easing changes. Changes to
 * any other property after binding are not announced to the view.
 */
using System;
using System.ComponentModel;
using Syncfusion.XForms.Expander;

namespace Carousel.Models
{
    public class TransactionLogListResult : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for IsExpanded; it defaults to false, so every row starts collapsed.
        /// </summary>
        private bool isExpanded;
        public AnimationEasing animation;

        public TransactionLogListResult()
        {
        }

        public AnimationEasing Animation
        {
            get { return animation; }
            set
            {
                animation = value;
                RaisedOnPropertyChanged("Animation");
            }
        }

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                isExpanded = value;
                RaisedOnPropertyChanged("IsExpanded");
            }
        }

        public Int64 TransactionId { get; set; }
        public string TransactionDate { get; set; }
        public string Terminal { get; set; }
        public string TerminalNo { get; set; }
        public string MerchantName { get; set; }
        public string MerchantNo { get; set; }
        public string BehalfMerchant { get; set; }
        public string TransactionName { get; set; }
        public string TransactionCode { get; set; }
        public string CardNo { get; set; }
        public string Track2Data { get; set; }
        public double Amount { get; set; }
        public double CBAmount { get; set; }
        public string CurrencyCode { get; set; }
        public Int64 Stan { get; set; }
        public Int64 BatchNo { get; set; }
        public string EntryMode { get; set; }
        public string ApprovalCode { get; set; }
        public string ResponseCode { get; set; }
        public string RRN { get; set; }
        public string IRN { get; set; }
        public string Cashier { get; set; }
        public string ReceiptNo { get; set; }
        public string ReceiptDate { get; set; }
        public string Flags { get; set; }
        public string Status { get; set; }
        public string Products { get; set; }
        public bool IsGain { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name only when a handler is attached. The name
        /// must match the property exactly, or bindings to that property will not react.
        /// </summary>
        public void RaisedOnPropertyChanged(string _PropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(_PropertyName));
            }
        }
    }
}
