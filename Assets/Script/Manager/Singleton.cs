//单例基类：各管理器的 Instance
public class Singleton<T> where T : new() {
	/// <summary>
	/// Created by new T() on the first Instance access, and returned on every later access.
	/// </summary>
	static T _instance;
	public static T Instance {
		get {
			if (_instance == null)
				_instance = new T();
			return _instance;
		}
	}
}
