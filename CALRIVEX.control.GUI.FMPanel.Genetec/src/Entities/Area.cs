using System.Xml.Serialization;

namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities
{
    /// <summary>
    /// The high level class for area entities.
    /// </summary>
    public class Area : Entity
    {
        #region Constructors & Init
        /// <summary>
        /// Default class constructor.
        /// </summary>
        public Area():base()
        {
            // The type is fixed here so every Area reports itself as an area without callers
            // setting it.
            this.EntityType = EntityType.Area;
        }

        #endregion
        /// <summary>
        /// Get/Set flag for unregister device.
        /// </summary>
        public bool UnregFlag { get; set; }
        /// <summary>
        /// Get/Set flag for register device.
        /// </summary>
        public bool RegFlag { get; set; }
    }
}
