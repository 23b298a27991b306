// Stand-in for the game server: HTTP on 127.0.0.1, JSON in and out, holding one player read from a JSON
// file. A request is POST <address><command> with a JSON body; the reply is {"data": ...}, data null when
// there is nothing to send.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

public class GameServer
{
    const int PageSize = 2;

    readonly JsonObject player;
    readonly Dictionary<string, Func<JsonNode, JsonObject>> commands;
    HttpListener listener;

    /// <summary>Reads the player from the file, by default GameServer/Player.json beside the program.</summary>
    public GameServer(string playerJsonPath = null)
    {
        player = JsonNode.Parse(File.ReadAllText(playerJsonPath ?? Path.Combine(AppContext.BaseDirectory, "GameServer", "Player.json"))).AsObject();
        commands = new Dictionary<string, Func<JsonNode, JsonObject>>
        {
            ["GetBaseInfo"] = request => BaseInfo(),
            ["Login"] = request => SignIn(),
            ["GetHeroInfo"] = HeroPage,
            ["GetEquipmentInfo"] = EquipmentPage,
            ["GetInfo"] = Info,
        };
    }

    /// <summary>Listens on the loopback port, a free one for 0, and returns it.</summary>
    public int Start(int port = 0)
    {
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(Serve);
        return port;
    }

    public void Stop()
    {
        listener.Close();
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            var response = context.Response;
            try
            {
                var request = JsonNode.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
                var command = commands[context.Request.Url.AbsolutePath.Trim('/')];
                response.OutputStream.Write(Encoding.UTF8.GetBytes(new JsonObject { ["data"] = command(request) }.ToJsonString()));
            }
            catch (Exception)
            {
                response.StatusCode = 400;
            }
            response.Close();
        }
    }

    JsonObject BaseInfo()
    {
        return new JsonObject
        {
            ["HeroNum"] = Rows("Heroes").Count(),
            ["EquipMentInBagNum"] = Rows("Equipments").Count(item => (int)item["BUID"] == 0),
        };
    }

    /// <summary>The base info with the player's teams, bounty missions and role, the server's name and its time in
    /// seconds since 1970.</summary>
    JsonObject SignIn()
    {
        var answer = BaseInfo();
        foreach (var key in new[] { "Teams", "BattleTeam", "BountyMonsters", "BountyBoxes", "ServerName", "RoleID", "RoleName", "RoleLevel" })
            answer[key] = player[key]?.DeepClone();
        answer["Time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        return answer;
    }

    /// <summary>Heroes by level (sort type 0) or strengthen level (1), highest first; an empty page has no data.</summary>
    JsonObject HeroPage(JsonNode request)
    {
        var page = (int)request["page"];
        var key = (int)request["sortType"] == 0 ? "Level" : "StrengthenLevel";
        var heroes = Rows("Heroes").OrderByDescending(hero => (int)hero[key]).ThenBy(hero => (int)hero["UniqueID"]).ToList();
        var rows = heroes.Skip(page * PageSize).Take(PageSize).ToList();
        if (rows.Count == 0)
            return null;
        return new JsonObject
        {
            ["Over"] = (page + 1) * PageSize >= heroes.Count,
            ["HeroInfo"] = Columns(rows, "UniqueID", "HeroID", "Level", "Exp", "StrengthenLevel"),
        };
    }

    /// <summary>The items after lastItemUID in unique id order.</summary>
    JsonObject EquipmentPage(JsonNode request)
    {
        var last = (long)request["lastItemUID"];
        var items = Rows("Equipments").Where(item => (long)item["UniqueID"] > last).OrderBy(item => (long)item["UniqueID"]).ToList();
        return new JsonObject
        {
            ["Over"] = items.Count <= PageSize,
            ["EquipMentInfo"] = Columns(items.Take(PageSize), "UniqueID", "BUID", "EquipMentID", "FristType", "Property_1", "Property_2"),
        };
    }

    /// <summary>Info type 16: the fragments, each id packing the type in its top bit over the id in the low 15 bits.</summary>
    JsonObject Info(JsonNode request)
    {
        if ((int)request["infoType"] != 16)
            return null;
        var pieces = Rows("Fragments").Select(piece => new JsonObject { ["ID"] = (int)piece["Type"] << 15 | (int)piece["ID"], ["Num"] = (int)piece["Num"] });
        return new JsonObject { ["ItemPiece"] = Columns(pieces, "ID", "Num") };
    }

    IEnumerable<JsonNode> Rows(string name)
    {
        return player[name]?.AsArray() ?? new JsonArray();
    }

    static JsonObject Columns(IEnumerable<JsonNode> rows, params string[] keys)
    {
        var table = new JsonObject();
        foreach (var key in keys)
            table[key] = new JsonArray(rows.Select(row => row[key]?.DeepClone()).ToArray());
        return table;
    }
}
