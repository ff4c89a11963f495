/// <summary>
/// The tween class; TweenLiteUtils steps it every frame.
/// </summary>
public class TweenLite {
	// No tween is started in this project, so a step has nothing to move.
	public static void Update(){
	}
}
