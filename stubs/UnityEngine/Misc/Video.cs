// Stand-in for Unity's UnityEngine.Video.VideoClip (no video is decoded or shown: a clip is an asset to refer to).
namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        VideoClip() { }
    }
}
