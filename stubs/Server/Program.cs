// Stand-in for the queue-management server (http://localhost:5080) and the location's LED controller
// (http://localhost:8085), so the terminal can be run: it serves the terminal pages, answers the location's
// schedule and LED displays from location.json, and prints the notifications and LED texts it receives.
using System.Text.Json;
using System.Text.Json.Nodes;

var location = JsonSerializer.Deserialize<Location>(
    File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "location.json")), JsonSerializerOptions.Web)!;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseUrls("http://localhost:5080", "http://localhost:8085");
var app = builder.Build();

var server = app.MapGroup("").RequireHost("*:5080");

server.MapGet("/", () => "QManagement server stand-in");

server.MapGet("/terminal/login", () => Results.Content("""
    <!DOCTYPE html>
    <html>
    <body>
        <h1>Terminal sign-in</h1>
        <form action="/terminal/tickets">
            <input placeholder="User"> <input type="password" placeholder="Password">
            <button>Sign in</button>
        </form>
        <p>Telemetry every <span id="telemetry">-</span> seconds</p>
        <script>
            function startTelemetry(seconds) { document.getElementById('telemetry').textContent = seconds; }
            const updateTelemetryInterval = startTelemetry;
        </script>
    </body>
    </html>
    """, "text/html"));

server.MapGet("/terminal/tickets", () => Results.Content("""
    <!DOCTYPE html>
    <html>
    <body>
        <div id="action-bar"><a href="/terminal/login">Sign out</a></div>
        <form id="ticket">
            <input name="county" placeholder="County"> <input name="operation" placeholder="Operation">
            <input name="id_text" placeholder="Id type"> <input name="id" placeholder="Id">
            <input name="operation_count" placeholder="Operation count"> <input name="ticket_number" placeholder="Ticket number">
            <input name="counters" placeholder="Counters"> <input name="tickets_before" placeholder="Tickets before">
            <button type="button" onclick="printTicket()">Print ticket</button>
            <button type="button" onclick="chrome.webview.hostObjects.callback.CheckPrinter()">Check printer</button>
        </form>
        <script>
            function printTicket() {
                const ticket = Object.fromEntries(new FormData(document.getElementById('ticket')));
                ticket.date = new Date().toLocaleString();
                chrome.webview.hostObjects.callback.PrintTicket(JSON.stringify(ticket));
            }
        </script>
    </body>
    </html>
    """, "text/html"));

server.MapGet("/api/location/schedule/{token}", (string token) =>
    Uri.UnescapeDataString(token) == location.TerminalToken
        ? Results.Json(new { location.LocationId, location.EndTime })
        : Results.NotFound());

server.MapGet("/api/location/displayips/{id}", (int id) =>
    id == location.LocationId
        ? Results.Json(new { location.LocationIp, location.LedDisplays })
        : Results.NotFound());

server.MapGet("/api/terminal/notification/{token}/{messageKey}", (string token, string messageKey) =>
{
    Console.WriteLine($"Notification from terminal {Uri.UnescapeDataString(token)}: {messageKey}");
    return Results.Ok();
});

app.MapGet("/writeonled", (string ip, string text, int bright) =>
{
    Console.WriteLine($"LED display {ip} (brightness {bright}) shows:");
    foreach (var line in text.Split('|'))
    {
        Console.WriteLine($"  [{line}]");
    }
    return Results.Ok();
}).RequireHost("*:8085");

app.Run();

record Location(string TerminalToken, int LocationId, string EndTime, string LocationIp, JsonArray LedDisplays);
