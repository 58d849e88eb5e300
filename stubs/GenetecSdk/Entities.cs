// Stands in for the host's SDK (the host program is not part of this project): its entity types,
// with the members the plug-in reads. Engine fills them from entities.xml.
using System;
using System.Collections.Generic;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities.CustomFields;

namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities
{
    /// <summary>
    /// The base of every entity the engine keeps.
    /// </summary>
    public abstract class Entity
    {
        protected Entity()
        {
            HierarchicalChildren = new List<Guid>();
            CustomFields = new CustomFieldValueCollection();
        }

        /// <summary>The entity type; set by each derived class.</summary>
        public EntityType EntityType { get; protected set; }

        /// <summary>The unique id.</summary>
        public Guid Guid { get; set; }

        /// <summary>The logical id (a number unique per entity type).</summary>
        public int LogicalId { get; set; }

        /// <summary>The display name.</summary>
        public string Name { get; set; }

        /// <summary>The description.</summary>
        public string Description { get; set; }

        /// <summary>The ids of the child entities (for an area or FM unit, its cameras).</summary>
        public List<Guid> HierarchicalChildren { get; private set; }

        /// <summary>The custom field values (always empty here).</summary>
        public CustomFieldValueCollection CustomFields { get; private set; }
    }

    /// <summary>
    /// A camera.
    /// </summary>
    public class Camera : Entity
    {
        public Camera()
        {
            EntityType = EntityType.Camera;
        }

        /// <summary>The camera's offset from UTC, in minutes.</summary>
        public int TimeZone { get; set; }

        /// <summary>The id of the camera on its recording server.</summary>
        public string ServerEquipmentId { get; set; }

        /// <summary>The host's own handle for the camera (always null here).</summary>
        public object Item { get; }
    }

    /// <summary>
    /// A video unit.
    /// </summary>
    public class Unit : Entity
    {
        public Unit()
        {
            EntityType = EntityType.Unit;
        }

        /// <summary>The unit's IP address.</summary>
        public string IPAddress { get; set; }

        /// <summary>The unit's serial number.</summary>
        public string SerialNumber { get; set; }
    }

    /// <summary>
    /// A role (here: a plug-in role holding its configuration XML).
    /// </summary>
    public class Role : Entity
    {
        public Role()
        {
            EntityType = EntityType.Role;
        }

        /// <summary>The guid of the plug-in that runs the role.</summary>
        public Guid SubType { get; set; }

        /// <summary>Whether the role is running.</summary>
        public State RunningState { get; set; }

        /// <summary>The plug-in's configuration XML; saved by TransactionManager.CommitTransaction.</summary>
        public string SpecificConfiguration { get; set; }
    }

    /// <summary>
    /// A face-matching server.
    /// </summary>
    public class FMUnit : Entity
    {
        public FMUnit()
        {
            EntityType = EntityType.FMUnit;
        }

        /// <summary>The server's IP address.</summary>
        public string IPAddr { get; set; }

        /// <summary>The server's port.</summary>
        public string Port { get; set; }

        /// <summary>The key the server encrypts names and images with.</summary>
        public string EncryptionKey { get; set; }

        /// <summary>The server's interface version (e.g. 601 for 6.1).</summary>
        public int InterfaceVersion { get; set; }

        /// <summary>The name of the person-search server.</summary>
        public string KnowWhoServerName { get; set; }
    }
}

namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities.CustomFields
{
    /// <summary>
    /// The custom field values of an entity.
    /// </summary>
    public class CustomFieldValueCollection : System.Collections.ObjectModel.Collection<object>
    {
    }
}
