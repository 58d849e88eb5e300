// Stands in for the host's SDK (the host program is not part of this project): the engine that
// keeps the entities in memory, read from a small data file (entities.xml), and its managers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Queries;

namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk
{
    /// <summary>
    /// An engine over the entities of a data file. Role configurations are written back to the
    /// file when a transaction is committed.
    /// </summary>
    public class Engine : IEngine
    {
        private readonly string m_dataFile;
        private readonly XDocument m_document;
        private readonly List<Entity> m_entities = new List<Entity>();
        private readonly Dictionary<Role, XElement> m_roleElements = new Dictionary<Role, XElement>();

        /// <summary>
        /// Loads the entities of the data file (see entities.xml for its layout).
        /// </summary>
        public Engine(string dataFile)
        {
            m_dataFile = dataFile;
            m_document = XDocument.Load(dataFile);
            foreach (XElement e in m_document.Root.Elements())
            {
                Entity entity = Create(e);
                entity.Guid = new Guid((string)e.Attribute("Guid"));
                entity.LogicalId = (int?)e.Attribute("LogicalId") ?? 0;
                entity.Name = (string)e.Attribute("Name");
                entity.Description = (string)e.Attribute("Description");
                entity.HierarchicalChildren.AddRange(e.Elements("Child").Select(c => new Guid((string)c.Attribute("Guid"))));
                m_entities.Add(entity);
            }
            TransactionManager = new TransactionManager(this);
            ReportManager = new ReportManager(this);
            ActionManager = new ActionManager();
        }

        private Entity Create(XElement e)
        {
            switch (e.Name.LocalName)
            {
                case "Area":
                    return new Area();
                case "Camera":
                    return new Camera { TimeZone = (int?)e.Attribute("TimeZone") ?? 0, ServerEquipmentId = (string)e.Attribute("ServerEquipmentId") };
                case "Unit":
                    return new Unit { IPAddress = (string)e.Attribute("IPAddress"), SerialNumber = (string)e.Attribute("SerialNumber") };
                case "FMUnit":
                    return new FMUnit
                    {
                        IPAddr = (string)e.Attribute("IPAddr"),
                        Port = (string)e.Attribute("Port"),
                        EncryptionKey = (string)e.Attribute("EncryptionKey"),
                        InterfaceVersion = (int?)e.Attribute("InterfaceVersion") ?? 0,
                        KnowWhoServerName = (string)e.Attribute("KnowWhoServerName"),
                    };
                case "Role":
                    Role role = new Role
                    {
                        SubType = new Guid((string)e.Attribute("SubType")),
                        RunningState = (State)Enum.Parse(typeof(State), (string)e.Attribute("RunningState")),
                        SpecificConfiguration = (string)e.Element("SpecificConfiguration"),
                    };
                    m_roleElements.Add(role, e);
                    return role;
                default:
                    throw new FormatException("Unknown entity element: " + e.Name);
            }
        }

        /// <summary>
        /// Writes every role's configuration back to the data file.
        /// </summary>
        internal void SaveRoles()
        {
            foreach (KeyValuePair<Role, XElement> pair in m_roleElements)
            {
                pair.Value.SetElementValue("SpecificConfiguration", pair.Key.SpecificConfiguration);
            }
            m_document.Save(m_dataFile);
        }

        /// <summary>Never raised here.</summary>
        public event EventReceivedHandler EventReceived;
        /// <summary>Never raised here (the engine is logged on from the start).</summary>
        public event LoggedOnEventHandler LoggedOn;
        /// <summary>Never raised here.</summary>
        public event LoggedOffEventHandler LoggedOff;
        /// <summary>Never raised here.</summary>
        public event EntityInvalidatedEventHandler EntityInvalidated;

        /// <summary>
        /// Gets the entities of a type (a copy of the list).
        /// </summary>
        public List<Entity> GetEntity(EntityType cnf)
        {
            return m_entities.Where(e => e.EntityType == cnf).ToList();
        }

        /// <summary>
        /// Gets an entity by id, or null if not found.
        /// </summary>
        public Entity GetEntity(Guid id)
        {
            return m_entities.FirstOrDefault(e => e.Guid == id);
        }

        public TransactionManager TransactionManager { get; set; }
        public ReportManager ReportManager { get; set; }
        public ActionManager ActionManager { get; set; }
        public int LangType { get; set; }
        public int DayType { get; set; }
        public int TimeType { get; set; }
    }

    /// <summary>
    /// Groups entity changes; a commit saves the roles' configuration to the data file.
    /// </summary>
    public class TransactionManager
    {
        private readonly Engine m_engine;
        private bool m_open;

        internal TransactionManager(Engine engine)
        {
            m_engine = engine;
        }

        /// <summary>Starts a transaction.</summary>
        public void CreateTransaction()
        {
            m_open = true;
        }

        /// <summary>Ends the transaction and saves the roles' configuration.</summary>
        public void CommitTransaction()
        {
            if (!m_open)
            {
                throw new InvalidOperationException("No transaction was created.");
            }
            m_open = false;
            m_engine.SaveRoles();
        }
    }

    /// <summary>
    /// Creates report queries over the engine's entities.
    /// </summary>
    public class ReportManager
    {
        private readonly Engine m_engine;

        internal ReportManager(Engine engine)
        {
            m_engine = engine;
        }

        /// <summary>Creates a query of the given type.</summary>
        public ReportQuery CreateReportQuery(ReportType type)
        {
            if (type != ReportType.EntityConfiguration)
            {
                throw new NotSupportedException("Report type " + type);
            }
            return new EntityConfigurationQuery(m_engine);
        }
    }

    /// <summary>
    /// Runs actions (none are used).
    /// </summary>
    public class ActionManager
    {
    }

    /// <summary>Data of the LoggedOn event.</summary>
    public class LoggedOnEventArgs : EventArgs
    {
    }

    /// <summary>Data of the LoggedOff event.</summary>
    public class LoggedOffEventArgs : EventArgs
    {
    }

    /// <summary>Data of the EntityInvalidated event.</summary>
    public class EntityInvalidatedEventArgs : EventArgs
    {
    }

    /// <summary>Data of the EventReceived event.</summary>
    public class EventReceivedEventArgs : EventArgs
    {
    }
}
