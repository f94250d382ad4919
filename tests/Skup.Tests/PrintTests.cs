/*
 * Checks the three printed documents of a payment, each built from the same setup in which Jan
 * Kowalski sold 100 units of a product priced 2.50 at 7% VAT and was paid under number RR/1. Each
 * test runs a print command, then reads back the text of the PDF that was handed to the fake
 * xdg-open.
 */
using Xunit;

namespace Skup.Tests
{
    [Trait("Category", "Database")]
    public class PrintTests
    {
        [Fact]
        public void PrintsTheRrInvoiceOfAPayment()
        {
            using (var program = new TestProgram())
            {
                var details = program.ContractorWithPayment();

                // The command is executed directly rather than through Do, and PrintedText polls
                // for up to ten seconds for the recorded document path.
                details.PrintPaymentOriginal.Execute(null);

                string text = program.PrintedText();
                Assert.Contains("Jan Kowalski", text);
                Assert.Contains("RR/1", text);
                Assert.Contains("Oryginał", text);
                // 267.50 is 100 × 2.50 = 250 plus 7% VAT of 17.50, spelled in words with the
                // fraction written as 50/100.
                Assert.Contains("dwieście sześćdziesiąt siedem 50/100", text);
            }
        }

        [Fact]
        public void PrintsTheCopyOfTheRrInvoice()
        {
            using (var program = new TestProgram())
            {
                var details = program.ContractorWithPayment();

                details.PrintPaymentCopy.Execute(null);

                string text = program.PrintedText();
                Assert.Contains("Kopia", text);
                Assert.DoesNotContain("Oryginał", text);
                Assert.Contains("267.50", text);
            }
        }

        [Fact]
        public void PrintsTheTransferOrderOfTheSelectedPayment()
        {
            using (var program = new TestProgram())
            {
                var details = program.ContractorWithPayment();
                var payment = details.SelectedPayment;
                // Clearing the selection must disable the transfer command, and restoring the
                // selection must raise CanExecuteChanged so that a bound button can enable itself
                // again.
                details.SelectedPayment = null;
                Assert.False(details.PrintTransfer.CanExecute(null));
                bool raised = false;
                details.PrintTransfer.CanExecuteChanged += (sender, args) => raised = true;
                details.SelectedPayment = payment;
                Assert.True(raised);

                details.PrintTransfer.Execute(null);

                string text = program.PrintedText();
                Assert.Contains("Jan Kowalski", text);
                Assert.Contains("99 8888 7777 6666 5555 4444 3333", text);
                Assert.Contains("Skup Owoców Sp. z o.o.", text);
                Assert.Contains("267.50", text);
                Assert.Contains("dwieście sześćdziesiąt siedem 50/100", text);
                Assert.Contains("RR/1", text);
            }
        }
    }
}
