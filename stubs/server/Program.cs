// Server replacement for the warehouse web services (EANKus.asmx, Terminal.asmx) that the handheld
// client calls. It keeps a small warehouse in memory, loaded from sklad.json at start, and answers
// every call by computing from that state. Settings (appsettings.json or --Name=value): Url (127.0.0.1
// only), Sluzba (service name in the path), VerzeKlienta (client version it accepts), Data (seed file).
using SoapCore;
using TalteFen.Server;

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
builder.Logging.SetMinimumLevel(LogLevel.Warning);
string url = builder.Configuration["Url"];
if (!new Uri(url).Host.Equals("127.0.0.1"))
    throw new InvalidOperationException("Server naslouchá jen na 127.0.0.1: " + url);
builder.WebHost.UseUrls(url);

string data = Path.Combine(AppContext.BaseDirectory, builder.Configuration["Data"]);
builder.Services.AddSingleton(Sklad.Nacti(data));
builder.Services.AddSingleton(new Terminal(builder.Configuration["VerzeKlienta"]));
builder.Services.AddSingleton<EANKus>();
builder.Services.AddSoapCore();

var app = builder.Build();
string sluzba = "/" + builder.Configuration["Sluzba"];
((IApplicationBuilder)app).UseSoapEndpoint<EANKus>(sluzba + "/EANKus.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
((IApplicationBuilder)app).UseSoapEndpoint<Terminal>(sluzba + "/Terminal.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
app.Run();
