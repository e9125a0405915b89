//事件参数
public interface IEventData {
}

/// <summary>
/// General-purpose payload: a sender sets only the field that its event needs.
/// </summary>
public class CommonEventData : IEventData {
	public int intValue;
	public bool boolValue;
	public string stringValue;
}
