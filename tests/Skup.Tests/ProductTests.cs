/*
 * Walks the product screens from the dashboard: validation in the add dialog, the list sorted by
 * name, editing an existing product, and how hiding a product changes what a purchase offers.
 * Every step goes through TestProgram.Do or Screen, so the background work of each command has
 * finished before the next assertion runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Skup.ViewModels;
using Skup.ViewModels.Contractors;
using Skup.ViewModels.Products;
using Xunit;

namespace Skup.Tests
{
    [Trait("Category", "Database")]
    public class ProductTests
    {
        [Fact]
        public void AddsAndHidesProducts()
        {
            using (var program = new TestProgram())
            {
                program.Do(program.Screen<DashboardViewModel>().Products);
                program.Do(program.Screen<ProductsViewModel>().Add);
                var dialog = program.Screen<ProductDialogViewModel>();
                // Saving an empty dialog keeps the same dialog on screen and puts the error on the
                // Name field.
                program.Do(dialog.Save);
                Assert.Same(dialog, program.Screen<ProductDialogViewModel>());
                Assert.Equal("Pole jest wymagane.", dialog["Name"]);
                dialog.Price = -1;
                Assert.Equal("Cena musi być większa od 0", dialog["Price"]);
                dialog.Name = "Wiśnie";
                dialog.Price = 4;
                // A VAT rate of 123 still blocks the save, which the next assertion shows because
                // the dialog stays on screen.
                dialog.VatRate = 123;
                program.Do(dialog.Save);
                Assert.Same(dialog, program.Screen<ProductDialogViewModel>());
                program.Do(dialog.Cancel);
                program.Do(program.Screen<ProductsViewModel>().Back);

                program.AddProduct("Wiśnie", 4, 7);
                program.AddProduct("Agrest", 3, 8);
                program.Do(program.Screen<DashboardViewModel>().Products);
                var products = program.Screen<ProductsViewModel>();
                // Agrest was added second but is listed first, so the list is ordered by name.
                Assert.Equal(new[] { "Agrest", "Wiśnie" }, products.Products.Select(p => p.Name));
                Assert.Equal(8, products.Products.First().VatRate);

                products.SelectedProduct = products.Products.First();
                program.Do(products.EditSelected);
                var edit = program.Screen<ProductDialogViewModel>();
                Assert.Equal(8, edit.VatRate);
                Assert.False(edit.Hidden);
                // The row in the list that is already open must raise PropertyChanged for both
                // changes, and changed records the property names it raises.
                edit.Hidden = true;
                edit.Price = 5;
                var changed = new List<string>();
                products.Products.First().PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
                program.Do(edit.Save);
                Assert.True(products.Products.First().Hidden);
                Assert.Contains("Price", changed);
                Assert.Contains("Hidden", changed);
                program.Do(products.Back);

                var details = program.Details(program.AddContractors("Jan Kowalski"), "Jan Kowalski");
                program.Do(details.Purchase);
                // Agrest is now hidden, so the new deal offers only Wiśnie.
                Assert.Equal(new[] { "Wiśnie" }, program.Screen<DealViewModel>().Positions.Select(p => p.Name));
            }
        }
    }
}
