// A stand-in for the game server, not the real server: it keeps no rules of the game.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Ice.LibClient;
using Ice.ServerFramework.Protocol;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Quaterex.ProjectM.LibClient;
using Quaterex.ProjectM.Protocol;

namespace GameServer
{
    /// <summary>
    /// Answers the client's frames: login with success and a session token, PlayerInfoReq with the
    /// player file's messages then PlayerInitEndNtf, any other request with its Ack (Result 0, the
    /// fields Answers.json gives it and the request's same-named fields). Over HTTP it serves the
    /// patch files and the server list.
    /// </summary>
    public class GameServerStandIn
    {
        /// <summary>
        /// A recharge costs real money, so it is answered unpaid unless a test sets this.
        /// </summary>
        public static bool RechargePaid { get; set; }

        /// <summary>
        /// A file of answers that stand before Answers.json's, for a world a test sets (the Dao
        /// Chang in its fight phase), as a real server answers by its clock.
        /// </summary>
        public string AnswersOverlay { get; set; }

        /// <summary>
        /// The player PlayerInfoReq answers with (a new player for a test); Answers.json stays beside it.
        /// </summary>
        public string PlayerFile { get { return _playerFile; } set { _playerFile = value; } }

        private int _port;
        private int _httpPort;
        private string _assetsPath;
        private string _playerFile;
        private LibClientProtoProvider _protoProvider = new LibClientProtoProvider();
        private TcpListener _listener;
        private HttpListener _http;
        private List<Socket> _clients = new List<Socket>();

        public GameServerStandIn(int port, int httpPort, string assetsPath, string playerFile)
        {
            _port = port;
            _httpPort = httpPort;
            _assetsPath = assetsPath;
            _playerFile = playerFile;
        }

        public void Start()
        {
            _listener = new TcpListener(IPAddress.Loopback, _port);
            _listener.Start();
            new Thread(Accept) { IsBackground = true }.Start(_listener);
            if (_http == null)
            {
                _http = new HttpListener();
                _http.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", _httpPort));
                _http.Start();
                new Thread(ServeHttp) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// Stops listening and drops every connection; Start listens again. HTTP keeps running.
        /// </summary>
        public void Stop()
        {
            _listener.Stop();
            lock (_clients)
            {
                foreach (var client in _clients)
                {
                    try
                    {
                        client.Shutdown(SocketShutdown.Both);
                    }
                    catch (Exception)
                    {
                    }
                    client.Close();
                }
                _clients.Clear();
            }
        }

        private void Accept(object listener)
        {
            try
            {
                while (true)
                {
                    var socket = ((TcpListener)listener).AcceptSocket();
                    lock (_clients)
                    {
                        _clients.Add(socket);
                    }
                    new Thread(Serve) { IsBackground = true }.Start(socket);
                }
            }
            catch (SocketException)
            {
            }
        }

        private void Serve(object obj)
        {
            var socket = (Socket)obj;
            var cache = new MessageBlock((int)ConnectionConst.CACHE_MAX_BYTE);
            var buffer = new byte[RecvStateObject.BufferSize];
            try
            {
                while (true)
                {
                    cache.Crunch();
                    int len = socket.Receive(buffer, 0, Math.Min(buffer.Length, cache.Space), SocketFlags.None);
                    if (len == 0)
                        break;
                    cache.Write(buffer, len);
                    object msg;
                    while ((msg = ProtoHelper.DecodeMessage(cache, _protoProvider)) != null)
                    {
                        Console.WriteLine("GameServer <- {0}", msg.GetType().Name);
                        foreach (var reply in Answer(msg))
                        {
                            var frame = ProtoHelper.EncodeMessage(reply, _protoProvider);
                            socket.Send(frame.Array, frame.Offset, frame.Count, SocketFlags.None);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("GameServer connection ends: {0}", e.Message);
            }
            socket.Close();
            lock (_clients)
            {
                _clients.Remove(socket);
            }
        }

        private IEnumerable<object> Answer(object msg)
        {
            if (msg is LoginByAuthTokenReq)
            {
                var ack = new LoginByAuthTokenAck();
                ack.SessionToken = Guid.NewGuid().ToString("N");
                return new object[] { ack };
            }
            if (msg is LoginBySessionTokenReq)
            {
                return new object[] { new LoginBySessionTokenAck() };
            }
            if (msg is PlayerInfoReq)
            {
                var replies = ReadPlayer();
                replies.Add(new PlayerInitEndNtf());
                return replies;
            }
            var answer = new List<object>();
            var name = msg.GetType().Name;
            var ackType = name.EndsWith("Req") ? FindType(name.Substring(0, name.Length - 3) + "Ack") ?? PrecedingAck(msg) : null;
            answer.AddRange(ReadPushes(msg));
            if (ackType != null)
            {
                var reply = ReadAnswer(ackType, msg);
                CopyFields(msg, reply);
                if (msg is MallRechargeReq && !RechargePaid)
                {
                    ackType.GetProperty("Result").SetValue(reply, 1);
                }
                SetServerTime(reply);
                answer.Add(reply);
            }
            // A chat message comes back to its sender as the channel's notice.
            if (msg is UserChatReq)
            {
                var notice = ReadAnswer(typeof(UserChatInfoNtf), msg);
                CopyFields(msg, notice);
                answer.Add(notice);
            }
            // The picked card of the three comes to the player as a new card.
            if (msg is PlayerSelectOneInThreeReq)
            {
                answer.Add(ReadAnswer(typeof(CardGetNtf), msg));
            }
            // The relogin waits for the end of player init after its time request.
            if (name == "PlayerTimeRelatedInfoReq")
            {
                answer.Add(new PlayerInitEndNtf());
            }
            return answer;
        }

        /// <summary>
        /// The player file is an array of messages, each an object {"TypeName": {fields}}.
        /// </summary>
        private List<object> ReadPlayer()
        {
            var replies = new List<object>();
            foreach (JObject item in JArray.Parse(File.ReadAllText(_playerFile)))
            {
                foreach (var pair in item)
                {
                    var reply = pair.Value.ToObject(FindType(pair.Key));
                    SetServerTime(reply);
                    replies.Add(reply);
                }
            }
            return replies;
        }

        /// <summary>
        /// Answers.json beside the player file holds the player's world that requests read (mails,
        /// guilds, ranks ...), as {"AckTypeName": {fields}}; an ack not in it starts empty. An array
        /// of answers gives the first whose same-named fields (at any depth) hold the request's values,
        /// or an empty ack when none does.
        /// </summary>
        private object ReadAnswer(Type ackType, object request)
        {
            var answer = ReadAnswer(ackType.Name, request);
            return answer != null ? answer.ToObject(ackType) : Activator.CreateInstance(ackType);
        }

        private JToken ReadAnswer(string name, object request)
        {
            var answersFile = Path.Combine(Path.GetDirectoryName(_playerFile), "Answers.json");
            JToken answer = null;
            if ((AnswersOverlay != null && JObject.Parse(File.ReadAllText(AnswersOverlay)).TryGetValue(name, out answer))
                || (File.Exists(answersFile) && JObject.Parse(File.ReadAllText(answersFile)).TryGetValue(name, out answer)))
            {
                if (answer is JArray)
                {
                    answer = answer.Children().FirstOrDefault(a => Matches(a, request));
                }
            }
            return answer;
        }

        /// <summary>
        /// A request's own entry in Answers.json ({"XReq": {"Type": {fields}}}, or an array keyed
        /// by the request's fields) holds what a server pushes before the ack (the changed team).
        /// </summary>
        private List<object> ReadPushes(object request)
        {
            var pushes = new List<object>();
            var entry = ReadAnswer(request.GetType().Name, request) as JObject;
            foreach (var pair in entry ?? new JObject())
            {
                var type = FindType(pair.Key);
                if (type != null)
                {
                    pushes.Add(pair.Value.ToObject(type));
                }
            }
            return pushes;
        }

        private static bool Matches(JToken answer, object request)
        {
            foreach (var prop in request.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var value = prop.GetIndexParameters().Length == 0 ? prop.GetValue(request) : null;
                var found = ((JContainer)answer).Descendants().OfType<JProperty>().Where(p => p.Name == prop.Name).ToList();
                if ((value is string || (value != null && value.GetType().IsPrimitive)) && found.Count > 0
                    && !found.Any(p => p.Value.ToString() == Convert.ToString(value)))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// An ack named otherwise than its request (BattleTeamChangeCardReq answered by
        /// BattleTeamChangeAck, InstanceSweepReq by InstanceSeepAck) has the id just before the
        /// request's.
        /// </summary>
        private Type PrecedingAck(object msg)
        {
            Type ackType;
            _protoProvider.IDTypeMap.TryGetValue(_protoProvider.TypeIDMap[msg.GetType()] - 1, out ackType);
            return ackType != null && ackType.Name.EndsWith("Ack") ? ackType : null;
        }

        private Type FindType(string name)
        {
            return _protoProvider.IDTypeMap.Values.FirstOrDefault(t => t.Name == name);
        }

        private static void SetServerTime(object msg)
        {
            var prop = msg.GetType().GetProperty("ServerCurrentTime");
            if (prop != null && prop.CanWrite)
            {
                prop.SetValue(msg, DateTime.Now.Ticks);
            }
        }

        private static void CopyFields(object from, object to)
        {
            foreach (var prop in to.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // An ack's NewX answers the request's X (PlayerNameChangeAck.NewName for Name).
                var fromProp = from.GetType().GetProperty(prop.Name)
                    ?? (prop.Name.StartsWith("New") ? from.GetType().GetProperty(prop.Name.Substring(3)) : null);
                if (fromProp == null || fromProp.GetIndexParameters().Length > 0)
                    continue;
                var value = fromProp.GetValue(from);
                if (prop.CanWrite && prop.PropertyType.IsAssignableFrom(fromProp.PropertyType))
                {
                    prop.SetValue(to, value);
                }
                else if (!prop.CanWrite && prop.GetValue(to) is IList list && value is IEnumerable items
                    && list.GetType() == value.GetType())
                {
                    foreach (var element in items)
                    {
                        list.Add(element);
                    }
                }
            }
        }

        private void ServeHttp()
        {
            while (_http.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _http.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                var path = context.Request.Url.AbsolutePath;
                Console.WriteLine("GameServer HTTP {0}", path);
                var body = HttpFile(path);
                context.Response.StatusCode = body == null ? 404 : 200;
                if (body != null)
                {
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                context.Response.Close();
            }
        }

        /// <summary>
        /// /serverlist, and under any &lt;root&gt;/&lt;version&gt;/&lt;platform&gt;/: MD5ForMD5File.txt,
        /// FileMD5List.json and DataRoot/&lt;file&gt;. The patch is the shipped DataRoot plus
        /// ClientVersion.txt holding ClientPref's version.
        /// </summary>
        private byte[] HttpFile(string path)
        {
            if (path == "/serverlist")
            {
                var list = new
                {
                    ServerItemList = new[]
                    {
                        new { ServerId = 1, ServerName = "Stand-in 1", State = 2, IP = "127.0.0.1", Port = _port, Announcement = "" },
                        new { ServerId = 2, ServerName = "Stand-in 2", State = 3, IP = "127.0.0.1", Port = _port, Announcement = "" },
                        new { ServerId = 3, ServerName = "Stand-in 3", State = 0, IP = "127.0.0.1", Port = _port, Announcement = "" },
                    },
                };
                return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(list));
            }
            var files = PatchFiles();
            if (path.EndsWith("/FileMD5List.json"))
            {
                return Encoding.UTF8.GetBytes(FileMD5List(files));
            }
            if (path.EndsWith("/MD5ForMD5File.txt"))
            {
                return Encoding.UTF8.GetBytes(MD5(Encoding.UTF8.GetBytes(FileMD5List(files))));
            }
            int i = path.IndexOf("/DataRoot/");
            byte[] data;
            if (i >= 0 && files.TryGetValue(Uri.UnescapeDataString(path.Substring(i + "/DataRoot/".Length)), out data))
            {
                return data;
            }
            return null;
        }

        private SortedDictionary<string, byte[]> PatchFiles()
        {
            var files = new SortedDictionary<string, byte[]>(StringComparer.Ordinal);
            var root = Path.Combine(_assetsPath, "StreamingAssets", "DataRoot");
            foreach (var file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
            {
                if (!file.EndsWith(".meta"))
                {
                    files[Path.GetRelativePath(root, file).Replace("\\", "/")] = File.ReadAllBytes(file);
                }
            }
            var pref = JObject.Parse(File.ReadAllText(Path.Combine(_assetsPath, "Resources", "ClientPref.json")));
            files["ClientVersion.txt"] = Encoding.UTF8.GetBytes((string)pref["ClientVersion"]);
            return files;
        }

        /// <summary>
        /// The list as the client writes its own (LavaDownloadManager.UpdateMD5ListFile), so equal
        /// files give an equal MD5.
        /// </summary>
        private static string FileMD5List(SortedDictionary<string, byte[]> files)
        {
            var list = files.Select(f => new KeyValuePair<string, KeyValuePair<string, long>>(f.Key,
                new KeyValuePair<string, long>(MD5(f.Value), f.Value.Length))).ToList();
            return JsonConvert.SerializeObject(list, Formatting.Indented).Replace("\r\n", "\n");
        }

        private static string MD5(byte[] data)
        {
            return BitConverter.ToString(System.Security.Cryptography.MD5.HashData(data)).Replace("-", string.Empty);
        }
    }
}
