/*
 * Checks how Speller writes an amount in Polish words, with the whole part in words followed by
 * the hundredths written as n/100.
 */
using Skup.Models.Spelling;
using Xunit;

namespace Skup.Tests
{
    public class SpellerTests
    {
        readonly Speller speller = new Speller();

        [Fact]
        public void SpellsTeensTensAndHundreds()
        {
            Assert.Equal("jedenaście 0/100", speller.SpellAmount(11));
            Assert.Equal("dziesięć 0/100", speller.SpellAmount(10));
            Assert.Equal("dziewięćset czterdzieści siedem 0/100", speller.SpellAmount(947));
            // With no whole part, only the fraction is written, and there is no word for zero.
            Assert.Equal("50/100", speller.SpellAmount(0.5m));
        }

        [Fact]
        public void SpellsThousandsAndMillionsWithTheirPluralForms()
        {
            // One thousand and one million are written without a word for one; 12 takes tysięcy,
            // while 22 takes miliony.
            Assert.Equal("tysiąc dwieście trzydzieści cztery 56/100", speller.SpellAmount(1234.56m));
            Assert.Equal("dwa tysiące 0/100", speller.SpellAmount(2000));
            Assert.Equal("dwanaście tysięcy 0/100", speller.SpellAmount(12000));
            Assert.Equal("dwadzieścia pięć tysięcy 0/100", speller.SpellAmount(25000));
            Assert.Equal("milion 0/100", speller.SpellAmount(1000000));
            Assert.Equal("dwadzieścia dwa miliony trzy tysiące 0/100", speller.SpellAmount(22003000));
            Assert.Equal("piętnaście milionów 0/100", speller.SpellAmount(15000000));
            Assert.Equal("dwadzieścia jeden milionów 0/100", speller.SpellAmount(21000000));
        }

        [Fact]
        public void TruncatesTheFractionToHundredths()
        {
            // 10.999 gives 99/100 rather than rounding up to eleven, and 3.05 gives 5/100 with no
            // leading zero.
            Assert.Equal("dziesięć 99/100", speller.SpellAmount(10.999m));
            Assert.Equal("trzy 5/100", speller.SpellAmount(3.05m));
        }
    }
}
