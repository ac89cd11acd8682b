/*
 * Carries a message's type, a data name and value, and extra string pairs.
 */
using System.Collections.Generic;

namespace TaskLib{
	
	/// <summary>
	/// 消息
	/// </summary>
	public class MessageData {
		
		public string Type;
		public string DataName;
		public string DataValue;
		public readonly Dictionary<string, string> DataDic;
		
		public MessageData() {
			DataDic = new Dictionary<string, string>();
		}
		
		/// <summary>
		/// One shared object is handed out by NewInstance, so a caller keeping an earlier result
		/// sees it change.
		/// </summary>
		private readonly static MessageData instance = new MessageData();
		
		public static MessageData NewInstance(){
			// Reset clears only Type and DataName; DataValue and DataDic keep whatever the
			// previous user left.
			instance.Reset();
			return instance;
		}
		
		private void Reset(){
			Type = DataName = string.Empty;
		}
	}
}
