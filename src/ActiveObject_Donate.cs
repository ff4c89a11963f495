/// <summary>
/// A donate active object; UI_Donate.Update_Donate takes one as its argument.
/// </summary>
public class ActiveObject_Donate : ActiveObject_Base {
}
