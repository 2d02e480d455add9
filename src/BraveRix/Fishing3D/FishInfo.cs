/*
 * Bubble text and voice name that Bubble.Init and PlayVoice receive for a fish.
 */
namespace BraveRix.Fishing3D
{
    public class FishInfo
    {
        public string BubbleText;
        public string BubbleSound;
    }
}
