/*
 * Creates the SQLite schema when Entity Framework initialises the Datagateway context, then
 * applies numbered schema upgrades. InitializeDatabase opens the context's own connection and runs
 * everything inside one transaction. The CREATE TABLE IF NOT EXISTS statements leave existing
 * tables alone. Each UpgradeTo call runs its step only if the Versions table lacks that step's
 * number, and records the number afterwards. Because everything commits together, a failure before
 * Commit leaves neither the schema changes nor the version rows committed.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Entity;

namespace Skup.Models
{
    class DataBaseInitializer : IDatabaseInitializer<Datagateway>
    {
        public void InitializeDatabase(Datagateway context)
        {
            DbConnection conn = context.Database.Connection;
            conn.Open();
            using (DbTransaction transaction = conn.BeginTransaction())
            {
                ExecuteParameterlessCommand(conn,
                    @"CREATE TABLE IF NOT EXISTS Products (
                      Id integer not null primary key autoincrement,
                      Name varchar(200) not null,
                      Price decimal(18,2) not null,
                      Visible integer not null default 1, 
                      Code varchar(50) not null default '', 
                      VatRate decimal (4,2) not null default 0);");
                ExecuteParameterlessCommand(conn,
                    @"CREATE TABLE IF NOT EXISTS ""Clients"" (
                      Id integer not null  primary key autoincrement,
                      Name varchar(100) not null,
                      VatId varchar(20) not null,
                      RegNumber varchar(20) not null,
                      IdentityCardNo varchar(50) not null,
                      Address varchar(200) not null,
                      AccountNo varchar(50) not null
                    ); ");
                ExecuteParameterlessCommand(conn,
                    @"CREATE TABLE IF NOT EXISTS Deals (
                      Id integer not null primary key autoincrement,
                      Date Date not null,
                      ClientId integer not null,
                      constraint FK_Deal_Client foreign key (ClientId) references Clients(Id)
                    );");
                // These foreign keys are DEFERRABLE INITIALLY DEFERRED, so where enforced they are
                // checked at commit rather than after each statement.
                ExecuteParameterlessCommand(conn,
                    @"CREATE TABLE IF NOT EXISTS ""DealPositions"" (
                      Id integer primary key autoincrement,
                      DealId INTEGER NOT NULL,
                      ProductId INTEGER NOT NULL,
                      Price REAL NOT NULL,
                      Amount REAL NOT NULL,
                      NettValue REAL NOT NULL,
                      VatRate decimal(4, 2) not null,
                      VatValue decimal(18, 2) not null,
                      GrossValue decimal(18, 2) not null,
                      FOREIGN KEY(ProductId) REFERENCES Products(Id) DEFERRABLE INITIALLY DEFERRED,
                      FOREIGN KEY(DealId) REFERENCES Deals(Id) DEFERRABLE INITIALLY DEFERRED
                    ); ");
                ExecuteParameterlessCommand(conn,
                    @"CREATE TABLE IF NOT EXISTS Payments (
				      Id INTEGER NOT NULL primary key autoincrement,
				      ClientId integer not null,
				      Number varchar(50) not null,
				      Date Datetime not null,
				      constraint FK_Payment_Client FOREIGN KEY (ClientId) references Clients(Id)
				    );");
                ExecuteParameterlessCommand(conn,
                    @"CREATE TABLE IF NOT EXISTS PaymentPositions(
				      Id INTEGER not null primary key autoincrement,
				      PaymentId integer not null,
				      DealPositionId integer not null,
				      NettValue decimal(18, 2) not null,
				      VatRate decimal(4,2) not null,
				      VatValue decimal(18, 2) not null,
				      GrossValue decimal(18, 2) not null,
				      Amount decimal(18,3) not null,
				      constraint FK_PaymentPosition_Payment FOREIGN KEY (PaymentId) references Payments(Id),
				      constraint FK_PaymentPosition_DealPosition foreign key (DealPositionId) references DealPositions(Id)
				    );");
                // Indexes the column that clients are sorted by in ClientRepository.GetAll and in
                // the per-client purchase report.
                ExecuteParameterlessCommand(conn, @"CREATE INDEX IF NOT EXISTS IX_CLIENTS_NAME ON ""Clients"" (Name) ");
                // Holds one row per applied upgrade number; UpgradeTo reads and writes it.
                ExecuteParameterlessCommand(conn, @"create table if not exists Versions(VersionId int)");
                using (DbCommand dbCommand = conn.CreateCommand())
                {
                    dbCommand.CommandText = "select ifnull(max(VersionId),0) from Versions";
                    Convert.ToInt32(dbCommand.ExecuteScalar());
                }
                // Upgrades run in ascending order. On a fresh database each runs once after the
                // tables above exist; on later starts the recorded numbers turn them into no-ops.
                UpgradeTo(Version1, 1, conn);
                UpgradeTo(Version2, 2, conn);
                UpgradeTo(Version3, 3, conn);
                UpgradeTo(Version4, 4, conn);
                transaction.Commit();
            }
            conn.Close();
        }

        /// <summary>
        /// Guards one upgrade step by its number. It counts Versions rows equal to targetVersion
        /// and, only if there are none, runs action and then inserts the number, so the step is
        /// skipped on every later start.
        /// </summary>
        void UpgradeTo(Action<IDbConnection> action, int targetVersion, IDbConnection connection)
        {
            int count;
            using (IDbCommand dbCommand = connection.CreateCommand())
            {
                dbCommand.CommandText = "select count(VersionId) from Versions where VersionId = @versionId";
                dbCommand.AddParameter("@versionId", DbType.Int32, targetVersion);
                count = Convert.ToInt32(dbCommand.ExecuteScalar());
            }
            if (count == 0)
            {
                action(connection);
                InsertVersion(connection, targetVersion);
            }
        }

        /// <summary>
        /// Has no statements; running it only records version 1, marking the base schema created
        /// above.
        /// </summary>
        void Version1(IDbConnection connection)
        {
        }

        /// <summary>
        /// Adds and backfills two payment columns. PromotionFound is filled first because the
        /// second update subtracts it. Net positions totalling 12345 give round(12.345) = 12, and
        /// gross positions totalling 15184.35 then give a PaymentValue of 15172.35. For a payment
        /// with no positions both sums are NULL, so both columns become NULL instead of their
        /// default.
        /// </summary>
        void Version2(IDbConnection connection)
        {
            ExecuteParameterlessCommand(connection, "alter table payments add column PromotionFound decimal(18,2) default 0");
            ExecuteParameterlessCommand(connection, @"
                update Payments
                set  PromotionFound = (select round(sum(pp.nettvalue) * 0.001)
	                from paymentPositions pp
	                where pp.PaymentId = Payments.Id)");
            ExecuteParameterlessCommand(connection, "alter table payments add column PaymentValue decimal(18,2) default 0");
            ExecuteParameterlessCommand(connection, @"
                update Payments
                set  PaymentValue = (select sum(pp.grossvalue)
	                from paymentPositions pp
	                where pp.PaymentId = Payments.Id
	                ) - PromotionFound;");
        }

        /// <summary>
        /// Adds a payday text column and sets every existing payment to the same fixed term text.
        /// </summary>
        void Version3(IDbConnection connection)
        {
            ExecuteParameterlessCommand(connection, @"alter table payments add column payday varchar(30) default ''");
            ExecuteParameterlessCommand(connection, @"update payments set payday = '14 dni'");
        }

        /// <summary>
        /// Adds the isDeleted flag, defaulting to 0 (not deleted), that ClientRepository uses for
        /// soft deletion.
        /// </summary>
        void Version4(IDbConnection connection)
        {
            ExecuteParameterlessCommand(connection, @"alter table CLients add column isDeleted bit default 0");
        }

        /// <summary>
        /// Records an applied upgrade number; UpgradeTo calls it only after the step's statements
        /// have run.
        /// </summary>
        static void InsertVersion(IDbConnection connection, int version)
        {
            using (IDbCommand dbCommand = connection.CreateCommand())
            {
                dbCommand.CommandText = "insert into Versions(VersionId) values (@version)";
                dbCommand.AddParameter("@version", DbType.Int32, version);
                dbCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs one SQL statement without parameters and disposes its command.
        /// </summary>
        static void ExecuteParameterlessCommand(IDbConnection connection, string command)
        {
            using (IDbCommand dbCommand = connection.CreateCommand())
            {
                dbCommand.CommandText = command;
                dbCommand.ExecuteNonQuery();
            }
        }
    }
}
