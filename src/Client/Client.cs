/*
 * Client-side layer for talking to the game server and keeping the local account file. Initial
 * reads server ip and port from a "config" text resource. User fields live in user.ini and are
 * read and written through userInfo. Each operation returns early when offlineMod is set;
 * otherwise it builds a URL with GetURL, calls GetRequest or PostRequest, and treats a null
 * response as no response. Timed operations share one static stopwatch and end by posting a
 * BaseData record on a background thread. Achievement and SynInfo are the payloads that carry
 * saves and achievements to and from the server.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Diagnostics;

namespace Client
{
	/// <summary>
	/// Converts achievement flags and times to a string dictionary keyed by the KeyName constants
	/// and back. SynSaveToServer fills it from AchievementsLoad.GetAchi, and SynSaveFromServer
	/// hands ToDictionary's result to AchievementsLoad.SetAchi.
	/// </summary>
	public class Achievement {
		public bool homework;
		public bool bedroom;
		public bool wajue;
		public bool chuji;
		public bool gaoji;
		public bool zhiwang;
		public float njmaxtime;
		public bool versatile;
		public bool programer;
		public bool dredger;
		public bool childhood;
		public bool university;
		public float chtime;
		public float untime;

		/// <summary>
		/// Each field becomes its ToString text: bools give "True" or "False", and floats use the
		/// current culture's format. The fourteen KeyName constants are all different, so Add never
		/// meets a duplicate key here.
		/// </summary>
		public Dictionary<string, string> ToDictionary() {
			Dictionary<string, string> res = new Dictionary<string, string>();
			res.Add(KeyName.HOMEWORK, homework.ToString());
			res.Add(KeyName.BEDROOM, bedroom.ToString());
			res.Add(KeyName.WAJUE, wajue.ToString());
			res.Add(KeyName.CHUJI, chuji.ToString());
			res.Add(KeyName.GAOJI, gaoji.ToString());
			res.Add(KeyName.ZHIWANG, zhiwang.ToString());
			res.Add(KeyName.NJMAXTIME, njmaxtime.ToString());
			res.Add(KeyName.VERSATILE, versatile.ToString());
			res.Add(KeyName.PROGRAMER, programer.ToString());
			res.Add(KeyName.DREDGER, dredger.ToString());
			res.Add(KeyName.CHILDHOOD, childhood.ToString());
			res.Add(KeyName.UNIVERSITY, university.ToString());
			res.Add(KeyName.CHTIME, chtime.ToString());
			res.Add(KeyName.UNTIME, untime.ToString());

			return res;

		}

		/// <summary>
		/// A missing key falls back to false or 0. A present value that cannot be parsed throws, so
		/// one bad entry aborts the whole call. bool.Parse ignores case. For example,
		/// {"homework":"True"} sets homework to true and leaves every other field false or 0.
		/// </summary>
		public void ParseDictionary(Dictionary<string, string> dict) {
			homework = dict.ContainsKey(KeyName.HOMEWORK)?bool.Parse(dict[KeyName.HOMEWORK]) : false;
			bedroom= dict.ContainsKey(KeyName.BEDROOM) ? bool.Parse(dict[KeyName.BEDROOM]) : false;
			wajue = dict.ContainsKey(KeyName.WAJUE) ? bool.Parse(dict[KeyName.WAJUE]) : false;
			chuji = dict.ContainsKey(KeyName.CHUJI) ? bool.Parse(dict[KeyName.CHUJI]) : false;
			gaoji = dict.ContainsKey(KeyName.GAOJI) ? bool.Parse(dict[KeyName.GAOJI]) : false;
			zhiwang = dict.ContainsKey(KeyName.ZHIWANG) ? bool.Parse(dict[KeyName.ZHIWANG]) : false;
			njmaxtime = dict.ContainsKey(KeyName.NJMAXTIME) ? float.Parse(dict[KeyName.NJMAXTIME]) : 0;
			versatile = dict.ContainsKey(KeyName.VERSATILE) ? bool.Parse(dict[KeyName.VERSATILE]) : false;
			programer = dict.ContainsKey(KeyName.PROGRAMER) ? bool.Parse(dict[KeyName.PROGRAMER]) : false;
			dredger = dict.ContainsKey(KeyName.DREDGER) ? bool.Parse(dict[KeyName.DREDGER]) : false;
			childhood= dict.ContainsKey(KeyName.CHILDHOOD) ? bool.Parse(dict[KeyName.CHILDHOOD]) : false;
			university = dict.ContainsKey(KeyName.UNIVERSITY) ? bool.Parse(dict[KeyName.UNIVERSITY]) : false;
			chtime = dict.ContainsKey(KeyName.CHTIME) ? float.Parse(dict[KeyName.CHTIME]) : 0;
			untime = dict.ContainsKey(KeyName.UNTIME) ? float.Parse(dict[KeyName.UNTIME]) : 0;

		}
	}

	/// <summary>
	/// JSON shape of the readsave response and the writesave body. Newtonsoft uses the field names
	/// as property names, so renaming a field changes the wire format.
	/// </summary>
	class SynInfo {
		public long uuid;
		public string pNumber;
		public string lastLoginDate;
		public string totalPlayTime;

		public List<string> saves;
		public Achievement achievement;
	}

	public static partial class Client
	{


		#region variables

		/// <summary>
		/// Values are sent as BaseData.optype and opstatus. Each operation takes a block of one
		/// hundred: x00 names the operation, x01 is success and x02 is failure. NO_RESPONSE is used
		/// as opstatus whenever the request returned null.
		/// </summary>
		public enum OPCODE {
			DEFAULT=0,

			// 应用程序问题码
			CRASH = 1,			// 发生崩溃，终止应用程序
			NO_RESPONSE = 2,	// 应用程序无响应

			// 接受问题反馈和问卷提交
			FEEDBACK=50,		// 反馈信息
			QSTNAIRE=51,		// 问卷

			// startup 启动游戏时:START, START_SUCCESS, START_FAIL
			ST=100,ST_SUC=101,ST_FAL = 102,

			// register 注册时: REGISTER, REGISTER_SUCCESS, REGISTER_FAIL
			RE=200,RE_SUC=201,RE_FAL=202,

			// login 登录时: LOGIN, LOGIN_SUCCESS, LOGIN_FAIL
			LO=300,LO_SUC=301,LO_FAL=302,

			// bind 绑定时: BIND, BIND_SUCCESS, BIND_FAIL
			BI=400,BI_SUC=401,BI_FAL=402, // 尝试绑定手机[流水号BIND, 返回码: BIND_SUCCESS or BIND_FAIL]
			BI_STS = 403,		// 绑定成功
			/// <summary>
			/// BI_ILL, BI_PNE and BI_STS are the opstatus values bind records for BIND_ILLEGAL,
			/// BIND_PNUMBER_EXIST and BIND_SYN_TO_SERVER.
			/// </summary>
			BI_ILL = 404,
			BI_PNE = 405,

			// share 分享时
			SH = 500,			// 点击分享[流水号Share, 用处特定]
			SH_QQ = 501,		// 选择分享渠道为qq
			SH_QQZONE = 502,	// 选择分享渠道为qq空间
			SH_WECHAT = 503,	// 选择分享渠道为微信
			SH_WCMOMENT = 504,	// 选择分享渠道为微信朋友圈

			// quit 退出游戏时: QUIT, QUIT_SUCCESS, QUIT_FAIL
			QU=600,QU_SUC=601,QU_FAL=602,

			// rank 请求排行榜时
			RN=700,RN_SUC=701,RN_FAL=702

			
		}

		/// <summary>
		/// Picks the endpoint in GetURL. Each of the fifteen members has its own case there.
		/// </summary>
		public enum URLTYPE {
			REGISTER,LOGIN,
			READSAVE,WRITESAVE,
			BIND,
			QUIT,
			RANK ,
			FEEDBACK,
			QSTNAIRE,
			DEPBASE,DEPGAME,
			SENDMSG,IDFMSGCODE,
			TPING,
			LATEST
		}

		/// <summary>
		/// Makes Initial parse the config only once. Parsing a second time would call config.Add
		/// with keys that are already present, which throws.
		/// </summary>
		static bool isInitial = false;

		/// <summary>
		/// Every request method except testping checks this first and returns -1, null or nothing.
		/// Initial sets it to true again at its end, so any code that wants server traffic must
		/// clear it after Initial has run.
		/// </summary>
		public static bool offlineMod = true;		// 运行客户端是否开启离线模式，true表示不与服务器通信
		private static string serverIp;		// 服务器ip
		private static string serverPort;	// 服务器端口
		

        /// <summary>
        /// Only writePNumber, writeLastLoginDate and writeTotalPlayTime check that this file
        /// exists. writeUuid and writeUser write through userInfo without that check.
        /// </summary>
        static string userfile = string.Format("{0}/user.ini", Application.persistentDataPath);	// 用户信息文件路径
        static Dictionary<string, string> config = new Dictionary<string, string>(); // 配置文件信息
		/// <summary>
		/// All user.ini access goes through this one instance, which is created when the class is
		/// first used.
		/// </summary>
		static PraseConfig userInfo = new PraseConfig(userfile);

		/// <summary>
		/// Only testping sets this value.
		/// </summary>
		public static int pingRet = 1;						//ping结果：0成功 1失败

		#endregion


		//---------------------------------------------------------------------------------------------------


		#region initial

		public static void Initial()
		{
			if(isInitial)return;

			// 解析config.ini
			TextAsset configfile = Resources.Load("config") as TextAsset;
			// Lines are split on '\n' only, so with CRLF endings each line keeps a trailing '\r'.
			// The Trim calls below strip it from both key and value.
			string[] lines = configfile.text.Split('\n');
			foreach (string line in lines) {
				// Lines without '=' are skipped. Only the text between the first and second '=' is
				// kept as the value, so "k=a=b" stores key "k" with value "a".
				string[] args = line.Split('=');
				if (args.Length < 2) {
					continue;
				}
				config.Add(args[0].Trim(), args[1].Trim());
			}

			// 配置信息：设置serverIP和serverPort，当前serverIP存在'\r'，需要处理
			Client.serverIp = config["ip"];
			Client.serverPort = config["port"];

			isInitial = true;

			// ----- for debug -----
			offlineMod = true;


		}

		#endregion

		#region user file

		/// <summary>
		/// 判断user.ini是否存在
		/// </summary>
		public static bool existUserfile()
		{
			if (File.Exists(userfile) == false)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// 读取uuid
		/// </summary>
		/// <returns>成功返回读取的uuid，失败返回UUID = 0</returns>
		public static long readUuid()
		{
			// Any failure to parse returns 0, whether the value is missing, non-numeric or out of
			// long range. For example, "123" gives 123 and "" gives 0. Callers then send uuid 0 to
			// the server.
			string uuid = userInfo.GetValue("uuid");
			try
			{
				return Int64.Parse(uuid);
			}
			catch
			{
				return default;
			}
		}

		/// <summary>
		/// 写入uuid
		/// </summary>
		public static void writeUuid(string uuid)
		{
			// This writes even when user.ini does not exist, unlike the other single-value
			// setters.
			userInfo.SetValue("uuid", uuid);
		}

		/// <summary>
		/// 读取pnumber
		/// </summary>
		/// <returns></returns>
		public static string readPNumber()
		{
			return userInfo.GetValue("pnumber");
		}

		/// <summary>
		/// 写入pnumber
		/// </summary>
		/// <param name="s"></param>
		public static void writePNumber(string s)
		{
			// When user.ini does not exist yet, the write is dropped without any signal.
			if(!existUserfile()) return;
			userInfo.SetValue("pnumber", s);
		}

		/// <summary>
		/// 读取上次登录日期
		/// </summary>
		/// <returns>string格式的上次历登录日期[yyyy-MM-dd HH:mm:ss]</returns>
		public static string readLastLoginDate()
		{
			return userInfo.GetValue("lastLoginDate");
		}

		/// <summary>
		/// 写入最近一次登录的日期
		/// </summary>
		/// <param name="s"></param>
		public static void writeLastLoginDate(string s)
		{
			if (!existUserfile()) return;
			userInfo.SetValue("lastLoginDate", s);
		}

		/// <summary>
		/// 读取累计游戏时长
		/// </summary>
		/// <returns>float型的累计游戏时长</returns>
		public static float readTotalPlayTime()
		{
			// Returns 0 when the stored value cannot be parsed as a float.
			string totalPlayTime = userInfo.GetValue("totalPlayTime");
			try
			{
				return Single.Parse(totalPlayTime);
			}
			catch
			{
				return default;
			}
		}

		/// <summary>
		/// 写入游戏累计时长
		/// </summary>
		/// <param name="s"></param>
		public static void writeTotalPlayTime(string s)
		{
			if (!existUserfile()) return;
			userInfo.SetValue("totalPlayTime", s);
		}

		/// <summary>
		/// Reads five keys in one call; values[i] belongs to keys[i]. The uuid and status parses
		/// share one try block. If uuid fails, status is left false. If only status fails, the
		/// parsed uuid is kept. The three string fields are assigned as returned, even when null.
		/// </summary>
		public static User readUser() {
			User user = new User();
			var keys = new string[] {
				"uuid", "pnumber", "status", "lastLoginDate", "totalPlayTime"
			};
			var values = userInfo.GetValues(keys);
			try {
				user.uuid = long.Parse(values[0]);
				user.status = bool.Parse(values[2]);
			} catch(Exception) {
			}
			user.pNumber = values[1];
			user.lastLoginDate = values[3];
			user.totalPlayTime = values[4];
			return user;
		}

		public static void writeUser(User user) {
			// Any uuid below 10000 is silently skipped, which includes the 0 that readUuid returns
			// on failure. For example, uuid 9999 writes nothing.
			if (user.uuid < 10000) return; 
			var keys = new string[] {
				"uuid", "pnumber", "status", "lastLoginDate", "totalPlayTime"
			};
			// The order must match keys. status is written as "True" or "False", which bool.Parse
			// in readUser reads back.
			var values = new string[] {
				user.uuid.ToString(), user.pNumber, user.status.ToString(), user.lastLoginDate, user.totalPlayTime
			};
			userInfo.SetValues(keys, values);
		}

		#endregion  end of user file

		#region internet and get response

		/// <summary>
		/// One instance is shared by every timed operation. Restart and Stop from overlapping calls
		/// would mix their timings, so optime values are only meaningful when those calls do not
		/// overlap.
		/// </summary>
		static System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();// 计时器
		static private float GetWatchTime(){
			// Returns milliseconds, so 1.5 s elapsed gives 1500.
			return (float)Client.stopwatch.Elapsed.TotalMilliseconds;
		}

        #endregion

        #region functions send to server

        /// <summary>
        /// 测试服务器的连接情况
        /// </summary>
        /// <returns>连接成功返回0，否则返回<>0</returns>
        public static int testping() {

            string url = GetURL(URLTYPE.TPING, null, null);	// 获取URL
            string response = Client.GetRequest(url); // 发送请求

            // Only the exact text "OK" counts as reachable. Anything else, including "OK" with
            // trailing whitespace, sets pingRet to 1.
            if(response == null || !response.Equals("OK")) {
                pingRet = 1;
                return 1;
            }
            pingRet = 0;
            return 0;
        }
        /// <summary>
        /// 游戏启动请求
        /// </summary>
        public static void startup() {
			if (offlineMod) return;
			// Nothing is requested here; a start record with status ST_SUC is posted, and its
			// optime comes from ClientStartup.startupTime.
			Client.commitBaseData(new BaseData() { optype = (int)OPCODE.ST, optime = ClientStartup.startupTime, opstatus = (int)OPCODE.ST_SUC });
		}

		/// <summary>
		/// 使用手机号向服务器请求注册
		/// </summary>
		public static int register(string pnumber)
		{
			// Offline returns -1, the same value as no response, so callers cannot tell the two
			// apart.
			if (offlineMod) return -1;

			int rt = 0;
			BaseData bd = new BaseData();
			bd.optype = (int)Client.OPCODE.RE;

			// The timer also covers writeUser and any SynSaveFromServer call below, so optime
			// includes the time spent syncing.
			Client.stopwatch.Restart();// 计时器启动
			// The fixed-width "yyyy-MM-dd HH:mm:ss" form lets login compare these dates as plain
			// strings.
			string datetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");// 要传输的参数
			string url = Client.GetURL(Client.URLTYPE.REGISTER, pnumber, datetime);	// 获取URL
			string response = Client.GetRequest(url);	// 开始发送请求
			
			// 请求失败，返回-1（服务器无响应）
			if (response == null)
			{
				bd.opstatus = (int)Client.OPCODE.NO_RESPONSE;
				rt = -1;
			}
			// 同步发生时，保存uuid和datetime到user.ini,返回0；==> "REG_SUCCESS:{0}", uuid;
			else if (response.StartsWith(ResponseCode.REG_SUCCESS))
			{
				// 保存user和uuid到userinfo
				string uuid = response.Split(':')[1];
				// The uuid is the text after the first ':'. For example, "REG_SUCCESS:12345"
				// stores 12345. A non-numeric id makes long.Parse throw out of register before the
				// record is sent. A response matching neither code leaves rt 0 and opstatus
				// DEFAULT.
				writeUser(new User(){
				uuid = long.Parse(uuid),
				pNumber = pnumber,
				lastLoginDate = datetime,
				totalPlayTime = "0.0"

				});
				
				bd.opstatus = (int)Client.OPCODE.RE_SUC;

				// 如果是登录，请求从服务器更新存档信息
				if (ClientStartup.flagLogin == 1) {
					SynSaveFromServer(uuid);
				}
			}
			else if (response.StartsWith(ResponseCode.REG_SYN_FROM_SERVER))
			{
				// 发生自动同步，保存uuid到user.ini，同步服务器信息，然后返回0；==> "REG_SUCCESS:{0}", uuid;
				string uuid = response.Split(':')[1];
				// Only the uuid is written here; SynSaveFromServer then overwrites the full user
				// record with the server's data. This path is logged as RE_FAL although register
				// returns 0.
				writeUuid(uuid);
				SynSaveFromServer(uuid);
				bd.opstatus = (int)Client.OPCODE.RE_FAL;
			}

			Client.stopwatch.Stop();// 计时器关闭
			bd.optime = Client.GetWatchTime();
			Client.commitBaseData(bd);// 发送通信记录包
			return rt;
		}

		/// <summary>
		/// 登陆，检查服务器数据是否为最新,若不是则同步服务器数据到本地
		/// </summary>
		public static int login()
		{
			if (offlineMod) return -1;

			int rt = 0;
			BaseData bd = new BaseData();
			bd.optype = (int)Client.OPCODE.LO;

			Client.stopwatch.Restart();// 计时器启动

			// 登陆的要传的两个参数
			long uuid = Client.readUuid();
			string last_login_date = Client.readLastLoginDate();
			string this_login_date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			// The old date is read first and then overwritten before the request, so a failed
			// login still moves the stored date forward. The write is skipped if user.ini is
			// missing.
			Client.writeLastLoginDate(this_login_date);
			string url = Client.GetURL(Client.URLTYPE.LOGIN, uuid.ToString(), this_login_date);	// 获取URL

			string response = Client.GetRequest(url);	// 开始发送请求

			// 请求失败，返回-1
			if (response == null)
			{
				rt = -1;
				bd.opstatus = (int)Client.OPCODE.NO_RESPONSE;
			}
			// 返回==>"LOGIN_SUCCESS[#SERVER_DATE]"， 判断同步是否成功
			else if (response.StartsWith(ResponseCode.LOGIN_SUCCESS))
			{
				// Expects a '#' separator. Without one, Split returns a single element and [1]
				// throws IndexOutOfRangeException.
				string server_login_date = response.Split('#')[1];
				// Ordinal order of these fixed-width date strings matches time order. A server
				// date older than the local last login means the local data is newer, so it is
				// pushed. A null local date compares as smaller than any string, so no push
				// happens.
				if (string.Compare(server_login_date, last_login_date) < 0)
				{
					// 需要从客户端向服务器同步数据
					Client.SynSaveToServer(uuid.ToString());
				}
				else
				{
					// 无需更新任何信息
				}
				bd.opstatus = (int)Client.OPCODE.LO_SUC;
			}
			// 返回==>"LOGIN_FAIL[#SERVER_ERROR]"，验证失败（可能不存在该账户）
			else if (response.StartsWith(ResponseCode.LOGIN_FAIL))
			{
				// Any unrecognised response leaves opstatus DEFAULT and rt 0.
				bd.opstatus = (int)Client.OPCODE.LO_FAL;
			}

			Client.stopwatch.Stop();// 计时器关闭
			bd.optime = Client.GetWatchTime();
			Client.commitBaseData(bd);// 发送通信记录包
			return rt;
		}

		/// <summary>
		/// 请求绑定手机操作，不管客户端断线重连多少次，都不会出现向服务器申请uuid
		/// </summary>
		public static int bind(string pnumber)
		{
			if (offlineMod) return -1;

			int rt = 0;
			BaseData bd = new BaseData();
			bd.optype = (int)Client.OPCODE.BI;

			Client.stopwatch.Restart();// 计时器启动

			// This is 0 when user.ini has no valid uuid.
			long uuid = Client.readUuid();//要传输的数据

			string url = Client.GetURL(Client.URLTYPE.BIND, uuid.ToString(), pnumber); //获取url
			string response = Client.GetRequest(url); //发送请求

			// 请求失败==> null,返回-1
			if (response == null)
			{
				rt = -1;
				bd.opstatus = (int)Client.OPCODE.NO_RESPONSE;
			}
			// 返回==>"BIND_FAIL[#SERVER_ERROR]"或"BIND_ILLEGAL",客户端弹出相应提示
			else if (response.StartsWith(ResponseCode.BIND_FAIL))
			{
				// BIND_FAIL and BIND_ILLEGAL both return -1 to the caller; only the logged
				// opstatus tells them apart.
				rt = -1;
				bd.opstatus = (int)Client.OPCODE.BI_FAL;
			}
			else if (response.StartsWith(ResponseCode.BIND_ILLEGAL))
			{
				rt = -1;
				bd.opstatus = (int)Client.OPCODE.BI_ILL;
			}
			// 返回==>"BIND_SYN_TO_SERVER",开启同步，写入本地数据后向服务器发起同步请求
			else if (response.StartsWith(ResponseCode.BIND_SYN_TO_SERVER))
			{
				// The phone number is written before the sync so that readUser inside
				// SynSaveToServer sends it.
				Client.writePNumber(pnumber);
				Client.SynSaveToServer(uuid.ToString());
				rt = 0;
				bd.opstatus = (int)Client.OPCODE.BI_STS;
			}
			// 返回"BIND_PNUMBER_EXIST[:server_uuid]"
			else if (response.StartsWith(ResponseCode.BIND_PNUMBER_EXIST))
			{
				// 绑定手机号已在数据库中存在，以目标数据覆盖本客户端数据
				string server_uuid = response.Split(':')[1];
				// The local uuid is replaced by the server's account, and rt 1 tells the caller
				// this happened; no sync runs here. For example, "BIND_PNUMBER_EXIST:67890" makes
				// the stored uuid 67890.
				Client.writeUuid(server_uuid);
				Client.writePNumber(pnumber);
				rt = 1;
				bd.opstatus = (int)Client.OPCODE.BI_PNE;
			}

			Client.stopwatch.Stop();// 计时器关闭
			bd.optime = Client.GetWatchTime();
			Client.commitBaseData(bd);// 发送通信记录包
			return rt;
		}

		/// <summary>
		/// 退出游戏时，发送退出请求，服务器收到退出请求后会做两件事情
		/// 1.记录本次game period，确保通信的可靠性
		/// 2.客户端数据同步到服务器
		/// </summary>
		public static int quit()
		{
			if (offlineMod) return -1;

			int rt = 0;
			BaseData bd = new BaseData();
			bd.optype = (int)Client.OPCODE.QU;

			Client.stopwatch.Restart();// 计时器启动

			// 累计游戏时长
			double totalPlayTime = Client.readTotalPlayTime();
			double currentPlayTime = Time.time- InitialController.startTime;
			InitialController.startTime = Time.time;
			totalPlayTime += currentPlayTime;
			Client.writeTotalPlayTime(totalPlayTime.ToString());

			long uuid = Client.readUuid();	//要传输的数据
			string url = Client.GetURL(Client.URLTYPE.QUIT, uuid.ToString(), null);	// 获取URL
			string response = Client.GetRequest(url);	// 发送请求

			// 请求失败==>null, 返回-1
			if (response == null)
			{
				rt = -1;
				bd.opstatus = (int)Client.OPCODE.NO_RESPONSE;
			}
			// 返回==>"QUIT_FAIL[#SERVER_ERROR]"，客户端直接退出
			else if (response.StartsWith(ResponseCode.QUIT_FAIL))
			{
				bd.opstatus = (int)Client.OPCODE.QU_FAL;
			}
			// 返回"QUIT_SUCCESS"，开启同步
			else if (response.StartsWith(ResponseCode.QUIT_SUCCESS))
			{
				// Local saves are pushed only after the server confirms the quit.
				Client.SynSaveToServer(uuid.ToString());
				bd.opstatus = (int)Client.OPCODE.QU_SUC;
			}

			Client.stopwatch.Stop();// 计时器关闭
			bd.optime = Client.GetWatchTime();
			Client.commitBaseData(bd);// 发送通信记录包
			return rt;
		}


		/// <summary>
		/// 有时候游戏客户端会向服务器发送share请求用以统计share渠道，这是主动式op
		/// </summary>
		/// <param name="type">用来说明是用那种渠道进行的share操作</param>
		public static void share(OPCODE type)
		{
			// The chosen channel travels as opstatus. For example, share(OPCODE.SH_QQ) posts
			// optype 500 with opstatus 501. Any OPCODE value is accepted.
			if (offlineMod) return;

			// 不用计时
			Client.commitBaseData(new BaseData() { optype = (int)OPCODE.SH, opstatus = (int)type });
		}

		/// <summary>
		/// 向服务器发送获取排行榜信息的请求
		/// </summary>
		/// <returns>成功返回 RankList类，与服务器连接失败返回null</returns>
		public static RankList getRankList()
		{
			if (offlineMod) return null;

			RankList rt = null;
			BaseData bd = new BaseData();
			bd.optype = (int)Client.OPCODE.RN;

			Client.stopwatch.Restart();// 计时器启动

			long uuid = Client.readUuid(); // 要传输的数据
			string url = Client.GetURL(Client.URLTYPE.RANK, uuid.ToString(), null);	// 获取URL
			string response = Client.GetRequest(url);	// 发送请求

			if (response != null)
			{
				// Any non-null response counts as success. Invalid JSON makes JsonConvert throw
				// out of this method before the record is posted.
				rt = JsonConvert.DeserializeObject<RankList>(response);
				bd.opstatus = (int)Client.OPCODE.RN_SUC;
			}
			// 请求失败,返回 null
			else
			{
				bd.opstatus = (int)Client.OPCODE.NO_RESPONSE;
			}

			Client.stopwatch.Stop();// 计时器关闭
			bd.optime = Client.GetWatchTime();
			Client.commitBaseData(bd);// 发送通信记录包
			return rt;
		}

		/// <summary>
		/// The timer covers only serialization and starting the thread, not the POST itself.
		/// Reachability comes from the caller-supplied networkType rather than from
		/// Application.internetReachability.
		/// </summary>
		public static void commitFeedBack(FeedBackData feedBackData)
		{
			if(offlineMod)return;

			BaseData bd = new BaseData();
			bd.optype = (int)Client.OPCODE.FEEDBACK;

			Client.stopwatch.Restart();// 计时器启动
			feedBackData.uuid = Client.readUuid();
			string postbody = JsonConvert.SerializeObject(feedBackData);	// 序列化

			bool reachable = true;
			if (feedBackData.networkType == "None") {
				reachable = false;
			}
			new Thread(() => {
				// The response of this background POST is discarded.
				Client.PostRequest(Client.GetURL(Client.URLTYPE.FEEDBACK, null, null), postbody, reachable);
			}).Start();

			Client.stopwatch.Stop();// 计时器关闭
			bd.optime = Client.GetWatchTime();
			Client.commitBaseData(bd);// 发送通信记录包

		}

		public static void commitQstnaire(QstnaireData qstnaireData)
		{
			if (offlineMod) return;

			BaseData bd = new BaseData();
			bd.optype = (int)Client.OPCODE.QSTNAIRE;

			Client.stopwatch.Restart();// 计时器启动
			qstnaireData.uuid = Client.readUuid();
			string postbody = JsonConvert.SerializeObject(qstnaireData);	// 序列化

			bool reachable = true;
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				reachable = false;
			}
			// As in commitFeedBack, the POST runs on its own thread and its response is discarded,
			// so optime measures only the setup.
			new Thread(()=> {
				Client.PostRequest(Client.GetURL(Client.URLTYPE.QSTNAIRE, null, null), postbody, reachable);
			}).Start();
			

			Client.stopwatch.Stop();// 计时器关闭
			bd.optime = Client.GetWatchTime();
			Client.commitBaseData(bd);// 发送通信记录包
		}

		/// <summary>
		/// Fills the device and account fields of the passed object in place, then posts it from a
		/// new thread. Serialization happens on that thread, so changes a caller makes to baseData
		/// afterwards may end up in the payload.
		/// </summary>
		public static void commitBaseData(BaseData baseData)
		{
			if (offlineMod) return;

			// 以下特征量在User.ini中
			baseData.uuid = Client.readUuid();
			string pnumber = Client.readPNumber();
			// An empty or missing phone number counts as not bound.
			baseData.isbind = pnumber != null && pnumber.Length > 0;

			// 以下基本特征量在客户端经过简单换算
			baseData.playtime = baseData.optype == (int)Client.OPCODE.QU || baseData.optype == (int)Client.OPCODE.CRASH ?Time.time : 0;	// 游戏累计时长
			baseData.clientversion = UnityEngine.Application.version;
			baseData.mid = UnityEngine.SystemInfo.deviceUniqueIdentifier;
			baseData.mtype = UnityEngine.SystemInfo.deviceModel;
			// Height comes first, so a 1080-wide, 1920-high screen gives "1920*1080".
			baseData.screen = (UnityEngine.Screen.height.ToString() + "*" + UnityEngine.Screen.width.ToString());
			baseData.os = UnityEngine.SystemInfo.operatingSystem;
			baseData.ip = "";

			bool reachable = true;
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				// NetworkReachability has three values and each one is handled, so network is
				// always set.
				baseData.network = "None";
				reachable = false;
			}
			else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
			{
				baseData.network = "数据流量";
			}
			else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				baseData.network = "Wifi";
			}


			// 非堵塞的发包
			new Thread(() =>
			{
				// 序列化
				string postbody = JsonConvert.SerializeObject(baseData);
				Client.PostRequest(Client.GetURL(Client.URLTYPE.DEPBASE, null, null), postbody, reachable);
			}).Start();
		}

		/// <summary>
		/// Stamps the stored uuid onto every item, changing the caller's GameData objects in place.
		/// A null list makes the foreach throw.
		/// </summary>
		public static void commitGameData(List<GameData> games)
		{
			if (offlineMod) return;

			GameList gamelist = new GameList();
			gamelist.games = games;
			
			long uuid = Client.readUuid();

			foreach (var g in gamelist.games) {
				g.uuid = uuid;
			}

			bool reachable = true;
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				reachable = false;
			}
			// 非堵塞的发包
			new Thread(() =>
			{
				// 序列化
				string postbody = JsonConvert.SerializeObject(gamelist);
				Client.PostRequest(Client.GetURL(Client.URLTYPE.DEPGAME, null, null), postbody, reachable);
			}).Start();
		}

		/// <summary>
		/// 客户端向服务器请求存档数据，并将服务器返回的用户信息、存档和成就写入本地
		/// </summary>
		/// <param name="uuid">Universally Unique Identifier</param>
		public static void SynSaveFromServer(string uuid)
		{
			// Blocks the calling thread on the GET. Any exception during parsing or applying is
			// swallowed, so the data may be applied only in part; for example, the user record may
			// be written even though loading the saves failed.
			if (offlineMod) return;
			string url = Client.GetURL(Client.URLTYPE.READSAVE, uuid, null);	// 获取URL
			string response = Client.GetRequest(url);	// 发送请求

			//返回==>Json存档数组, 将json解析到用户存档中, 清除本地信息
			if (response == null) return;
			try {
				var synInfo = JsonConvert.DeserializeObject<SynInfo>(response);
				
				// writeUser skips this record when the server uuid is below 10000. status is
				// always written as false because SynInfo carries none.
				writeUser(new User() { 
					uuid = synInfo.uuid,
					pNumber = synInfo.pNumber,
					lastLoginDate = synInfo.lastLoginDate,
					totalPlayTime = synInfo.totalPlayTime });
				// 存档
                if(synInfo.saves != null) {
					SLControl.CloudFileRead(synInfo.saves.ToArray());
					// The first-on-this-device flag is cleared only when the server sent saves.
					SLControl.Firstinthisdevice = false;
				}
				// 成就
                if(synInfo.achievement != null) {
					AchievementsLoad.SetAchi(synInfo.achievement.ToDictionary());

				}

			} catch(Exception) {
			}
		}

		/// <summary>
		/// 客户端向服务器发送同步请求，用于将所有本地数据(m_saves)发送给服务器，并由服务器向数据库发起数据更新请求
		/// </summary>
		/// <param name="uuid">Universally Unique Identifier</param>
		public static void SynSaveToServer(string uuid)
		{
			// The uuid argument replaces the stored one in the payload, and long.Parse throws on
			// non-numeric text. The POST blocks the caller, and its response changes nothing
			// locally.
			if (offlineMod) return;
			SynInfo synInfo = new SynInfo();
			User user = readUser();
			synInfo.uuid = long.Parse(uuid);
			synInfo.pNumber = user.pNumber;
			synInfo.lastLoginDate = user.lastLoginDate;
			synInfo.totalPlayTime = user.totalPlayTime;
			// 获取 综合存档信息列表
			synInfo.saves = new List<string>(SLControl.GetAllFileString()); // 以字符串数组形式

			// 成就设置
			Achievement ach = new Achievement();
			// Keys that GetAchi does not provide become false or 0.
			ach.ParseDictionary(AchievementsLoad.GetAchi());
			synInfo.achievement = ach;
			// 数据
			string json = JsonConvert.SerializeObject(synInfo);// 序列化

			bool reachable = true;
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				reachable = false;
			}
			string response = Client.PostRequest(Client.GetURL(Client.URLTYPE.WRITESAVE, null, null), json, reachable);

			if (response == null)
			{
				return;
			}
			//服务器返回"SYN_FAIL[:same]"、"SYN_SUCCESS[:pass]"
			else if (response.StartsWith(ResponseCode.WRITESAVE_FAIL))
			{
				// 如果是"SYN_FAIL:same",本次不需要同步
				// 如果是"SYN_FAIL:net",网络错误，本次同步失败
			}
			else if (response.StartsWith(ResponseCode.WRITESAVE_SUCCESS))
			{
				// 如果是"SYN_SUCCESS:new",更新数据库数据
				// 如果是"SYN_SUCCESS:pass",本次不需要同步
			}
		}

		/// <summary>
		/// 仅在绑定手机时使用，用于向服务器发送发送短信验证码请求
		/// </summary>
		/// <param name="pnumber">目标手机号</param>
		/// <returns>成功时返回服务器响应解析出的字典,失败时返回null</returns>
		public static Dictionary<string, object> SendMessageCode(string pnumber)
		{
			// Returns null both offline and on no response. Invalid JSON throws from
			// DeserializeObject.
			if (offlineMod) return null;

			Dictionary<string, object> result = new Dictionary<string, object>();

			string url = Client.GetURL(Client.URLTYPE.SENDMSG, pnumber, null);	// 获取URL
			string response = Client.GetRequest(url);	// 发送请求
			if (response == null)
			{
				return null;
			}
			result = JsonConvert.DeserializeObject<Dictionary<string, object>>(response);

			// response:[result, code]
			return result;
		}

		/// <summary>
		/// 验证码发送成功后，用户在客户端进行输入，向服务器发送身份验证包
		/// </summary>
		/// <param name="reqParams">验证参数字典，"datetime", "code", "phone", "uuid"</param>
		/// <returns>成功时返回0,验证码错误返回1,验证码超时返回2,其他情况返回-1</returns>
		public static int IdentifyMsgCode(Dictionary<string, object> reqParams)
		{
			// Any response other than the three handled codes, and a null response, return -1.
			if (offlineMod) return -1;

			int rt = -1;

            // 如果网络不可达，发送非空包,让服务器接收并进行相应处理
			bool reachable = true;
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				reachable = false;
			}
			
			// 发送验证码  
			string json = JsonConvert.SerializeObject(reqParams);// 序列化
			string response = Client.PostRequest(Client.GetURL(Client.URLTYPE.IDFMSGCODE, null, null), json, reachable);
			if (response == null)
			{
				return rt;
			}
			//response 返回result: IDF_SUCCESS, IDF_FAIL[识别码错误], IDF_TIMEOUT[过期], IDF_CHANGEBND
			else if (response.StartsWith(ResponseCode.IDFMSG_SUC))
			{
				rt = 0;
			}
			else if (response.StartsWith(ResponseCode.IDFMSG_FAL))
			{
				rt = 1;
			}
			else if (response.StartsWith(ResponseCode.IDFMSG_TOT))
			{
				rt = 2;
			}

			return rt;
		}
		#endregion
		#region get latest version
		/// <summary>
		/// Returns the raw response text, or null when offline or when the server does not answer.
		/// </summary>
		public static string GetLatestVersion() {
			if (offlineMod) return null;
			string url = Client.GetURL(Client.URLTYPE.LATEST, null, null);	// 获取URL
			string response = Client.GetRequest(url);	// 发送请求
			return response;
			
		}
		#endregion
		#region URL
		private static string GetURL(Client.URLTYPE t, string param1, string param2) {
			switch(t) {
				case Client.URLTYPE.REGISTER:
				return string.Format("http://{0}:{1}/btl/register?pnumber={2}&datetime={3}", serverIp,serverPort, param1, param2);
				case Client.URLTYPE.LOGIN:
				return string.Format("http://{0}:{1}/btl/login?uuid={2}&datetime={3}", serverIp, serverPort, param1, param2);
				case Client.URLTYPE.READSAVE:
				return string.Format("http://{0}:{1}/btl/readsave?uuid={2}", serverIp, serverPort, param1);
				case Client.URLTYPE.WRITESAVE:
				return string.Format("http://{0}:{1}/btl/writesave", serverIp, serverPort);
				case Client.URLTYPE.BIND:
				return string.Format("http://{0}:{1}/btl/bind?uuid={2}&pnumber={3}", serverIp, serverPort, param1, param2);
				case Client.URLTYPE.QUIT:
				return string.Format("http://{0}:{1}/btl/quit?uuid={2}", serverIp, serverPort, param1);
				case Client.URLTYPE.RANK:
				return string.Format("http://{0}:{1}/btl/rank?uuid={2}", serverIp, serverPort, param1);
				case Client.URLTYPE.FEEDBACK:
				return string.Format("http://{0}:{1}/btl/feedback", serverIp, serverPort);
				case Client.URLTYPE.QSTNAIRE:
				return string.Format("http://{0}:{1}/btl/qstnaire", serverIp, serverPort);
				case Client.URLTYPE.DEPBASE:
				return string.Format("http://{0}:{1}/btl/dep/base", serverIp, serverPort);
				case Client.URLTYPE.DEPGAME:
				return string.Format("http://{0}:{1}/btl/dep/game", serverIp, serverPort);
				case Client.URLTYPE.SENDMSG:
				return string.Format("http://{0}:{1}/btl/msg/send?pnumber={2}", serverIp, serverPort, param1);
				case Client.URLTYPE.IDFMSGCODE :
				return string.Format("http://{0}:{1}/btl/msg/identify", serverIp, serverPort);
				case Client.URLTYPE.TPING:
				return string.Format("http://{0}:{1}/btl/testping", serverIp, serverPort);
				case Client.URLTYPE.LATEST:
				return string.Format("http://{0}:{1}/btl/appinfo/version", serverIp, serverPort);
				// Every defined URLTYPE has its own case, so this branch is reached only by
				// integer values cast to URLTYPE.
				default:
				return string.Format("http://{0}:{1}/btl", serverIp, serverPort);

			}
		}

		#endregion

	}

	/// <summary>
	/// Callers match these with StartsWith, so a payload after ':' or '#' may follow the code.
	/// Within each operation no code is a prefix of another, so the order of the checks does not
	/// change the result.
	/// </summary>
	static class ResponseCode {
		// 注册响应码
		public const string REG_SYN_FROM_SERVER = "REG_SYN_FROM_SERVER";	// 提示从服务器获取数据，并且带uuid
		public const string REG_SUCCESS = "REG_SUCCESS";	// 注册成功

		//登录响应码
		public const string LOGIN_FAIL = "LOGIN_FAIL";	
		public const string LOGIN_SUCCESS = "LOGIN_SUCCESS";			// 登录成功
		//同步响应码
		public const string WRITESAVE_FAIL = "WRITESAVE_FAIL";
		public const string WRITESAVE_SUCCESS = "WRITESAVE_SUCCESS";			// 发送同步数据成功


		public const string QUIT_FAIL = "QUIT_FAIL";
		public const string QUIT_SUCCESS = "QUIT_SUCCESS";			// 退出流程成功结束  quit()
		
		public const string BIND_FAIL = "BIND_FAIL";		// 绑定失败
		public const string BIND_PNUMBER_EXIST = "BIND_PNUMBER_EXIST";		// 手机号已经绑定过，强制使用绑定账户信息覆盖本地uuid
		public const string BIND_SYN_TO_SERVER = "BIND_SYN_TO_SERVER";		// 尚未绑定，向服务器发起同步请求
		public const string BIND_ILLEGAL = "BIND_ILLEGAL";	// 不可绑定，该uuid已绑定手机号

		// 验证码响应码
		public const string IDFMSG_SUC = "IDF_SUCCESS";			// 验证码验证成功
		public const string IDFMSG_FAL = "IDF_FAIL";		// 验证码错误
		public const string IDFMSG_TOT = "IDF_TIMEOUT";		// 验证码超时

	}
}
