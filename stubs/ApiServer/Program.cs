// Stand-in for the app's sign-in and sync server (CoreConfig.API_URL), on 127.0.0.1 only. It keeps the accounts and,
// per account, the synced rows of each table (by row hash) and the synced settings, in memory. Each call is a POST of
// JSON to Url + action:
//   user_login       {User_Login, User_Password} -> {User_ID, User_Token}; a new e-mail creates the account, a wrong
//                    password is refused (403)
//   user_sync        {User_ID, User_Token, User_Last_Sync, Tables: {table: [row]}, Settings: {key: value}}
//                    -> {User_Last_Sync, Tables, Settings}: what changed since the caller's User_Last_Sync, the rows
//                    just taken among them; a row or setting changed since then on the server stays as the server has it
//   user_push_token  {User_ID, User_Token, Push_Token} -> {}
// A row is {Row_Hash, Row_ID_On_Server, Row_Status, Row_Data}. Run as a console: dotnet run --project stubs/ApiServer [port]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

public class ApiServer
{
    public class Server_Row
    {
        public string Row_Hash;
        public int Row_ID_On_Server;
        public string Row_Status;
        public JObject Row_Data;
        public int Row_Change;
    }

    public class Server_Setting
    {
        public JToken Value;
        public int Setting_Change;
    }

    public class Account
    {
        public int User_ID;
        public string User_Login;
        public string User_Password_Hash;
        public List<string> User_Tokens = new List<string>(); // one per signed-in device
        public string Push_Token = "";
        public int Change_Count;
        public int Row_Count;
        public Dictionary<string, Dictionary<string, Server_Row>> Tables = new Dictionary<string, Dictionary<string, Server_Row>>();
        public Dictionary<string, Server_Setting> Settings = new Dictionary<string, Server_Setting>();
    }

    public readonly List<Account> Accounts = new List<Account>();
    public readonly List<string> Calls = new List<string>(); // the actions called, in order
    public string Url { get; private set; }
    HttpListener Listener;

    /// <summary>
    /// Listens on 127.0.0.1; port 0 takes a free port.
    /// </summary>
    public void Start(int Port = 0)
    {
        if (Port == 0)
        {
            var Free_Port = new TcpListener(IPAddress.Loopback, 0);
            Free_Port.Start();
            Port = ((IPEndPoint)Free_Port.LocalEndpoint).Port;
            Free_Port.Stop();
        }
        Url = $"http://127.0.0.1:{Port}/";
        Listener = new HttpListener();
        Listener.Prefixes.Add(Url);
        Listener.Start();
        new Thread(Listen) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        Listener.Close();
    }

    public Account Find_Account(string User_Login)
    {
        lock (Accounts)
        {
            return Accounts.FirstOrDefault(Found => Found.User_Login == User_Login);
        }
    }

    void Listen()
    {
        while (Listener.IsListening)
        {
            HttpListenerContext Context;
            try
            {
                Context = Listener.GetContext();
            }
            catch (Exception)
            {
                return; // stopped
            }
            int Status = 200;
            JObject Answer;
            try
            {
                JObject Request = JObject.Parse(new StreamReader(Context.Request.InputStream, Encoding.UTF8).ReadToEnd());
                lock (Accounts)
                {
                    Answer = Handle(Context.Request.Url.AbsolutePath.Trim('/').Split('/').Last(), Request, ref Status);
                }
            }
            catch (Exception ex)
            {
                Status = 400;
                Answer = new JObject { ["Error"] = ex.Message };
            }
            byte[] Body = Encoding.UTF8.GetBytes(Answer.ToString());
            Context.Response.StatusCode = Status;
            Context.Response.ContentType = "application/json";
            Context.Response.OutputStream.Write(Body, 0, Body.Length);
            Context.Response.Close();
        }
    }

    JObject Handle(string Action, JObject Request, ref int Status)
    {
        Calls.Add(Action);
        if (Action == "user_login")
        {
            string Login = ((string)Request["User_Login"] ?? "").Trim().ToLowerInvariant();
            string Password_Hash = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes((string)Request["User_Password"] ?? "")));
            if (Login == "" || (string)Request["User_Password"] == "")
            {
                Status = 400;
                return new JObject { ["Error"] = "E-mail and password are needed" };
            }
            Account Found = Accounts.FirstOrDefault(A => A.User_Login == Login);
            if (Found == null)
            {
                Found = new Account { User_ID = Accounts.Count + 1, User_Login = Login, User_Password_Hash = Password_Hash };
                Accounts.Add(Found);
            }
            else if (Found.User_Password_Hash != Password_Hash)
            {
                Status = 403;
                return new JObject { ["Error"] = "Wrong password" };
            }
            string Token = Guid.NewGuid().ToString("N");
            Found.User_Tokens.Add(Token);
            return new JObject { ["User_ID"] = Found.User_ID, ["User_Token"] = Token };
        }

        Account User = Accounts.FirstOrDefault(A => A.User_ID == (int?)Request["User_ID"] && A.User_Tokens.Contains((string)Request["User_Token"]));
        if (User == null)
        {
            Status = 401;
            return new JObject { ["Error"] = "Not signed in" };
        }
        if (Action == "user_push_token")
        {
            User.Push_Token = (string)Request["Push_Token"];
            return new JObject();
        }
        if (Action != "user_sync")
        {
            Status = 404;
            return new JObject { ["Error"] = "Unknown call " + Action };
        }

        int.TryParse((string)Request["User_Last_Sync"], out int Last_Sync);
        foreach (JProperty Table in ((JObject)Request["Tables"] ?? new JObject()).Properties())
        {
            if (!User.Tables.TryGetValue(Table.Name, out Dictionary<string, Server_Row> Rows))
            {
                User.Tables[Table.Name] = Rows = new Dictionary<string, Server_Row>();
            }
            foreach (JObject Row in Table.Value)
            {
                string Hash = (string)Row["Row_Hash"];
                Rows.TryGetValue(Hash, out Server_Row Held);
                if (Held == null || Held.Row_Change <= Last_Sync)
                {
                    Rows[Hash] = new Server_Row
                    {
                        Row_Hash = Hash,
                        Row_ID_On_Server = Held?.Row_ID_On_Server ?? ++User.Row_Count,
                        Row_Status = (string)Row["Row_Status"],
                        Row_Data = (JObject)Row["Row_Data"],
                        Row_Change = ++User.Change_Count
                    };
                }
            }
        }
        foreach (JProperty Setting in ((JObject)Request["Settings"] ?? new JObject()).Properties())
        {
            if (!User.Settings.TryGetValue(Setting.Name, out Server_Setting Held) || Held.Setting_Change <= Last_Sync)
            {
                User.Settings[Setting.Name] = new Server_Setting { Value = Setting.Value, Setting_Change = ++User.Change_Count };
            }
        }

        var Tables_Changed = new JObject();
        foreach (KeyValuePair<string, Dictionary<string, Server_Row>> Table in User.Tables)
        {
            Tables_Changed[Table.Key] = new JArray(Table.Value.Values.Where(Row => Row.Row_Change > Last_Sync).Select(Row => new JObject
            {
                ["Row_Hash"] = Row.Row_Hash,
                ["Row_ID_On_Server"] = Row.Row_ID_On_Server,
                ["Row_Status"] = Row.Row_Status,
                ["Row_Data"] = Row.Row_Data
            }));
        }
        var Settings_Changed = new JObject();
        foreach (KeyValuePair<string, Server_Setting> Setting in User.Settings.Where(Setting => Setting.Value.Setting_Change > Last_Sync))
        {
            Settings_Changed[Setting.Key] = Setting.Value.Value;
        }
        return new JObject { ["User_Last_Sync"] = User.Change_Count.ToString(), ["Tables"] = Tables_Changed, ["Settings"] = Settings_Changed };
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        var Server = new ApiServer();
        Server.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
        Console.WriteLine("API stand-in on " + Server.Url + " (set BMI_API_URL to it); Enter stops it.");
        if (Console.ReadLine() == null)
        {
            Thread.Sleep(Timeout.Infinite); // no console input: runs until the process is ended
        }
        Server.Stop();
    }
}
