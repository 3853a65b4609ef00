// Stand-in for the DOTween tweening library (DG.Tweening): the code imports its namespaces but calls nothing, so each namespace only needs to exist.
namespace DG.Tweening { internal static class DOTweenPlaceholder { } }
namespace DG.Tweening.Core { internal static class CorePlaceholder { } }
namespace DG.Tweening.Core.Easing { internal static class EasingPlaceholder { } }
namespace DG.Tweening.Core.Enums { internal static class EnumsPlaceholder { } }
namespace DG.Tweening.Plugins { internal static class PluginsPlaceholder { } }
namespace DG.Tweening.Plugins.Options { internal static class OptionsPlaceholder { } }
