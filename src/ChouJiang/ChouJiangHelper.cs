/*
 * Helpers for the lucky-wheel web requests: endpoint constants and a signing key, percent-encoding
 * of names, Unix timestamps, uppercase MD5 hex digests for request signatures, and an 11-digit
 * phone number check.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;

namespace ChouJiang {
	
	public class ChouJiangHelper {
		
		public const string URL_CJ				=	"http://203.0.113.10/choujiang/cj.php";
		public const string URL_NEW				=	"http://203.0.113.10/choujiang/new.txt";
		public const string URL_MY				=	"http://203.0.113.10/choujiang/my.php";
		public const string URL_GET_LIULIANG	=	"http://203.0.113.10/choujiang/flow.php";
		public const string KEY					=	"YOUR_SIGN_KEY";
		
		/*
		 * 按UTF8字节逐个编码
		 */
		public string UrlEncode(string str) {
			StringBuilder sb = new StringBuilder();
			byte[] bytes = Encoding.UTF8.GetBytes(str);
			// Every UTF-8 byte is escaped, ASCII letters included, as '%' followed by
			// Convert.ToString's lowercase hex; 'A' (65) becomes "%41".
			for(int i = 0;i < bytes.Length;i ++){
				sb.Append("%" + Convert.ToString(bytes[i],16));
			}
			return sb.ToString();
		}
		
		/*
		 * 时间戳，true为秒，false为毫秒
		 */
		public string GetTimeStamp(bool inSeconds = true) {
			TimeSpan ts = DateTime.UtcNow - new DateTime(1970,1,1,0,0,0,0);
			string ret = string.Empty;
			if(inSeconds){
				// Convert.ToInt64 rounds the double to the nearest whole value rather than
				// truncating it.
				ret = Convert.ToInt64(ts.TotalSeconds).ToString();
			}
			else{
				ret = Convert.ToInt64(ts.TotalMilliseconds).ToString();
			}
			return ret;
		}
		
		public string GetMD5(string source) {
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			byte[] bytes = Encoding.UTF8.GetBytes(source);
			byte[] hash = md5.ComputeHash(bytes);
			md5.Clear();
			string result = string.Empty;
			for(int i = 0;i < hash.Length;i ++){
				// Each byte becomes two uppercase hex digits, so the 16-byte hash yields a
				// 32-character string.
				result += hash[i].ToString("X").PadLeft(2,'0');
			}
			return result.ToUpper();
		}
		
		public bool IsContainChinese(string str) {
			// The pattern is anchored, so this is true only when the string is non-empty and every
			// character lies in U+4E00–U+9FA5.
			return Regex.IsMatch(str,"^[\\u4e00-\\u9fa5]+$");
		}
		
		/*
		 * 是否为11位数字
		 */
		public bool BolNum(string phone) {
			if(IsContainChinese(phone)){
				return false;
			}
			if(phone.Length != 11){
				return false;
			}
			for(int i = 0;i < phone.Length;i ++){
				char c = phone[i];
				if(c < '0' || c > '9'){
					return false;
				}
			}
			return true;
		}
	}
}
