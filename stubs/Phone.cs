// Stand-ins for the phone's own side: the SMS code service that signs a player in, and the
// platform's toast, store rating prompt, share sheet and analytics. Each prints what it is given.
using System;
using System.Linq;

namespace Phone
{
	public static class SmsCodeService
	{
		static string _phone;
		static string _code;

		// Sends a code to the phone (printed, as the SMS would arrive); null when sent, else the reason.
		public static string SendCode(string phone, string zone)
		{
			if (string.IsNullOrEmpty(phone) || !phone.All(char.IsDigit))
				return "invalid phone number: " + phone;
			_phone = phone;
			_code = new Random().Next(100000, 1000000).ToString();
			Console.WriteLine("sms to +" + zone + " " + phone + ": code " + _code);
			return null;
		}

		// Checks a code against the last one sent; null when right, else the reason.
		public static string CheckCode(string code, string phone, string zone)
		{
			if (_code == null || phone != _phone || code != _code)
				return "wrong code";
			_code = null;
			return null;
		}
	}

	public static class Platform
	{
		public static void ShowToast(string message)
		{
			Console.WriteLine("toast: " + message);
		}

		public static void ShowRate()
		{
			Console.WriteLine("rate: store rating prompt");
		}

		public static void Share(string file, string text)
		{
			Console.WriteLine("share: " + file + " | " + text);
		}

		public static void LogEvent(string name, params string[] values)
		{
			Console.WriteLine("event: " + name + " " + string.Join(" ", values));
		}
	}
}
