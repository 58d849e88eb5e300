/*
 * Names the report kinds; Configuration is the same value, 0.
 */
namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Queries
{
    public enum ReportType
    {
        EntityConfiguration,
        /// <summary>Same as EntityConfiguration.</summary>
        Configuration = EntityConfiguration,
    }
}
