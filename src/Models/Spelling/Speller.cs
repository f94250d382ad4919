/*
 * Turns a decimal amount into Polish words for its whole part, followed by the hundredths as a
 * number over 100. SpellAmount splits the whole part into millions, thousands and a last group
 * below a thousand. It spells each group through LessThanThousandToSaid and, after the millions
 * and thousands groups, adds the noun form that agrees with the group's last two digits. For
 * example, 1234.56 gives "tysiąc dwieście trzydzieści cztery 56/100".
 */
using System;
using System.Text;

namespace Skup.Models.Spelling
{
    public class Speller : ISpeller
    {
        /// <summary>
        /// Works on the whole part through (int) casts, which truncate toward zero, so the amount
        /// has to fit in an int; a larger value makes the cast throw OverflowException. An amount
        /// of 0 yields just "0/100", because a group of zero adds no words.
        /// </summary>
        public string SpellAmount(decimal amount)
        {
            StringBuilder result = new StringBuilder();
            // The millions branch is taken only from 1,000,000 up. A count of exactly one gets the
            // bare noun with no number word before it.
            if (amount >= 1000000)
            {
                // The cast binds before the division, so 2,500,000.99 gives 2.
                var millionsCount = (int)amount / 1000000;
                if (millionsCount == 1)
                {
                    result.Append("milion ");
                }
                else
                {
                    // Spells the count of millions, then the noun form. Counts whose tens digit is
                    // 1, or whose last digit is not 2–4, take "milionów"; last digits 2–4 take
                    // "miliony". So 2 gives "dwa miliony", 12 gives "dwanaście milionów" and 25
                    // gives "dwadzieścia pięć milionów".
                    result.Append(LessThanThousandToSaid(millionsCount));

                    var secondDigit = millionsCount % 100 / 10;
                    var lastDigit = millionsCount % 10;
                    if (secondDigit == 1)
                    {
                        result.Append("milionów ");
                    }
                    else if (lastDigit >= 2 &&
                        lastDigit <= 4)
                    {
                        result.Append("miliony ");
                    }
                    else
                    {
                        result.Append("milionów ");
                    }

                }
            }
            // The % 1000000 drops the millions already spelled, so 2,500,000 gives 500 here. A
            // zero group, as in 1,000,000, adds nothing, and a group of exactly one gets the bare
            // "tysiąc".
            if (amount >= 1000)
            {
                var thousands = (int)amount % 1000000 / 1000;
                if (thousands == 1)
                {
                    result.Append("tysiąc ");
                }
                else if (thousands > 0)
                {
                    result.Append(LessThanThousandToSaid(thousands));

                    // Uses the same agreement rule as for millions: 500 gives "pięćset tysięcy",
                    // 13 gives "trzynaście tysięcy" and 23 gives "dwadzieścia trzy tysiące".
                    var secondDigit = thousands % 100 / 10;
                    var lastDigit = thousands % 10;
                    if (secondDigit == 1)
                    {
                        result.Append("tysięcy ");
                    }
                    else if (lastDigit >= 2 &&
                        lastDigit <= 4)
                    {
                        result.Append("tysiące ");
                    }
                    else
                    {
                        result.Append("tysięcy ");
                    }

                }
            }
            
            // The last three digits of the whole part, spelled with no noun after them; 1234 gives
            // 234.
            var hundreds = (int)amount % 1000;
            result.Append(LessThanThousandToSaid(hundreds));

            // Decimal.Remainder(amount, 1) is the fractional part. After multiplying by 100 and
            // casting, digits past the hundredths are cut off, so 0.567 gives 56. The number is
            // written without padding, so 0.05 appears as "5/100".
            var remainder = (int)(Decimal.Remainder(amount, Decimal.One) * 100);
            result.AppendFormat("{0}/100",remainder);

            return result.ToString();
        }

        /// <summary>
        /// Spells a group from 0 to 999 as a hundreds word, then either one teen word or a tens
        /// word followed by a units word. Every word ends with a space and zero digits add nothing,
        /// so 0 returns an empty string and 305 gives "trzysta pięć ".
        /// </summary>
        private string LessThanThousandToSaid(int amount)
        {
            StringBuilder result = new StringBuilder();

            var firstDigit = amount / 100;
            switch (firstDigit)
            {
                case 9:
                    result.Append("dziewięćset ");
                    break;
                case 8:
                    result.Append("osiemset ");
                    break;
                case 7:
                    result.Append("siedemset ");
                    break;
                case 6:
                    result.Append("sześćset ");
                    break;
                case 5:
                    result.Append("pięćset ");
                    break;
                case 4:
                    result.Append("czterysta ");
                    break;
                case 3:
                    result.Append("trzysta ");
                    break;
                case 2:
                    result.Append("dwieście ");
                    break;
                case 1:
                    result.Append("sto ");
                    break;
                default:
                    break;

            }

            var secondDigit = (amount % 100)/10;
            var lastDigit = amount % 10;

            // A tens digit of 1 means 10–19, which are single words chosen by the last digit, so
            // the separate tens and units words are skipped; 17 gives "siedemnaście ".
            if (secondDigit == 1)
            {
                switch (lastDigit)
                {
                    case 9:
                        result.Append("dziewiętnaście ");
                        break;
                    case 8:
                        result.Append("osiemnaście ");
                        break;
                    case 7:
                        result.Append("siedemnaście ");
                        break;
                    case 6:
                        result.Append("szesnaście ");
                        break;
                    case 5:
                        result.Append("piętnaście ");
                        break;
                    case 4:
                        result.Append("czternaście ");
                        break;
                    case 3:
                        result.Append("trzynaście ");
                        break;
                    case 2:
                        result.Append("dwanaście ");
                        break;
                    case 1:
                        result.Append("jedenaście ");
                        break;
                    case 0:
                        result.Append("dziesięć ");
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // A tens digit of 0 falls to the default and adds no word, so 42 gives
                // "czterdzieści dwa " and 7 gives just "siedem ".
                switch (secondDigit)
                {
                    case 9:
                        result.Append("dziewięćdziesiąt ");
                        break;
                    case 8:
                        result.Append("osiemdziesiąt ");
                        break;
                    case 7:
                        result.Append("siedemdziesiąt ");
                        break;
                    case 6:
                        result.Append("sześćdziesiąt ");
                        break;
                    case 5:
                        result.Append("pięćdziesiąt ");
                        break;
                    case 4:
                        result.Append("czterdzieści ");
                        break;
                    case 3:
                        result.Append("trzydzieści ");
                        break;
                    case 2:
                        result.Append("dwadzieścia ");
                        break;
                    default:
                        break;
                }

                switch (lastDigit)
                {
                    case 9:
                        result.Append("dziewięć ");
                        break;
                    case 8:
                        result.Append("osiem ");
                        break;
                    case 7:
                        result.Append("siedem ");
                        break;
                    case 6:
                        result.Append("sześć ");
                        break;
                    case 5:
                        result.Append("pięć ");
                        break;
                    case 4:
                        result.Append("cztery ");
                        break;
                    case 3:
                        result.Append("trzy ");
                        break;
                    case 2:
                        result.Append("dwa ");
                        break;
                    case 1:
                        result.Append("jeden ");
                        break;
                    default:
                        break;
                }
            }

            return result.ToString();
        }
    }
}
