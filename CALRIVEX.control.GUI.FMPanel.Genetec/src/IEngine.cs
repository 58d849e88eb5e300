using System;
using System.Collections.Generic;
using System.Linq;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;

namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk
{
    /// <summary>
    /// Delegate for the LoggedOn event handler.
    /// </summary>
    public delegate void LoggedOnEventHandler(object sender, LoggedOnEventArgs e);
    /// <summary>
    /// Delegate for the LoggedOff event handler.
    /// </summary>
    public delegate void LoggedOffEventHandler(object sender, LoggedOffEventArgs e);
    /// <summary>
    /// Delegate for the EntityInvalidated event handler.
    /// </summary>
    public delegate void EntityInvalidatedEventHandler(object sender, EntityInvalidatedEventArgs e);
    /// <summary>
    /// Delegate for the EventReceived event handler.
    /// </summary>
    public delegate void EventReceivedHandler(object sender, EventReceivedEventArgs e);
    /// <summary>
    /// Communicates with a Security Center server.
    /// </summary>
    public interface IEngine
    {
        /// <summary>Raised when an event is received.</summary>
        event EventReceivedHandler EventReceived;

        /// <summary>Raised when successfully logged on Security Center.</summary>
        event LoggedOnEventHandler LoggedOn;

        /// <summary>Raised when successfully logged off Security Center.</summary>
        event LoggedOffEventHandler LoggedOff;

        /// <summary>Raised when an entity has been invalidated, either changed or deleted.</summary>
        event EntityInvalidatedEventHandler EntityInvalidated;

        /// <summary>
        /// Find the entity from it's entity type.
        /// </summary>
        List<Entity> GetEntity(EntityType cnf);

        /// <summary>
        /// Gets an entity by id, or null if not found.
        /// </summary>
        Entity GetEntity(Guid id);

        /// <summary>
        /// Get/Set the transaction manager.
        /// </summary>
        TransactionManager TransactionManager { get; set; }

        /// <summary>
        /// Get/Set the report manager.
        /// </summary>
        ReportManager ReportManager { get; set; }

        /// <summary>
        /// Get/Set the action manager.
        /// </summary>
        ActionManager ActionManager { get; set; }

        /// <summary>
        /// get set language type.
        /// </summary>
        int LangType { get; set; }

        /// <summary>
        /// get set day type.
        /// </summary>
        int DayType { get; set; }

        /// <summary>
        /// get set Time type.
        /// </summary>
        int TimeType { get; set; }
    }
}
