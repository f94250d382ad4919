/*
 * Drives the contractor and company screens through TestProgram and checks both what the view
 * models show and what Datagateway stored. One test adds, filters and deletes contractors,
 * including a filter typed before the list has loaded, and then shows the deleted ones again.
 * Another edits a contractor and deletes it from its details screen, answering the prompt first
 * with no and then with yes. The last test saves the company details and reads them back through a
 * newly opened screen.
 */
using System.Linq;
using Skup.Models;
using Skup.ViewModels;
using Skup.ViewModels.Buyer;
using Skup.ViewModels.Contractors;
using Xunit;

namespace Skup.Tests
{
    [Trait("Category", "Database")]
    public class ContractorTests
    {
        [Fact]
        public void AddsFiltersAndShowsDeletedContractors()
        {
            using (var program = new TestProgram())
            {
                var contractors = program.AddContractors("Jan Kowalski", "Anna Nowak");
                // Saving a fresh dialog with nothing filled in is expected to add nothing and keep
                // the dialog open, so Cancel is what closes it; the list still holds only the two
                // names.
                program.Do(contractors.Add);
                program.Do(program.Screen<ContractorDialogViewModel>().Save);
                program.Do(program.Screen<ContractorDialogViewModel>().Cancel);
                // The list is ordered by name, so Anna Nowak comes first even though she was added
                // second.
                Assert.Equal(new[] { "Anna Nowak", "Jan Kowalski" }, contractors.Contractors.Select(c => c.Preview.Name));

                // The filter matches part of the name regardless of case: "kow" finds Kowalski but
                // not Nowak.
                contractors.FilterText = "kow";
                Assert.Equal("Jan Kowalski", contractors.Contractors.Single().Preview.Name);
                program.Do(contractors.Back);
                // Typed before the list has loaded, the filter applies once it has.
                program.Screen<DashboardViewModel>().Contractors.Execute(null);
                // The dashboard command opens a new contractors screen, so the variable is re-read
                // from the main window's content.
                contractors = Assert.IsType<ContractorsViewModel>(program.Locator.MainWindow.Content);
                contractors.FilterText = "kow";
                Assert.Equal("Jan Kowalski", program.Screen<ContractorsViewModel>().Contractors.Single().Preview.Name);
                contractors.FilterText = "";

                // The deleted contractor drops out of the list until ShowDeleted is set; Wait lets
                // the reload finish before the check.
                program.Confirm(program.Details(contractors, "Anna Nowak").Delete, true);
                Assert.Equal("Jan Kowalski", program.Screen<ContractorsViewModel>().Contractors.Single().Preview.Name);
                contractors.ShowDeleted = true;
                program.Wait();
                Assert.True(contractors.Contractors.Single(c => c.Preview.Name == "Anna Nowak").Preview.IsDeleted);
            }
        }

        [Fact]
        public void EditsAndDeletesAContractorFromItsDetails()
        {
            using (var program = new TestProgram())
            {
                var contractors = program.AddContractors("Jan Kowalski");
                var details = program.Details(contractors, "Jan Kowalski");
                program.Do(details.Edit);
                var dialog = program.Screen<ContractorDialogViewModel>();
                Assert.Equal("Jan Kowalski", dialog.Name);
                dialog.VatId = "123-456-78-90";
                program.Do(dialog.Save);
                Assert.Equal("123-456-78-90", details.Preview.VatId);
                // StoredClient reads the row from the database, showing that the edit was saved
                // and not only shown in the details preview.
                Assert.Equal("123-456-78-90", StoredClient().VatId);

                // Answering no keeps the details screen and leaves the stored client undeleted.
                // Answering yes returns to the list, which no longer shows the contractor, while
                // the row stays in the database with IsDeleted set.
                program.Confirm(details.Delete, false);
                Assert.Same(details, program.Screen<ContractorDetailsViewModel>());
                Assert.False(StoredClient().IsDeleted);

                program.Confirm(details.Delete, true);
                Assert.Same(contractors, program.Screen<ContractorsViewModel>());
                Assert.Empty(contractors.Contractors);
                Assert.True(StoredClient().IsDeleted);
            }
        }

        /// <summary>
        /// Opens a new Datagateway for each read, so the value comes from the store. Single fails
        /// unless exactly one client exists.
        /// </summary>
        static Client StoredClient()
        {
            using (var gateway = new Datagateway())
            {
                return gateway.Clients.Single();
            }
        }

        [Fact]
        public void SavesTheCompanyDetailsAndReadsThemBack()
        {
            using (var program = new TestProgram())
            {
                program.Do(program.Screen<DashboardViewModel>().Seller);
                var buyer = program.Screen<BuyerViewModel>();
                buyer.Name = "Sad Sp. z o.o.";
                buyer.Address = "Polna 2";
                buyer.VatId = "525-000-00-00";
                buyer.AccountNumber = "12 3456";
                program.Do(buyer.Save);
                program.Do(buyer.Back);

                program.Do(program.Screen<DashboardViewModel>().Seller);
                var again = program.Screen<BuyerViewModel>();
                // Reopening gives a new view model, so the equal values show they were loaded
                // again rather than kept in memory.
                Assert.NotSame(buyer, again);
                Assert.Equal(new[] { "Sad Sp. z o.o.", "Polna 2", "525-000-00-00", "12 3456" },
                    new[] { again.Name, again.Address, again.VatId, again.AccountNumber });
            }
        }
    }
}
