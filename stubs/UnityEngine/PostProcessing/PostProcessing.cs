// Stand-in for Unity's post-processing stack (UnityEngine.PostProcessing): the camera's effect
// profile, kept as settings; nothing is drawn.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile = new PostProcessingProfile();
    }

    public class PostProcessingProfile
    {
        public ChromaticAberrationModel chromaticAberration = new ChromaticAberrationModel();
    }

    public class ChromaticAberrationModel
    {
        public bool enabled;
    }
}
