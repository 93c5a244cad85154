namespace Bridezo.Animations
{
    /// <summary>
    /// The older windows' name for an IntAnimation.
    /// </summary>
    public class Animation : IntAnimation
    {
        public Animation( int duration, int from, int to, int delay )
            : base( duration, from, to, delay )
        {
        }
    }
}
