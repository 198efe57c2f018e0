/*
 * Holds public static string constants that name car records; each value can be passed as the
 * record key to GDECarInfoData, whose fields are then persisted under names such as "car0_Price".
 */
namespace GameDataEditor
{
	public class GDEItemKeys
	{
		public GDEItemKeys ()
		{
		}
		/// <summary>
		/// These are mutable static fields, not constants, so an assignment anywhere changes the
		/// key for every reader.
		/// </summary>
		public static string CarInfo_car0 = "car0";
		public static string CarInfo_car1 = "car1";
		public static string CarInfo_car2 = "car2";
		public static string CarInfo_car3 = "car3";
		public static string CarInfo_car4 = "car4";
		public static string CarInfo_car5 = "car5";
		public static string CarInfo_car6 = "car6";
		public static string CarInfo_car7 = "car7";
		public static string CarInfo_car8 = "car8";
		public static string CarInfo_car9 = "car9";
		public static string CarInfo_car10 = "car10";
		public static string CarInfo_car11 = "car11";
		public static string CarInfo_car12 = "car12";
		public static string CarInfo_car13 = "car13";
		public static string CarInfo_car14 = "car14";
		public static string CarInfo_car15 = "car15";
		public static string CarInfo_car16 = "car16";
		public static string CarInfo_car17 = "car17";
		public static string CarInfo_s1 = "s1";
		public static string CarInfo_s2 = "s2";
		public static string CarInfo_s3 = "s3";
		public static string CarInfo_s4 = "s4";
		public static string CarInfo_s5 = "s5";
	}
}
