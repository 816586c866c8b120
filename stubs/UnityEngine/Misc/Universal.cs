// Stand-in for Unity's URP (UnityEngine.Rendering.Universal): the post-processing effects as volume components and
// the camera's additional data (nothing is rendered: the settings are kept).
namespace UnityEngine.Rendering.Universal
{
    public enum AntialiasingMode
    {
        None = 0,
        FastApproximateAntialiasing = 1,
        SubpixelMorphologicalAntiAliasing = 2,
        TemporalAntiAliasing = 3
    }

    public sealed class DepthOfField : VolumeComponent { }

    public sealed class MotionBlur : VolumeComponent { }

    public sealed class ChromaticAberration : VolumeComponent { }

    public class UniversalAdditionalCameraData : MonoBehaviour
    {
        public AntialiasingMode antialiasing { get; set; }
        public bool renderPostProcessing { get; set; }
    }

    public static class CameraExtensions
    {
        public static UniversalAdditionalCameraData GetUniversalAdditionalCameraData(this Camera camera)
            => camera.gameObject.TryGetComponent<UniversalAdditionalCameraData>(out var data)
                ? data
                : camera.gameObject.AddComponent<UniversalAdditionalCameraData>();
    }
}
