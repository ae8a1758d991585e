/*
 * Wraps an existing DbCommand so that cancelling a CancellationToken cancels that command, and so
 * that SqlFragmentParameters.Bind runs on the wrapped command before every execute. Properties,
 * parameter creation, Prepare and Cancel all go straight to BaseCommand. Setting CommandText or
 * Connection on the wrapper therefore changes the wrapped command itself. Disposing the wrapper
 * ends the token registration and disposes BaseCommand.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Threading;

namespace Vallalia.Data
{
    /// <summary>
    /// Reichert eine DbCommand mit Automatismen an.
    /// </summary>
    [DesignerCategory("Code")]
    [DebuggerDisplay("{CommandText}")]
    public sealed class AutoCancelCommand : DbCommand
    {
        /// <summary>
        /// Stays the default value when the token can't be canceled; disposing that default does
        /// nothing.
        /// </summary>
        private readonly CancellationTokenRegistration registration;

        public AutoCancelCommand(DbCommand baseCommand, CancellationToken cancellationToken)
        {
            BaseCommand = baseCommand ?? throw new ArgumentNullException(nameof(baseCommand));
            // Cancel runs on whichever thread cancels the token, without a captured
            // synchronization context; if the token is already canceled, Register calls it at
            // once.
            if (cancellationToken.CanBeCanceled) registration = cancellationToken.Register(Cancel, false);
        }

        public DbCommand BaseCommand { get; }

        public override string CommandText
        {
            get => BaseCommand.CommandText;
            set => BaseCommand.CommandText = value;
        }

        public override int CommandTimeout
        {
            get => BaseCommand.CommandTimeout;
            set => BaseCommand.CommandTimeout = value;
        }

        public override CommandType CommandType
        {
            get => BaseCommand.CommandType;
            set => BaseCommand.CommandType = value;
        }

        protected override DbConnection DbConnection
        {
            get => BaseCommand.Connection;
            set => BaseCommand.Connection = value;
        }

        protected override DbParameterCollection DbParameterCollection => BaseCommand.Parameters;

        protected override DbTransaction DbTransaction
        {
            get => BaseCommand.Transaction;
            set => BaseCommand.Transaction = value;
        }

        public override bool DesignTimeVisible
        {
            get => BaseCommand.DesignTimeVisible;
            set => BaseCommand.DesignTimeVisible = value;
        }

        public override UpdateRowSource UpdatedRowSource
        {
            get => BaseCommand.UpdatedRowSource;
            set => BaseCommand.UpdatedRowSource = value;
        }

        public override void Cancel()
        {
            BaseCommand.Cancel();
        }

        protected override DbParameter CreateDbParameter()
        {
            return BaseCommand.CreateParameter();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            // Bind is called right before each of the three execute paths, so it sees the command
            // text and parameters as they are at execution time.
            SqlFragmentParameters.Bind(BaseCommand);
            return BaseCommand.ExecuteReader(behavior);
        }

        public override int ExecuteNonQuery()
        {
            SqlFragmentParameters.Bind(BaseCommand);
            return BaseCommand.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            SqlFragmentParameters.Bind(BaseCommand);
            return BaseCommand.ExecuteScalar();
        }

        public override void Prepare()
        {
            BaseCommand.Prepare();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The registration is released before the command is disposed, so a later
                // cancellation of the token no longer reaches BaseCommand.
                registration.Dispose();
                BaseCommand.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
