/*
 * Represents a client's payment document together with its positions, promotion deduction, final
 * payment value and payment term.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Skup.Models
{
	public class Payment
	{
		/// <summary>
		/// Starts with an empty positions list, so a new payment can take positions and be printed
		/// by ToString before it is saved.
		/// </summary>
		public Payment()
		{
			Positions = new List<PaymentPosition>();
		}

		public long Id { get; set; }
		public long ClientId { get; set; }
		public DateTime Date { get; set; }
		public string Number { get; set; }
		public decimal PromotionFound { get; set; }
		public decimal PaymentValue { get; set; }
		
		[ForeignKey("PaymentId")]
		public virtual ICollection<PaymentPosition> Positions { get; set; }
        public string Payday { get; set; }

        public override string ToString()
		{
			string positionsPrint = string.Join(", ", Positions);
			return string.Format("Payment {{ Number: [{0}] Date: [{1}] Positions: [{2}] }}", Number, Date, positionsPrint);
		}
	}
}
