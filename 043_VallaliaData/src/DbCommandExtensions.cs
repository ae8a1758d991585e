/*
 * Adds typed parameters to commands and prepares commands, checking the provider at run time. On
 * commands other than OleDb, the general AddParameter names an unnamed parameter after the
 * command's next positional placeholder. The array, jsonb and prepare helpers first unwrap an
 * AutoCancelCommand to its BaseCommand and then require Npgsql, so the parameters they create are
 * added to the inner command itself.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Threading;
using System.Threading.Tasks;
using Npgsql;
using NpgsqlTypes;

namespace Vallalia.Data
{
    public static class DbCommandExtensions
    {
        #region Parameter adding methods.

        public static DbParameter AddParameter(this DbCommand command, DbType type, string name = null, ParameterDirection direction = ParameterDirection.Input)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // Parameters.Count is read below before Add, so it is the zero-based position of the
            // new parameter; with two parameters already present, the call names the third
            // placeholder.
            var parameter = command.CreateParameter();
            parameter.DbType         = type;
            // A null name keeps the provider's default name, so the parameter is only usable by
            // position (Access). On database servers it takes the next Access-style '?' of the
            // command, named @qpN as VallaliaConnection.AddParam names it.
            if (name == null && !(command is OleDbCommand)) name = VallaliaConnection.NameNextQuestionMark(command, command.Parameters.Count);
            if (name != null) parameter.ParameterName = name;
            parameter.Direction      = direction;
            command.Parameters.Add(parameter);
            return parameter;
        }

        public static DbParameter AddArrayParameter(this DbCommand command, DbType type, string name = null, ParameterDirection direction = ParameterDirection.Input)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (command is AutoCancelCommand cmd) command = cmd.BaseCommand;
            if (!(command is NpgsqlCommand))
            {
                throw new ArgumentException("Diese Methode benötigt einen NpgsqlCommand.", nameof(command));
            }

            var parameter = command.CreateParameter();
            // DbType is set first because it fixes the element type in NpgsqlDbType, and the
            // following OR adds the Array flag, so DbType.Int32 becomes an integer array
            // parameter; setting DbType afterwards would replace the combined type.
            parameter.DbType         = type;
            ((NpgsqlParameter)parameter).NpgsqlDbType |= NpgsqlDbType.Array;
            // A null name keeps the provider's default name; unlike AddParameter, no placeholder
            // name is generated here.
            if (name != null) parameter.ParameterName = name;
            parameter.Direction      = direction;
            command.Parameters.Add(parameter);
            return parameter;
        }

        public static DbParameter AddJsonbParameter(this DbCommand command, string name = null, ParameterDirection direction = ParameterDirection.Input)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (command is AutoCancelCommand cmd) command = cmd.BaseCommand;
            if (!(command is NpgsqlCommand))
            {
                throw new ArgumentException("Diese Methode benötigt einen NpgsqlCommand.", nameof(command));
            }

            // The parameter is built directly instead of through CreateParameter so that its type
            // is jsonb from the start; the name may be null here too.
            var parameter = new NpgsqlParameter(name, NpgsqlDbType.Jsonb);
            parameter.Direction = direction;
            command.Parameters.Add(parameter);
            return parameter;
        }

        #endregion

        #region Preparing methods.

        public static Task PrepareAsync(this DbCommand command, CancellationToken cancellationToken = default(CancellationToken))
        {
            // As in the parameter helpers, an AutoCancelCommand is unwrapped before the type check.
            if (command is AutoCancelCommand cmd) command = cmd.BaseCommand;
            // Other providers get NotSupportedException here, not the ArgumentException thrown by
            // the parameter helpers.
            if (!(command is NpgsqlCommand npgsqlCommand)) throw new NotSupportedException("Es werden nur NpgsqlCommand Objekte unterstützt.");
            return npgsqlCommand.PrepareAsync(cancellationToken);
        }

        #endregion
    }
}
