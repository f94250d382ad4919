/*
 * A client's purchase on a date, together with its product positions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Skup.Models
{
    public class Deal
    {
        public Deal()
        {
            // Starts empty so that positions can be added before saving.
            Positions = new List<DealPosition>();
        }

        public long Id { get; set; }

        public long ClientId { get; set; }

        public DateTime Date { get; set; }

        /// <summary>
        /// Maps the relation through DealPosition.DealId; virtual lets EF load the positions
        /// lazily.
        /// </summary>
        [ForeignKey("DealId")]
        public virtual ICollection<DealPosition> Positions { get; set; }
    }
}
