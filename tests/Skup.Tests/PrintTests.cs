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

                details.PrintPaymentOriginal.Execute(null);

                string text = program.PrintedText();
                Assert.Contains("Jan Kowalski", text);
                Assert.Contains("RR/1", text);
                Assert.Contains("Oryginał", text);
                Assert.Contains("dwieście sześćdziesiąt siedem 50/100", text);
            }
        }
    }
}
