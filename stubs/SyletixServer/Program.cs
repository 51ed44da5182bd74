// Stand-in for the maintenance server and its domain directory: serves the routes of the client's Refit
// interfaces, /token and /domain/* from an in-memory store loaded from the JSON data file given with --data.
// Run: dotnet run --project stubs/SyletixServer -- --urls http://127.0.0.1:5080 --data stubs/SyletixServer/sample-data.json
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using static Store;

var builder = WebApplication.CreateBuilder(args);
// Diagnostics carry a zipped copy of the device database.
builder.WebHost.ConfigureKestrel(k => k.Limits.MaxRequestBodySize = null);
var dataFile = builder.Configuration["data"] ?? throw new ArgumentException("Usage: --urls http://127.0.0.1:<port> --data <file.json>");
Db = JsonNode.Parse(File.ReadAllText(dataFile))!.AsObject();
var sessions = new ConcurrentDictionary<string, Session>();
var app = builder.Build();

// A malformed body is a bad request.
app.Use(async (ctx, next) =>
{
    try
    {
        await next(ctx);
    }
    catch (Exception e) when (e is JsonException or FormatException && !ctx.Response.HasStarted)
    {
        ctx.Response.StatusCode = 400;
    }
});

const string V2 = "/api/mobile/v2/";
IResult Json(JsonNode? node) => Results.Text(node?.ToJsonString() ?? "null", "application/json");
int SyncState(string name) => I(Db["settings"]?["syncState"]?[name]) ?? (name == "new" ? 1 : 3);
bool IsState(JsonNode? n, string name) => I(n) == SyncState(name) || Eq(S(n), name);
JsonObject? UserByName(string? name) => Rows("users").FirstOrDefault(u => Eq(S(u["username"]), name?.Split('@')[0]));
async Task<JsonNode?> Body(HttpContext ctx)
{
    var text = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
    return string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text, Lenient);
}

// Authenticated route: a live bearer token (with or without the scheme) or 401; runs under the store lock.
void Api(string method, string pattern, Func<Call, IResult> handler) =>
    app.MapMethods(pattern, [method], async (HttpContext ctx) =>
    {
        var header = ctx.Request.Headers.Authorization.ToString().Trim();
        if (header.StartsWith("bearer ", StringComparison.OrdinalIgnoreCase))
            header = header[7..].Trim();
        if (!sessions.TryGetValue(header, out var session) || session.Expires < DateTime.UtcNow)
            return Results.Unauthorized();
        var body = await Body(ctx);
        lock (Gate)
        {
            var user = Find("users", "id", session.UserId);
            return user == null ? Results.Unauthorized() : handler(new Call(ctx, session, user, body));
        }
    });

// ---- Session and domain directory

app.MapPost("/token", async (HttpContext ctx) =>
{
    var form = await ctx.Request.ReadFormAsync();
    string device = form["device_id"].ToString();
    IResult Error(string error, string description) =>
        Results.Json(new JsonObject { ["error"] = error, ["error_description"] = description }, statusCode: 400);
    if (form["grant_type"] != "password")
        return Error("unsupported_grant_type", "Only the password grant is supported.");
    lock (Gate)
    {
        var user = UserByName(form["username"]);
        if (user == null || user["deletedDate"] != null || S(user["password"]) != form["password"].ToString())
            return Error("invalid_grant", "The user name or password is incorrect.");
        var userId = I(user["id"])!.Value;
        if (B(Db["settings"]?["requireAuthorizedDevice"]) != false
            && !Rows("devices").Any(d => S(d["deviceId"]) == device && I(d["userId"]) == userId && B(d["authorized"]) == true))
            return Error("device_unauthorized", device);
        var life = I(Db["settings"]?["tokenLifetimeSeconds"]) ?? 86400;
        var now = DateTime.UtcNow;
        var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
        sessions[token] = new Session(userId, device, now.AddSeconds(life));
        var version = Db["mobileVersion"];
        return Json(new JsonObject
        {
            ["access_token"] = token, ["token_type"] = "bearer", ["expires_in"] = life, ["UserID"] = userId.ToString(),
            ["DeviceID"] = device,
            ["Version"] = $"{I(version?["majorVersion"])}.{I(version?["minorVersion"])}.{I(version?["mobileVersion"])}",
            [".issued"] = now.ToString("r"), [".expires"] = now.AddSeconds(life).ToString("r")
        });
    }
});

app.MapGet("/domain/get-flags", () => Json(Db["flags"]?.DeepClone()));

// A domain without a url in the data file is served by this server itself.
app.MapGet("/domain/{domainKey}", (string domainKey, HttpContext ctx) =>
{
    var domain = Rows("domains").FirstOrDefault(d => Eq(S(d["domainKey"]), domainKey));
    return domain == null ? Results.NotFound() : Json(new JsonObject
    {
        ["domainKey"] = S(domain["domainKey"]), ["client"] = S(domain["client"]),
        ["url"] = S(domain["url"]) ?? $"{ctx.Request.Scheme}://{ctx.Request.Host}"
    });
});

app.MapGet(V2 + "system/get-mobile-version", () => Json(Db["mobileVersion"]?.DeepClone()));

// Records a pending authorization request; only the data file authorizes a device.
app.MapPost(V2 + "authorization", async (HttpContext ctx) =>
{
    var b = await Body(ctx);
    lock (Gate)
    {
        var userId = I(UserByName(S(b?["username"]))?["id"]) ?? 0;
        var deviceId = S(b?["deviceId"]) ?? "";
        var device = Rows("devices").FirstOrDefault(d => S(d["deviceId"]) == deviceId && I(d["userId"]) == userId);
        if (device == null)
            Arr("devices").Add(device = new JsonObject { ["deviceId"] = deviceId, ["userId"] = userId, ["authorized"] = false });
        foreach (var key in new[] { "name", "manufacturer", "model", "version", "platform" })
            device[key] = S(b?[key]);
        device["requestedBy"] = S(b?["username"]);
        device["requestedAt"] = Iso(DateTime.Now);
        app.Logger.LogInformation("Authorization request for device {Device} of user {User}: {State}", deviceId,
            S(b?["username"]), B(device["authorized"]) == true ? "already authorized" : "pending");
        return Results.Ok();
    }
});

// Self-registration: a new staff row and a user configured like the data file's template user.
app.MapPost(V2 + "users/claims/register", async (HttpContext ctx) =>
{
    var b = await Body(ctx);
    lock (Gate)
    {
        var name = S(b?["username"])?.Trim();
        if (string.IsNullOrEmpty(name) || name.Contains('@'))
            return Json(Result("0", false, "A user name without '@' is required."));
        if (UserByName(name) != null)
            return Json(Result("0", false, "The user name is already taken."));
        var template = Find("users", "id", I(Db["settings"]?["newUserTemplate"])) ?? Rows("users").First();
        var templateStaff = Find("staff", "id", I(template["staffId"]));
        var staffId = Next(Rows("staff"));
        Arr("staff").Add(new JsonObject
        {
            ["id"] = staffId, ["names"] = S(b?["names"]), ["lastName"] = S(b?["lastname"]),
            ["specialtyId"] = I(templateStaff?["specialtyId"]) ?? 0, ["specialty"] = S(templateStaff?["specialty"]),
            ["isAttendant"] = false, ["isAvailable"] = true,
            ["document"] = S(b?["document"]), ["email"] = S(b?["email"]), ["phone"] = S(b?["phone"])
        });
        var user = Clone(template);
        var id = Next(Rows("users"));
        user["id"] = id;
        user["username"] = name;
        user["password"] = S(b?["password"]) ?? "";
        user["staffId"] = staffId;
        user["createdDate"] = Iso(DateTime.Now);
        Arr("users").Add(user);
        var result = Result(id.ToString());
        result["newId"] = id;
        return Json(result);
    }
});

// ---- Users

JsonObject UserDto(JsonObject user)
{
    var o = Clone(user);
    o.Remove("password");
    o.Remove("layoutIds");
    var staff = Find("staff", "id", I(user["staffId"]));
    var group = Find("groups", "id", I(user["groupId"]));
    o["staffNames"] = S(staff?["names"]);
    o["staffLastname"] = S(staff?["lastName"]);
    o["staffSpecialtyId"] = I(staff?["specialtyId"]) ?? 0;
    o["staffSpecialty"] = S(staff?["specialty"]);
    o["group"] = S(group?["description"]);
    o["isAdministrator"] = B(group?["isAdministrator"]) ?? false;
    var layoutIds = (user["layoutIds"] as JsonArray)?.Select(S).ToList() ?? [];
    o["layout"] = ToArr(Rows("layouts").Where(l => layoutIds.Any(id => Eq(id, S(l["id"])))).Select(Clone));
    foreach (var key in new[] { "permissions", "systemConfiguration", "mobileConfiguration", "hiddenOptions" })
        o[key] ??= new JsonArray();
    return o;
}

Api("GET", V2 + "users/login/{id:int}", c =>
{
    if (c.Route("id") != c.UserId)
        return Results.StatusCode(403);
    c.User["lastLogin"] = Iso(DateTime.Now);
    c.User["lastDevice"] = c.Session.DeviceId;
    return Json(UserDto(c.User));
});
Api("GET", V2 + "users/{id:int}", c => c.Route("id") != c.UserId ? Results.StatusCode(403) : Json(UserDto(c.User)));
Api("GET", V2 + "users/logout/{id:int}", c =>
{
    if (c.Route("id") != c.UserId)
        return Results.StatusCode(403);
    foreach (var s in sessions.Where(s => s.Value.UserId == c.UserId && s.Value.DeviceId == c.Session.DeviceId))
        sessions.TryRemove(s.Key, out _);
    return Json(true);
});
Api("POST", V2 + "users/register-token", c =>
{
    (Db["pushTokens"] ??= new JsonObject()).AsObject()[c.UserId.ToString()] =
        c.Ctx.Request.Query["pushNotificationToken"].FirstOrDefault() ?? S(c.Body);
    return Json(true);
});

// ---- Catalogs (shared by every user)

foreach (var (path, collection) in new[]
{
    ("parameters", "parameters"), ("assets", "assets"), ("assets/structure", "assetStructure"), ("tasks", "tasks"),
    ("supplies/assets", "assetSupplies"), ("suppliers", "suppliers"), ("traceables", "traceables"), ("staff", "staff"),
    ("answers-task", "answersByTask"), ("groups", "groups"), ("layout", "layouts"),
    ("field-configuration", "fieldConfiguration"), ("category", "categories")
})
    Api("GET", V2 + "entities/" + path, c => Json(Arr(collection)));

// Catalog supplies are the rows not bound to an asset structure; checklist supplies are the bound ones.
Api("GET", V2 + "entities/supplies", c => Json(ToArr(Rows("supplies").Where(s => s["assetId"] == null).Select(Clone))));
Api("GET", V2 + "checklists/supplies", c => Json(ToArr(Rows("supplies").Where(s => s["assetId"] != null).Select(Clone))));

Api("POST", V2 + "entities/staff/register-location", c =>
{
    if (I(c.Body?["staffId"]) != I(c.User["staffId"]))
        return Json(false);
    PerUser("locations", c.UserId).Add(new JsonObject
    {
        ["staffId"] = I(c.Body?["staffId"]), ["latitude"] = D(c.Body?["latitude"]), ["longitude"] = D(c.Body?["longitude"]),
        ["date"] = Iso(DateTime.Now)
    });
    return Json(true);
});

JsonArray Attachments(string kind, int? ownerId) => ToArr(Rows("attachments")
    .Where(a => S(a["ownerKind"]) == kind && I(a["ownerId"]) == ownerId)
    .Select(a =>
    {
        var o = Clone(a);
        o.Remove("data");
        o.Remove("ownerKind");
        o.Remove("ownerId");
        return o;
    }));

Api("GET", V2 + "entities/assets/attachments/{assetId:int}", c => Json(Attachments("asset", c.Route("assetId"))));

// Life sheet: the realized tasks of the asset in the date range, from every user's work orders.
// The filter comes as a JSON body on the GET, or as query parameters.
Api("GET", V2 + "entities/assets/life-sheet", c =>
{
    var q = c.Ctx.Request.Query;
    var assetId = I(c.Body?["assetId"]) ?? I(JsonValue.Create(q["assetId"].FirstOrDefault()));
    var from = T(c.Body?["dateFrom"]) ?? T(q["dateFrom"].FirstOrDefault()) ?? DateTime.MinValue;
    var to = (T(c.Body?["dateTo"]) ?? T(q["dateTo"].FirstOrDefault()))?.Date.AddDays(1) ?? DateTime.MaxValue;
    var tasks = AllPerUser("workOrders")
        .SelectMany(w => Items(w["tasks"]).Select(t => (Order: w, Task: t, Date: T(t["realizationDate"]))))
        .Where(x => I(x.Task["assetId"]) == assetId && x.Date >= from && x.Date < to)
        .OrderBy(x => x.Date)
        .Select(x => new JsonObject
        {
            ["part"] = S(x.Task["part"]), ["task"] = S(x.Task["task"]), ["date"] = Iso(x.Date),
            ["cost"] = (D(x.Task["laborCost"]) ?? 0) + (D(x.Task["supplyCost"]) ?? 0),
            ["number"] = S(x.Order["number"]), ["traceable"] = S(x.Task["traceable"])
        });
    return Json(new JsonObject { ["tasks"] = ToArr(tasks) });
});

// ---- Calendar: the caller's open tasks planned up to today

Api("GET", V2 + "calendar/reminders", c => Json(ToArr(Items(PerUser("workOrders", c.UserId))
    .SelectMany(w => Items(w["tasks"]))
    .Where(t => t["realizationDate"] == null && B(t["canceled"]) != true && T(t["plannedDate"]) < DateTime.Today.AddDays(1))
    .Select(t => new JsonObject
    {
        ["asset"] = S(t["asset"]), ["task"] = S(t["task"]), ["part"] = S(t["part"]), ["plannedDate"] = S(t["plannedDate"])
    }))));

// ---- Checklists

string? AnswerText(int? id) =>
    S(Rows("answersByTask").FirstOrDefault(a => I(a["answerId"]) == id)?["answer"]) ?? S(Param(id)?["description"]);

Api("GET", V2 + "checklists", c => Json(PerUser("checklists", c.UserId)));
Api("POST", V2 + "checklists", c => Json(ToArr(Items(c.Body).Select(p =>
{
    var result = Result(S(p["id"]) ?? "0");
    var checklist = Items(PerUser("checklists", c.UserId)).FirstOrDefault(x => I(x["id"]) == I(p["id"]));
    if (checklist == null)
        return Fail(result, "Checklist not found.");
    foreach (var pd in Items(p["details"]))
    {
        var child = Result(S(pd["id"]) ?? "0");
        result["children1"]!.AsArray().Add(child);
        var detail = Items(checklist["details"]).FirstOrDefault(x => I(x["id"]) == I(pd["id"]));
        if (detail == null || (Id(pd, "task") is int taskId && taskId != I(detail["taskId"])))
        {
            Fail(child, "Checklist detail not found.");
            continue;
        }
        detail["realized"] = B(pd["realized"]);
        detail["measurementValue"] = D(pd["measurementValue"]);
        detail["details"] = S(pd["details"]);
        detail["answers"] = ToArr(Items(pd["answers"]).Select(a => new JsonObject { ["id"] = I(a["id"]), ["description"] = AnswerText(I(a["id"])) }));
        detail["supplies"] = ToArr(Items(pd["supplies"]).Select(s => new JsonObject
        {
            ["supplyId"] = Id(s, "supply"), ["supply"] = S(Find("supplies", "id", Id(s, "supply"))?["description"]),
            ["isTool"] = B(s["supply"]?["isTool"]) ?? false, ["consumed"] = D(s["consumed"]),
            ["necessary"] = D(s["necessary"]), ["cost"] = D(s["cost"])
        }));
    }
    result["childSuccess"] = Items(result["children1"]).All(x => B(x["success"]) == true);
    return result;
}))));

// ---- Work orders

JsonObject StoreAttachment(JsonObject a, string kind, int ownerId)
{
    var result = Result(S(a["id"]) ?? "0");
    if (IsState(a["state"], "deleted"))
    {
        Arr("attachments").Remove(Find("attachments", "id", I(a["id"])));
        return result;
    }
    var id = Next(Rows("attachments"));
    var data = S(a["data"]) ?? "";
    Arr("attachments").Add(new JsonObject
    {
        ["id"] = id, ["entityId"] = ownerId, ["entityTypeId"] = I(a["entityTypeId"]) ?? 0, ["originalEntityTypeId"] = I(a["entityTypeId"]),
        ["name"] = S(a["name"]), ["description"] = S(a["description"]), ["fileType"] = S(a["fileType"]),
        ["fileSize"] = I(a["fileSize"]) ?? Convert.FromBase64String(data).Length, ["entity"] = S(a["entity"]),
        ["date"] = Iso(T(a["date"]) ?? DateTime.Now), ["data"] = data, ["ownerKind"] = kind, ["ownerId"] = ownerId
    });
    result["newId"] = id;
    result["newGuid"] = S(a["guid"]);
    return result;
}

JsonObject NewTask(int id, JsonObject order) => new()
{
    ["id"] = id, ["workOrderId"] = I(order["id"]), ["order"] = Next(Items(order["tasks"]), "order"), ["taskType"] = 0,
    ["pending"] = 0, ["canceled"] = false, ["assetId"] = 0, ["assetLayoutId"] = EmptyGuid, ["assetStop"] = false,
    ["withAuthorization"] = false, ["allowSingleAnswer"] = false,
    ["answers"] = new JsonArray(), ["resources"] = new JsonArray(), ["timeHistory"] = new JsonArray()
};

void SetAsset(JsonObject task, JsonObject? asset)
{
    if (asset == null)
        return;
    task["assetId"] = I(asset["id"]);
    task["assetKey"] = S(asset["key"]);
    task["asset"] = S(asset["description"]);
    task["assetType"] = S(asset["type"]);
    task["assetLayoutId"] = S(asset["layoutId"]) ?? EmptyGuid;
    task["assetLayout"] = S(asset["layout"]);
}

// A task from a work request carries the request's number, details, generation date and petitioner.
void SetWorkRequest(JsonObject task, JsonObject? request)
{
    if (request == null)
        return;
    task["workRequestId"] = I(request["id"]);
    task["workRequestNumber"] = I(request["number"]);
    task["workRequestDetails"] = S(request["observations"]);
    task["workRequestGeneratedDate"] = S(request["generationDate"]);
    task["petitionerName"] = S(request["staffName"]);
    task["petitionerLastName"] = S(request["staffLastname"]);
}

// A posted task replaces the stored one's fields and child lists.
void ApplyTask(JsonObject t, JsonObject p)
{
    var taskId = I(t["id"]);
    foreach (var key in new[] { "expectedDate", "plannedDate", "realizationDate" })
        t[key] = Iso(T(p[key]));
    t["taskType"] = I(p["taskTypeId"]) ?? 0;
    t["consumedTime"] = D(p["insumedTime"]);
    t["expectedTime"] = D(p["expectedTime"]);
    foreach (var key in new[] { "laborCost", "supplyCost", "measurementValue", "latitude", "longitude" })
        t[key] = D(p[key]);
    t["pending"] = I(p["pending"]) ?? 0;
    t["canceled"] = B(p["canceled"]) ?? false;
    t["assetStop"] = B(p["assetStop"]) ?? false;
    t["details"] = S(p["details"]);
    Link(t, "failure", Id(p, "failure"));
    Link(t, "area", Id(p, "area"));
    Link(t, "turn", Id(p, "shift"));
    Link(t, "project", Id(p, "project"));
    t["answers"] = ToArr(Items(p["answers"]).Select(a => new JsonObject
    {
        ["workOrderTaskId"] = taskId, ["answerId"] = I(a["id"]), ["answer"] = AnswerText(I(a["id"]))
    }));
    SetWorkRequest(t, Find("workRequests", "id", Id(p, "workRequest")));
    if (Id(p, "activityToDate") is int activityId && activityId > 0)
        t["activityToDateId"] = activityId;

    var asset = Find("assets", "id", Id(p, "asset"));
    if (asset != null && B(p["updateLocation"]) == true)
    {
        asset["latitude"] = D(p["latitude"]);
        asset["longitude"] = D(p["longitude"]);
    }
    var layout = Rows("layouts").FirstOrDefault(l => Eq(S(l["id"]), GuidOf(p, "layout")));
    if (asset != null && layout != null && B(p["updateLayout"]) == true)
    {
        asset["layoutId"] = S(layout["id"]);
        asset["layout"] = S(layout["path"]);
    }
    SetAsset(t, asset);
    var partId = Id(p, "part");
    var part = Rows("assetStructure").FirstOrDefault(x => I(x["idPart"]) == partId && I(x["idEquipment"]) == I(t["assetId"]));
    t["partId"] = partId;
    t["partKey"] = S(part?["key"]);
    t["part"] = S(part?["description"]);
    var task = Find("tasks", "id", Id(p, "task"));
    t["taskId"] = Id(p, "task");
    t["taskKey"] = S(task?["key"]);
    t["task"] = S(task?["description"]);
    if (task != null)
    {
        t["lowerValue"] = D(task["lowerValue"]);
        t["mediumValue"] = D(task["mediumValue"]);
        t["upperValue"] = D(task["hightValue"]);
        t["measurementUnitId"] = I(task["idMeasurementUnit"]);
        t["measurementUnit"] = S(task["measurementUnit"]);
    }
    var traceable = Rows("traceables").FirstOrDefault(x => I(x["traceableId"]) == Id(p, "traceable"));
    t["traceableId"] = Id(p, "traceable");
    t["traceable"] = S(traceable?["serial"]);

    // Resources: 1 specialty, 2 staff, 3 material, 4 tool. A posted id is kept when it names one of the task's rows.
    var old = Items(t["resources"]).Select(r => I(r["id"])).ToHashSet();
    var nextResource = Next(AllTasks().SelectMany(x => Items(x["resources"])));
    int ResourceId(JsonNode? id) => I(id) is int i && old.Contains(i) ? i : nextResource++;
    var resources = new JsonArray();
    foreach (var s in Items(p["specialties"]))
        resources.Add(new JsonObject
        {
            ["id"] = nextResource++, ["resource"] = 1, ["workOrderTaskId"] = taskId, ["entityId"] = Id(s, "specialty"),
            ["entity"] = S(Param(Id(s, "specialty"))?["description"]), ["amount"] = D(s["amount"]),
            ["predictedTime"] = D(s["expectedTime"]), ["warehouseId"] = 0, ["locationId"] = EmptyGuid
        });
    foreach (var s in Items(p["staffs"]).Where(s => B(s["isDeleted"]) != true))
    {
        var staff = Find("staff", "id", Id(s, "staff"));
        resources.Add(new JsonObject
        {
            ["id"] = ResourceId(s["id"]), ["resource"] = 2, ["workOrderTaskId"] = taskId, ["entityId"] = Id(s, "staff"),
            ["specialtyId"] = I(staff?["specialtyId"]), ["entity"] = S(staff?["specialty"]),
            ["staffName"] = S(staff?["names"]), ["staffLastname"] = S(staff?["lastName"]),
            ["insumedTime"] = D(s["insumedTime"]), ["hourCost"] = D(s["hourCost"]),
            ["assignedDate"] = Iso(T(s["assignedDate"]) ?? DateTime.Now), ["executionDate"] = Iso(T(s["executionDate"])),
            ["warehouseId"] = 0, ["locationId"] = EmptyGuid
        });
    }
    foreach (var s in Items(p["supplies"]))
    {
        var supply = Find("supplies", "id", Id(s, "supply"));
        var tool = B(s["supply"]?["isTool"]) ?? B(supply?["isTool"]) ?? false;
        resources.Add(new JsonObject
        {
            ["id"] = ResourceId(s["id"]), ["resource"] = tool ? 4 : 3, ["workOrderTaskId"] = taskId,
            ["entityId"] = Id(s, "supply"), ["entity"] = S(supply?["description"]), ["isTool"] = tool,
            ["typeId"] = I(supply?["typeId"]), ["type"] = S(supply?["type"]), ["consumed"] = D(s["consumed"]),
            ["cost"] = D(s["cost"]), ["necessary"] = D(s["necessary"]), ["warehouseId"] = I(s["warehouseId"]) ?? 0,
            ["locationId"] = S(s["locationId"]) ?? EmptyGuid
        });
    }
    t["resources"] = resources;

    var oldEntries = Items(t["timeHistory"]).Select(h => I(h["id"])).ToHashSet();
    var nextEntry = Next(AllTasks().SelectMany(x => Items(x["timeHistory"])));
    t["timeHistory"] = ToArr(Items(p["timeHistory"]).Select(h =>
    {
        var staff = Find("staff", "id", Id(h, "staff"));
        return new JsonObject
        {
            ["id"] = I(h["id"]) is int i && oldEntries.Contains(i) ? i : nextEntry++, ["workOrderTaskId"] = taskId,
            ["staffId"] = Id(h, "staff") ?? 0, ["staffName"] = S(staff?["names"]), ["staffLastname"] = S(staff?["lastName"]),
            ["insumedTime"] = D(h["insumedTime"]) ?? 0, ["date"] = DateDto(T(h["date"]) ?? DateTime.Now), ["reason"] = S(h["reason"])
        };
    }));
}

JsonObject SaveWorkOrder(Call c, JsonObject p)
{
    var result = Result(S(p["id"]) ?? "0");
    var order = Items(PerUser("workOrders", c.UserId)).FirstOrDefault(x => I(x["id"]) == I(p["id"]));
    if (order == null)
        return Fail(result, "Work order not found.");
    order["startDate"] = Iso(T(p["startDate"]));
    order["endDate"] = Iso(T(p["endDate"]));
    order["details"] = S(p["details"]);
    order["according"] = B(p["according"]);
    var tasks = (order["tasks"] ??= new JsonArray()).AsArray();
    foreach (var pt in Items(p["tasks"]))
    {
        var child = Result(S(pt["id"]) ?? "0");
        result["children1"]!.AsArray().Add(child);
        var task = Items(tasks).FirstOrDefault(x => I(x["id"]) == I(pt["id"]));
        if (IsState(pt["syncState"], "deleted"))
        {
            tasks.Remove(task);
            continue;
        }
        if (task == null && I(pt["id"]) > 0 && !IsState(pt["syncState"], "new"))
        {
            Fail(child, "Task not found.");
            continue;
        }
        if (task == null)
            tasks.Add(task = NewTask(Next(AllTasks()), order));
        ApplyTask(task, pt);
        child["newId"] = I(task["id"]);
        child["newGuid"] = S(pt["Guid"]);
        foreach (var a in Items(pt["attachments"]))
            child["children1"]!.AsArray().Add(StoreAttachment(a, "workOrderTask", I(task["id"])!.Value));
    }
    foreach (var pc in Items(p["complementaryTasks"]))
    {
        var child = Result(S(pc["id"]) ?? "0");
        result["children2"]!.AsArray().Add(child);
        var complementary = Items(order["complementaryTasks"]).FirstOrDefault(x => I(x["id"]) == I(pc["id"]));
        if (complementary == null)
        {
            Fail(child, "Complementary task not found.");
            continue;
        }
        complementary["realized"] = B(pc["realized"]);
        complementary["staffId"] = Id(pc, "staff");
        if (pc["attachment"] is JsonObject signature)
            StoreAttachment(signature, "complementaryTask", I(complementary["id"])!.Value);
    }
    result["childSuccess"] = Items(result["children1"]).Concat(Items(result["children2"])).All(x => B(x["success"]) == true);
    return result;
}

// One new work order for the caller with a task per work request.
void GenerateWorkOrder(Call c, JsonNode g, IEnumerable<JsonObject> requests)
{
    var all = AllPerUser("workOrders").ToList();
    var order = new JsonObject
    {
        ["id"] = Next(all), ["number"] = Next(all, "number"), ["date"] = Iso(DateTime.Now), ["state"] = "Open",
        ["supplierId"] = I(g["supplierId"]), ["supplier"] = S(Find("suppliers", "id", I(g["supplierId"]))?["description"]),
        ["intern"] = B(g["internal"]) ?? true, ["withAuthorization"] = false,
        ["tasks"] = new JsonArray(), ["complementaryTasks"] = new JsonArray()
    };
    var nextTask = Next(AllTasks());
    foreach (var request in requests)
    {
        var task = NewTask(nextTask++, order);
        var layout = Rows("layouts").FirstOrDefault(l => S(l["id"]) == S(request["layoutId"]));
        order["layoutId"] ??= S(layout?["id"]);
        order["layout"] ??= S(layout?["path"]);
        task["task"] = S(request["observations"]);
        SetAsset(task, Find("assets", "id", I(request["assetId"])));
        task["plannedDate"] = S(request["requiredDate"]) ?? Iso(DateTime.Today);
        task["taskType"] = 1;
        SetWorkRequest(task, request);
        task["projectId"] = I(request["projectId"]);
        task["project"] = S(request["project"]);
        task["assetStop"] = B(request["assetStop"]) ?? false;
        order["tasks"]!.AsArray().Add(task);
        request["workOrderId"] = I(order["id"]);
    }
    PerUser("workOrders", c.UserId).Add(order);
}

Api("GET", V2 + "workorders", c => Json(ToArr(Items(PerUser("workOrders", c.UserId)).Select(w =>
{
    var o = Clone(w);
    foreach (var t in Items(o["tasks"]))
        t["attachments"] = Attachments("workOrderTask", I(t["id"]));
    return o;
}))));
Api("POST", V2 + "workorders", c => Json(ToArr(Items(c.Body).Select(p => SaveWorkOrder(c, p)))));
Api("POST", V2 + "workorders/generate", c =>
{
    var ids = (c.Body?["workRequestIds"] as JsonArray)?.Select(I).ToList() ?? [];
    var requests = Rows("workRequests").Where(w => ids.Contains(I(w["id"])) && w["workOrderId"] == null && B(w["isDeleted"]) != true).ToList();
    if (B(c.User["canGenerateWorkOrder"]) != true || requests.Count == 0)
        return Results.StatusCode(403);
    GenerateWorkOrder(c, c.Body!, requests);
    return Results.Ok();
});

// ---- Work requests (shared; per-viewer rights computed)

bool SystemParameter(JsonObject user, int id) =>
    Items(user["systemConfiguration"]).Any(s => I(s["systemParameterId"]) == id && B(s["enabled"]) == true);
bool CanAuthorize(JsonObject user, JsonObject request) =>
    B(user["canAuthorizeRequest"]) == true && S(request["parameter1Urgency"]) is "S" or "D" && request["authorize"] == null
    && (!SystemParameter(user, 69) || I(request["attendantId"]) == I(user["staffId"]));

Api("GET", V2 + "workrequests", c => Json(ToArr(Rows("workRequests").Where(w => B(w["isDeleted"]) != true).Select(w =>
{
    var o = Clone(w);
    o.Remove("guid");
    o["canAuthorize"] = CanAuthorize(c.User, w);
    o["canCreateWorkOrder"] = B(c.User["canGenerateWorkOrder"]) == true && w["workOrderId"] == null
        && (!SystemParameter(c.User, 108) || I(w["attendantId"]) == I(c.User["staffId"]));
    o["attachments"] = Attachments("workRequest", I(w["id"]));
    o["customFields"] ??= new JsonArray();
    o["commentsSolution"] ??= new JsonArray();
    return o;
}))));

Api("POST", V2 + "workrequests", c =>
{
    var results = new JsonArray();
    var generations = new Dictionary<string, (JsonObject Order, List<(JsonObject Request, JsonObject Result)> Requests)>();
    foreach (var p in Items(c.Body))
    {
        var result = Result(S(p["id"]) ?? "0");
        results.Add(result);
        var request = I(p["id"]) > 0 ? Find("workRequests", "id", I(p["id"])) : null;
        if (IsState(p["syncState"], "deleted"))
        {
            if (request != null)
            {
                request["isDeleted"] = true;
                request["deletedDate"] = Iso(DateTime.Now);
            }
            continue;
        }
        if (request == null && I(p["id"]) > 0 && !IsState(p["syncState"], "new"))
        {
            Fail(result, "Work request not found.");
            continue;
        }
        var authorize = B(p["authorize"]);
        if (request != null && authorize != null && B(request["authorize"]) != authorize && !CanAuthorize(c.User, request))
        {
            Fail(result, "You are not allowed to authorize this work request.");
            continue;
        }
        if (request == null)
        {
            var all = Rows("workRequests").ToList();
            Arr("workRequests").Add(request = new JsonObject
            {
                ["id"] = Next(all), ["number"] = Next(all, "number"), ["userId"] = c.UserId,
                ["createdDate"] = Iso(T(p["createdDate"]) ?? DateTime.Now), ["guid"] = S(p["GUID"]) ?? Guid.NewGuid().ToString(),
                ["isDeleted"] = false, ["authorize"] = null, ["workOrderId"] = null, ["commentsSolution"] = new JsonArray()
            });
        }
        var id = I(request["id"]);
        request["generationDate"] = Iso(T(p["generatedDate"]) ?? T(request["generationDate"]) ?? DateTime.Now);
        request["requiredDate"] = Iso(T(p["requiredDate"]));
        request["observations"] = S(p["observations"]);
        var asset = Find("assets", "id", Id(p, "asset"));
        request["assetId"] = Id(p, "asset") ?? 0;
        request["asset"] = S(asset?["description"]);
        request["assetRecordReadings"] = B(asset?["recordReadings"]) ?? false;
        request["layoutId"] = GuidOf(p, "layout") ?? S(asset?["layoutId"]);
        var urgency = Param(Id(p, "urgencyLevel"));
        Link(request, "urgencyLevel", Id(p, "urgencyLevel"));
        request["parameter1Urgency"] = S(urgency?["parameter1"]);
        request["parameter3Urgency"] = S(urgency?["parameter3"]);
        Link(request, "project", Id(p, "project"));
        var petitioner = Find("staff", "id", Id(p, "petitioner") ?? I(c.User["staffId"]));
        request["staffId"] = I(petitioner?["id"]) ?? 0;
        request["staffName"] = S(petitioner?["names"]);
        request["staffLastname"] = S(petitioner?["lastName"]);
        var attendant = Find("staff", "id", Id(p, "attendant"));
        request["attendantId"] = Id(p, "attendant");
        request["attendantName"] = S(attendant?["names"]);
        request["attendantLastName"] = S(attendant?["lastName"]);
        request["reading"] = D(p["reading"]);
        request["assetStop"] = B(p["assetStop"]) ?? false;
        request["categoryId"] = GuidOf(p, "category");
        if (authorize != null)
            request["authorize"] = authorize;
        request["customFields"] = ToArr(Items(p["customFields"]).Select(f => new JsonObject
        {
            ["entityId"] = id, ["optionMenu"] = 11, ["field"] = I(f["field"]),
            ["fieldType"] = I(Rows("fieldConfiguration").FirstOrDefault(x => I(x["customField"]) == I(f["field"]))?["type"]) ?? 0,
            ["value"] = S(f["value"])
        }));
        foreach (var a in Items(p["attachments"]))
            result["children1"]!.AsArray().Add(StoreAttachment(a, "workRequest", id!.Value));
        result["newId"] = id;
        result["newGuid"] = S(request["guid"]);
        if (p["generateWorkOrder"] is JsonObject g && request["workOrderId"] == null)
        {
            var key = S(g["id"]) ?? Guid.NewGuid().ToString();
            if (!generations.ContainsKey(key))
                generations[key] = (g, []);
            generations[key].Requests.Add((request, result));
        }
    }
    foreach (var (order, requests) in generations.Values)
    {
        if (B(c.User["canGenerateWorkOrder"]) == true)
            GenerateWorkOrder(c, order, requests.Select(r => r.Request));
        else
            requests.ForEach(r => Fail(r.Result, "You are not allowed to generate work orders."));
    }
    return Json(results);
});

// ---- Vouchers: those waiting for the caller's decision

Api("GET", V2 + "vouchers", c => Json(ToArr(Items(PerUser("vouchers", c.UserId)).Where(v => v["decision"] == null).Select(Clone))));
Api("POST", V2 + "vouchers", c => Json(ToArr(Items(c.Body).Select(p =>
{
    var result = Result(S(p["id"]) ?? "0");
    var voucher = Items(PerUser("vouchers", c.UserId)).FirstOrDefault(v => I(v["id"]) == I(p["id"]));
    if (voucher == null)
        return Fail(result, "Voucher not found.");
    if (voucher["decision"] != null)
        return Fail(result, "The voucher was already decided.");
    if (B(c.User["canAuthorizeVoucher"]) != true)
        return Fail(result, "You are not allowed to authorize vouchers.");
    voucher["decision"] = new JsonObject
    {
        ["authorize"] = B(p["authorize"]) ?? false, ["details"] = S(p["details"]), ["by"] = c.UserId, ["at"] = Iso(DateTime.Now)
    };
    return result;
}))));
Api("GET", V2 + "vouchers/get-stock-receipt/{voucherId:int}", c =>
{
    var v = Items(PerUser("vouchers", c.UserId)).FirstOrDefault(x => I(x["id"]) == c.Route("voucherId"));
    if (v == null)
        return Results.NotFound();
    return Results.File(Pdf(
    [
        $"{S(v["voucherType"])} {S(v["number"])}", $"Date: {S(v["createdDate"])}", $"Responsible: {S(v["responsible"])}",
        $"Authorization: {S(v["authorizationType"])}", $"Total: {S(v["currencySymbol"])} {D(v["totalCost"]):0.00}",
        $"Details: {S(v["details"])}"
    ]), "application/pdf");
});

// ---- Productivity news: the caller's reports

Api("GET", V2 + "productivity", c => Json(PerUser("productivity", c.UserId)));
Api("POST", V2 + "productivity", c => Json(ToArr(Items(c.Body).Select(p =>
{
    var result = Result(S(p["id"]) ?? "0");
    var list = PerUser("productivity", c.UserId);
    var news = Items(list).FirstOrDefault(x => I(x["id"]) == I(p["id"]));
    if (IsState(p["syncState"], "deleted"))
    {
        list.Remove(news);
        return result;
    }
    if (news == null && I(p["id"]) > 0 && !IsState(p["syncState"], "new"))
        return Fail(result, "Productivity news not found.");
    if (news == null)
    {
        var all = AllPerUser("productivity").ToList();
        list.Add(news = new JsonObject { ["id"] = Next(all), ["number"] = Next(all, "number") });
    }
    var id = I(news["id"]);
    var informant = Find("staff", "id", Id(p, "petitioner"));
    news["informantId"] = Id(p, "petitioner") ?? 0;
    news["informantName"] = S(informant?["names"]);
    news["informantLastName"] = S(informant?["lastName"]);
    Link(news, "stopReason", Id(p, "stopReason"));
    news["inactivityTime"] = D(p["inactivityTime"]) ?? 0;
    Link(news, "timeCode", Id(p, "timeCode"));
    news["conversionHours"] = D(p["conversionHours"]);
    news["createdDate"] = Iso(T(p["createdDate"]) ?? DateTime.Now);
    Link(news, "failure", Id(p, "failure"));
    Link(news, "movement", Id(p, "movement"));
    news["observations"] = S(p["observations"]);
    news["workOrderId"] = I(p["woId"]);
    news["workOrderNumber"] = I(AllPerUser("workOrders").FirstOrDefault(w => I(w["id"]) == I(p["woId"]))?["number"]);
    news["details"] = ToArr(Items(p["details"]).Select(d => new JsonObject
    {
        ["productivityId"] = id, ["assetId"] = I(d["id"]), ["asset"] = S(Find("assets", "id", I(d["id"]))?["description"])
    }));
    result["newId"] = id;
    return result;
}))));

// ---- Files

Api("GET", "/api/attachment/get-file/{attachmentId:int}/false", c =>
{
    var a = Find("attachments", "id", c.Route("attachmentId"));
    var visible = S(a?["ownerKind"]) switch
    {
        "workOrderTask" => Items(PerUser("workOrders", c.UserId)).SelectMany(w => Items(w["tasks"])).Any(t => I(t["id"]) == I(a!["ownerId"])),
        "complementaryTask" => Items(PerUser("workOrders", c.UserId)).SelectMany(w => Items(w["complementaryTasks"])).Any(t => I(t["id"]) == I(a!["ownerId"])),
        "workRequest" or "asset" => true,
        _ => false
    };
    return visible ? Results.File(Convert.FromBase64String(S(a!["data"]) ?? ""), S(a["fileType"]) ?? "application/octet-stream") : Results.NotFound();
});

Api("POST", V2 + "diagnostics/upload", c =>
{
    var bytes = Convert.FromBase64String(S(c.Body?["file"]) ?? "");
    var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "syletix-diagnostics")).FullName;
    var file = Path.Combine(folder, $"{c.UserId}-{DateTime.Now:yyyyMMddHHmmss}.zip");
    File.WriteAllBytes(file, bytes);
    Arr("diagnostics").Add(new JsonObject
    {
        ["userId"] = c.UserId, ["deviceId"] = S(c.Body?["deviceId"]), ["receivedAt"] = Iso(DateTime.Now), ["file"] = file
    });
    return Results.Ok();
});

app.Run();

record Session(int UserId, string DeviceId, DateTime Expires);

record Call(HttpContext Ctx, Session Session, JsonObject User, JsonNode? Body)
{
    public int UserId => Session.UserId;
    public int Route(string name) => int.Parse(Ctx.Request.RouteValues[name]!.ToString()!);
}
