// Stands in for the game's server: the scripts it answers. Each request is matched by the script's file
// name; the reply is computed from what was sent and what is held in memory (players per highscore
// table, the members who are the "arenamode_list" players, purchases, donations, messages, hunter
// players and their leagues), in the exact text the game's parser for that reply reads. Hashes are
// checked with the game's secret setting (lower-case hex MD5, as OS_OnlineClass.Md5Sum). Dates are sent
// as "yyyy-MM-dd HH:mm:ss" (local time), the server form OS_OnlineClass.GetConvertDateStringToDateTime
// reads whatever the device's culture.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace GameServer
{
	/// <summary>A message a player sent (writeMessageOnFile.php) or a member's mail (sendMailFromMembers.php).</summary>
	public sealed class StoredMessage
	{
		public string Script;
		public int PlayerID;
		public string Name;
		public string Text;
		public DateTime Time;
	}

	internal sealed class Player
	{
		public int Id;
		public string Name = string.Empty;
		public int Score;
		public string Detail = string.Empty;
		public int RevengePlayerId;
		public int RankField;
		public string Device = string.Empty;
		public DateTime Created;
		public DateTime Updated;
		public string Command = string.Empty;
		// member part (players of the "arenamode_list" table)
		public string Purchases = "0|0";
		public string GameDetail = string.Empty;
		public string Email = string.Empty;
		public string PurchaseBox = string.Empty;
		public string Donate = string.Empty;
		public string Energy = string.Empty;
	}

	internal sealed class Table
	{
		public readonly List<Player> Players = new List<Player>();
		public int NextId = 1;

		public Player Find(int id)
		{
			return id > 0 ? Players.FirstOrDefault(p => p.Id == id) : null;
		}

		public Player FindByDevice(string device)
		{
			return device == string.Empty ? null : Players.FirstOrDefault(p => p.Device == device);
		}

		public Player Add(string name, DateTime now)
		{
			Player p = new Player { Id = NextId++, Name = name, Created = now, Updated = now };
			Players.Add(p);
			return p;
		}

		/// <summary>Highest score first; equal scores in order of registration.</summary>
		public List<Player> Ranked()
		{
			return Players.OrderByDescending(p => p.Score).ThenBy(p => p.Id).ToList();
		}
	}

	internal sealed class Hunter
	{
		public int Id;
		public string Device;
		public string Name = string.Empty;
		public int Cups;
		public string DayKey;
		public int DayBase;
		public string WeekKey;
		public int WeekBase;
		public int DailyBonusRank;
		public int WeeklyBonusRank;
	}

	internal sealed class Account
	{
		public string Name;
		public string Device;
	}

	internal sealed class GiftCode
	{
		public string Code;
		public int RedGems;
		public int BlueGems;
		public int MaxUses;
	}

	/// <summary>stubs/GameServer/settings.json: the events file, the gift codes, the hunter leagues.</summary>
	internal sealed class Settings
	{
		public string EventsJson = "{}";
		public List<GiftCode> GiftCodes = new List<GiftCode>();
		public string GiftCodeMinVersion = string.Empty;
		public int[] DailyAwards = { 300, 200, 150, 100, 50 };
		public int[] WeeklyAwards = { 1500, 1000, 600, 400, 200 };
		public int HunterLevels = 3;

		public static Settings Load(string path)
		{
			Settings s = new Settings();
			if (!File.Exists(path))
			{
				Console.WriteLine("[GameServer] no settings file at " + path);
				return s;
			}
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
			{
				JsonElement root = doc.RootElement;
				JsonElement e;
				if (root.TryGetProperty("events", out e))
				{
					s.EventsJson = e.GetRawText();
				}
				if (root.TryGetProperty("giftCodes", out e))
				{
					foreach (JsonElement g in e.EnumerateArray())
					{
						JsonElement v;
						s.GiftCodes.Add(new GiftCode
						{
							Code = g.GetProperty("code").GetString(),
							RedGems = g.TryGetProperty("redGems", out v) ? v.GetInt32() : 0,
							BlueGems = g.TryGetProperty("blueGems", out v) ? v.GetInt32() : 0,
							MaxUses = g.TryGetProperty("maxUses", out v) ? v.GetInt32() : 0
						});
					}
				}
				if (root.TryGetProperty("giftCodeMinVersion", out e))
				{
					s.GiftCodeMinVersion = e.GetString();
				}
				if (root.TryGetProperty("hunter", out e))
				{
					JsonElement v;
					if (e.TryGetProperty("dailyAwards", out v))
					{
						s.DailyAwards = v.EnumerateArray().Select(x => x.GetInt32()).ToArray();
					}
					if (e.TryGetProperty("weeklyAwards", out v))
					{
						s.WeeklyAwards = v.EnumerateArray().Select(x => x.GetInt32()).ToArray();
					}
					if (e.TryGetProperty("onlineLevels", out v))
					{
						s.HunterLevels = v.GetInt32();
					}
				}
			}
			return s;
		}
	}

	internal sealed class Scripts
	{
		/// <summary>The secret used when GAME_SECRET_KEY is unset.</summary>
		public const string DefaultSecretKey = "game-secret-key";

		// The scripts that list players keep 30 rows (HighscoreManager/ArenaManager totalLists).
		private const int ListSize = 30;
		// Members are the arena players: the id the member scripts send and return is the arena id.
		private const string MembersTable = "arenamode_list";
		private static readonly TimeSpan OnlineWindow = TimeSpan.FromMinutes(10);

		private readonly object gate = new object();
		private readonly Settings settings;
		private readonly string secret;
		private readonly Dictionary<string, Table> tables = new Dictionary<string, Table>();
		private readonly List<Hunter> hunters = new List<Hunter>();
		private readonly Dictionary<string, Dictionary<int, int>> leagueGains = new Dictionary<string, Dictionary<int, int>>();
		private readonly List<StoredMessage> messages = new List<StoredMessage>();
		private readonly Dictionary<string, int> giftUses = new Dictionary<string, int>();
		private readonly Dictionary<string, DateTime> lastSeen = new Dictionary<string, DateTime>();
		private readonly List<Account> accounts = new List<Account>();

		public Scripts(Settings settings, string secret)
		{
			this.settings = settings;
			this.secret = secret;
		}

		public IReadOnlyList<StoredMessage> GetMessages()
		{
			lock (gate)
			{
				return messages.ToList();
			}
		}

		public Reply Handle(string script, Dictionary<string, string> form)
		{
			lock (gate)
			{
				Request r = new Request(form, DateTime.Now);
				string device = r.Str("udevice");
				if (device != string.Empty)
				{
					lastSeen[device.Length > 32 ? device.Substring(0, 32) : device] = r.Now;
				}
				switch (script.ToLowerInvariant())
				{
					case "getdateserver.php": return GetDateServer(r);
					case "membersstorehighscore2.php": return StoreHighscore(r);
					case "membersloadhighscore2.php": return LoadHighscore(r);
					case "registermembers2.php": return RegisterMember(r);
					case "sendmailfrommembers.php": return SendMail(r);
					case "_battlefishserver.php": return MemberFromDevice(r);
					case "getmemebersdetail.php": return MemberDetail(r);
					case "donateanythings.php": return Donate(r);
					case "huntermode.php": return HunterMode(r);
					case "energytimemanager.php": return EnergyTime(r);
					case "writemessageonfile.php": return WriteMessage(r);
					case "playerlist_store.php": return PlayerListStore(r);
					case "playerdetailload.php": return PlayerDetailLoad(r);
					case "login.php": return Login(r);
					case "register.php": return Register(r);
					case "gameevents.json": return new Reply(settings.EventsJson) { ContentType = "application/json; charset=utf-8" };
					case "giftcode.php": return GiftCodeReply(r);
					default: return new Reply(404, "Error : 1000");
				}
			}
		}

		// ---------------------------------------------------------------- date and arena

		/// <summary>DailyBonus, ArenaManager: hash = Md5(secret); the reply is the date alone. A wrong hash
		/// fails the request (HTTP 403), which the date readers take as "Error".</summary>
		private Reply GetDateServer(Request r)
		{
			if (r.Str("hash") != Md5(secret))
			{
				return new Reply(403, "Error : 1000");
			}
			return new Reply(DateText(r.Now));
		}

		/// <summary>HighscoreManager/ArenaManager: tableName, playerID, plyname, rank, levelup_xp, revengeSys,
		/// revengePlayerID, hash = Md5(plyname + secret), udevice. Reply: "success : 1052", the player id
		/// (BuildPlayerID reads line 2), the rank, the score.</summary>
		private Reply StoreHighscore(Request r)
		{
			string name = r.Str("plyname");
			if (r.Str("hash") != Md5(name + secret))
			{
				return new Reply("Error : 1000");
			}
			Table t = GetTable(r.Str("tableName"));
			string device = r.Str("udevice");
			Player p = t.Find(r.Int("playerID")) ?? t.FindByDevice(device) ?? t.Add(name, r.Now);
			p.Name = name;
			p.Device = device;
			p.Score = r.Int("levelup_xp");
			p.RankField = r.Int("rank");
			// A revenge record goes on the row of the beaten player it names (revengePlayerID), else on the sender's.
			Player beaten = t.Find(r.Int("revengePlayerID")) ?? p;
			beaten.Detail = r.Str("revengeSys");
			beaten.RevengePlayerId = r.Int("revengePlayerID");
			p.Updated = r.Now;
			int rank = t.Ranked().IndexOf(p) + 1;
			return new Reply("success : 1052\n" + p.Id + "\n" + rank + "\n" + p.Score);
		}

		/// <summary>HighscoreManager: tableName, playerID, hash = Md5(tableName + secret), udevice.
		/// ArenaManager adds arenaType, levelup_xp and revengeSys (stored before ranking) and hashes
		/// Md5(plyname + secret), the name being what follows the 32-digit digest in udevice.
		/// Reply: "Total: [n]", n ten-line records, the number of players in the table, the players
		/// online. "Total: [0]" when the player's id is not in the table.</summary>
		private Reply LoadHighscore(Request r)
		{
			string table = r.Str("tableName");
			string hash = r.Str("hash");
			if (hash != Md5(table + secret) && hash != Md5(NameInDevice(r.Str("udevice")) + secret))
			{
				return new Reply("Error : 1000");
			}
			Table t = GetTable(table);
			Player me = t.Find(r.Int("playerID"));
			if (me == null)
			{
				return new Reply("Total: [0]");
			}
			if (r.Has("levelup_xp"))
			{
				me.Score = r.Int("levelup_xp");
				me.Updated = r.Now;
			}
			if (r.Has("revengeSys"))
			{
				me.Detail = r.Str("revengeSys");
			}
			return new Reply(RankList(t, me));
		}

		/// <summary>Ranks and scores are sent as they are: ArenaManager takes 85555 off the player's own and
		/// adds it back before every use, and HighscoreManager and the rank lookups read them plain.</summary>
		private string RankList(Table t, Player me)
		{
			List<Player> ranked = t.Ranked();
			List<Player> shown = ranked.Take(ListSize).ToList();
			if (!shown.Contains(me))
			{
				shown[ListSize - 1] = me;
			}
			StringBuilder sb = new StringBuilder();
			sb.Append("Total: [").Append(shown.Count).Append("]\n");
			foreach (Player p in shown)
			{
				Record(sb, ranked.IndexOf(p) + 1, p, me.Id);
			}
			sb.Append(t.Players.Count).Append('\n');
			sb.Append(OnlineCount());
			return sb.ToString();
		}

		/// <summary>Ten lines: rank, id, name, score, detail (a revenge record only for the row's owner),
		/// revenge player id, the rank field sent, registered, last update, command line (MessageCheck).</summary>
		private static void Record(StringBuilder sb, int rank, Player p, int viewerId)
		{
			string detail = p.RevengePlayerId <= 0 || p.Id == viewerId ? p.Detail : string.Empty;
			sb.Append(rank).Append('\n');
			sb.Append(p.Id).Append('\n');
			sb.Append(OneLine(p.Name)).Append('\n');
			sb.Append(p.Score).Append('\n');
			sb.Append(OneLine(detail)).Append('\n');
			sb.Append(p.RevengePlayerId).Append('\n');
			sb.Append(p.RankField).Append('\n');
			sb.Append(DateText(p.Created)).Append('\n');
			sb.Append(DateText(p.Updated)).Append('\n');
			sb.Append(OneLine(p.Command)).Append('\n');
		}

		// ---------------------------------------------------------------- members and purchases

		/// <summary>GemsPurchaseList/MembersManagers: tableName, udevice, plyname, playerID, extraDetail
		/// ("red|blue" purchase totals), revengeSys, gameDetail, emailmb, purchaseBox, levelup_xp; no hash.
		/// Stores the member (an arena player) and answers "success : 1052".</summary>
		private Reply RegisterMember(Request r)
		{
			Table t = GetTable(MembersTable);
			string device = r.Str("udevice");
			string name = r.Str("plyname");
			Player p = t.Find(r.Int("playerID")) ?? t.FindByDevice(device) ?? t.Add(name, r.Now);
			if (name != string.Empty)
			{
				p.Name = name;
			}
			p.Device = device;
			if (r.Has("extraDetail"))
			{
				p.Purchases = r.Str("extraDetail");
			}
			if (r.Has("revengeSys"))
			{
				p.Detail = r.Str("revengeSys");
			}
			if (r.Has("levelup_xp"))
			{
				p.Score = r.Int("levelup_xp");
			}
			p.GameDetail = r.Str("gameDetail");
			p.Email = r.Str("emailmb");
			p.PurchaseBox = r.Str("purchaseBox");
			p.Updated = r.Now;
			return new Reply("success : 1052");
		}

		/// <summary>GemsPurchaseList's purchase error report: the same fields as registerMembers2; kept as a
		/// message. "success : 1052".</summary>
		private Reply SendMail(Request r)
		{
			messages.Add(new StoredMessage
			{
				Script = "sendMailFromMembers.php",
				PlayerID = r.Int("playerID"),
				Name = r.Str("plyname"),
				Text = r.Str("gameDetail") + "\n" + r.Str("extraDetail") + "\n" + r.Str("purchaseBox"),
				Time = r.Now
			});
			return new Reply("success : 1052");
		}

		/// <summary>GemsPurchaseList/MembersManagers ask for the member of this device: tableName, plyname,
		/// hash = Md5(plyname + secret), udevice, revengeSys, levelup_xp, gameDetail, emailmb, ...
		/// The member is found by device, else by name (a new device: its id moves to it).
		/// Reply: the member record with a pending donation (then marked "True"), the players online
		/// and the number of players; "error : 1102" when there is no such member. The purchase totals
		/// line is left empty for a device that holds totals already (totalPurchaseRedGems or
		/// totalPurchaseBlueGems above 0): GemsPurchaseList adds whatever totals it reads.</summary>
		private Reply MemberFromDevice(Request r)
		{
			string name = r.Str("plyname");
			if (r.Str("hash") != Md5(name + secret))
			{
				return new Reply("Error : 1000");
			}
			Table t = GetTable(MembersTable);
			string device = r.Str("udevice");
			Player p = t.FindByDevice(device)
				?? t.Players.Where(x => x.Name == name && name != string.Empty).OrderByDescending(x => x.Updated).FirstOrDefault();
			if (p == null)
			{
				return new Reply("error : 1102");
			}
			p.Device = device;
			if (r.Has("revengeSys"))
			{
				p.Detail = r.Str("revengeSys");
			}
			if (r.Has("levelup_xp"))
			{
				p.Score = r.Int("levelup_xp");
			}
			if (r.Has("gameDetail"))
			{
				p.GameDetail = r.Str("gameDetail");
			}
			if (r.Str("emailmb") != string.Empty)
			{
				p.Email = r.Str("emailmb");
			}
			p.Updated = r.Now;
			string donate = p.Donate;
			if (donate.Contains("|"))
			{
				p.Donate = "True";
			}
			string[] record = MemberRecord(p, donate, OnlineCount().ToString()).Split('\n');
			if (r.Int("totalPurchaseRedGems") > 0 || r.Int("totalPurchaseBlueGems") > 0)
			{
				record[6] = string.Empty;
			}
			return new Reply(string.Join("\n", record) + "\n" + t.Players.Count);
		}

		/// <summary>MembersManagers: tableName, playerID, hash = Md5(tableName + secret). Reply: the member
		/// record whose last line is the date of its last update; "error : 1102" when unknown.</summary>
		private Reply MemberDetail(Request r)
		{
			if (r.Str("hash") != Md5(r.Str("tableName") + secret))
			{
				return new Reply("Error : 1000");
			}
			Player p = GetTable(MembersTable).Find(r.Int("playerID"));
			if (p == null)
			{
				return new Reply("error : 1102");
			}
			return new Reply(MemberRecord(p, p.Donate, DateText(p.Updated)));
		}

		/// <summary>success, id, name, score, detail (8 fields), device id, purchases "red|blue", game detail,
		/// email, donation ("" none, "red|blue" pending, "True" delivered), command line, last line.</summary>
		private static string MemberRecord(Player p, string donate, string lastLine)
		{
			List<string> detail = p.Detail.Split('|').ToList();
			while (detail.Count < 8)
			{
				detail.Add("0");
			}
			return "success\n"
				+ p.Id + "\n"
				+ OneLine(p.Name) + "\n"
				+ p.Score + "\n"
				+ OneLine(string.Join("|", detail)) + "\n"
				+ OneLine(p.Device) + "\n"
				+ OneLine(p.Purchases) + "\n"
				+ OneLine(p.GameDetail) + "\n"
				+ OneLine(p.Email) + "\n"
				+ OneLine(donate) + "\n"
				+ OneLine(p.Command) + "\n"
				+ lastLine;
		}

		/// <summary>MembersManagers: tableName, playerID, hash = Md5(tableName + secret), donate "red|blue".
		/// The member gets it with its next device request.</summary>
		private Reply Donate(Request r)
		{
			if (r.Str("hash") != Md5(r.Str("tableName") + secret))
			{
				return new Reply("Error : 1000");
			}
			Player p = GetTable(MembersTable).Find(r.Int("playerID"));
			if (p == null)
			{
				return new Reply("error : 1102");
			}
			p.Donate = r.Str("donate");
			return new Reply("success : 1052");
		}

		/// <summary>OnlineEnergyManager: hash = Md5(secret), playerID (arena id), plyname, inputName (the
		/// camp command). Kept on the player. "success : 1052"; "error : 1102" for an unknown id.</summary>
		private Reply EnergyTime(Request r)
		{
			if (r.Str("hash") != Md5(secret))
			{
				return new Reply("Error : 1000");
			}
			Player p = GetTable(MembersTable).Find(r.Int("playerID"));
			if (p == null)
			{
				return new Reply("error : 1102");
			}
			p.Energy = r.Str("inputName");
			p.Updated = r.Now;
			return new Reply("success : 1052");
		}

		/// <summary>SendMassageToServer: playerID, messageText, hash = Md5(secret). "success : 1052".</summary>
		private Reply WriteMessage(Request r)
		{
			if (r.Str("hash") != Md5(secret))
			{
				return new Reply("Error : 1000");
			}
			Player p = GetTable(MembersTable).Find(r.Int("playerID"));
			messages.Add(new StoredMessage
			{
				Script = "writeMessageOnFile.php",
				PlayerID = r.Int("playerID"),
				Name = p != null ? p.Name : string.Empty,
				Text = r.Str("messageText"),
				Time = r.Now
			});
			return new Reply("success : 1052");
		}

		// ---------------------------------------------------------------- ConnctionScript's test screen

		/// <summary>tableName, playerID, plyname, rank, levelup_xp; no hash. "success : 1052".</summary>
		private Reply PlayerListStore(Request r)
		{
			Table t = GetTable(r.Str("tableName"));
			Player p = t.Find(r.Int("playerID")) ?? t.Add(r.Str("plyname"), r.Now);
			p.Name = r.Str("plyname");
			p.RankField = r.Int("rank");
			p.Score = r.Int("levelup_xp");
			p.Updated = r.Now;
			return new Reply("success : 1052");
		}

		/// <summary>tableName, playerID. The player's own record in the rank-list form, or "Total: [0]".</summary>
		private Reply PlayerDetailLoad(Request r)
		{
			Table t = GetTable(r.Str("tableName"));
			Player p = t.Find(r.Int("playerID"));
			if (p == null)
			{
				return new Reply("Total: [0]");
			}
			StringBuilder sb = new StringBuilder("Total: [1]\n");
			Record(sb, t.Ranked().IndexOf(p) + 1, p, p.Id);
			sb.Append(t.Players.Count).Append('\n').Append(OnlineCount());
			return new Reply(sb.ToString());
		}

		/// <summary>uname, udevice. A name held by another device is refused ("Error : 1000").</summary>
		private Reply Register(Request r)
		{
			string name = r.Str("uname");
			if (name == string.Empty)
			{
				return new Reply("Error : 1000");
			}
			Account a = accounts.FirstOrDefault(x => x.Name == name);
			if (a != null && a.Device != r.Str("udevice"))
			{
				return new Reply("Error : 1000");
			}
			if (a == null)
			{
				accounts.Add(new Account { Name = name, Device = r.Str("udevice") });
			}
			return new Reply("success : 1052");
		}

		/// <summary>uname, udevice. "success : 1103" for a registered name on its device.</summary>
		private Reply Login(Request r)
		{
			string name = r.Str("uname");
			if (accounts.Any(x => x.Name == name && x.Device == r.Str("udevice")))
			{
				return new Reply("success : 1103");
			}
			return new Reply("Error : 1000");
		}

		// ---------------------------------------------------------------- gift codes

		/// <summary>GameManager.SetAwardCode: giftClass = gCode as JSON (hash = the secret itself, reciveCode,
		/// lastCode, versionGame). Reply: "ERORR" (bad request or secret), "UpdatedGame" (older than
		/// giftCodeMinVersion), "InvalidCode" (unknown or used up), else gCode JSON with the code's gems
		/// and counter = its uses so far. The same code twice in a row is refused by the game itself
		/// (reciveCode equal to its saved lastCode).</summary>
		private Reply GiftCodeReply(Request r)
		{
			string code, lastCode, version;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(r.Str("giftClass")))
				{
					JsonElement g = doc.RootElement;
					if (JsonText(g, "hash") != secret)
					{
						return new Reply("ERORR");
					}
					code = JsonText(g, "reciveCode").Trim();
					lastCode = JsonText(g, "lastCode");
					version = JsonText(g, "versionGame");
				}
			}
			catch (JsonException)
			{
				return new Reply("ERORR");
			}
			if (settings.GiftCodeMinVersion != string.Empty && CompareVersions(version, settings.GiftCodeMinVersion) < 0)
			{
				return new Reply("UpdatedGame");
			}
			GiftCode gift = settings.GiftCodes.FirstOrDefault(x => x.Code == code);
			int uses;
			giftUses.TryGetValue(code, out uses);
			if (gift == null || (gift.MaxUses > 0 && uses >= gift.MaxUses))
			{
				return new Reply("InvalidCode");
			}
			if (code != lastCode)
			{
				uses++;
				giftUses[code] = uses;
			}
			string json = JsonSerializer.Serialize(new Dictionary<string, object>
			{
				{ "hash", string.Empty },
				{ "reciveCode", gift.Code },
				{ "lastCode", lastCode },
				{ "versionGame", version },
				{ "RedGems", gift.RedGems },
				{ "BlueGems", gift.BlueGems },
				{ "counter", uses }
			});
			return new Reply(json);
		}

		private static string JsonText(JsonElement e, string name)
		{
			JsonElement v;
			return e.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : string.Empty;
		}

		private static int CompareVersions(string a, string b)
		{
			int[] x = a.Split('.').Select(ParseInt).ToArray();
			int[] y = b.Split('.').Select(ParseInt).ToArray();
			for (int i = 0; i < Math.Max(x.Length, y.Length); i++)
			{
				int c = (i < x.Length ? x[i] : 0).CompareTo(i < y.Length ? y[i] : 0);
				if (c != 0)
				{
					return c;
				}
			}
			return 0;
		}

		// ---------------------------------------------------------------- hunter mode

		/// <summary>HunterModeManager: playerID "#-1#", plyname, highscore "#cups#", troghyID "#id#",
		/// hash = Md5(plyname + secret), udevice (the digest without the name), gameVersion, serverID
		/// (0 leaderboard, 1 hunter levels, 2 daily league, 3 weekly league).
		/// Every reply starts with "UpdateLeauge: a1|..|a5|end date" for the daily and the weekly league
		/// and "HunterBonus: dailyRank|weeklyRank" (the player's place, 1-5, in a league that ended,
		/// given once in a levels reply). Leaderboards then carry the player's line
		/// "rank|||id|||name|||score|||trophy|||n" and n lines "rank|||id|||name|||score"; the levels
		/// reply carries the server date, "New Hunter: Total: n" and n lines "New Hunter: difficulty|
		/// map|level|enemies|enemy code|sub level|coin rate|enemy HP|wave HP|coins|max level|until".
		/// A wrong hash gets "error : 100" and the text the game shows.</summary>
		private Reply HunterMode(Request r)
		{
			string name = r.Str("plyname");
			if (r.Str("hash") != Md5(name + secret))
			{
				return new Reply("error : 100 Wrong hash!");
			}
			string device = r.Str("udevice");
			Hunter h = hunters.FirstOrDefault(x => x.Device == device);
			int cups = Math.Max(0, ParseInt(r.Str("highscore")));
			if (h == null)
			{
				h = new Hunter { Id = hunters.Count + 1, Device = device, Cups = cups };
				hunters.Add(h);
			}
			h.Name = name;

			DateTime day = r.Now.Date;
			DateTime week = day.AddDays(-(((int)day.DayOfWeek + 6) % 7));
			string dayKey = "D" + day.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
			string weekKey = "W" + week.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
			if (h.DayKey != dayKey)
			{
				if (h.DayKey != null)
				{
					h.DailyBonusRank = LeagueRank(h.DayKey, h.Id);
				}
				h.DayKey = dayKey;
				h.DayBase = h.Cups;
			}
			if (h.WeekKey != weekKey)
			{
				if (h.WeekKey != null)
				{
					h.WeeklyBonusRank = LeagueRank(h.WeekKey, h.Id);
				}
				h.WeekKey = weekKey;
				h.WeekBase = h.Cups;
			}
			h.Cups = cups;
			Gains(dayKey)[h.Id] = Math.Max(0, cups - h.DayBase);
			Gains(weekKey)[h.Id] = Math.Max(0, cups - h.WeekBase);

			int serverId = r.Int("serverID");
			StringBuilder sb = new StringBuilder();
			sb.Append("UpdateLeauge: ").Append(Awards(settings.DailyAwards)).Append(DateText(day.AddDays(1))).Append('\n');
			sb.Append("UpdateLeauge: ").Append(Awards(settings.WeeklyAwards)).Append(DateText(week.AddDays(7))).Append('\n');
			if (serverId == 1)
			{
				sb.Append("HunterBonus: ").Append(h.DailyBonusRank).Append('|').Append(h.WeeklyBonusRank).Append('\n');
				h.DailyBonusRank = 0;
				h.WeeklyBonusRank = 0;
				sb.Append(DateText(r.Now)).Append('\n');
				HunterLevels(sb, day);
				return new Reply(sb.ToString());
			}
			sb.Append("HunterBonus: 0|0\n");

			List<KeyValuePair<Hunter, int>> rows;
			if (serverId == 2 || serverId == 3)
			{
				Dictionary<int, int> gains = Gains(serverId == 2 ? dayKey : weekKey);
				rows = hunters.Where(x => gains.ContainsKey(x.Id)).Select(x => new KeyValuePair<Hunter, int>(x, gains[x.Id])).ToList();
			}
			else
			{
				rows = hunters.Select(x => new KeyValuePair<Hunter, int>(x, x.Cups)).ToList();
			}
			// Hunters without cups (in the league: without a gain) are left out, except the asking one.
			rows = rows.Where(x => x.Value > 0 || x.Key == h).OrderByDescending(x => x.Value).ThenBy(x => x.Key.Id).ToList();
			int myIndex = rows.FindIndex(x => x.Key == h);
			int shown = Math.Min(rows.Count, ListSize);
			sb.Append(myIndex + 1).Append("|||").Append(h.Id).Append("|||").Append(OneLine(h.Name)).Append("|||")
				.Append(rows[myIndex].Value).Append("|||").Append(Trophy(h)).Append("|||").Append(shown).Append('\n');
			for (int i = 0; i < shown; i++)
			{
				sb.Append(i + 1).Append("|||").Append(rows[i].Key.Id).Append("|||").Append(OneLine(rows[i].Key.Name))
					.Append("|||").Append(rows[i].Value).Append('\n');
			}
			return new Reply(sb.ToString());
		}

		private Dictionary<int, int> Gains(string key)
		{
			Dictionary<int, int> gains;
			if (!leagueGains.TryGetValue(key, out gains))
			{
				gains = new Dictionary<int, int>();
				leagueGains[key] = gains;
			}
			return gains;
		}

		/// <summary>The hunter's place among those who gained cups in that league, if it is one of the five
		/// awarded places; else 0.</summary>
		private int LeagueRank(string key, int id)
		{
			List<int> order = Gains(key).Where(x => x.Value > 0).OrderByDescending(x => x.Value).ThenBy(x => x.Key).Select(x => x.Key).ToList();
			int rank = order.IndexOf(id) + 1;
			return rank <= 5 ? rank : 0;
		}

		private static string Awards(int[] awards)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < 5; i++)
			{
				sb.Append(i < awards.Length ? awards[i] : 0).Append('|');
			}
			return sb.ToString();
		}

		/// <summary>The medal group the leaderboard draws for the hunter's place by cups: 1, 2, 3 for the
		/// first three, 4 up to place max(10, players / 2.5), 5 after; 0 without cups.</summary>
		private int Trophy(Hunter h)
		{
			if (h.Cups <= 0)
			{
				return 0;
			}
			int place = hunters.Count(x => x.Cups > h.Cups || (x.Cups == h.Cups && x.Id < h.Id)) + 1;
			if (place <= 3)
			{
				return place;
			}
			return place <= (int)Math.Max(10f, hunters.Count / 2.5f) ? 4 : 5;
		}

		/// <summary>The day's online hunter levels, the same for everyone that day and open until its end,
		/// built the way OS_HunterGameMode.GetNewHunter builds the offline ones.</summary>
		private void HunterLevels(StringBuilder sb, DateTime day)
		{
			int count = Math.Max(0, settings.HunterLevels);
			sb.Append("New Hunter: Total: ").Append(count).Append('\n');
			int daySeed = int.Parse(day.ToString("yyyyMMdd", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
			for (int slot = 0; slot < count; slot++)
			{
				Random rnd = new Random(daySeed * 31 + slot);
				int subLevel = rnd.Next(1, 4);
				int maxLen = rnd.Next(6, 19);
				StringBuilder enemies = new StringBuilder();
				for (int i = 0; i < maxLen; i++)
				{
					enemies.Append(Two(rnd.Next(5, 26))).Append(Two(rnd.Next(1, Math.Min(3, (i + 1) * 3) + 1)))
						.Append(Two(rnd.Next(0, Math.Min(72, (i + 1) * 24) + 1))).Append('x');
				}
				sb.Append("New Hunter: ")
					.Append(2 + slot).Append('|')
					.Append(rnd.Next(1, 26)).Append('|')
					.Append(rnd.Next(5, 26)).Append('|')
					.Append(maxLen).Append('|')
					.Append(enemies).Append('|')
					.Append(subLevel).Append('|')
					.Append(Decimal2(1.25 + rnd.NextDouble() * 0.2)).Append('|')
					.Append(Decimal2(0.55 + rnd.NextDouble() * 0.3)).Append('|')
					.Append(Decimal2(8 + rnd.NextDouble() * 6)).Append('|')
					.Append(rnd.Next(400, 500)).Append('|')
					.Append(171).Append('|')
					.Append(DateText(day.AddDays(1))).Append('\n');
			}
		}

		// ---------------------------------------------------------------- helpers

		private Table GetTable(string name)
		{
			Table t;
			if (!tables.TryGetValue(name, out t))
			{
				t = new Table();
				tables[name] = t;
			}
			return t;
		}

		/// <summary>Devices seen in the last ten minutes.</summary>
		private int OnlineCount()
		{
			DateTime now = DateTime.Now;
			return lastSeen.Values.Count(t => now - t <= OnlineWindow);
		}

		/// <summary>getDeviceUniHash is a 32-digit digest followed by the profile name.</summary>
		private static string NameInDevice(string device)
		{
			return device.Length > 32 ? device.Substring(32) : string.Empty;
		}

		public static string DateText(DateTime t)
		{
			return t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		public static string Md5(string text)
		{
			return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
		}

		private static string OneLine(string text)
		{
			return (text ?? string.Empty).Replace("\r", " ").Replace("\n", " ");
		}

		private static string Two(int n)
		{
			return n < 10 ? "0" + n : n.ToString(CultureInfo.InvariantCulture);
		}

		private static string Decimal2(double v)
		{
			return v.ToString("0.00", CultureInfo.InvariantCulture);
		}

		/// <summary>Whole number in a field, "#12#" as 12; 0 when there is none.</summary>
		private static int ParseInt(string text)
		{
			int v;
			return int.TryParse((text ?? string.Empty).Replace("#", string.Empty).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
		}

		private sealed class Request
		{
			private readonly Dictionary<string, string> form;
			public readonly DateTime Now;

			public Request(Dictionary<string, string> form, DateTime now)
			{
				this.form = form;
				Now = now;
			}

			public bool Has(string name)
			{
				return form.ContainsKey(name);
			}

			public string Str(string name)
			{
				string v;
				return form.TryGetValue(name, out v) ? v : string.Empty;
			}

			public int Int(string name)
			{
				return ParseInt(Str(name));
			}
		}
	}
}
