/*
 * Compares two string values under a named comparison code.
 */
namespace TaskLib{

	//定义各种数值判断方法
	public class ComPareType{
		
		public const string GREATTHAN = "gt";//大于
		public const string GREATOREQUAL = "gteq";//大于等于
		public const string LESSTHAN = "lt";//小于
		public const string LESSOREQUAL = "lteq";//小于等于
		public const string EQUAL = "equal";//等于
		public const string NOTEQUAL = "neq";//不等于

		/// <summary>
		/// EQUAL and NOTEQUAL compare the strings directly, so "05" and "5" differ, while the
		/// ordering codes convert both to Int64, so "05" gt "4" is true. A null string converts to
		/// 0, and a non-numeric one throws FormatException. An unknown code returns true.
		/// </summary>
		public static bool Compare(string getInValue , string reqValue ,string compareType){
			switch(compareType){
				
				case EQUAL:
					return getInValue == reqValue;

				case GREATTHAN:	
					return System.Convert.ToInt64(getInValue) > System.Convert.ToInt64(reqValue);
		
				case GREATOREQUAL:
					return System.Convert.ToInt64(getInValue) >= System.Convert.ToInt64(reqValue);
		
				case LESSTHAN:
					return System.Convert.ToInt64(getInValue) < System.Convert.ToInt64(reqValue);
		
				case LESSOREQUAL:
					return System.Convert.ToInt64(getInValue) <= System.Convert.ToInt64(reqValue);
		
				case NOTEQUAL:
					return getInValue != reqValue;
		
				default:
					return true;
			}
		}
	}
}
