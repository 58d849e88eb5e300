namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities
{
    /// <summary>
    /// The state of the entity.
    /// </summary>
    public enum State
    {
        /// <summary>Running</summary>
        Running,
        /// <summary>Online (same as Running)</summary>
        Online = Running,
    }
}
