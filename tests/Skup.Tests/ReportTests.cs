/*
 * Checks the two purchase reports over one fixed set of deals built by Purchases. The first report
 * sums bought amounts per contractor and in total over a date range, and the second lists one
 * contractor's purchases by date. Both reports are refreshed, checked and then printed to PDF
 * text.
 */
using System;
using System.Linq;
using Skup.ViewModels;
using Skup.ViewModels.Contractors;
using Skup.ViewModels.Reports;
using Xunit;

namespace Skup.Tests
{
    [Trait("Category", "Database")]
    public class ReportTests
    {
        /// <summary>
        /// Anna sold 5 Agrest a week ago; Jan 1 Agrest and 10 Wiśnie today, 100 Wiśnie tomorrow.
        /// Leaves the program on the dashboard.
        /// </summary>
        static void Purchases(TestProgram program)
        {
            program.AddProduct("Agrest", 3, 8);
            program.AddProduct("Wiśnie", 4, 7);
            var contractors = program.AddContractors("Jan Kowalski", "Anna Nowak");
            // Amounts follow the order of the offered products, Agrest then Wiśnie, so 5 here is
            // Agrest; Back then leaves Anna's details for the contractor list.
            program.Buy(program.Details(contractors, "Anna Nowak"), DateTime.Today.AddDays(-7), 5);
            program.Do(program.Screen<ContractorDetailsViewModel>().Back);
            var jan = program.Details(contractors, "Jan Kowalski");
            program.Buy(jan, DateTime.Today, 1, 10);
            // Tomorrow's deal has 0 Agrest and 100 Wiśnie, on a date past the default report
            // range.
            program.Buy(jan, DateTime.Today.AddDays(1), 0, 100);
            program.Do(jan.Back);
            program.Do(contractors.Back);
            program.Do(program.Screen<DashboardViewModel>().Reports);
        }

        [Fact]
        public void ReportsBoughtProductsPerContractorAndInSumOverTheRange()
        {
            using (var program = new TestProgram())
            {
                Purchases(program);
                program.Do(program.Screen<ReportsViewModel>().BoughtProducts);
                var report = program.Screen<BoughtProductsViewModel>();
                // The default range runs from a week ago to today, so Anna's deal falls just
                // inside it and Jan's deal dated tomorrow falls outside it.
                Assert.Equal(DateTime.Today.AddDays(-7), report.DateFrom);
                Assert.Equal(DateTime.Today, report.DateTo);

                program.Do(report.Refresh);

                Assert.Equal(new[] { "Anna Nowak", "Jan Kowalski" }, report.Report.Items.Select(i => i.Contractor.Name));
                Assert.Equal(5, report.Report.Items[0].Details.Single(d => d.ProductName == "Agrest").Amount);
                Assert.Equal(10, report.Report.Items[1].Details.Single(d => d.ProductName == "Wiśnie").Amount);
                // Agrest sums 5 from Anna and 1 from Jan to 6, while Wiśnie stays at 10 because
                // the 100 bought tomorrow falls after DateTo.
                Assert.Equal(6, report.Report.Summary.Single(d => d.ProductName == "Agrest").Amount);
                Assert.Equal(10, report.Report.Summary.Single(d => d.ProductName == "Wiśnie").Amount);

                report.Print.Execute(null);
                string text = program.PrintedText();
                Assert.Contains("Anna Nowak", text);
                Assert.Contains("Podsumowanie", text);
            }
        }

        [Fact]
        public void ReportsTheProductsBoughtFromOneContractorInDateOrder()
        {
            using (var program = new TestProgram())
            {
                Purchases(program);
                program.Do(program.Screen<ReportsViewModel>().BoughtProductsByClient);
                var report = program.Screen<BoughtProductByClientViewModel>();
                Assert.Equal(new[] { "Anna Nowak", "Jan Kowalski" }, report.Contractors.Select(c => c.Name));

                report.SelectedContractor = report.Contractors.Last();
                // Moving DateTo one day later brings tomorrow's deal into the report.
                report.DateTo = DateTime.Today.AddDays(1);
                program.Do(report.Refresh);

                Assert.Equal("Jan Kowalski", report.Report.Contractor.Name);
                // These are day offsets from today: two items today (1 Agrest and 10 Wiśnie) and
                // one tomorrow, the 100 Wiśnie; the 0 Agrest in that deal produces no item.
                Assert.Equal(new[] { 0, 0, 1 }, report.Report.Items.Select(i => (i.Date - DateTime.Today).Days));
                Assert.Equal(100, report.Report.Items.Last().Amount);

                report.Print.Execute(null);
                string text = program.PrintedText();
                Assert.Contains("Jan Kowalski", text);
                Assert.Contains("Wiśnie", text);
            }
        }
    }
}
