/*
 * Checks that starting TestProgram creates the SQLite file in the DataDirectory folder and opens
 * the dashboard.
 */
using System;
using System.IO;
using Skup.ViewModels;
using Skup.ViewModels.Products;
using Xunit;

namespace Skup.Tests
{
    [Trait("Category", "Database")]
    public class StartTests
    {
        [Fact]
        public void TheLocatorOpensTheDashboardOverANewDatabaseAndIsBusyFollowsBackgroundWork()
        {
            using (var program = new TestProgram())
            {
                var dashboard = program.Screen<DashboardViewModel>();
                Assert.True(File.Exists(Path.Combine((string)AppDomain.CurrentDomain.GetData("DataDirectory"), "Skup.sqlite")));

                dashboard.Products.Execute(null);
                // Completions of background work wait in TestProgram's queue until Wait runs them,
                // so IsBusy stays true until then, and a fresh database has no products.
                Assert.True(program.Locator.MainWindow.IsBusy);
                program.Wait();
                Assert.False(program.Locator.MainWindow.IsBusy);
                Assert.Empty(program.Screen<ProductsViewModel>().Products);
            }
        }
    }
}
