namespace admob
{
	using UnityEngine;
	#if NGUI
	using UnityEngine.UI;
	#endif

	public class AdPosition{

		public readonly static int TOP_LEFT = 1;
		public readonly static int TOP_CENTER = 2;
		public readonly static int TOP_RIGHT = 3;
		public readonly static int MIDDLE_LEFT = 4;
		public readonly static int MIDDLE_CENTER = 5;
		public readonly static int MIDDLE_RIGHT = 6;
		public readonly static int BOTTOM_LEFT = 7;
		public readonly static int BOTTOM_CENTER = 8;
		public readonly static int BOTTOM_RIGHT = 9;
		public readonly static int ABSOLUTE;
	}

	public class AdmobGender{
		public readonly static int MALE = 1;
		public readonly static int FEMAIL = 2;
	}

}
