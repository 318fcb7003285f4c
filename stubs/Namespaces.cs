// Stand-in for namespaces the scripts import and never use (ads, tweening, Unity packages): empty
// declarations, so the imports resolve.
namespace ConsoliDLL { }
namespace Consoli { }
namespace CyleLia { }
namespace DG.Tweening { }
namespace UnityEngine.Advertisements { }
namespace UnityEngine.Purchasing { }
namespace UnityEngine.Events { }
namespace UnityEngine.EventSystems { }
namespace UnityEngine.SceneManagement { }
namespace UnityStandardAssets.ImageEffects { }
