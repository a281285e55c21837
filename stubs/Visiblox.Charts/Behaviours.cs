// Stand-in for the Visiblox.Charts behaviours (not served on NuGet): the zoom and pan behaviours the
// program puts into a chart's BehaviourManager. The plain stand-in chart keeps them but neither
// zooms nor pans.
using System.Collections.ObjectModel;

namespace Visiblox.Charts
{
    public abstract class BehaviourBase
    {
    }

    public class BehaviourManager : BehaviourBase
    {
        public ObservableCollection<BehaviourBase> Behaviours { get; } = new ObservableCollection<BehaviourBase>();

        public bool AllowMultipleEnabled { get; set; }
    }

    public class ZoomBehaviour : BehaviourBase
    {
        public bool AnimationEnabled { get; set; }
    }

    public class PanBehaviour : BehaviourBase
    {
    }
}
