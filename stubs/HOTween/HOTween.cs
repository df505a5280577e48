// Stand-in for the HOTween tween library: no HOTween tween runs in this build.
namespace Holoville.HOTween
{
    public static class HOTween
    {
        // Kills every running tween and answers how many there were.
        public static int Kill()
        {
            return 0;
        }
    }
}
