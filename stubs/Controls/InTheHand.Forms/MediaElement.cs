// Stand-in for InTheHand.Forms' MediaElement: holds the media source and playback settings; no
// media is played here.
using System;
using Xamarin.Forms;

namespace InTheHand.Forms
{
    public class MediaElement : View
    {
        public Uri Source { get; set; }
        public Stretch Stretch { get; set; }
        public bool IsLooping { get; set; }
        public bool AreTransportControlsEnabled { get; set; }
        public bool AutoPlay { get; set; }
    }
}
