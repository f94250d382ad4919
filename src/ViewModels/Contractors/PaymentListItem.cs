/*
 * Display rows for the payment list. Each payment holds its totals and a list of position rows.
 * Only ArePositionsExpanded raises change notifications. All other values are plain properties
 * that a view reads once and does not track.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace Skup.ViewModels.Contractors
{
    public class PaymentListItem : ObservableObject
    {
        public PaymentListItem()
        {
            // Starts with an empty list, so Positions is never null unless it is set to null
            // later.
            Positions = new List<PaymentPositionListItem>();
        }
        public long Id { get; set; }
        public DateTime Date { get; set; }
        public string Number { get; set; }
        public decimal GrossValue { get; set; }
        public decimal VatValue { get; set; }
        public decimal NettValue { get; set; }
        public string Payday { get; set; }

        private bool arePositionsExpanded;

        /// <summary>
        /// This is the only state a view changes on this row. Its notification lets the view show
        /// or hide the positions.
        /// </summary>
        public bool ArePositionsExpanded
        {
            get { return arePositionsExpanded; }
            set { Set(() => ArePositionsExpanded, ref arePositionsExpanded, value); }
        }

        public IEnumerable<PaymentPositionListItem> Positions { get; set; }
    }

    /// <summary>
    /// Carries its amounts as given, with no calculation between them.
    /// </summary>
    public class PaymentPositionListItem
    {
        public string Name { get; set; }
        public DateTime Date { get; set; }
        public decimal GrossValue { get; set; }
        public decimal VatRate { get; set; }
        public decimal VatValue { get; set; }
        public decimal NettValue { get; set; }
        public decimal Price { get; set; }
        public decimal Amount { get; set; }
    }
}
