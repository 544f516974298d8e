/*
 * The ball's real-time shadow: it holds the ball models that cast it and switches its own object
 * on and off.
 */
public class RealTimeShadowBall : RealTimeShadowBase<RealTimeShadowBall>
{
}
