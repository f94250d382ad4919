/*
 * Adds a typed, named parameter to a command and returns that same command, so several
 * AddParameter calls can be chained as the repositories do.
 */
using System;
using System.Data;

namespace Skup.Models
{
    public static class DbConnectionExtensions
    {
        public static IDbCommand AddParameter(this IDbCommand command, string name, DbType type, Object value)
        {
            IDbDataParameter createParameter = command.CreateParameter();
            createParameter.ParameterName = name;
            createParameter.DbType = type;
            createParameter.Value = value;
            command.Parameters.Add(createParameter);
            return command;
        }
    }
}
