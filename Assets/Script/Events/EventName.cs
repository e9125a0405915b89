/// <summary>
/// Keys that the event manager dispatches on: login panel flow events, plus events prefixed Quick
/// that report platform init, login, logout, pay, exit and share results.
/// </summary>
public enum EventName {
	CharacterContact,//联系小人

	LoginGetCode, //获取验证码后返回
	LoginCommitCode,//校验验证码后返回
	LoginError,//登录错误
	LoginSubView,
	LoginChangeItemClick,
	LoginChangeDelClick,
	LoginLoading,//loading圈
	LoginLocal,//本地登录

	QuickInitSuccess,
	QuickInitFailed,
	QuickLoginSuccess,
	QuickSwitchAccountSuccess,
	QuickLoginFailed,
	QuickLogoutSuccess,
	QuickPaySuccess,
	QuickPayFailed,
	QuickPayCancel,
	QuickExitSuccess,
	QuickShareSuccess,
	QuickShareCancel,
	QuickShareFiled,
}
