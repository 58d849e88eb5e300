using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    public partial class  KnowWhoResultBase : NotifyPropertyChangedBase
    {
       
    }
}
