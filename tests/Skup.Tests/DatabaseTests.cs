/*
 * Checks the database layer directly, below the screens. The first test writes a version 1 schema
 * with raw SQL and lets Datagateway's initializer upgrade it. It then checks that a second run
 * changes nothing. The second test stores deals and payments and checks the liabilities computed
 * from them. Each test starts from TestProgram.NewDatabaseFolder, and the helpers open SQLite
 * connections from the Datagateway connection string for the raw SQL.
 */
using System;
using System.Configuration;
using System.Data.SQLite;
using System.Linq;
using Skup.Models;
using Xunit;

namespace Skup.Tests
{
    [Trait("Category", "Database")]
    public class DatabaseTests
    {
        static SQLiteConnection Open()
        {
            var connection = new SQLiteConnection(ConfigurationManager.ConnectionStrings["Datagateway"].ConnectionString);
            connection.Open();
            return connection;
        }

        static void Execute(SQLiteConnection connection, string sql)
        {
            using (var command = new SQLiteCommand(sql, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        static string Query(SQLiteConnection connection, string sql)
        {
            using (var command = new SQLiteCommand(sql, connection))
            {
                // ExecuteScalar gives the first column of the first row. Converting it with the
                // invariant culture gives the same text on every machine, which the string
                // assertions rely on.
                return Convert.ToString(command.ExecuteScalar(), System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        static void Initialize()
        {
            using (var gateway = new Datagateway())
            {
                // Passing true forces the initializer to run even if it already ran in this
                // process, so each call performs the upgrade check again.
                gateway.Database.Initialize(true);
            }
        }

        [Fact]
        public void UpgradesADatabaseOfVersionOneAndLeavesACurrentOneAlone()
        {
            TestProgram.NewDatabaseFolder();
            using (var connection = Open())
            {
                // A version 1 schema has no PromotionFound, PaymentValue or Payday in Payments and
                // no isDeleted in Clients, and Versions holds only 1.
                Execute(connection, @"create table Clients (Id integer primary key autoincrement, Name varchar(100) not null,
                    VatId varchar(20) not null, RegNumber varchar(20) not null, IdentityCardNo varchar(50) not null,
                    Address varchar(200) not null, AccountNo varchar(50) not null);
                  create table Payments (Id integer primary key autoincrement, ClientId integer not null,
                    Number varchar(50) not null, Date datetime not null);
                  create table PaymentPositions (Id integer primary key autoincrement, PaymentId integer not null,
                    DealPositionId integer not null, NettValue decimal(18,2) not null, VatRate decimal(4,2) not null,
                    VatValue decimal(18,2) not null, GrossValue decimal(18,2) not null, Amount decimal(18,3) not null);
                  create table Versions (VersionId int);
                  insert into Versions values (1);
                  insert into Clients values (1, 'Jan', '', '', '', '', '');
                  insert into Payments values (1, 1, 'RR/1', '2020-01-01');
                  insert into PaymentPositions values (1, 1, 1, 1000, 0.23, 230, 1230, 10);
                  insert into PaymentPositions values (2, 1, 2, 500, 0.23, 115, 615, 5);");
            }

            Initialize();

            using (var connection = Open())
            {
                // The upgrade fills the new columns. The two positions' gross values are 1230 +
                // 615 = 1845; less the PromotionFound of 2, that is the 1843 expected. Payday gets
                // 14 dni.
                Assert.Equal("2|1843|14 dni", Query(connection, "select PromotionFound || '|' || PaymentValue || '|' || Payday from Payments"));
                Assert.Equal("False", Query(connection, "select isDeleted from Clients"));
                Assert.Equal("1,2,3,4", Query(connection, "select group_concat(VersionId) from (select VersionId from Versions order by VersionId)"));
                // A Payday that the upgrade would not write lets the second run show that a
                // current database is left alone.
                Execute(connection, "update Payments set Payday = '2020-02-01'");
            }

            Initialize();

            using (var connection = Open())
            {
                Assert.Equal("2020-02-01", Query(connection, "select Payday from Payments"));
                // Still four rows, so no version was recorded twice.
                Assert.Equal("4", Query(connection, "select count(*) from Versions"));
            }
        }

        [Fact]
        public void LiabilitiesAreWhatIsStillOwedPerDealPositionOldestFirst()
        {
            TestProgram.NewDatabaseFolder();
            Initialize();
            using (var gateway = new Datagateway())
            {
                var product = new Product { Name = "Agrest", Code = "", Visible = true };
                gateway.Products.Add(product);
                var client = new Client { Name = "Jan" };
                var other = new Client { Name = "Anna" };
                gateway.Clients.Add(client);
                gateway.Clients.Add(other);
                gateway.SaveChanges();
                var older = NewDeal(client, product, DateTime.Today.AddDays(-1), 50, 30);
                var newer = NewDeal(client, product, DateTime.Today, 100);
                var deals = new DealRepository(gateway);
                // The newer deal is inserted first, so the expected order shows that liabilities
                // follow deal date, not insertion.
                deals.Insert(newer);
                deals.Insert(older);
                deals.Insert(NewDeal(other, product, DateTime.Today, 70));
                var payments = new PaymentRepository(gateway);
                payments.Insert(NewPayment(client, Position(newer, 40), Position(older, 60)));
                payments.Insert(NewPayment(client, Position(newer, 35), Position(older, 30, 1)));

                // Older first position: 50 − 60 = −10, an overpayment that is still listed. Older
                // second position: 30 − 30 = 0, which is left out. Newer: 100 − 40 − 35 = 25. The
                // other client's 70 belongs to someone else and is not included.
                var liabilities = new LiabilityRepository().GetForClient(client.Id).ToList();

                Assert.Equal(new[] { older.Positions.First().Id, newer.Positions.First().Id }, liabilities.Select(l => l.DealPositionId));
                Assert.Equal(new[] { -10m, 25m }, liabilities.Select(l => l.Value));
            }
        }

        /// <summary>
        /// Each amount becomes one position of price 1 for the same product, in the given order,
        /// which Position's index relies on.
        /// </summary>
        static Deal NewDeal(Client client, Product product, DateTime date, params decimal[] amounts)
        {
            var deal = new Deal { ClientId = client.Id, Date = date };
            foreach (decimal amount in amounts)
            {
                deal.Positions.Add(new DealPosition { ProductId = product.Id, Amount = amount, Price = 1 });
            }
            return deal;
        }

        /// <summary>
        /// Called only after the deal is inserted, so the chosen position carries its stored Id.
        /// </summary>
        static PaymentPosition Position(Deal deal, decimal amount, int index = 0)
        {
            return new PaymentPosition { DealPositionId = deal.Positions.ElementAt(index).Id, Amount = amount };
        }

        static Payment NewPayment(Client client, params PaymentPosition[] positions)
        {
            // A new Guid keeps every payment Number distinct, since a duplicate number is refused
            // (see DealTests).
            var payment = new Payment { ClientId = client.Id, Date = DateTime.Today, Number = Guid.NewGuid().ToString(), Payday = "" };
            foreach (var position in positions)
            {
                payment.Positions.Add(position);
            }
            return payment;
        }
    }
}
