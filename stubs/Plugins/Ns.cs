namespace ChartboostSDK { public class _x {} }
namespace Facebook { public class _x {} }
namespace UnityEngine.Advertisements { public class _x {} }
namespace iAd { public class _x {} }
