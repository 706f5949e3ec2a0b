/// <summary>
/// The tween that callers chain: WithLength(...).OnFinish(...).run = ...
/// </summary>
public class TweenV3 : SimpleTween {
}
