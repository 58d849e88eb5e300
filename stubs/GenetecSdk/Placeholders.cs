// Stands in for the host's SDK (the host program is not part of this project): namespaces that
// the plug-in's code only names in using directives. Each holds one internal placeholder type so
// that the namespace exists; nothing in them is used.
namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace.Concrete { internal static class Placeholder { } }
namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Admin { internal static class Placeholder { } }
namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Query { internal static class Placeholder { } }
namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Scripting.Conditions { internal static class Placeholder { } }
namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities.Map { internal static class Placeholder { } }
namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Tools.Date { internal static class Placeholder { } }
namespace CALRIVEX.control.GUI.FMPanel.Genetec.Setting.GeneratesMessage { internal static class Placeholder { } }
namespace CALRIVEX.control.GUI.FMPanel.Genetec.Service { internal static class Placeholder { } }
