using CALRIVEX.control.GUI.FMPanel.FaceMatching.Biz.UseCase;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System.Windows.Threading;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    public partial class  KnowWhoResultBase : NotifyPropertyChangedBase
    {
       
    }
}
