public enum ShareTextType {
	/// <summary>
	/// None is 0, so it is the value of an unset field.
	/// </summary>
	None,
	ShareTarget,
	ShareScore
}
