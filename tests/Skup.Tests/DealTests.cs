/*
 * Runs the purchase and payment workflows end to end through TestProgram. The first test records
 * deals on a contractor's details screen, lists them and deletes one. The second pays out what is
 * owed through an invoice dialog that validates its number and amounts, then deletes that payment
 * again. Assertions check the view models and, through Datagateway, the stored rows.
 */
using System;
using System.Linq;
using Skup.Models;
using Skup.ViewModels.Contractors;
using Xunit;

namespace Skup.Tests
{
    [Trait("Category", "Database")]
    public class DealTests
    {
        [Fact]
        public void RecordsListsAndDeletesPurchases()
        {
            using (var program = new TestProgram())
            {
                program.AddProduct("Agrest", 3, 8);
                program.AddProduct("Wiśnie", 4, 7);
                var details = program.Details(program.AddContractors("Jan Kowalski"), "Jan Kowalski");

                program.Do(details.Purchase);
                var deal = program.Screen<DealViewModel>();
                deal.Date = DateTime.Today.AddDays(-1);
                // The new deal screen lists one position per product, with Wiśnie last. Only that
                // position gets an amount, and the store later holds one position per deal.
                var cherries = deal.Positions.Last();
                // The check below expects the product's stored price to become this 5.
                cherries.Price = 5;
                cherries.Amount = 10;
                program.Do(deal.Save);
                program.Buy(details, DateTime.Today, 2);

                Assert.Equal(new[] { "Agrest", "Wiśnie" }, details.Deals.Select(d => d.Name));
                // The values are consistent with AddProduct's numbers being price and VAT percent.
                // Agrest: 2 × 3 = 6, plus 8% gives 6.48. Wiśnie: 10 × 5 = 50, plus 7% gives 53.5.
                Assert.Equal(new[] { 6.48m, 53.5m }, details.Deals.Select(d => d.GrossValue));
                using (var gateway = new Datagateway())
                {
                    Assert.Equal(2, gateway.Deals.Count());
                    Assert.Equal(2, gateway.DealPositions.Count());
                    Assert.Equal(5, gateway.Products.Single(p => p.Name == "Wiśnie").Price);
                }

                // The last listed deal is yesterday's Wiśnie, so only today's deal remains stored.
                details.SelectedDeal = details.Deals.Last();
                program.Confirm(details.DeleteDeal, true);
                Assert.Equal("Agrest", details.Deals.Single().Name);
                using (var gateway = new Datagateway())
                {
                    Assert.Equal(DateTime.Today, gateway.Deals.Single().Date);
                }
            }
        }

        [Fact]
        public void PaysOutLiabilitiesAndDeletesPayments()
        {
            using (var program = new TestProgram())
            {
                program.AddProduct("Agrest", 3, 8);
                program.AddProduct("Wiśnie", 4, 7);
                var details = program.Details(program.AddContractors("Jan Kowalski"), "Jan Kowalski");
                program.Buy(details, DateTime.Today, 200, 1000);

                program.Do(details.NewPayment);
                var payment = program.Screen<PaymentDialogViewModel>();
                // Each position still owed is offered with its outstanding amount as the limit.
                Assert.Equal(new[] { 200m, 1000m }, payment.Positions.Select(p => p.MaxAmount));
                program.Do(payment.Save);
                // Saving without a number keeps the dialog open and reports the error through the
                // indexer, under the property name.
                Assert.Equal("Podaj numer faktury.", payment["Number"]);
                payment.Number = "RR/1";
                var cherries = payment.Positions.Single(p => p.Name == "Wiśnie");
                // 1001 exceeds the 1000 still owed, so Save leaves the dialog open.
                cherries.Amount = 1001;
                program.Do(payment.Save);
                Assert.Same(payment, program.Screen<PaymentDialogViewModel>());
                cherries.Amount = 600;
                // Nett is 200 × 3 + 600 × 4 = 3000. VAT is 48 + 168, which gives the gross of 3216
                // checked below. 3216 − 3 = 3213.
                Assert.Equal(3000m, payment.NettValue);
                Assert.Equal(3, payment.PromotionFound);
                Assert.Equal(3213m, payment.PaymentValue);
                program.Do(payment.Save);

                Assert.Same(details, program.Screen<ContractorDetailsViewModel>());
                Assert.Equal("RR/1", details.SelectedPayment.Number);
                Assert.Equal(3216m, details.SelectedPayment.GrossValue);
                using (var gateway = new Datagateway())
                {
                    var stored = gateway.Payments.Single();
                    Assert.Equal(new[] { 3m, 3213m }, new[] { stored.PromotionFound, stored.PaymentValue });
                    Assert.Equal("14 dni", stored.Payday);
                }

                program.Do(details.NewPayment);
                var next = program.Screen<PaymentDialogViewModel>();
                // Only Wiśnie is still owed: 1000 − 600 = 400. Agrest was paid in full.
                Assert.Equal(400m, next.Positions.Single().MaxAmount);
                next.Number = "RR/1";
                // RR/1 is already used, so the number is flagged at once. Save keeps the dialog,
                // and Cancel then closes it.
                Assert.Equal("Faktura o wskazanym numerze już istnieje.", next["Number"]);
                program.Do(next.Save);
                program.Do(program.Screen<PaymentDialogViewModel>().Cancel);

                program.Confirm(details.DeletePayment, true);
                Assert.Empty(details.Payments);
                // Deleting the payment makes both deal positions owed again.
                Assert.Equal(2, new LiabilityRepository().GetForClient(details.Preview.Id).Count());
            }
        }
    }
}
