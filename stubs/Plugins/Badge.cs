// Stand-in for Plugin.Badge: the launcher badge, which keeps the number it shows.
namespace Plugin.Badge
{
    public static class CrossBadge
    {
        public static Badge Current { get; } = new Badge();
    }

    public class Badge
    {
        /// <summary>The number the launcher icon shows; 0 shows none.</summary>
        public int Count { get; private set; }

        public void SetBadge(int badgeNumber, string title = null) => Count = badgeNumber;

        public void ClearBadge() => Count = 0;
    }
}
