// Stand-in for spine-csharp's AnimationState and TrackEntry (Spine): one entry per track, advanced by
// time, raising Start when set and Complete at the end of each loop (once for a non-looping entry,
// which then holds its last frame). Placeholder animations carry no event keys, so Event never fires.
using System.Collections.Generic;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    public class TrackEntry
    {
        public readonly Animation animation;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            this.animation = animation;
            Loop = loop;
        }

        public int TrackIndex { get; }
        public bool Loop { get; }
        public float TrackTime { get; internal set; }
        internal bool Completed;
    }

    public class AnimationState
    {
        private readonly SkeletonData _data;
        private readonly List<TrackEntry> _tracks = new List<TrackEntry>();

        public event TrackEntryDelegate Start;
        public event TrackEntryDelegate Complete;
#pragma warning disable CS0067 // placeholder animations have no event keys
        public event TrackEntryEventDelegate Event;
#pragma warning restore CS0067

        public AnimationState(SkeletonData data)
        {
            _data = data;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (_tracks.Count <= trackIndex)
            {
                _tracks.Add(null);
            }
            var entry = new TrackEntry(trackIndex, _data.FindAnimation(animationName), loop);
            _tracks[trackIndex] = entry;
            if (Start != null) Start(entry);
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < _tracks.Count ? _tracks[trackIndex] : null;
        }

        public void Update(float delta)
        {
            for (int i = 0; i < _tracks.Count; i++)
            {
                TrackEntry entry = _tracks[i];
                if (entry == null)
                {
                    continue;
                }
                float duration = entry.animation.duration;
                float before = entry.TrackTime;
                entry.TrackTime += delta;
                if (entry.Loop)
                {
                    if (duration <= 0)
                    {
                        continue;
                    }
                    int loops = (int)(entry.TrackTime / duration) - (int)(before / duration);
                    // A Complete handler that sets a new animation on this track ends the old entry's loops.
                    for (int n = 0; n < loops && _tracks[i] == entry; n++)
                    {
                        RaiseComplete(entry);
                    }
                }
                else if (!entry.Completed && entry.TrackTime >= duration)
                {
                    entry.Completed = true;
                    RaiseComplete(entry);
                }
            }
        }

        void RaiseComplete(TrackEntry entry)
        {
            if (Complete != null) Complete(entry);
        }
    }
}
