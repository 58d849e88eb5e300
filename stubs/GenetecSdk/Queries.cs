// Stands in for the host's SDK (the host program is not part of this project): report queries
// over the engine's entities.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;

namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Queries
{
    /// <summary>
    /// The base of the queries ReportManager creates.
    /// </summary>
    public abstract class ReportQuery
    {
    }

    /// <summary>
    /// Finds the entities of the given types.
    /// </summary>
    public class EntityConfigurationQuery : ReportQuery
    {
        private readonly IEngine m_engine;

        internal EntityConfigurationQuery(IEngine engine)
        {
            m_engine = engine;
            EntityTypes = new List<EntityType>();
        }

        /// <summary>The entity types to find.</summary>
        public List<EntityType> EntityTypes { get; private set; }

        /// <summary>
        /// Runs the query; each result row holds one entity's Guid in column 0.
        /// </summary>
        public QueryCompletedEventArgs Query()
        {
            DataTable data = new DataTable("Entities");
            data.Columns.Add("Guid", typeof(Guid));
            foreach (EntityType type in EntityTypes.Distinct())
            {
                foreach (Entity entity in m_engine.GetEntity(type))
                {
                    data.Rows.Add(entity.Guid);
                }
            }
            return new QueryCompletedEventArgs(true, data);
        }
    }

    /// <summary>
    /// The result of a query.
    /// </summary>
    public class QueryCompletedEventArgs : EventArgs
    {
        internal QueryCompletedEventArgs(bool success, DataTable data)
        {
            Success = success;
            Data = data;
        }

        /// <summary>Whether the query ran.</summary>
        public bool Success { get; private set; }

        /// <summary>The result rows.</summary>
        public DataTable Data { get; private set; }
    }
}
