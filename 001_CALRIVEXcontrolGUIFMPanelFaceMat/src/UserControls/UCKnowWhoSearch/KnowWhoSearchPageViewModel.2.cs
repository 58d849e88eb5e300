using CALRIVEX.control.GUI.FMPanel.FaceMatching.Biz.UseCase;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using Microsoft.Expression.Interactivity.Layout;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    public partial class KnowWhoSearchPageViewModel : NotifyPropertyChangedBase
    {
    }
}
