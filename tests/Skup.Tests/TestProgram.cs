using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Skup.Helpers;
using Skup.Models;
using Skup.ViewModels;
using Skup.ViewModels.Buyer;
using Skup.ViewModels.Contractors;
using Skup.ViewModels.Products;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Skup.Tests
{
    /// <summary>
    /// The program as App.xaml starts it, over a fresh SQLite file of its own. It stands in for the
    /// WPF dispatcher: finished background work is handed back to the test thread by Wait. Printed
    /// documents go to a fake xdg-open that records their path.
    /// </summary>
    public sealed class TestProgram : IDispatcherService, IDisposable
    {
        readonly BlockingCollection<Action> completions = new BlockingCollection<Action>();
        static readonly string bin = Path.Combine(Path.GetTempPath(), "skup-tests", "bin");

        static TestProgram()
        {
            Directory.CreateDirectory(bin);
            string xdgOpen = Path.Combine(bin, "xdg-open");
            File.WriteAllText(xdgOpen, "#!/bin/sh\necho \"$1\" >> \"$(dirname \"$0\")/opened.txt\"\n");
            Process.Start("chmod", "+x " + xdgOpen).WaitForExit();
            File.Delete(Path.Combine(bin, "opened.txt"));
            Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
        }

        public TestProgram()
        {
            NewDatabaseFolder();
            // EF runs an initializer once per connection string in a process; each test's file is new.
            using (var gateway = new Datagateway())
            {
                gateway.Database.Initialize(true);
            }
            Locator = new ViewModelLocator(this);
        }

        public ViewModelLocator Locator { get; private set; }

        /// <summary>
        /// Points the connection string's |DataDirectory| at a new, empty folder.
        /// </summary>
        public static void NewDatabaseFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "skup-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);
        }

        public void BeginInvoke(Action action)
        {
            completions.Add(action);
        }

        /// <summary>
        /// Runs the completions of background work on this thread until none is left.
        /// </summary>
        public void Wait()
        {
            while (Locator.MainWindow.IsBusy)
            {
                Action action;
                Assert.True(completions.TryTake(out action, 20000), "Background work did not finish.");
                action();
            }
        }

        /// <summary>
        /// The screen now shown, once its background work is done.
        /// </summary>
        public T Screen<T>()
        {
            Wait();
            return Assert.IsType<T>(Locator.MainWindow.Content);
        }

        /// <summary>
        /// Runs a command of the screen shown and waits for what it started.
        /// </summary>
        public void Do(System.Windows.Input.ICommand command)
        {
            Assert.True(command.CanExecute(null));
            command.Execute(null);
            Wait();
        }

        /// <summary>
        /// The text of the last document handed to xdg-open, read with pdftotext.
        /// </summary>
        public string PrintedText()
        {
            string opened = Path.Combine(bin, "opened.txt");
            for (int i = 0; i < 100 && !File.Exists(opened); i++)
            {
                Thread.Sleep(100);
            }
            string[] lines = File.ReadAllLines(opened);
            File.Delete(opened);
            string pdf = lines[lines.Length - 1];
            Assert.EndsWith(".pdf", pdf);
            var info = new ProcessStartInfo("pdftotext", "-layout \"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(info))
            {
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return text;
            }
        }

        /// <summary>
        /// Runs a command that asks for confirmation and answers the EnsureDialog.
        /// </summary>
        public void Confirm(System.Windows.Input.ICommand command, bool yes)
        {
            Do(command);
            var dialog = Screen<EnsureDialog>();
            Do(yes ? dialog.YesCommand : dialog.NoCommand);
        }

        /// <summary>
        /// From the dashboard, adds a visible product and comes back.
        /// </summary>
        public void AddProduct(string name, decimal price, decimal vatPercent)
        {
            Do(Screen<DashboardViewModel>().Products);
            Do(Screen<ProductsViewModel>().Add);
            var product = Screen<ProductDialogViewModel>();
            product.Name = name;
            product.Price = price;
            product.VatRate = vatPercent;
            // A new Product is not Visible, so the dialog starts with Hidden ticked.
            product.Hidden = false;
            Do(product.Save);
            Do(Screen<ProductsViewModel>().Back);
        }

        /// <summary>
        /// From the dashboard, opens the contractors and adds these.
        /// </summary>
        public ContractorsViewModel AddContractors(params string[] names)
        {
            Do(Screen<DashboardViewModel>().Contractors);
            foreach (string name in names)
            {
                Do(Screen<ContractorsViewModel>().Add);
                var contractor = Screen<ContractorDialogViewModel>();
                contractor.Name = name;
                contractor.Address = "Sadowa 1, Grójec";
                contractor.AccountNo = "99 8888 7777 6666 5555 4444 3333";
                Do(contractor.Save);
            }
            return Screen<ContractorsViewModel>();
        }

        public ContractorDetailsViewModel Details(ContractorsViewModel contractors, string name)
        {
            Do(contractors.Contractors.Single(c => c.Preview.Name == name).Details);
            return Screen<ContractorDetailsViewModel>();
        }

        /// <summary>
        /// A deal on that date, with these amounts of the offered products in order.
        /// </summary>
        public void Buy(ContractorDetailsViewModel details, DateTime date, params decimal[] amounts)
        {
            Do(details.Purchase);
            var deal = Screen<DealViewModel>();
            deal.Date = date;
            var positions = deal.Positions.ToList();
            for (int i = 0; i < amounts.Length; i++)
            {
                positions[i].Amount = amounts[i];
            }
            Do(deal.Save);
        }

        /// <summary>
        /// From the dashboard: the company's details, a product, a contractor with a deal for 100 of
        /// it and a payment of all of it (RR/1). The contractor's details screen stays open.
        /// </summary>
        public ContractorDetailsViewModel ContractorWithPayment()
        {
            Do(Screen<DashboardViewModel>().Seller);
            var buyer = Screen<BuyerViewModel>();
            buyer.Name = "Skup Owoców Sp. z o.o.";
            buyer.AccountNumber = "11 2222 3333 4444 5555 6666 7777";
            Do(buyer.Save);
            Do(buyer.Back);
            AddProduct("Jabłka", 2.5m, 7);
            var details = Details(AddContractors("Jan Kowalski"), "Jan Kowalski");
            Buy(details, DateTime.Today, 100);
            Do(details.NewPayment);
            var payment = Screen<PaymentDialogViewModel>();
            payment.Number = "RR/1";
            Do(payment.Save);
            Assert.Same(details, Screen<ContractorDetailsViewModel>());
            return details;
        }

        public void Dispose()
        {
            Locator.Dispose();
        }
    }
}
